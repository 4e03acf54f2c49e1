/*
 * Maps one item record from a parsed JSON dictionary onto public fields, converting each value
 * with a MiniJSON helper (an integer cast for the enum). The caption is found by looking up the
 * stored localized-text id in DataBase.
 */
namespace DataBaseLib
{
    using System.Collections.Generic;
    using MiniJSON;

    public class ItemTable : DataBaseTable
    {
        public int CaptionLocalized;

        public int Price;

        public string GameObjectName;

        public int Index;

        public string Sprite;

        public ItemType Type;

        public override void DeserializeVirt(Dictionary<string, object> dict)
        {
            Deserialize(dict, ref CaptionLocalized, "CaptionLocalized", MiniJsonHelper.ConvertInt);
            Deserialize(dict, ref Price, "Price", MiniJsonHelper.ConvertInt);
            Deserialize(dict, ref GameObjectName, "GameObjectName", MiniJsonHelper.ConvertString);
            Deserialize(dict, ref Index, "Index", MiniJsonHelper.ConvertInt);
            Deserialize(dict, ref Sprite, "Sprite", MiniJsonHelper.ConvertString);
            Deserialize(dict, ref Type, "Type", MiniJsonHelper.ConvertEnum<ItemType>(i => (ItemType)i));
        }

        /// <summary>
        /// No caption string is stored, so each call makes a fresh DataBase lookup with
        /// CaptionLocalized rather than returning a cached value.
        /// </summary>
        public string GetCaption()
        {
            return DataBase.GetLocalizedText(CaptionLocalized);
        }
    }
}
