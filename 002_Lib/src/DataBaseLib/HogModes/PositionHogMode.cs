/*
 * Hog position modes numbered 1 to 12, from Random through FigureHeart; zero names no mode.
 */
namespace DataBaseLib
{
    public enum PositionHogMode
    {
        Random = 1,
        OneHeap,
        SeveralHeap,
        FigureRound,
        FigureSquare,
        FigureTriangle,
        FigureCross,
        FigureLines,
        FigureSpiral,
        FigureH,
        Grid,
        FigureHeart
    }
}
