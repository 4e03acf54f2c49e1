/*
 * One-dimensional set of right columns whose size and start index come from the caller, with start
 * index 0 by default.
 */
namespace GameLogic
{
    public class RightColumn: SetInfo1<RightColumn>
    {
        public RightColumn(int count, int startIndex = 0)
            : base(count, startIndex)
        {
        }
    }
}
