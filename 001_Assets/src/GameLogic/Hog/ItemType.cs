/*
 * Four item categories, numbered from zero: main, waste, blocker and star.
 */
namespace GameLogic
{
    public enum ItemType
    {
        Main,
        Waste,
        Blocker,
        Star
    }
}
