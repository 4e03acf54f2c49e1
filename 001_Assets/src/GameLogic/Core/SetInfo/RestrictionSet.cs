namespace GameLogic
{
    public class RestrictionSet: SetInfo1<RestrictionSet>
    {
        public RestrictionSet()
            : base(5, 1)
        {
        }
    }
}
