namespace GameLogic
{
    public class SublevelSet: SetInfo1<SublevelSet>
    {
        public SublevelSet()
            : base(8, 1)
        {
        }
    }
}
