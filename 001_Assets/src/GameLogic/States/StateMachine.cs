/*
 * Runs the game's screen states as a phase machine driven from OnUpdate. A Set...State call
 * records a constructor, the button visibility and the scenes, then shows the current state's
 * black panel and exits that state. Later frames wait for the panel, load the scene plus an
 * optional additive merge scene, wait until it is active, and then construct and enter the new
 * state. UpdatePhase keeps stepping while a phase handler returns true, so several phases can pass
 * in one frame. The machine also owns at most one dialogue, message and tooltip panel each.
 */
using System;
using Utils;
using Object = UnityEngine.Object;

namespace GameLogic {
	public class StateMachine : IStateMachine, IStateMachineShowDialoguePanel,
		IStateMachineShowTooltipPanel, IStateMachineSwitcher, IStateMachineLocalization {
		#region Types

		/// <summary>
		/// Phases cycle NeedConstructAndEnterState, ProcessState, WaitingForBlackZtm,
		/// NeedLoadScene, WaitingForLoadScene and back to NeedConstructAndEnterState; NotInited
		/// holds only until InitState.
		/// </summary>
		public enum StateMachinePhase {
			NotInited,
			NeedConstructAndEnterState,
			ProcessState,
			WaitingForBlackZtm,
			NeedLoadScene,
			WaitingForLoadScene,
		}

		#endregion Types

		#region Props

		private const string SplashScreenScene = "splashScreenState";
		private const string MainScene = "mosaicBackground00";
		private const string StoreScene = "mosaicBackground_prizes";

		public string ErrorLog;

		public StateMachineData StateMachineData;
		private string SceneToLoad;
		private string SceneToMerge;

		public StateMachinePhase Phase;

		#region states

		private State State;

		private StateVisibleGui StateVisibleGui;

		private delegate State StateConstructor();

		/// <summary>
		/// Set by InitState or SetState and cleared right before it is invoked, so each recorded
		/// constructor runs once.
		/// </summary>
		private StateConstructor NextStateConstructor;
		private StateVisibleGui NextStateVisibleGui;

		#endregion states

		#region dialogue panel

		private DialoguePanelGui DialoguePanelGui;

		#endregion dialogue panel

		#region message panel

		private MessagePanelGui MessagePanelGui;

		#endregion message panel

		#region tooltip panel

		private TooltipPanelGui TooltipPanelGui;

		#endregion tooltip panel

		/// <summary>
		/// When false, ConstructAndEnterState returns without building the state and ProcessState
		/// skips the state update.
		/// </summary>
		private bool ExecuteUpdate = true;

		#endregion Props

		#region Construct

		public StateMachine() {
			StateMachineData = new StateMachineData();
		}

		#endregion Construct

		#region Init

		public bool Inited {
			get { return Phase != StateMachinePhase.NotInited; }
		}

		public void LoadOtherDataBase() {
			StateMachineData.DataBase.LoadOther(StateMachineData.ApplicationConfig.DataBasePath,
				StateMachineData.ResourceLoader);
		}

		/// <summary>
		/// Must run before the first OnUpdate, because UpdatePhase throws for NotInited. It queues
		/// InitState with all buttons hidden and skips the scene load, since the phase goes
		/// straight to construction.
		/// </summary>
		public void InitState() {
			if (Phase != StateMachinePhase.NotInited) {
				throw new Exception("StateMachine already inited");
			}
			StateMachineData.LogMessager.LogFrame(LogMessageType.StateMachine, "Init nextStateConstructor");
			Phase = StateMachinePhase.NeedConstructAndEnterState;
			NextStateConstructor = () => new InitState(StateMachineData, this);
			NextStateVisibleGui = new StateVisibleGui(false, false, false);
		}

		public void SetTestMenuState() {
			SetState(() => new TestMenuState(StateMachineData, this), new StateVisibleGui(false, false, false),
				"testMenuState");
		}

		public void SetMainMenuState(string backgroundScene) {
			// The close button is shown only on non-mobile platforms.
			if (PlatformHelper.IsMobile()) {
				SetState(() => new MainMenuState(StateMachineData.AssetBundleManager, StateMachineData, this),
					new StateVisibleGui(false, false, false), "mainMenuState", backgroundScene);
			} else {
				SetState(() => new MainMenuState(StateMachineData.AssetBundleManager, StateMachineData, this),
					new StateVisibleGui(true, false, false), "mainMenuState", backgroundScene);
			}
		}

		public void SetTestLevelMenuState() {
			SetState(() => new TestLevelMenuState(StateMachineData, this),
				new StateVisibleGui(true,
					GameplayHelper.LevelMenuLeftArrowButtonVisible(StateMachineData.ProfileManager),
					GameplayHelper.LevelMenuRightArrowButtonVisible(StateMachineData.ProfileManager)),
				"testLevelMenuState");
		}

		public void SetLevelMenuState() {
			SetState(() => new LevelMenuState(StateMachineData, this),
				new StateVisibleGui(true,
					GameplayHelper.LevelMenuLeftArrowButtonVisible(StateMachineData.ProfileManager),
					GameplayHelper.LevelMenuRightArrowButtonVisible(StateMachineData.ProfileManager)),
				"levelMenuState", MainScene);
		}

		public void SetAuthState() {
			SetState(() => new AuthState(StateMachineData, this), new StateVisibleGui(false, false, false), "authState");
		}

		public void SetSplashScreenState() {
			SetState(() => new SplashScreenState(StateMachineData, this), new StateVisibleGui(false, false, false),
				SplashScreenScene);
		}

		public void SetHogState(HogStartSettings hogStartSettings) {
			SetState(() => new HogState(hogStartSettings, StateMachineData, this),
				new StateVisibleGui(false, false, false), "hogState", MainScene);
		}

		public void SetPuzzleState(PuzzleStartSettings puzzleStartSettings) {
			SetState(() => new PuzzleState(puzzleStartSettings, StateMachineData, this),
				new StateVisibleGui(true, false, false), "puzzleState", MainScene);
		}

		public void SetStoreState(bool fromPuzzle) {
			SetState(() => new StoreState(fromPuzzle, StateMachineData, this), new StateVisibleGui(true, false, false),
				"storeState", StoreScene);
		}

		public void SetAssetBundleLoadingState() {
			SetState(() => new AssetBundleLoadingState(StateMachineData, this), new StateVisibleGui(false, false, false),
				SplashScreenScene);
		}

		/// <summary>
		/// Requests are ignored unless a state is running, so a second SetState during a transition
		/// is dropped, and so is one made before InitState has entered its state.
		/// </summary>
		private void SetState(StateConstructor nextStateConstructor, StateVisibleGui nextStateVisibleGui,
			string sceneToLoad, string sceneToMerge = null) {
			if (Phase != StateMachinePhase.ProcessState) {
				return;
			}
			StateMachineData.LogMessager.Log(LogMessageType.StateMachine, "SetState with sceneToLoad");
			NextStateConstructor = nextStateConstructor;
			NextStateVisibleGui = nextStateVisibleGui;
			SceneToLoad = sceneToLoad;
			SceneToMerge = sceneToMerge;
			Phase = StateMachinePhase.WaitingForBlackZtm;
			var blackZtmlPanelGui = State.GetBlackZtmlPanelGui();
			if (blackZtmlPanelGui != null) {
				blackZtmlPanelGui.Show();
			}
			// A button is hidden on exit only if it is visible now and not in the next state. For
			// example, close is visible in the level menu and hidden in the hog state, giving
			// true; if it is visible in both, the result is false and it stays on screen.
			var hideCloseButton = StateVisibleGui.CloseButton && !nextStateVisibleGui.CloseButton;
			var hideLeftArrowButton = StateVisibleGui.LeftArrowButton && !nextStateVisibleGui.LeftArrowButton;
			var hideRightArrowButton = StateVisibleGui.RightArrowButton && !nextStateVisibleGui.RightArrowButton;
			State.OnExit(hideCloseButton, hideLeftArrowButton, hideRightArrowButton);
		}

		#endregion Init

		#region Gui

		public void OnGui() {
			if (Phase == StateMachinePhase.ProcessState) {
				State.OnGui();
				StateMachineData.CheatManager.OnGui(State);
			}
		}

		#endregion Gui

		#region Update

		/// <summary>
		/// Each frame runs the shared services, then the overlay panels, then the phase step, all
		/// inside the focus manager's frame start and end.
		/// </summary>
		public void OnUpdate(float elapse) {
			StateMachineData.OnFrameStart();
			StateMachineData.OnUpdate(elapse);
			UpdateGui(elapse);
			UpdatePhase(elapse);
			StateMachineData.OnFrameEnd();
			if (State != null) {
				StateMachineData.LogMessager.LogFrame(LogMessageType.StateMachine, "Unlocked nextStateConstructor",
					State.Name);
			}
		}

		private void UpdatePhase(float elapse) {
			var repeat = false;
			// Loops while a handler returns true. For example, when the black panel is already
			// shown, WaitingForBlackZtm moves to NeedLoadScene and LoadScene runs in the same
			// frame. LoadScene, ProcessState and ConstructAndEnterState return false, which ends
			// the frame's step.
			do {
				switch (Phase) {
					case StateMachinePhase.NeedConstructAndEnterState:
						repeat = ConstructAndEnterState();
						break;

					case StateMachinePhase.ProcessState:
						repeat = ProcessState(elapse);
						break;

					case StateMachinePhase.WaitingForBlackZtm:
						repeat = WaitingForBlackZtm(elapse);
						break;

					case StateMachinePhase.NeedLoadScene:
						repeat = LoadScene();
						break;

					case StateMachinePhase.WaitingForLoadScene:
						repeat = WaitingForLoadScene();
						break;

					default:
						throw new ImpossibleHappenException();
				}
			} while (repeat);
		}

		private void UpdateGui(float elapse) {
			// A panel whose object no longer exists is forgotten without Destroy. A live panel is
			// updated, then destroyed once it has finished hiding, which frees the slot for the
			// next Show call.
			if (DialoguePanelGui != null && DialoguePanelGui.DoesNotExist()) {
				DialoguePanelGui = null;
			}
			if (DialoguePanelGui != null) {
				DialoguePanelGui.OnUpdate(elapse);
				if (DialoguePanelGui.Hided()) {
					DialoguePanelGui.Destroy();
					DialoguePanelGui = null;
				}
			}
			if (MessagePanelGui != null && MessagePanelGui.DoesNotExist()) {
				MessagePanelGui = null;
			}
			if (MessagePanelGui != null) {
				MessagePanelGui.OnUpdate(elapse);
				if (MessagePanelGui.Hided()) {
					MessagePanelGui.Destroy();
					MessagePanelGui = null;
				}
			}
			if (TooltipPanelGui != null && TooltipPanelGui.DoesNotExist()) {
				TooltipPanelGui = null;
			}
			if (TooltipPanelGui != null) {
				TooltipPanelGui.OnUpdate(elapse);
				if (TooltipPanelGui.Hidden()) {
					TooltipPanelGui.Destroy();
					TooltipPanelGui = null;
				}
			}
		}

		private bool ConstructAndEnterState() {
			if (!ExecuteUpdate) {
				return false;
			}
			try {
				StateMachineData.LogMessager.Log(LogMessageType.StateMachine, "Construct nextStateConstructor");
				// The constructor is cleared and the old visibility saved before the new state
				// replaces them, because the button animations compare old and new visibility.
				var nextStateConstructor = NextStateConstructor;
				var oldStateVisibleGui = StateVisibleGui;
				NextStateConstructor = null;
				State = nextStateConstructor();
				StateVisibleGui = NextStateVisibleGui;
				StateMachineData.LogMessager.Log(LogMessageType.StateMachine, "Enter nextStateConstructor", State.Name);
				// The phase becomes ProcessState before OnEnter, so a SetState call made while
				// entering, or during the zero-elapse update below, is accepted.
				Phase = StateMachinePhase.ProcessState;
				var closeButtonAnimation = GetButtonAnimation(oldStateVisibleGui.CloseButton,
					StateVisibleGui.CloseButton);
				var leftArrowButtonAnimation = GetButtonAnimation(oldStateVisibleGui.LeftArrowButton,
					StateVisibleGui.LeftArrowButton);
				var rightArrowButtonAnimation =
					GetButtonAnimation(oldStateVisibleGui.RightArrowButton, StateVisibleGui.RightArrowButton);
				State.RefreshLocalization();
				State.OnEnter(closeButtonAnimation, leftArrowButtonAnimation, rightArrowButtonAnimation);
				StateMachineData.CursorManager.OnEnter();
				var musicType = State.GetMusicType();
				if (musicType != MusicType.None) {
					StateMachineData.SoundManager.PlayMusic(musicType);
				}
				// Runs the new state and its black panel once, with zero elapse, in the same frame
				// it is entered.
				State.OnUpdate(0.0f);
				var blackZtmlPanelGui = State.GetBlackZtmlPanelGui();
				if (blackZtmlPanelGui != null) {
					blackZtmlPanelGui.OnUpdate(0.0f);
				}
			} catch (Exception) {
				UnityEngine.Debug.LogError("STOP EXECUTION (CONSTRUCTOR)");
				throw;
			}
			return false;
		}

		/// <summary>
		/// Visible in both states gives ShowInstantly, newly visible gives Show, and not visible
		/// gives Hide even if the button was already hidden.
		/// </summary>
		private static AnimationTriggerType GetButtonAnimation(bool oldVisible, bool newVisible) {
			if (newVisible) {
				if (oldVisible) {
					return AnimationTriggerType.ShowInstantly;
				}
				return AnimationTriggerType.Show;
			}
			return AnimationTriggerType.Hide;
		}

		private bool ProcessState(float elapse) {
			if (State == null) {
				throw new Exception("State == null");
			}
			if (ExecuteUpdate) {
				try {
					State.OnUpdate(elapse);
					var blackZtmlPanelGui = State.GetBlackZtmlPanelGui();
					if (blackZtmlPanelGui != null) {
						blackZtmlPanelGui.OnUpdate(elapse);
					}
				} catch (Exception) {
					UnityEngine.Debug.LogError("STOP EXECUTION");
					throw;
				}
			}
			return false;
		}

		private bool WaitingForLoadScene() {
			// Compares by suffix, so SceneToLoad may be a path or carry ".unity", e.g.
			// "x/hogState.unity" matches an active scene named "hogState". Returning true lets
			// construction run in the same frame the scene becomes active.
			if (SceneToLoad.EndsWith(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name) ||
				SceneToLoad.EndsWith(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + ".unity")) {
				Phase = StateMachinePhase.NeedConstructAndEnterState;
				return true;
			}
			return false;
		}

		private bool WaitingForBlackZtm(float elapse) {
			var blackZtmlPanelGui = State.GetBlackZtmlPanelGui();
			if (blackZtmlPanelGui != null) {
				blackZtmlPanelGui.OnUpdate(elapse);
			}
			// A state without a black panel skips the wait and goes straight to loading.
			if (blackZtmlPanelGui == null || blackZtmlPanelGui.Showed()) {
				Phase = StateMachinePhase.NeedLoadScene;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Sounds from the current data are stopped before the switch. The Single load replaces all
		/// open scenes and the merge scene is added on top. Unity finishes these loads on a later
		/// frame, so the method returns false and WaitingForLoadScene polls for the result.
		/// </summary>
		private bool LoadScene() {
			if (StateMachineData.Data != null) {
				StateMachineData.Data.SoundManager.StopAll();
			}
			UnityEngine.SceneManagement.SceneManager.LoadScene(SceneToLoad,
				UnityEngine.SceneManagement.LoadSceneMode.Single);

			if (SceneToMerge != null) {
				UnityEngine.SceneManagement.SceneManager.LoadScene(SceneToMerge,
					UnityEngine.SceneManagement.LoadSceneMode.Additive);
			}

			Phase = StateMachinePhase.WaitingForLoadScene;
			return false;
		}

		#endregion Update

		#region Destroy

		public void OnDestroy() {
		}

		public void OnApplicationQuit() {
			if (State != null) {
				State.OnApplicationQuit();
			}
			StateMachineData.LogMessager.OnApplicationQuit();
		}

		public void ExitGame() {
			UnityEngine.Application.Quit();
		}

		#endregion Destroy

		#region Dialogues panel

		/// <summary>
		/// Only one dialogue panel may exist at a time; a second call throws until UpdateGui has
		/// destroyed the hidden one. The panel is created with the object named "Canvas", or with
		/// "MosaicCanvasPref" when "Canvas" is absent.
		/// </summary>
		public void ShowDialoguePanel(string text, Action onOk, Action onCancel) {
			if (DialoguePanelGui != null) {
				throw new Exception("DialoguePanelGui already exist");
			}
			var canvasGameObject = UnityEngine.GameObject.Find("Canvas");
			if (canvasGameObject == null) {
				canvasGameObject = UnityEngine.GameObject.Find("MosaicCanvasPref");
			}
			DialoguePanelGui = DialoguePanelGui.Create(this, canvasGameObject);
			DialoguePanelGui.SetListener(onOk, onCancel);
			DialoguePanelGui.SetText(text);
		}

		public void ShowDialoguePanel(string text, Action onOk) {
			ShowDialoguePanel(text, onOk, null);
		}

		/// <summary>
		/// Uses the same single-instance rule and canvas lookup as the dialogue panel.
		/// </summary>
		public void ShowMessagePanel(string text, MessagePanelGui.PanelSize size, Action onClose) {
			if (MessagePanelGui != null) {
				throw new Exception("MessagePanelGui already exist");
			}
			var canvasGameObject = UnityEngine.GameObject.Find("Canvas");
			if (canvasGameObject == null) {
				canvasGameObject = UnityEngine.GameObject.Find("MosaicCanvasPref");
			}
			MessagePanelGui = MessagePanelGui.Create(size, canvasGameObject);
			MessagePanelGui.SetText(text);
			MessagePanelGui.SetOnCloseAction(onClose);
		}

		public void ShowMessagePanel(string text, MessagePanelGui.PanelSize size) {
			ShowMessagePanel(text, size, null);
		}

		#endregion Dialogues panel

		#region Tooltip panel

		public void ShowTooltipPanel(DataBaseLib.LocalizedTextType text, XVector2<RealScreenSpace> position) {
			ShowTooltipPanel(StateMachineData.GetLocalizedText(text), position);
		}

		public void ShowTooltipPanel(string text, XVector2<RealScreenSpace> position) {
			// Unlike the other panels, an existing tooltip is reused and shown again with the new
			// text and position.
			if (TooltipPanelGui == null) {
				var canvasGameObject = UnityEngine.GameObject.Find("Canvas");
				if (canvasGameObject == null) {
					canvasGameObject = UnityEngine.GameObject.Find("MosaicCanvasPref");
				}
				TooltipPanelGui = TooltipPanelGui.Create(canvasGameObject);
			}
			TooltipPanelGui.Show(text, position);
		}

		public void HideTooltipPanel() {
			if (TooltipPanelGui != null) {
				TooltipPanelGui.Hide();
			}
		}

		#endregion Tooltip panel

		#region Focus state

		/// <summary>
		/// An open dialogue or message panel takes focus from the state; a tooltip does not.
		/// </summary>
		public bool IsStateFocused() {
			return DialoguePanelGui == null && MessagePanelGui == null;
		}

		#endregion Focus state

		#region Switch language

		/// <summary>
		/// Needs both Data and a current State; the state's texts are refreshed right after the
		/// switch.
		/// </summary>
		public void SwitchLanguage(string languageId) {
			StateMachineData.Data.SwitchLanguage(languageId);
			State.RefreshLocalization();
		}

		#endregion Switch language
	}
}
