/*
 * Main-menu state of the game's state machine. The constructor finds the panels for the scene,
 * builds MainMenuFxController and MainMenuController from them and registers the controller as
 * listener on eight panels. After that, update, entry and localization calls are forwarded to the
 * controller and panels. OnGui and OnCheatGui draw test buttons with Unity's immediate-mode
 * GUILayout.
 */
namespace GameLogic {
	using UnityEngine;
	using DataBaseLib;

	public class MainMenuState : State {
		
		readonly GreetingPanel GreetingPanel;
		readonly MainPanelGui MainPanelGui;
		readonly MainTopRightPanelGui MainTopRightPanelGui;
		readonly ZtmlPanelGui ZtmlPanelGui;
		readonly BlackZtmlPanelGui BlackZtmlPanelGui;
		readonly SettingsPanelGui SettingsPanelGui;
		readonly ProfilePanelGui ProfilePanelGui;
		readonly LeaderboardWindowPanelGui LeaderboardWindowPanelGui;
		readonly LogoPersPanelGui LogoPersPanelGui;
		readonly MainMenuController MainMenuController;
		readonly PuzzleCompletedPanelGui PuzzleCompletedPanelGui;
		readonly DialogueController DialogueController;
		readonly MainMenuFxController FxController;
		readonly DifficultyPanelGui DifficultyPanelGui;
		readonly UiMenuLayoutGui UiMenuLayoutGui;
		readonly UiMoreGamesGui UiMoreGamesGui;

		public MainMenuState(
			AssetBundleManager assetBundleManager,
			StateMachineData stateMachineData, 
			IStateMachine stateMachine
			) : base(stateMachineData, stateMachine) {
			GreetingPanel = GreetingPanel.Find(stateMachineData);
			MainPanelGui = MainPanelGui.Find(stateMachine);
			MainTopRightPanelGui = MainTopRightPanelGui.Find(stateMachine);
			ZtmlPanelGui = ZtmlPanelGui.Find();
			SettingsPanelGui = SettingsPanelGui.Find(
				SettingsWindowPanelGui.StateType.OkButton,
				stateMachine,
				stateMachineData.ApplicationConfig,
				stateMachineData.SettingsManager,
				stateMachineData.CursorManager,
				stateMachineData.AssetBundleManager,
				stateMachineData);

			ProfilePanelGui = ProfilePanelGui.Find(stateMachine, stateMachineData);
			LeaderboardWindowPanelGui = LeaderboardWindowPanelGui.Find(stateMachineData.ProfileManager, stateMachineData);
			LogoPersPanelGui = LogoPersPanelGui.Find(stateMachineData.StreamingAssetsLoader, assetBundleManager);
			PuzzleCompletedPanelGui = PuzzleCompletedPanelGui.Find(stateMachineData, false);
			BlackZtmlPanelGui = BlackZtmlPanelGui.Find();
			DialogueController = new DialogueController(stateMachineData.AssetBundleManager, false);
			UiMenuLayoutGui = UiMenuLayoutGui.Find(stateMachineData);
			UiMoreGamesGui = UiMoreGamesGui.Find(stateMachineData);
			DifficultyPanelGui = DifficultyPanelGui.Find(stateMachineData, stateMachine);
			// Built before MainMenuController because the controller takes it as a constructor
			// argument and sends dialog effects to it.
			FxController = new MainMenuFxController(
				GreetingPanel,
				MainPanelGui,
				MainTopRightPanelGui,
				LogoPersPanelGui,
				PuzzleCompletedPanelGui,
				DialogueController,
				UiMenuLayoutGui
				);
			
			MainMenuController = new MainMenuController(
				MainPanelGui,
				GreetingPanel,
				MainTopRightPanelGui,
				ZtmlPanelGui,
				SettingsPanelGui,
				ProfilePanelGui,
				LeaderboardWindowPanelGui,
				PuzzleCompletedPanelGui,
				DialogueController,
				LogoPersPanelGui,
				FxController,
				UiMenuLayoutGui,
				UiMoreGamesGui,
				DifficultyPanelGui,
				stateMachineData,
				stateMachine
				);
			// Listeners are set only once the controller exists, so clicks can reach it; by then
			// the controller's constructor has already run its first refresh of the settings and
			// profile panels.
			MainPanelGui.SetListener(MainMenuController);
			MainTopRightPanelGui.SetListener(MainMenuController);
			SettingsPanelGui.SetListener(MainMenuController);
			ProfilePanelGui.SetListener(MainMenuController);
			LeaderboardWindowPanelGui.SetListener(MainMenuController);
			UiMenuLayoutGui.SetListener(MainMenuController);
			UiMoreGamesGui.SetListener(MainMenuController);
			DifficultyPanelGui.SetListener(MainMenuController);
		}

		public override void OnUpdate(float elapse) {
			MainMenuController.OnUpdate(elapse);
		}

		public override void OnEnter(AnimationTriggerType closeButtonAnimation, AnimationTriggerType leftArrowButtonAnimation, AnimationTriggerType rightArrowButtonAnimation) {
			MainMenuController.OnEnter(closeButtonAnimation, leftArrowButtonAnimation, rightArrowButtonAnimation);
		}
		
		public override void OnGui() {
			// The reset-purchase button appears only when a current profile exists and its player
			// name equals this fixed string; pressing it sets PurchaseUnlockAllLevels back to
			// false.
			if (this.StateMachineData.ProfileManager.CurrentProfile != null && this.StateMachineData.ProfileManager.CurrentProfile.PlayerName == "supertester") {
				if (GUILayout.Button("Reset purchase", GUILayout.Width(180), GUILayout.Height(50))) {
					this.StateMachineData.SettingsManager.PurchaseUnlockAllLevels.Value = false;		
				}
			}
		}

		/// <summary>
		/// Расположение кнопок чита сверху
		/// </summary>
		public override bool OnCheatGui() {
			// Returns true when any of the buttons was pressed in this GUI pass. The three reset
			// buttons are drawn only while SuperCheatEnabled is set.
			bool update = false;
			if (GUILayout.Button("Complete all levels", GUILayout.Width(180), GUILayout.Height(50))) {
				StateMachineData.ProfileManager.CheatCompleteAll();
				update = true;
			}
			if (this.StateMachineData.CheatManager.SuperCheatEnabled) {
				if (GUILayout.Button("Reset current profile", GUILayout.Width(180), GUILayout.Height(50))) {
					this.StateMachineData.ProfileManager.Reset();
					update = true;
				}
				if (GUILayout.Button("Reset all profiles", GUILayout.Width(180), GUILayout.Height(50))) {
					this.StateMachineData.SettingsManager.ResetAllProfile();
					update = true;
				}
				if (GUILayout.Button("Reset purchase", GUILayout.Width(180), GUILayout.Height(50))) {
					this.StateMachineData.SettingsManager.PurchaseUnlockAllLevels.Value = false;
					update = true;
				}
			}
			return update;
		}
		
		public override BlackZtmlPanelGui GetBlackZtmlPanelGui() {
			return BlackZtmlPanelGui;
		}

		/// <summary>
		/// Only the close-button flag is acted on here: the top-right panel is hidden when the
		/// caller passes true.
		/// </summary>
		public override void OnExit(bool hideCloseButton, bool hideLeftArrowButton, bool hideRightArrowButton) {
			if (hideCloseButton) {
				MainTopRightPanelGui.Hide();
			}
		}

		/// <summary>
		/// The controller refreshes the panels it owns first, then the three panels it does not
		/// localize itself are refreshed here.
		/// </summary>
		public override void RefreshLocalization() {
			MainMenuController.RefreshLocalization();
			PuzzleCompletedPanelGui.RefreshLocalization();
			UiMenuLayoutGui.RefreshLocalization();
			DifficultyPanelGui.RefreshLocalization();
		}
	}
}
