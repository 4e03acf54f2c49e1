/*
 * Enumerates the TS values for a given TI input; TI is contravariant.
 */
using System.Collections.Generic;

namespace GameLogic
{
    public interface IListOperation<in TI, TS>
    {
        IEnumerable<TS> Traverse(TI i);
    }
}
