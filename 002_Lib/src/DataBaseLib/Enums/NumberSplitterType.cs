/*
 * Number splitter choices; None is zero, so it is the default.
 */
namespace DataBaseLib
{
    public enum NumberSplitterType
    {
        None,
        Dot,
        Space,
        Comma
    }
}
