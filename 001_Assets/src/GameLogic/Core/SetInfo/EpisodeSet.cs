/*
 * Index set of episodes: GameplayHelper.EpisodeCount entries, start index 1.
 */
namespace GameLogic
{
    public class EpisodeSet: SetInfo1<EpisodeSet>
    {
        public EpisodeSet()
            : base(GameplayHelper.EpisodeCount, 1)
        {
        }
    }
}
