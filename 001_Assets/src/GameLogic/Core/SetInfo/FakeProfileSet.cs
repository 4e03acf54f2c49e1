namespace GameLogic
{
    public class FakeProfileSet: SetInfo1<FakeProfileSet>
    {
        public FakeProfileSet()
            : base(5, 0)
        {
        }
    }
}
