/*
 * Adds puzzle effects to the dialog visuals: one-time init, info text, the win panel, and showing
 * or hiding an episode's achievement.
 */
namespace GameLogic
{
    public interface IPuzzleFxController : IDialogFxController
    {
        void Init();

        void ShowInfo(string description);

        void HideInfo();

        void ShowWinPanel();

        void ShowAchievement(Index1<EpisodeSet> episodeIndex);

        void HideAchievement();
    }
}
