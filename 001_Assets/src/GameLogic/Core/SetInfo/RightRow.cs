/*
 * One-dimensional set of right rows whose size and start index come from the caller, with start
 * index 0 by default.
 */
using UnityEngine;

namespace GameLogic
{
    public class RightRow: SetInfo1<RightRow>
    {
        public RightRow(int count, int startIndex = 0)
            : base(count, startIndex)
        {
        }
    }
}
