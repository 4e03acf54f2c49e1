/*
 * Hog-side profile access: reads an episode's item status and sets the leaderboard level, on top
 * of sublevel completion.
 */
namespace GameLogic
{
    public interface IHogProfileManager : ILevelProfileManager
    {
        EpisodeItemStatusLvValue GetEpisodeItemStatus(Index1<EpisodeSet> episodeIndex);

        void SetLeaderboardLevelIndex(Index2<LevelSet> levelIndex);
    }
}
