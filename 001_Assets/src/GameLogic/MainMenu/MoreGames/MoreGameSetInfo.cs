/*
 * Declares a SetInfo1 type for more-games entries, with fixed constructor arguments.
 */
namespace GameLogic
{
    public class MoreGameSetInfo : SetInfo1<MoreGameSetInfo>
    {
        public MoreGameSetInfo() : base(9, 1) { }
    }
}
