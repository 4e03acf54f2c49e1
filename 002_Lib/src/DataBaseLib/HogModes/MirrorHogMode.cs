/*
 * Hog mirror modes numbered 1 to 5, with Single first.
 */
namespace DataBaseLib
{
    public enum MirrorHogMode
    {
        Single = 1,
        PickSame,
        PickDifferent,
        TotalPerformance1,
        TotalPerformance2
    }
}
