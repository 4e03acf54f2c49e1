/*
 * Element exposing its value as a Unity Vector2, typed by T1.
 */
using UnityEngine;

namespace GameLogic
{
    public interface IElement2<T1>
    {
        Vector2 Vector2 { get; }
    }
}
