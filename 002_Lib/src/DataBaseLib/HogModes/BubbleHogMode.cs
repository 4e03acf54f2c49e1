/*
 * Hog bubble modes: No is 1 and Exist is 2.
 */
namespace DataBaseLib
{
    public enum BubbleHogMode
    {
        No = 1,
        Exist
    }
}
