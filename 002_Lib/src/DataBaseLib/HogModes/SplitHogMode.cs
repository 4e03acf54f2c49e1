/*
 * Hog split modes numbered 1 to 4, with Single first.
 */
namespace DataBaseLib
{
    public enum SplitHogMode
    {
        Single = 1,
        SplitHorizontalPickDifferent,
        SplitVerticalPickDifferent,
        SplitCrossPickDifferent
    }
}
