/*
 * Tracks the changing state of one item during play. It pairs the item's fixed ItemInfo and type
 * with public fields for picking, visibility, linked items and placement, which other code updates
 * directly.
 */
namespace GameLogic
{
    using System.Collections.Generic;
    using UnityEngine;

    public class ItemProgress
    {
        public readonly ItemInfo ItemInfo;
        public readonly ItemType ItemType;
        public readonly HogProgress HogProgress;
        public bool Picked;
        public bool Visible;
        public List<ItemProgress> ShowAfterItemPicked;
        public List<ItemProgress> HideAfterItemPicked;
        public bool ShowAfterPick;
        public bool Snake;
        public int SnakeIndex;
        public bool Bubble;

        public ItemProgress(
            ItemInfo itemInfo,
            ItemType itemType,
            int index,
            HogProgress hogProgress)
        {
            this.ItemInfo = itemInfo;
            this.ItemType = itemType;
            this.Index = index;
            this.HogProgress = hogProgress;
        }

        /// <summary>
        /// The constructor sets Index; Layer, Position, Scale and Rotation keep their default
        /// values until assigned.
        /// </summary>
        public int Index;

        public int Layer;
        public Vector3 Position;
        public Vector3 Scale;
        public int Rotation;
    }
}
