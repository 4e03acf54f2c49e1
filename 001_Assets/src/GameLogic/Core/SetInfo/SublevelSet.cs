/*
 * Index set of sublevels: GameplayHelper.SublevelCount entries, start index 1.
 */
namespace GameLogic
{
    public class SublevelSet: SetInfo1<SublevelSet>
    {
        public SublevelSet()
            : base(GameplayHelper.SublevelCount, 1)
        {
        }
    }
}
