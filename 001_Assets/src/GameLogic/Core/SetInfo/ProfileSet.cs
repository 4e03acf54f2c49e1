namespace GameLogic
{
    public class ProfileSet: SetInfo1<ProfileSet>
    {
        public ProfileSet()
            : base(5, 0)
        {
        }
    }
}
