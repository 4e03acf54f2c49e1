/*
 * Four position values numbered from one, so zero matches no member.
 */
using GameLogic;

namespace GameLogic
{
    public enum ParamValue
    {
        Position1 = 1,
        Position2,
        Position3,
        Position4
    }
}
