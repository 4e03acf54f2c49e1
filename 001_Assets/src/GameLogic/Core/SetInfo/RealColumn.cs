/*
 * One-dimensional set of real columns whose size and start index come from the caller, with start
 * index 0 by default.
 */
namespace GameLogic
{
    public class RealColumn: SetInfo1<RealColumn>
    {
        public RealColumn(int count, int startIndex = 0)
            : base(count, startIndex)
        {
        }
    }
}
