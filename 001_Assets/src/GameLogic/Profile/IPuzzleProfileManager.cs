/*
 * Puzzle-side profile access added to sublevel completion. It reads a sublevel's state and the
 * current episode, sets episode item status and achievements, marks start and final dialogs to
 * show, and checks whether any dialog is pending.
 */
namespace GameLogic
{
    public interface IPuzzleProfileManager : ILevelProfileManager
    {
        LevelStateTypeLvValue GetSublevelStateType(Index2<LevelSet> levelIndex);

        Index1<EpisodeSet> GetCurrentEpisodeIndex();

        void SetEpisodeItemStatus(Index1<EpisodeSet> episodeIndex, EpisodeItemStatus episodeItemStatus);

        void SetAchievement(Index1<EpisodeSet> episodeIndex);

        void SetEpisodeNeedShowStartDialog(Index1<EpisodeSet> episodeIndex);

        void SetNeedShowFinalDialog();

        bool ExistDialogToShow();
    }
}
