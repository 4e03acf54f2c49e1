/*
 * Wraps a function as a list operation whose Traverse yields exactly one value: the function
 * applied to the given input.
 */
using System;
using System.Collections.Generic;

namespace GameLogic
{
    public class ZipListOperation<TI, TS> : IListOperation<TI, TS>
    {
        private readonly Func<TI, TS> Fun;

        public ZipListOperation(Func<TI, TS> fun)
        {
            Fun = fun;
        }

        public IEnumerable<TS> Traverse(TI i)
        {
            yield return Fun(i);
        }
    }
}
