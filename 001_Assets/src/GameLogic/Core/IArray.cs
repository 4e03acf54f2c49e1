/*
 * Indexed store: read and write a value by index, and enumerate the indices.
 */
using System.Collections.Generic;

namespace GameLogic
{
    public interface IArray<TIndex, TValue>
    {
        TValue Get(TIndex index1);

        void Set(TIndex index1, TValue value);

        IEnumerable<TIndex> TraverseIndex();
    }
}
