/*
 * Hog bonus modes: No is 1 and TimeBonus is 2.
 */
namespace DataBaseLib
{
    public enum BonusHogMode
    {
        No = 1,
        TimeBonus
    }
}
