/*
 * Runs one puzzle level and is the base for every concrete puzzle type. The constructor wires the
 * GUI panels, then builds the progress, grid manager and FX controller through abstract factories,
 * in that order, because each later piece takes the one before it. Each frame OnUpdate ticks every
 * part. When no FX process is running, it moves the puzzle on by state: win handling, or waiting
 * for a click on the win screen or a dialog. Panel callbacks become Progress calls, and Progress
 * returns FX processes that FxController plays. The profile-manager members forward to
 * StateMachineData.
 */
using System;
using DataBaseLib;
using UnityEngine;
using Utils;

namespace GameLogic
{
    /// <summary>
    /// Subclasses fix the four type arguments and supply the three factories and OnWin; the class
    /// itself acts as listener for all its panels and as the profile manager handed to Progress.
    /// </summary>
    public abstract class PuzzleController<
        TStartSettings, TPuzzleProgress, TGridManager, TPuzzleFxController> : IPuzzleController, IPuzzleProfileManager,
        PuzzleHelpPanelGui.IListener, PuzzleWinPanelGui.IListener, PuzzleTopRightPanelGui.IListener,
        PuzzleTopLeftPanelGui.IListener,
        SettingsPanelGui.IListener, AchievementPanelGui.IListener, ILevelProfileManager
        where TStartSettings : PuzzleStartSettings
        where TPuzzleProgress : IPuzzleProgress
        where TGridManager : IPuzzleGridManager
        where TPuzzleFxController : FxController
    {
        protected readonly PuzzleSceneHierarchy SceneHierarchy;
        protected readonly TStartSettings PuzzleStartSettings;
        protected readonly Camera Camera;

        private readonly TextGui LevelNumberText;

        private readonly PuzzlePanelGui PuzzlePanelGui;
        private readonly PuzzleTopRightPanelGui PuzzleTopRightPanelGui;
        private readonly PuzzleTopLeftPanelGui PuzzleTopLeftPanelGui;
        private readonly PuzzleHelpPanelGui PuzzleHelpPanelGui;
        private readonly PuzzleCompletedPanelGui PuzzleCompletedPanelGui;
        private readonly PuzzleWinPanelGui PuzzleWinPanelGui;
        private readonly SettingsPanelGui SettingsPanelGui;
        private readonly DialogueController DialogueController;
        private readonly ZtmlPanelGui ZtmlPanelGui;
        private readonly AchievementPanelGui AchievementPanelGui;

        /// <summary>
        /// Shared game-wide services (database, profile, settings, cursor, cheats, platform,
        /// random) that the controller reads when building Progress and when forwarding profile
        /// calls.
        /// </summary>
        protected readonly StateMachineData StateMachineData;
        private readonly IStateMachine StateMachine;

        /// <summary>
        /// Progress owns the puzzle state that OnUpdate switches on; the grid manager and FX
        /// controller are built from it in the constructor.
        /// </summary>
        protected readonly TPuzzleProgress Progress;
        protected readonly TGridManager GridManager;
        protected readonly TPuzzleFxController FxController;

        /// <summary>
        /// Gets this controller as the profile manager, so progress saves results through the
        /// forwarding members at the end of the class, and gets the shared Random from
        /// StateMachineData.
        /// </summary>
        protected abstract TPuzzleProgress ConstructPuzzleProgress(TStartSettings puzzleStartSettings,
            IPuzzleProfileManager puzzleProfileManager, IStateMachineSwitcher stateMachine, System.Random random);

        protected abstract TGridManager ConstructGridManager(TPuzzleProgress progress);

        /// <summary>
        /// Receives a pack holding the already built grid manager and the panels, so the FX renders
        /// can reach the GUI without going through this controller.
        /// </summary>
        protected abstract TPuzzleFxController ConstructPuzzleFxController(
            PuzzleGuiPack<TGridManager> puzzleGuiPack);

        /// <summary>
        /// Called from OnUpdate when the state is GameplayCompleted and no FX process is running,
        /// just before the completion FX process is executed.
        /// </summary>
        protected abstract void OnWin();

        protected PuzzleController(
            TStartSettings puzzleStartSettings,
            PuzzlePanelGui puzzlePanelGui,
            PuzzleTopRightPanelGui puzzleTopRightPanelGui,
            PuzzleTopLeftPanelGui puzzleTopLeftPanelGui,
            PuzzleHelpPanelGui puzzleHelpPanelGui,
            PuzzleCompletedPanelGui puzzleCompletedPanelGui,
            PuzzleWinPanelGui puzzleWinPanelGui,
            DialogueController dialogueController,
            SettingsPanelGui settingsPanelGui,
            AchievementPanelGui achievementPanelGui,
            ZtmlPanelGui ztmlPanelGui,
            StateMachineData stateMachineData, IStateMachine stateMachine)
        {
            PuzzleStartSettings = puzzleStartSettings;

            PuzzlePanelGui = puzzlePanelGui;
            PuzzleTopRightPanelGui = puzzleTopRightPanelGui;
            PuzzleTopLeftPanelGui = puzzleTopLeftPanelGui;
            PuzzleHelpPanelGui = puzzleHelpPanelGui;
            PuzzleCompletedPanelGui = puzzleCompletedPanelGui;
            PuzzleWinPanelGui = puzzleWinPanelGui;
            DialogueController = dialogueController;
            AchievementPanelGui = achievementPanelGui;
            SettingsPanelGui = settingsPanelGui;
            ZtmlPanelGui = ztmlPanelGui;

            StateMachine = stateMachine;
            StateMachineData = stateMachineData;
            // The level number label is looked up by object name in the scene; its text is set
            // only in RefreshLocalization.
            LevelNumberText = new TextGui(RenderHelper.Find("LevelNumberText"));
            SceneHierarchy = new PuzzleSceneHierarchy();
            // Camera.main is read once here, so the camera tagged as main at construction time is
            // the one subclasses use.
            Camera = Camera.main;

            SettingsPanelGui.RefreshAll();

            // Construction order matters: the grid manager needs Progress, and the FX pack needs
            // the grid manager, so swapping these calls would pass an unassigned field.
            Progress = ConstructPuzzleProgress(puzzleStartSettings, this,
                StateMachine,
                stateMachineData.Random);
            GridManager = ConstructGridManager(Progress);
            FxController = ConstructPuzzleFxController(new PuzzleGuiPack<TGridManager>(GridManager, ZtmlPanelGui, PuzzleHelpPanelGui,
                PuzzleCompletedPanelGui,
                PuzzleTopRightPanelGui, PuzzleTopLeftPanelGui, DialogueController, AchievementPanelGui, StateMachineData.PlatformController));

            PuzzleTopLeftPanelGui.ShowInstantly();

            // Progress.Init returns the opening FX process; executing it here means the first
            // OnUpdate already finds FxController busy until the intro finishes.
            var puzzleFxProcess = Progress.Init();
            FxController.Execute(puzzleFxProcess);
        }

        /// <summary>
        /// True only while the player is actually solving, so subclasses can gate input during win,
        /// dialog or settings states.
        /// </summary>
        protected bool Enable => Progress.State == PuzzleStateType.Gameplay;

        /// <summary>
        /// Every component is ticked first, even while an FX process plays, so animations and
        /// panels keep moving; state handling comes only after.
        /// </summary>
        public virtual void OnUpdate(float elapse)
        {
            Progress.OnUpdate(elapse);
            FxController.OnUpdate(elapse);
            GridManager.OnUpdate(elapse);
            PuzzleTopRightPanelGui.OnUpdate(elapse);
            PuzzleTopLeftPanelGui.OnUpdate(elapse);
            PuzzleHelpPanelGui.OnUpdate(elapse);
            PuzzleCompletedPanelGui.OnUpdate(elapse);
            PuzzleWinPanelGui.OnUpdate(elapse);
            SettingsPanelGui.OnUpdate(elapse);
            AchievementPanelGui.OnUpdate(elapse);
            ZtmlPanelGui.OnUpdate(elapse);
            DialogueController.OnUpdate(elapse);

            // While an FX process runs, state transitions wait. Because GetMouseButtonDown is true
            // only on the frame the button goes down, a click made during an animation is not
            // queued and is lost.
            if (FxController.InProcess())
                return;

            switch (Progress.State)
            {
                // Example: the last tile is placed, and Progress moves to GameplayCompleted. On
                // the next idle frame OnWin runs, and the process from OnPuzzleComplete starts and
                // keeps FxController busy.
                case PuzzleStateType.GameplayCompleted:
                    OnWin();
                    FxController.Execute(Progress.OnPuzzleComplete());
                    break;

                case PuzzleStateType.ShowWin:
                    // Left-button press only; on mobile Unity maps touches to this button, so a
                    // tap also advances the win screen.
                    if (Input.GetMouseButtonDown(0))
                        FxController.Execute(Progress.OnWinClick(StateMachineData.DataBase));
                    break;

                case PuzzleStateType.ShowDialog:
                    if (Input.GetMouseButtonDown(0))
                        FxController.Execute(Progress.ShowNextDialog());
                    break;
            }
        }

        /// <summary>
        /// The label shows a number derived from the level index by GameplayHelper, not the raw
        /// index.
        /// </summary>
        public void RefreshLocalization()
        {
            LevelNumberText.SetText(GameplayHelper.GetSublevelTotalNumber(PuzzleStartSettings.LevelIndex));
            PuzzleWinPanelGui.RefreshLocalization();
            PuzzleCompletedPanelGui.RefreshLocalization();
            AchievementPanelGui.RefreshLocalization();
            SettingsPanelGui.RefreshLocalization();
        }

        /// <summary>
        /// Opens settings on top of the puzzle: the Ztml panel is shown with Skip and Progress is
        /// told so that it can leave its gameplay state.
        /// </summary>
        public void OnCloseButtonClick()
        {
            SettingsPanelGui.SetVisible(true);
            ZtmlPanelGui.SetVisible(true, MoveableProcessType.Skip);
            Progress.ShowSettings();
        }

        /// <summary>
        /// The help text comes from Progress, which reads StateMachineData; the returned process
        /// shows the help panel through the FX controller.
        /// </summary>
        public void OnInfoButtonClick()
        {
            var puzzleFxProcess = Progress.OnInfoButtonClick(StateMachineData);
            FxController.Execute(puzzleFxProcess);
        }
        
        public void OnEnter(AnimationTriggerType closeButtonAnimation, AnimationTriggerType leftArrowButtonAnimation, AnimationTriggerType rightArrowButtonAnimation)
        {
            PuzzleTopRightPanelGui.Play(closeButtonAnimation);
        }

        public void OnExit(bool hideCloseButton, bool hideLeftArrowButton, bool hideRightArrowButton)
        {
            if (hideCloseButton)
                PuzzleTopRightPanelGui.Hide();
        }

        /// <summary>
        /// Closing help goes back through Progress, so the state change and the panel hiding stay
        /// paired in one FX process.
        /// </summary>
        public void OnPuzzleHelpOkButtonClick()
        {
            var puzzleFxProcess = Progress.OnInfoButtonCloseClick();
            FxController.Execute(puzzleFxProcess);
        }

        public void OnPuzzleWinOkButtonClick()
        {
        }

        /// <summary>
        /// Returns true only on the frame the Complete button was pressed, after Progress has
        /// marked the puzzle solved.
        /// </summary>
        public bool OnCheatGui()
        {
            // The FX controller's own cheat GUI gets the state of the P cheat key.
            FxController.OnCheatGui(StateMachineData.CheatManager.GetCheatKey(KeyCode.P));

            if (GUILayout.Button("Complete", GUILayout.Height(50)))
            {
                Progress.CheatComplete();    
                return true;
            }

            return false;
        }

        /// <summary>
        /// This controller treats the settings OK button as unreachable and throws if it is ever
        /// clicked.
        /// </summary>
        public void OnSettingsOkButtonClick()
        {
            throw new ImpossibleHappenException();
        }

        public void OnSettingsSetSoundVolume(float volume)
        {
            StateMachineData.SettingsManager.SoundVolume.Value = volume;
        }

        public void OnSettingsSetMusicVolume(float volume)
        {
            StateMachineData.SettingsManager.MusicVolume.Value = volume;
        }

        public void OnChangeFullscreen(bool fullscreen)
        {
            RenderHelper.RefreshResolution(fullscreen);
        }

        public void OnChangeCustomCursor(bool customCursor)
        {
            StateMachineData.CursorManager.UseCustomCursor = customCursor;
        }

        public void OnSettingsDifficultyButtonClick()
        {
            throw new ImpossibleHappenException();
        }

        /// <summary>
        /// Restart runs the progress reset first, then closes both overlay panels directly without
        /// calling Progress.HideSettings.
        /// </summary>
        public void OnSettingsRestartButtonClick()
        {
            var fxProcess = Progress.Restart();
            FxController.Execute(fxProcess);
            
            ZtmlPanelGui.SetVisible(false, MoveableProcessType.Skip);
            SettingsPanelGui.SetVisible(false);
        }

        /// <summary>
        /// Same flow as restart, but Progress.Skip produces the process, which leads toward
        /// completing the level without solving it.
        /// </summary>
        public void OnSettingsSkipButtonClick()
        {
            var fxProcess = Progress.Skip();
            FxController.Execute(fxProcess);
            
            ZtmlPanelGui.SetVisible(false, MoveableProcessType.Skip);
            SettingsPanelGui.SetVisible(false);
        }

        public void OnSettingsLevelMenuButtonClick()
        {
            StateMachine.SetLevelMenuState();
        }

        public void OnSelectLanguage(string languageId)
        {
            StateMachine.SwitchLanguage(languageId);
        }

        /// <summary>
        /// Undoes OnCloseButtonClick step for step: both panels are hidden and Progress leaves its
        /// settings state.
        /// </summary>
        public void OnSettingsBackButtonClick()
        {
            ZtmlPanelGui.SetVisible(false, MoveableProcessType.Skip);
            SettingsPanelGui.SetVisible(false);
            Progress.HideSettings();
        }

        public void OnAchievementOkButtonClick()
        {
            var fxProcess = Progress.OnAchievementOkClick(StateMachineData.DataBase);
            FxController.Execute(fxProcess);
        }

        /// <summary>
        /// The profile records the result first; SyncScore runs after so it works with the updated
        /// profile.
        /// </summary>
        public void CompleteSublevel(Index2<LevelSet> levelIndex, ScoreInfo scoreInfo, bool skip, int timeTaken, bool cheat)
        {
            StateMachineData.ProfileManager.CompleteSublevel(levelIndex, scoreInfo, skip, timeTaken, cheat);
            StateMachineData.SyncScore();
        }

        /// <summary>
        /// This and the following profile members forward to StateMachineData.ProfileManager,
        /// except SetAchievement, which goes to PlatformController.
        /// </summary>
        public LevelStateTypeLvValue GetSublevelStateType(Index2<LevelSet> levelIndex)
        {
            return StateMachineData.ProfileManager.GetSublevelStateType(levelIndex);
        }

        public Index1<EpisodeSet> GetCurrentEpisodeIndex()
        {
            return StateMachineData.ProfileManager.GetCurrentEpisodeIndex();
        }

        public void SetEpisodeItemStatus(Index1<EpisodeSet> episodeIndex, EpisodeItemStatus episodeItemStatus)
        {
            StateMachineData.ProfileManager.SetEpisodeItemStatus(episodeIndex, episodeItemStatus);
        }

        public void SetAchievement(Index1<EpisodeSet> episodeIndex)
        {
            StateMachineData.PlatformController.SetAchievementState(episodeIndex);
        }

        public void SetEpisodeNeedShowStartDialog(Index1<EpisodeSet> episodeIndex)
        {
            StateMachineData.ProfileManager.SetEpisodeNeedShowStartDialog(episodeIndex);
        }

        public void SetNeedShowFinalDialog()
        {
            StateMachineData.ProfileManager.SetNeedShowFinalDialog();
        }

        public bool ExistDialogToShow()
        {
            return StateMachineData.ProfileManager.ExistDialogToShow();
        }
    }
}
