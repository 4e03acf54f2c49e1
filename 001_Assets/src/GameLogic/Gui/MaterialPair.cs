/*
 * Struct holding only an atlas name string; the default value leaves it null.
 */
using UnityEngine;
using System.Xml.Serialization;

namespace GameLogic
{
    public struct MaterialPair
    {
        public string AtlasName;
    }
}
