/*
 * Index set of restrictions: GameplayHelper.RestrictionCount entries, start index 1.
 */
namespace GameLogic
{
    public class RestrictionSet: SetInfo1<RestrictionSet>
    {
        public RestrictionSet()
            : base(GameplayHelper.RestrictionCount, 1)
        {
        }
    }
}
