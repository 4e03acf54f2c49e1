/*
 * Tracks a puzzle's progress: its grid size, its current PuzzleStateType, and its responses to
 * clicks, dialogs, skip and restart. Most operations return a MoveResult. The update, settings
 * display and cheat completion return nothing, and the description comes back as a localized
 * string.
 */
using DataBaseLib;
using UnityEngine;

namespace GameLogic
{
    public interface IPuzzleProgress
    {
        int Row { get; }

        int Column { get; }

        PuzzleStateType State { get; }

        void OnUpdate(float elapse);

        MoveResult OnCompletePanelClick();

        MoveResult OnInfoButtonClick(ILocalizer localizer);

        MoveResult OnInfoButtonCloseClick();

        MoveResult OnWinClick(DataBase dataBase);

        MoveResult OnAchievementOkClick(DataBase dataBase);

        MoveResult OnPuzzleComplete();

        MoveResult ShowNextDialog();

        string GetPuzzleDescription(ILocalizer localizer);

        void CheatComplete();

        void ShowSettings();

        void HideSettings();

        MoveResult Skip();

        MoveResult Init();

        MoveResult Restart();
    }
}
