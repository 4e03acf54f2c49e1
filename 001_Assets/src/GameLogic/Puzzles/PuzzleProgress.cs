using System;
using DataBaseLib;
using UnityEngine;
using Utils;
using Random = System.Random;

namespace GameLogic
{
    /// <summary>
    /// Shared state flow. Gameplay moves to GameplayCompleted through CheckComplete, Skip or
    /// CheatComplete. Then it goes ShowWin, ShowAchievement, ShowDialog and finally Finished. The
    /// info, settings and quit-dialog states all return straight to Gameplay when hidden.
    /// </summary>
    public abstract class PuzzleProgress<TPuzzleStartSettings> : IPuzzleProgress where TPuzzleStartSettings : PuzzleStartSettings
    {
        protected readonly Random Random;
        public IStateMachineSwitcher StateMachine;
        public TPuzzleStartSettings PuzzleStartSettings;
        public readonly IPuzzleProfileManager PuzzleProfileManager;
        public PuzzleStateType State { get; private set; }
        public DialogTable DialogTable;
        public int CurrentDialogPhraseIndex;
        public float TimeTaken;
        /// <summary>
        /// Set only by Skip and passed to CompleteSublevel. Init and Restart leave it as it is.
        /// </summary>
        private bool Skipped;

        protected PuzzleProgress(TPuzzleStartSettings puzzleStartSettings, IPuzzleProfileManager puzzleProfileManager,
            IStateMachineSwitcher stateMachine, Random random)
        {
            Random = random;
            PuzzleProfileManager = puzzleProfileManager;
            StateMachine = stateMachine;
            PuzzleStartSettings = puzzleStartSettings;
            State = PuzzleStateType.Gameplay;
        }

        public abstract bool IsComplete();
        public int Row { get { return PuzzleStartSettings.Row; } }
        public int Column { get { return PuzzleStartSettings.Column; } }
        protected abstract void Generate();
        public abstract MoveResult SkipVirt();

        public void CheckComplete()
        {
            // Only ever moves forward to GameplayCompleted. An incomplete check leaves the state
            // unchanged.
            if (IsComplete())
            {
                State = PuzzleStateType.GameplayCompleted;
            }
        }

        public void OnUpdate(float elapse)
        {
            // The timer pauses outside Gameplay, for example while info, settings or the quit
            // dialog is open. Init and Restart do not reset it.
            if (State == PuzzleStateType.Gameplay)
            {
                TimeTaken += elapse;
            }
        }

        public MoveResult OnCompletePanelClick()
        {
            var moveResult = new MoveResult();
            moveResult.Add(new StartFireworkFxProcess());
            return moveResult;
        }

        public MoveResult OnInfoButtonClick(ILocalizer localizer)
        {
            State = PuzzleStateType.ShowInfo;
            var moveResult = new MoveResult();
            moveResult.Add(new PuzzleShowInfoFxProcess(GetPuzzleDescription(localizer)));
            return moveResult;
        }

        public MoveResult OnInfoButtonCloseClick()
        {
            State = PuzzleStateType.Gameplay;
            var moveResult = new MoveResult();
            moveResult.Add(new PuzzleHideInfoFxProcess());
            return moveResult;
        }

        public MoveResult OnPuzzleComplete()
        {
            State = PuzzleStateType.ShowWin;
            var moveResult = new MoveResult();
            moveResult.Add(new PuzzleShowWinPanelFxProcess());
            return moveResult;
        }

        public MoveResult OnWinClick(DataBase dataBase)
        {
            // The first completion writes to the profile and shows the achievement. Replaying an
            // already completed level skips both and returns an empty result.
            var currentState = PuzzleProfileManager.GetSublevelStateType(PuzzleStartSettings.LevelIndex).Logic;
            if (currentState != LevelStateType.Completed)
            {
                ProfileCompleteLevel();
                return ShowAchievement();
            }
            else
            {
                ChangeState();
                return new MoveResult();
            }
        }

        private void ProfileCompleteLevel()
        {
            // Profile updates happen before the current episode is read. That read then sees
            // whatever CompleteSublevel changed.
            PuzzleProfileManager.SetEpisodeItemStatus(
                SetInfoHelper.GetEpisodeIndex(PuzzleStartSettings.LevelIndex),
                EpisodeItemStatus.Unlocked);
            PuzzleProfileManager.SetAchievement(
                SetInfoHelper.GetEpisodeIndex(PuzzleStartSettings.LevelIndex));
            // TimeTaken is truncated to whole seconds, so 12.9 becomes 12.
            PuzzleProfileManager.CompleteSublevel(PuzzleStartSettings.LevelIndex, new ScoreInfo(), Skipped, (int)TimeTaken, false);
            var currentEpisodeIndex = PuzzleProfileManager.GetCurrentEpisodeIndex();

            // The last episode flags the final dialog. Any other episode flags the next episode's
            // start dialog.
            if (currentEpisodeIndex == SetInfoHelper.EpisodeSet.MaxIndex)
            {
                PuzzleProfileManager.SetNeedShowFinalDialog();
            }
            else
            {
                var nextEpisodeIndex = currentEpisodeIndex.Plus(1);
                PuzzleProfileManager.SetEpisodeNeedShowStartDialog(nextEpisodeIndex);
            }
        }

        private MoveResult ShowAchievement()
        {
            State = PuzzleStateType.ShowAchievement;
            var moveResult = new MoveResult();
            moveResult.Add(new ShowAchievementWindowFxProcess(SetInfoHelper.GetEpisodeIndex(PuzzleStartSettings.LevelIndex)));
            return moveResult;
        }

        public MoveResult OnAchievementOkClick(DataBase dataBase)
        {
            return ShowDialog(dataBase);
        }

        

        private MoveResult ShowDialog(DataBase dataBase)
        {
            State = PuzzleStateType.ShowDialog;
            var episodeTable = DataBaseHelper.GetEpisodeTable(dataBase, SetInfoHelper.GetEpisodeIndex(PuzzleStartSettings.LevelIndex));
            var dialogTable = episodeTable.GetFinishDialogTable();
            DialogTable = dialogTable;
            CurrentDialogPhraseIndex = 0;
            // Index 0 is read without a check, so the finish dialog needs at least one phrase.
            var nextPhraseTable = dialogTable.DialogPhraseList[CurrentDialogPhraseIndex];
            var moveResult = new MoveResult();
            var hideAchievementWindowFxProcess = moveResult.Add(new HideAchievementWindowFxProcess());
            var dialogStartFxProcess = moveResult.Add(new DialogStartFxProcess());
            var dialogShowCloudProcess = moveResult.Add(new DialogShowCloudFxProcess(nextPhraseTable.Direction));
            var dialogShowTextProcess = moveResult.Add(new DialogShowTextFxProcess(nextPhraseTable.TranslateText));
            // Hiding the achievement runs alongside the dialog start. The cloud waits for the
            // start, and the text waits for the cloud.
            dialogShowCloudProcess.StartAfter(dialogStartFxProcess);
            dialogShowTextProcess.StartAfter(dialogShowCloudProcess);
            return moveResult;
        }

        public MoveResult ShowNextDialog()
        {
            // The index advances before the bounds check. With 3 phrases, the first two calls show
            // phrases 1 and 2, and the third call finishes.
            CurrentDialogPhraseIndex++;
            var moveResult = new MoveResult();
            if (CurrentDialogPhraseIndex < DialogTable.DialogPhraseList.Count)
            {
                var nextPhraseTable = DialogTable.DialogPhraseList[CurrentDialogPhraseIndex];
                var dialogHideTextFxProcess = moveResult.Add(new DialogHideTextFxProcess());
                var dialogShowTextProcess = moveResult.Add(new DialogShowTextFxProcess(nextPhraseTable.TranslateText));
                dialogShowTextProcess.StartAfter(dialogHideTextFxProcess);
            }
            else
            {
                State = PuzzleStateType.Finished;
                var dialogHideTextFxProcess = moveResult.Add(new DialogHideTextFxProcess());
                // The state switch is requested here, while the hide effect is only returned for
                // the caller to play.
                ChangeState();
            }
            return moveResult;
        }

        public void CheatComplete()
        {
            State = PuzzleStateType.GameplayCompleted;
        }

        public void ShowQuitDialog()
        {
            State = PuzzleStateType.ShowQuitDialog;
        }

        public void HideQuitDialog()
        {
            State = PuzzleStateType.Gameplay;
        }

        public void ShowSettings()
        {
            State = PuzzleStateType.ShowSettings;
        }

        public void HideSettings()
        {
            State = PuzzleStateType.Gameplay;
        }

        /// <summary>
        /// A pending profile dialog sends the player to the store state. Otherwise they return to
        /// the level menu.
        /// </summary>
        private void ChangeState()
        {
            if (PuzzleProfileManager.ExistDialogToShow())
            {
                StateMachine.SetStoreState(true);
            }
            else
            {
                StateMachine.SetLevelMenuState();
            }
        }

        public MoveResult Init()
        {
            // Init and Restart do the same work: back to Gameplay, regenerate, then play the init
            // effect.
            State = PuzzleStateType.Gameplay;
            Generate();
            var moveResult = new MoveResult();
            moveResult.Add(new PuzzleInitFxProcess());
            return moveResult;
        }

        public MoveResult Restart()
        {
                State = PuzzleStateType.Gameplay;
                Generate();
                var moveResult = new MoveResult();
                moveResult.Add(new PuzzleInitFxProcess());
                return moveResult;
        }

        public abstract string GetPuzzleDescription(ILocalizer localizer);

        public MoveResult Skip()
        {
            // State and Skipped are set before SkipVirt, so the derived skip already sees a
            // completed, skipped puzzle.
            State = PuzzleStateType.GameplayCompleted;
            Skipped = true;
            return SkipVirt();
        }
    }
}
