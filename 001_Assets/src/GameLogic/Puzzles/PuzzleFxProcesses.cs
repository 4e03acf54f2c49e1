/*
 * Defines immutable event records for puzzle visual effects. Each class derives from FxProcess,
 * passes GroupType.PuzzleSimple to its base, and holds only readonly tile coordinates and flags
 * set once in its constructor. Selection, deselection, swapping, skipping, rotation, fifteen-style
 * moves, showing the hole and opening are separate types. A consumer therefore tells the cases
 * apart by runtime type and reads the fields. The records hold no behavior of their own.
 */
using Utils;

namespace GameLogic
{
    public class SelectPuzzleFxProcess : FxProcess
    {
        public readonly Index2<RightCoord> TileCoord;

        public SelectPuzzleFxProcess(Index2<RightCoord> tileCoord) : base(GroupType.PuzzleSimple)
        {
            TileCoord = tileCoord;
        }
    }

    public class DeselectPuzzleFxProcess : FxProcess
    {
        public DeselectPuzzleFxProcess() : base(GroupType.PuzzleSimple)
        {
        }
    }

    public class SwapPuzzleFxProcess : FxProcess
    {
        /// <summary>
        /// The two tiles of a swap are each given twice, once as Index2&lt;RightCoord&gt; and once
        /// as Index2&lt;RealCoord&gt;. The pairs match by number, so RightTileCoord1 belongs with
        /// RealTileCoord1 and RightTileCoord2 with RealTileCoord2.
        /// </summary>
        public readonly Index2<RightCoord> RightTileCoord1;
        public readonly Index2<RightCoord> RightTileCoord2;
        public readonly Index2<RealCoord> RealTileCoord1;
        public readonly Index2<RealCoord> RealTileCoord2;

        public SwapPuzzleFxProcess(Index2<RightCoord> rightTileCoord1, Index2<RightCoord> rightTileCoord2,
            Index2<RealCoord> realTileCoord1, Index2<RealCoord> realTileCoord2) : base(GroupType.PuzzleSimple)
        {
            RightTileCoord1 = rightTileCoord1;
            RightTileCoord2 = rightTileCoord2;
            RealTileCoord1 = realTileCoord1;
            RealTileCoord2 = realTileCoord2;
        }
    }
    
    public class SkipMovePuzzleFxProcess : FxProcess
    {
        /// <summary>
        /// As in the swap record, the single tile is identified in both coordinate kinds, and the
        /// Right and Real values describe the same tile.
        /// </summary>
        public readonly Index2<RightCoord> RightTileCoord;
        public readonly Index2<RealCoord> RealTileCoord;

        public SkipMovePuzzleFxProcess(Index2<RightCoord> rightTileCoord,
            Index2<RealCoord> realTileCoord) : base(GroupType.PuzzleSimple)
        {
            RightTileCoord = rightTileCoord;
            RealTileCoord = realTileCoord;
        }
    }

    public class RotatePuzzleFxProcess : FxProcess
    {
        public readonly Index2<RightCoord> TileCoord;
        /// <summary>
        /// Stored exactly as passed, with no clamping or normalization, so any int value reaches
        /// the consumer unchanged.
        /// </summary>
        public readonly int DirectionChange;
        public readonly bool NeedSound;
        public RotatePuzzleFxProcess(Index2<RightCoord> tileCoord, int directionChange, bool needSound) : base(GroupType.PuzzleSimple)
        {
            TileCoord = tileCoord;
            DirectionChange = directionChange;
            NeedSound = needSound;
        }
    }

    public class FifteenMovePuzzleFxProcess : FxProcess
    {
        /// <summary>
        /// The moved tile is carried in both coordinate kinds, matching the pattern of the swap and
        /// skip records.
        /// </summary>
        public readonly Index2<RightCoord> TileRightPosition;
        public readonly Index2<RealCoord> TileRealPosition;

        public FifteenMovePuzzleFxProcess(Index2<RightCoord> tileRightPosition, Index2<RealCoord> tileRealPosition) : base(GroupType.PuzzleSimple)
        {
            TileRightPosition = tileRightPosition;
            TileRealPosition = tileRealPosition;
        }
    }

    public class FifteenShowHoleFxProcess : FxProcess
    {
        public FifteenShowHoleFxProcess() : base(GroupType.PuzzleSimple)
        {
        }
    }

    public class OpenPuzzleFxProcess : FxProcess
    {
        public readonly Index2<RightCoord> TilePosition;
        public readonly bool NeedSound;

        public OpenPuzzleFxProcess(Index2<RightCoord> tilePosition, bool needSound) : base(GroupType.PuzzleSimple)
        {
            TilePosition = tilePosition;
            NeedSound = needSound;
        }
    }
}
