/*
 * Runs one Hog level as a state of the state machine. The constructor finds the window panels and
 * builds the progress, grid, firework, pipeline and effects objects, then a controller that
 * receives all of them. Construction follows the dependencies: the scene hierarchy feeds the grid
 * and score panel, progress feeds the grid and pipeline, and the grid supplies the pipeline
 * object. Each frame, updates go to the effects, the grid and then the controller. Localization
 * and cheat GUI calls are forwarded to the controller.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;
using DataBaseLib;
using Utils;

namespace GameLogic {
	public class HogState : State, IHogState {
		private readonly HogController Controller;
		readonly HogStartSettings StartSettings;
		readonly LoseWindowPanelGui LoseWindowPanelGui;
		readonly WinWindowPanelGui WinWindowPanelGui;
		private readonly InstructionWindowPanelGui InstructionWindowPanelGui;
		private readonly SettingsPanelGui SettingsPanelGui;
		private readonly ZtmlPanelGui ZtmlPanelGui;
		readonly BlackZtmlPanelGui BlackZtmlPanelGui;
		readonly HogGridManager GridManager;
		readonly HogFxManager FxManager;
		private readonly HogProgress Progress;
		private readonly HogSceneHierarchy SceneHierarchy;
		private readonly FireworkManager FireworkManager;
		private readonly ScoreContainerGui ScoreContainerGui;
		private readonly PipelineController PipelineController;

		public HogState(HogStartSettings hogStartSettings, StateMachineData stateMachineData, IStateMachine stateMachine) : base(stateMachineData, stateMachine) {
			SceneHierarchy = new HogSceneHierarchy();
			LoseWindowPanelGui = LoseWindowPanelGui.Find(stateMachineData);
			WinWindowPanelGui = WinWindowPanelGui.Find(stateMachineData.ProfileManager, stateMachineData);
			// The state machine data is passed here as the panel's localizer.
			InstructionWindowPanelGui = InstructionWindowPanelGui.Find(hogStartSettings, stateMachineData.ProfileManager.CurrentProfile.GameplayMode, stateMachineData);
			BlackZtmlPanelGui = BlackZtmlPanelGui.Find();
			SettingsPanelGui = SettingsPanelGui.Find(SettingsWindowPanelGui.StateType.MainMenuBackButton, stateMachine, stateMachineData.ApplicationConfig, stateMachineData.SettingsManager, stateMachineData.CursorManager,
				stateMachineData.AssetBundleManager, stateMachineData);
			ScoreContainerGui = ScoreContainerGui.Find(SceneHierarchy, stateMachineData);
			ZtmlPanelGui = ZtmlPanelGui.Find();
			Progress = new HogProgress(hogStartSettings, stateMachineData.ProfileManager.CurrentProfile.GameplayMode, stateMachineData.Data.ItemDatabase, stateMachineData.ProfileManager, stateMachine, this);
			GridManager = new HogGridManager(stateMachineData, stateMachineData.AssetBundleManager, stateMachine, Progress, SceneHierarchy, stateMachineData.Data.GlobalSettings);
			// The firework manager is anchored to HogCenter, with -18 passed as given.
			FireworkManager = new FireworkManager(SceneHierarchy.HogCenter, -18);
			// Needs GridManager built first, because it reads the grid's pipeline object.
			PipelineController = new PipelineController(Progress, GridManager.PipelineGameobject);
			FxManager = new HogFxManager(GridManager, LoseWindowPanelGui, WinWindowPanelGui, FireworkManager, ZtmlPanelGui, InstructionWindowPanelGui, ScoreContainerGui, PipelineController);
			StartSettings = hogStartSettings;
			Controller = new HogController(LoseWindowPanelGui, WinWindowPanelGui, InstructionWindowPanelGui, SettingsPanelGui, ScoreContainerGui, PipelineController, ZtmlPanelGui, stateMachine, stateMachineData,
				StateMachineData.ProfileManager, SceneHierarchy, GridManager, Progress, FxManager, FireworkManager);
			// Listeners are attached only after Controller exists, because each panel's handlers
			// point at it.
			GridManager.SetListener(Controller);
			LoseWindowPanelGui.SetListener(Controller);
			WinWindowPanelGui.SetListener(Controller);
			InstructionWindowPanelGui.SetListener(Controller);
			SettingsPanelGui.SetListener(Controller);
		}

		public override void OnUpdate(Single elapse) {
			FxManager.OnUpdate(elapse);
			GridManager.OnUpdate(elapse);
			Controller.OnUpdate(elapse);
		}

		public override void RefreshLocalization() {
			Controller.RefreshLocalization();
		}

		/// <summary>
		/// Left empty: all setup happens in the constructor, and the animation trigger arguments
		/// are not used.
		/// </summary>
		public override void OnEnter(AnimationTriggerType closeButtonAnimation, AnimationTriggerType leftArrowButtonAnimation, AnimationTriggerType rightArrowButtonAnimation) {
		}

		public override Boolean OnCheatGui() {
			return Controller.OnCheatGui();
		}

		public override BlackZtmlPanelGui GetBlackZtmlPanelGui() {
			return BlackZtmlPanelGui;
		}

		/// <summary>
		/// Always selects gameplay music for this state.
		/// </summary>
		public override MusicType GetMusicType() {
			return MusicType.Gameplay;
		}

		/// <summary>
		/// Delegates score syncing to the shared state machine data.
		/// </summary>
		public void SyncScore() {
			StateMachineData.SyncScore();
		}
	}
}
