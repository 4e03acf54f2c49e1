/*
 * Hog rotation modes: NoRotation is 1 and ExistRotation is 2.
 */
namespace DataBaseLib
{
    public enum RotationHogMode
    {
        NoRotation = 1,
        ExistRotation
    }
}
