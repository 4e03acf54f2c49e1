namespace GameLogic
{
    public class LeaderboardSet: SetInfo1<LeaderboardSet>
    {
        public LeaderboardSet()
            : base(6, 1)
        {
        }
    }
}
