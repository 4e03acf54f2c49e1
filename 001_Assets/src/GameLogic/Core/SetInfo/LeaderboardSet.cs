/*
 * Index set of leaderboard slots: GameplayHelper.LeaderboardSlotCount entries, start index 1.
 */
namespace GameLogic
{
    public class LeaderboardSet: SetInfo1<LeaderboardSet>
    {
        public LeaderboardSet()
            : base(GameplayHelper.LeaderboardSlotCount, 1)
        {
        }
    }
}
