/*
 * Two-way index mapping: MapFront goes forward and MapBack goes back.
 */
using System.Runtime.CompilerServices;

namespace GameLogic
{
    public interface IBijection<TIndex1, TIndex2>
    {
        TIndex2 MapFront(TIndex1 i);

        TIndex1 MapBack(TIndex2 i);
    }
}
