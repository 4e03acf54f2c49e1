/*
 * Game state for playing one puzzle. The constructor finds every puzzle-screen panel in the scene,
 * builds the matching puzzle controller from the runtime type of the start settings, and registers
 * that controller as listener on six panels. After construction the state has no logic of its own.
 * Localization, enter, exit, per-frame update and cheat GUI calls are forwarded straight to the
 * controller, so the state machine drives the puzzle only through these overrides. Panels and
 * controller are created once per state object and kept in readonly fields.
 */
using DataBaseLib;
using UnityEngine;
using Utils;

namespace GameLogic
{
    public class PuzzleState : State
    {
        private readonly PuzzlePanelGui PuzzlePanelGui;
        private readonly PuzzleTopRightPanelGui PuzzleTopRightPanelGui;
        private readonly PuzzleTopLeftPanelGui PuzzleTopLeftPanelGui;
        private readonly PuzzleHelpPanelGui PuzzleHelpPanelGui;
        private readonly PuzzleCompletedPanelGui PuzzleCompletedPanelGui;
        private readonly PuzzleWinPanelGui PuzzleWinPanelGui;
        private readonly DialogueController DialogueController;
        private readonly SettingsPanelGui SettingsPanelGui;
        private readonly ZtmlPanelGui ZtmlPanelGui;
        /// <summary>
        /// Found here but not handed to any controller; the state machine reaches it only through
        /// GetBlackZtmlPanelGui.
        /// </summary>
        private readonly BlackZtmlPanelGui BlackZtmlPanelGui;
        /// <summary>
        /// Always set once construction finishes, because every branch of the type test either
        /// assigns it or throws. The forwarding overrides therefore never see null.
        /// </summary>
        private readonly IPuzzleController PuzzleController;
        private readonly PuzzleStartSettings PuzzleStartSettings;
        private readonly AchievementPanelGui AchievementPanelGui;

        public PuzzleState(PuzzleStartSettings puzzleStartSettings, StateMachineData stateMachineData,
            IStateMachine stateMachine) : base(stateMachineData, stateMachine)
        {
            // Panels are looked up before the controller is built because each controller
            // constructor receives them as arguments.
            PuzzlePanelGui = PuzzlePanelGui.Find();
            PuzzleTopRightPanelGui = PuzzleTopRightPanelGui.Find(stateMachine);
            PuzzleTopLeftPanelGui = PuzzleTopLeftPanelGui.Find(stateMachine);
            PuzzleHelpPanelGui = PuzzleHelpPanelGui.Find(stateMachineData, stateMachine);
            PuzzleCompletedPanelGui = PuzzleCompletedPanelGui.Find(stateMachineData, true);
            // StateMachineData is passed where PuzzleWinPanelGui.Find expects an ILocalizer, so
            // the win text comes from the same data object the state machine owns.
            PuzzleWinPanelGui = PuzzleWinPanelGui.Find(stateMachineData, stateMachine);
            AchievementPanelGui = AchievementPanelGui.Find(stateMachineData.AssetBundleManager, stateMachineData.DataBase, stateMachine);
            SettingsPanelGui = SettingsPanelGui.Find(
                SettingsWindowPanelGui.StateType.MainMenuBackButton, 
                stateMachine,
                stateMachineData.ApplicationConfig, 
                stateMachineData.SettingsManager, 
                stateMachineData.CursorManager,
                stateMachineData.AssetBundleManager,
                stateMachineData);
            // A new DialogueController is created for each puzzle state rather than found in the
            // scene, and it reaches the controller through the constructor arguments below.
            DialogueController = new DialogueController(stateMachineData.AssetBundleManager, false);
            ZtmlPanelGui = ZtmlPanelGui.Find();
            BlackZtmlPanelGui = BlackZtmlPanelGui.Find();

            // Branches are tested in order with 'is', so a settings object matches the first
            // listed type it is assignable to. Each branch casts the settings and passes the same
            // ten shared objects plus stateMachineData and stateMachine. Only the controller and
            // settings types differ.
            if (puzzleStartSettings is Puzzle1PuzzleStartSettings)
            {
                PuzzleController = new Puzzle1Controller((Puzzle1PuzzleStartSettings)puzzleStartSettings, PuzzlePanelGui,
                    PuzzleTopRightPanelGui, PuzzleTopLeftPanelGui, PuzzleHelpPanelGui, PuzzleCompletedPanelGui,
                    PuzzleWinPanelGui, DialogueController, SettingsPanelGui, AchievementPanelGui, ZtmlPanelGui, stateMachineData, stateMachine);
            }
            else if (puzzleStartSettings is Puzzle2PuzzleStartSettings)
            {
                PuzzleController = new Puzzle2Controller((Puzzle2PuzzleStartSettings)puzzleStartSettings, PuzzlePanelGui,
                    PuzzleTopRightPanelGui, PuzzleTopLeftPanelGui, PuzzleHelpPanelGui, PuzzleCompletedPanelGui,
                    PuzzleWinPanelGui, DialogueController, SettingsPanelGui, AchievementPanelGui, ZtmlPanelGui, stateMachineData, stateMachine);
            }
            else if (puzzleStartSettings is Puzzle3PuzzleStartSettings)
            {
                PuzzleController = new Puzzle3Controller((Puzzle3PuzzleStartSettings)puzzleStartSettings, PuzzlePanelGui,
                    PuzzleTopRightPanelGui, PuzzleTopLeftPanelGui, PuzzleHelpPanelGui, PuzzleCompletedPanelGui,
                    PuzzleWinPanelGui, DialogueController, SettingsPanelGui, AchievementPanelGui, ZtmlPanelGui, stateMachineData, stateMachine);
            }
            else if (puzzleStartSettings is Puzzle4PuzzleStartSettings)
            {
                PuzzleController = new Puzzle4Controller((Puzzle4PuzzleStartSettings)puzzleStartSettings, PuzzlePanelGui,
                    PuzzleTopRightPanelGui, PuzzleTopLeftPanelGui, PuzzleHelpPanelGui, PuzzleCompletedPanelGui,
                    PuzzleWinPanelGui, DialogueController, SettingsPanelGui, AchievementPanelGui, ZtmlPanelGui, stateMachineData, stateMachine);
            }
            else if (puzzleStartSettings is Puzzle5PuzzleStartSettings)
            {
                PuzzleController = new Puzzle5Controller((Puzzle5PuzzleStartSettings)puzzleStartSettings, PuzzlePanelGui,
                    PuzzleTopRightPanelGui, PuzzleTopLeftPanelGui, PuzzleHelpPanelGui, PuzzleCompletedPanelGui,
                    PuzzleWinPanelGui, DialogueController, SettingsPanelGui, AchievementPanelGui, ZtmlPanelGui, stateMachineData, stateMachine);
            }
            else if (puzzleStartSettings is Puzzle6PuzzleStartSettings)
            {
                PuzzleController = new Puzzle6Controller((Puzzle6PuzzleStartSettings)puzzleStartSettings, PuzzlePanelGui,
                    PuzzleTopRightPanelGui, PuzzleTopLeftPanelGui, PuzzleHelpPanelGui, PuzzleCompletedPanelGui,
                    PuzzleWinPanelGui, DialogueController, SettingsPanelGui, AchievementPanelGui, ZtmlPanelGui, stateMachineData, stateMachine);
            }
            else if (puzzleStartSettings is Puzzle7StartSettings)
            {
                PuzzleController = new Puzzle7Controller((Puzzle7StartSettings)puzzleStartSettings, PuzzlePanelGui,
                    PuzzleTopRightPanelGui, PuzzleTopLeftPanelGui, PuzzleHelpPanelGui, PuzzleCompletedPanelGui,
                    PuzzleWinPanelGui, DialogueController, SettingsPanelGui, AchievementPanelGui, ZtmlPanelGui, stateMachineData, stateMachine);
            }
            else if (puzzleStartSettings is Puzzle8StartSettings)
            {
                PuzzleController = new Puzzle8Controller((Puzzle8StartSettings)puzzleStartSettings, PuzzlePanelGui,
                    PuzzleTopRightPanelGui, PuzzleTopLeftPanelGui, PuzzleHelpPanelGui, PuzzleCompletedPanelGui,
                    PuzzleWinPanelGui, DialogueController, SettingsPanelGui, AchievementPanelGui, ZtmlPanelGui, stateMachineData, stateMachine);
            }
            else if (puzzleStartSettings is Puzzle9StartSettings)
            {
                PuzzleController = new Puzzle9Controller((Puzzle9StartSettings)puzzleStartSettings, PuzzlePanelGui,
                    PuzzleTopRightPanelGui, PuzzleTopLeftPanelGui, PuzzleHelpPanelGui, PuzzleCompletedPanelGui,
                    PuzzleWinPanelGui, DialogueController, SettingsPanelGui, AchievementPanelGui, ZtmlPanelGui, stateMachineData, stateMachine);
            }
            else if (puzzleStartSettings is Puzzle10StartSettings)
            {
                PuzzleController = new Puzzle10Controller((Puzzle10StartSettings)puzzleStartSettings, PuzzlePanelGui,
                    PuzzleTopRightPanelGui, PuzzleTopLeftPanelGui, PuzzleHelpPanelGui, PuzzleCompletedPanelGui,
                    PuzzleWinPanelGui, DialogueController, SettingsPanelGui, AchievementPanelGui, ZtmlPanelGui, stateMachineData, stateMachine);
            }
            else
            {
                // Reached for any settings type not listed above, and also for a null argument,
                // since 'is' is false for null. The state cannot exist without a controller.
                throw new ImpossibleHappenException();
            }

            // Runs only after the controller exists, because SetListener binds the controller's
            // handler methods to the buttons at call time. The controller type must implement each
            // panel's IListener interface for these calls to compile.
            PuzzleTopRightPanelGui.SetListener(PuzzleController);
            PuzzleTopLeftPanelGui.SetListener(PuzzleController);
            PuzzleHelpPanelGui.SetListener(PuzzleController);
            PuzzleWinPanelGui.SetListener(PuzzleController);
            SettingsPanelGui.SetListener(PuzzleController);
            AchievementPanelGui.SetListener(PuzzleController);
        }

        /// <summary>
        /// Forwarded unchanged; the state itself keeps no localized text.
        /// </summary>
        public override void RefreshLocalization()
        {
            PuzzleController.RefreshLocalization();
        }

        /// <summary>
        /// The button animation triggers from the state machine are passed to the controller
        /// untouched.
        /// </summary>
        public override void OnEnter(AnimationTriggerType closeButtonAnimation, AnimationTriggerType leftArrowButtonAnimation,
            AnimationTriggerType rightArrowButtonAnimation)
        {
            PuzzleController.OnEnter(closeButtonAnimation, leftArrowButtonAnimation, rightArrowButtonAnimation);
        }

        /// <summary>
        /// The three hide flags are passed through as well; the state hides no panel itself.
        /// </summary>
        public override void OnExit(bool hideCloseButton, bool hideLeftArrowButton, bool hideRightArrowButton)
        {
            PuzzleController.OnExit(hideCloseButton, hideLeftArrowButton, hideRightArrowButton);
        }

        /// <summary>
        /// Per-frame tick. The state updates nothing else, so panels advance only if the controller
        /// updates them.
        /// </summary>
        public override void OnUpdate(float elapse)
        {
            PuzzleController.OnUpdate(elapse);
        }

        public override BlackZtmlPanelGui GetBlackZtmlPanelGui()
        {
            return BlackZtmlPanelGui;
        }

        /// <summary>
        /// Returns whatever the controller reports, so the controller defines what the bool means.
        /// </summary>
        public override bool OnCheatGui()
        {
            return PuzzleController.OnCheatGui();
        }

        /// <summary>
        /// Every puzzle type plays the gameplay track, whatever the settings subclass.
        /// </summary>
        public override MusicType GetMusicType()
        {
            return MusicType.Gameplay;
        }
    }
}
