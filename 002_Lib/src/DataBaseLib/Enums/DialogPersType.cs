/*
 * Dialog character kinds, numbered from 1 upward, so a default zero value names none.
 */
namespace DataBaseLib
{
    public enum DialogPersType
    {
        Panther = 1,
        Sloth,
        Squirrel,
        Hare,
        Sheep,
        Turkey,
        Rat,
        GreenHog,
        YellowHog,
        Seal,
        Polar,
        Fox,
        Raccoon
    }
}
