/*
 * Holds the fixed description of one placed item: the template it shows, the parameter variants
 * chosen for set, size, color, split and mirror, the resolved color info, and whether the player
 * can pick it.
 */
namespace GameLogic
{
    using System.Xml.Serialization;
    using DataBaseLib;
    using UnityEngine;
    using Utils;

    public class ItemInfo
    {
        public readonly ItemTemplate ItemTemplate;
        public readonly ParamValueVariant SetParamValue;
        public readonly ParamValueVariant SizeValue;
        public readonly ParamValueVariant ColorValue;
        public readonly ParamValueVariant SplitValue;
        public readonly ParamValueVariant MirrorValue;
        public readonly ItemColorInfo ItemColorInfo;
        /// <summary>
        /// Every field is readonly, so changing any value means building a new ItemInfo.
        /// </summary>
        public readonly bool Pickable;

        public ItemInfo(
            ItemTemplate itemTemplate,
            ParamValueVariant setParamValue,
            ParamValueVariant sizeValue,
            ParamValueVariant colorValue,
            ParamValueVariant splitValue,
            ParamValueVariant mirrorValue,
            ItemColorInfo itemColorInfo,
            bool pickable)
        {
            this.ItemTemplate = itemTemplate;
            this.SetParamValue = setParamValue;
            this.SizeValue = sizeValue;
            this.ColorValue = colorValue;
            this.SplitValue = splitValue;
            this.MirrorValue = mirrorValue;
            this.ItemColorInfo = itemColorInfo;
            this.Pickable = pickable;
        }
    }
}
