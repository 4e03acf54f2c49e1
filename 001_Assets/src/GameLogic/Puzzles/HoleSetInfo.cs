/*
 * Set info sized by a hole count, with 0 passed as the base's second argument.
 */
namespace GameLogic
{
    public class HoleSetInfo : SetInfo1<HoleSetInfo>
    {
        public HoleSetInfo(int holeCount) : base(holeCount, 0)
        {
        }
    }
}
