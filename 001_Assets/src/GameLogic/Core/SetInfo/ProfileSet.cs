/*
 * Index set of profiles: GameplayHelper.ProfileCount entries, start index 0.
 */
namespace GameLogic
{
    public class ProfileSet: SetInfo1<ProfileSet>
    {
        public ProfileSet()
            : base(GameplayHelper.ProfileCount, 0)
        {
        }
    }
}
