/*
 * Hog restriction modes: No is 1, then color and shape.
 */
namespace DataBaseLib
{
    public enum RestrictionHogMode
    {
        No = 1,
        ColorRestriction,
        ShapeRestriction
    }
}
