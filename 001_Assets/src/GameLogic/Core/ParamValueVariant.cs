/*
 * Names each position within single, pair, triple and quad groups, numbered from one; ten members
 * in all.
 */
namespace GameLogic
{
    public enum ParamValueVariant
    {
        SinglePosition1 = 1,

        PairPosition1,

        PairPosition2,

        TriplePosition1,

        TriplePosition2,

        TriplePosition3,

        QuadPosition1,

        QuadPosition2,

        QuadPosition3,

        QuadPosition4
    }
}
