/*
 * Element exposing its value as a Unity Vector3, typed by T1.
 */
using UnityEngine;

namespace GameLogic
{
    public interface IElement3<T1>
    {
        Vector3 Vector3 { get; }
    }
}
