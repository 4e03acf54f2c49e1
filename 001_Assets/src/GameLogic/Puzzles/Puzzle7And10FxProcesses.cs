/*
 * Declares effect processes in the PuzzleSimple group that carry only the coordinates an effect
 * needs. Each stores its constructor arguments in readonly fields and has no other behaviour.
 */
using Utils;
using DataBaseLib;

namespace GameLogic
{
    /// <summary>
    /// Carries the right coordinates of two tiles.
    /// </summary>
    public class MirrorMovePuzzleFxProcess : FxProcess
    {
        public readonly Index2<RightCoord> TileRightCoord1;
        public readonly Index2<RightCoord> TileRightCoord2;

        public MirrorMovePuzzleFxProcess(Index2<RightCoord> tileRightCoord1, Index2<RightCoord> tileRightCoord2) : base(GroupType.PuzzleSimple)
        {
            TileRightCoord1 = tileRightCoord1;
            TileRightCoord2 = tileRightCoord2;
        }
    }

    /// <summary>
    /// Pairs one tile's right coordinate with a real slot.
    /// </summary>
    public class Puzzle10DropPuzzleFxProcess : FxProcess
    {
        public readonly Index2<RightCoord> RightCoord;
        public readonly Index2<RealCoord> RealCoord;

        public Puzzle10DropPuzzleFxProcess(Index2<RightCoord> rightCoord, Index2<RealCoord> realCoord) : base(GroupType.PuzzleSimple)
        {
            RightCoord = rightCoord;
            RealCoord = realCoord;
        }
    }

    /// <summary>
    /// Pairs one tile's right coordinate with a real slot, like the drop process.
    /// </summary>
    public class Puzzle10MovePuzzleFxProcess : FxProcess
    {
        public readonly Index2<RightCoord> RightCoord;
        public readonly Index2<RealCoord> RealCoord;

        public Puzzle10MovePuzzleFxProcess(Index2<RightCoord> rightCoord, Index2<RealCoord> realCoord) : base(GroupType.PuzzleSimple)
        {
            RightCoord = rightCoord;
            RealCoord = realCoord;
        }
    }

    /// <summary>
    /// Carries no data; its type alone identifies the effect.
    /// </summary>
    public class Puzzle10ShowHoleFxProcess : FxProcess
    {
        public Puzzle10ShowHoleFxProcess() : base(GroupType.PuzzleSimple)
        {
        }
    }
}
