/*
 * Index set of fake profiles: GameplayHelper.FakeProfileCount entries, start index 0.
 */
namespace GameLogic
{
    public class FakeProfileSet: SetInfo1<FakeProfileSet>
    {
        public FakeProfileSet()
            : base(GameplayHelper.FakeProfileCount, 0)
        {
        }
    }
}
