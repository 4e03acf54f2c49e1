/*
 * Bijection between two SetInfo1 sets, held as two Array1 tables: FrontMap maps each first-set
 * element to a second-set Index1, and BackMap maps the other way.
 */
using System.Runtime.CompilerServices;

namespace GameLogic
{
    public interface IBijection1<TSetInfo1, TSetInfo2>
        where TSetInfo1 : SetInfo1<TSetInfo1> where TSetInfo2 : SetInfo1<TSetInfo2>
    {
        TSetInfo1 SetInfo1 { get; }

        TSetInfo2 SetInfo2 { get; }

        Array1<TSetInfo1, Index1<TSetInfo2>> FrontMap { get; }

        Array1<TSetInfo2, Index1<TSetInfo1>> BackMap { get; }
    }
}
