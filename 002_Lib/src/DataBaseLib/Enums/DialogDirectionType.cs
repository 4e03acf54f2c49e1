/*
 * Dialog direction values, numbered from 1, so zero names none.
 */
namespace DataBaseLib
{
    public enum DialogDirectionType
    {
        Left = 1,
        Right,
        LeftTop
    }
}
