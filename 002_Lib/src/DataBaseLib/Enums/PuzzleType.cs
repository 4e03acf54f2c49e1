/*
 * Puzzle kinds numbered 1 to 10, where each member's numeric suffix equals its underlying value.
 */
namespace DataBaseLib
{
    public enum PuzzleType
    {
        Puzzle1Swap = 1,
        Puzzle2Memory,
        Puzzle3Rotate,
        Puzzle4Fiftteen,
        Puzzle5Shift,
        Puzzle6SwapRowColumn,
        Puzzle7SwapNearMirror,
        Puzzle8SwapVerticalHorizontal,
        Puzzle9SwapNearDiagonal,
        Puzzle10SwapCenterToTop
    }
}
