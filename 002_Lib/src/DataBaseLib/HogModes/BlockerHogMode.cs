/*
 * Hog blocker modes numbered 1 to 5, where No is 1.
 */
namespace DataBaseLib
{
    public enum BlockerHogMode
    {
        No = 1,
        Exist,
        ExistRemoveAfterN,
        ExistRemoveAfterSpecific,
        AlwaysOne
    }
}
