/*
 * States a puzzle passes through, from gameplay through overlays such as settings, win and dialog,
 * to finished.
 */
namespace GameLogic
{
    public enum PuzzleStateType
    {
        Gameplay,
        GameplayCompleted,
        ShowSettings,
        ShowQuitDialog,
        ShowWin,
        ShowAchievement,
        ShowDialog,
        ShowInfo,
        Finished
    }
}
