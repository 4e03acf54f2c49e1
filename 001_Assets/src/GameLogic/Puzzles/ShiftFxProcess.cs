/*
 * Effect process in the PuzzleSimple group describing a shift: a map from right coordinates to
 * real coordinates, a world-space position delta, and one extra coordinate pair. The dictionary is
 * stored, not copied.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameLogic
{
    public class ShiftFxProcess: FxProcess
    {
        public readonly Dictionary<Index2<RightCoord>, Index2<RealCoord>> Dictionary;
        public readonly Vector3 PositionDelta;
        /// <summary>
        /// The extra right/real pair is held apart from Dictionary and is not one of its entries.
        /// </summary>
        public readonly Index2<RightCoord> AdditionalRightCoord;
        public readonly Index2<RealCoord> AdditionalRealCoord;

        public ShiftFxProcess(
            Dictionary<Index2<RightCoord>, Index2<RealCoord>> dictionary,
            Vector3 positionDelta,
            Index2<RightCoord> additionalRightCoord,
            Index2<RealCoord> additionalRealCoord)
            : base(GroupType.PuzzleSimple)
        {
            Dictionary = dictionary;
            PositionDelta = positionDelta;
            AdditionalRealCoord = additionalRealCoord;
            AdditionalRightCoord = additionalRightCoord;
        }
    }
}
