/*
 * Effect process in the PuzzleSimple group carrying the tile positions it applies to. The caller's
 * list is stored, not copied, so later changes to it are visible here.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameLogic
{
    public class HidePuzzleFxProcess: FxProcess
    {
        public readonly List<Index2<RightCoord>> TilePositionList;

        public HidePuzzleFxProcess(List<Index2<RightCoord>> tilePositionList)
            : base(GroupType.PuzzleSimple)
        {
            TilePositionList = tilePositionList;
        }
    }
}
