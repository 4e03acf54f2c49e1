/*
 * One-dimensional set of real rows whose size and start index come from the caller, with start
 * index 0 by default.
 */
using UnityEngine;

namespace GameLogic
{
    public class RealRow: SetInfo1<RealRow>
    {
        public RealRow(int count, int startIndex = 0)
            : base(count, startIndex)
        {
        }
    }
}
