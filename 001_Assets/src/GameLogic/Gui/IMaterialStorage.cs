/*
 * Returns a shared Material looked up by atlas name and monochrome flag.
 */
using UnityEngine;
using System.Xml.Serialization;

namespace GameLogic
{
    public interface IMaterialStorage
    {
        Material GetSharedMaterial(string atlasName, bool monochrome);
    }
}
