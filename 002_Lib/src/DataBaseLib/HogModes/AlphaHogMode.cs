/*
 * Hog alpha modes: Opaque is 1 and Transparent is 2.
 */
namespace DataBaseLib
{
    public enum AlphaHogMode
    {
        Opaque = 1,
        Transparent
    }
}
