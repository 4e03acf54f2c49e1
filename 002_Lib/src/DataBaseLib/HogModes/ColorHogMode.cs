/*
 * Hog color modes numbered 1 to 8, starting with Single; zero names none.
 */
namespace DataBaseLib
{
    public enum ColorHogMode
    {
        Single = 1,
        HuePickSame,
        HuePickDifferent,
        Monochrome,
        ColorMonochromePair,
        InactiveItemIsTransparent,
        TotalPerformance1,
        TotalPerformance2
    }
}
