/*
 * Sublevel kinds with explicit values one and two; zero matches neither.
 */
namespace GameLogic
{
    public enum SublevelType
    {
        Hog = 1,
        Puzzle = 2
    }
}
