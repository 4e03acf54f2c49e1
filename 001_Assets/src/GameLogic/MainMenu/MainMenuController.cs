/*
 * Drives the main menu. It receives clicks from eight menu panels through their listener
 * interfaces, switches which panels are visible, and updates profiles, settings and gameplay mode
 * in the shared StateMachineData. OnEnter chooses between the profile-creation screen and the main
 * screen, and each sub-screen's Ok or close handler restores the main screen. The Play button runs
 * a chain of phases: choose a difficulty if none is set, show the intro dialog if required, then
 * move to the level menu. While a dialog is open, OnUpdate advances it one phrase per mouse click
 * through MainMenuFxController and leaves for the store state after the last phrase.
 */
namespace GameLogic {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;
	using DataBaseLib;
	using Utils;

	public class MainMenuController : MainPanelGui.IListener, MainTopRightPanelGui.IListener, SettingsPanelGui.IListener, ProfilePanelGui.IListener
	, LeaderboardWindowPanelGui.IListener, UiMenuLayoutGui.IListener, UiMoreGamesGui.IListener, DifficultyPanelGui.IListener{

		readonly SceneHierarchy SceneHierarchy;
		readonly GreetingPanel GreetingPanel;
		readonly MainPanelGui MainPanelGui;
		readonly MainTopRightPanelGui MainTopRightPanelGui;
		readonly ZtmlPanelGui ZtmlPanelGui;
		readonly SettingsPanelGui SettingsPanelGui;
		readonly ProfilePanelGui ProfilePanelGui;
		readonly StateMachineData StateMachineData;
		readonly IStateMachine StateMachine;
		readonly LogoPersPanelGui LogoPersPanelGui;
		readonly LeaderboardWindowPanelGui LeaderboardWindowPanelGui;
		readonly PuzzleCompletedPanelGui PuzzleCompletedPanelGui;
		readonly DialogueController DialogueController;
		readonly MainMenuFxController FxController;
		readonly UiMenuLayoutGui UiMenuLayoutGui;
		readonly UiMoreGamesGui UiMoreGamesGui;
		readonly DifficultyPanelGui DifficultyPanelGui;

		/// <summary>
		/// True when the difficulty panel was opened from the settings panel, so closing it returns
		/// to settings instead of continuing into play.
		/// </summary>
		bool OpenDifficultyFromSettings;
		bool OpenHelpFromSettings;
		StateType State;
		/// <summary>
		/// Remembers whether the top-right panel was shown on entry; the Ok handlers of the
		/// profile, settings and leaderboard screens read it before showing that panel again.
		/// </summary>
		bool NeedClosePanel;
		/// <summary>
		/// Intro dialog being played; while it is non-null, OnUpdate treats mouse clicks as
		/// requests for the next phrase. DialogPhraseIndex is the position of the phrase currently
		/// on screen.
		/// </summary>
		DialogTable DialogTable;
		int DialogPhraseIndex;

		public MainMenuController(
			MainPanelGui mainPanelGui,
			GreetingPanel greetingPanel,
			MainTopRightPanelGui mainTopRightPanelGui,
			ZtmlPanelGui ztmlPanelGui,
			SettingsPanelGui settingsPanelGui,
			ProfilePanelGui profilePanelGui,
			LeaderboardWindowPanelGui leaderboardWindowPanelGui,
			PuzzleCompletedPanelGui puzzleCompletedPanelGui,
			DialogueController dialogueController,
			LogoPersPanelGui logoPersPanelGui,
			MainMenuFxController fxController,
			UiMenuLayoutGui uiMenuLayoutGui,
			UiMoreGamesGui uiMoreGamesGui,
			DifficultyPanelGui difficultyPanelGui,
			StateMachineData stateMachineData,
			IStateMachine stateMachine) {

			GreetingPanel = greetingPanel;
			ZtmlPanelGui = ztmlPanelGui;
			MainPanelGui = mainPanelGui;
			MainTopRightPanelGui = mainTopRightPanelGui;
			SettingsPanelGui = settingsPanelGui;
			ProfilePanelGui = profilePanelGui;
			StateMachineData = stateMachineData;
			StateMachine = stateMachine;
			LeaderboardWindowPanelGui = leaderboardWindowPanelGui;
			PuzzleCompletedPanelGui = puzzleCompletedPanelGui;
			DialogueController = dialogueController;
			FxController = fxController;
			LogoPersPanelGui = logoPersPanelGui;
			UiMenuLayoutGui = uiMenuLayoutGui;
			UiMoreGamesGui = uiMoreGamesGui;
			DifficultyPanelGui = difficultyPanelGui;

			// Panel setup and the first RefreshProfile run here, before MainMenuState registers
			// this object as listener on the panels.
			SettingsPanelGui.RefreshAll();
			SceneHierarchy = new MainMenuSceneHierarchy();
			UiMoreGamesGui.Init();
			RefreshProfile();
		}

		public void OnEnter(AnimationTriggerType closeButtonAnimation, AnimationTriggerType leftArrowButtonAnimation, AnimationTriggerType rightArrowButtonAnimation) {

			// Only Show and ShowInstantly count as visible; for example Hide gives false, so later
			// returns to the main screen keep the top-right panel hidden.
			NeedClosePanel = (closeButtonAnimation == AnimationTriggerType.Show) || (closeButtonAnimation == AnimationTriggerType.ShowInstantly);

			// FirstTimeShow is cleared only in ShowLogo, so if the first entry goes to profile
			// creation, achievements are synced again on the next entry.
			if (FirstTimeShow) {
				StateMachineData.SyncAchievement();
 				StateMachineData.PlatformController.StoreStats();
			}

			// Without a current profile the player must create one first, so the menu layout stays
			// hidden and the profile panel opens in create mode.
			if (StateMachineData.ProfileManager.CurrentProfileRecord.IsUndef()) {
				UiMenuLayoutGui.SetVisible(false);
				ProfilePanelGui.CreateNewProfile();
				State = StateType.Profile;
			} else {
				UiMenuLayoutGui.SetVisible(true);
				RefreshSettingsButtonState();
				MainTopRightPanelGui.Play(closeButtonAnimation);
				MainPanelGui.Show();
				GreetingPanel.SetVisible(true);
				ShowLogo();
			}
		}
		/// <summary>
		/// Обновление интерфейса с настройками
		/// </summary>
		void RefreshSettingsButtonState() {
			SettingsPanelGui.RefreshCheckboxState();
		}

		/// <summary>
		/// The first display of the logo plays the full Show animation; every later entry jumps
		/// straight to the end state with ShowInstantly.
		/// </summary>
		void ShowLogo() {
			if (FirstTimeShow) {
				LogoPersPanelGui.SetVisible(true);
				LogoPersPanelGui.SetTrigger(AnimationTriggerType.Show);
				FirstTimeShow = false;
			} else {
				LogoPersPanelGui.SetVisible(true);
				LogoPersPanelGui.SetTrigger(AnimationTriggerType.ShowInstantly);
			}
		}

		public void OnUpdate(float elapse) {

			FxController.OnUpdate(elapse);
			LogoPersPanelGui.OnUpdate(elapse);
			GreetingPanel.OnUpdate(elapse);
			MainPanelGui.OnUpdate(elapse);
			MainTopRightPanelGui.OnUpdate(elapse);
			ZtmlPanelGui.OnUpdate(elapse);
			SettingsPanelGui.OnUpdate(elapse);
			ProfilePanelGui.OnUpdate(elapse);
			LeaderboardWindowPanelGui.OnUpdate(elapse);
			DialogueController.OnUpdate(elapse);
			PuzzleCompletedPanelGui.OnUpdate(elapse);
			UiMenuLayoutGui.OnUpdate(elapse);
			UiMoreGamesGui.OnUpdate(elapse);
			DifficultyPanelGui.OnUpdate(elapse);

			// Clicks are ignored while an effect is still running, so a quick second click cannot
			// skip a phrase mid-animation. After the last phrase a click hands control to the
			// store state.
			if ((DialogTable != null) && (!FxController.InProcess()) && Input.GetMouseButtonDown(0)) {
				if (ExistNextPhrase()) {
					var moveResult = NextDialogPhrase();
					FxController.Execute(moveResult);
				}
				else {
					StateMachine.SetStoreState(true);
				}

			}

		}

		/// <summary>
		/// With three phrases, index 0 gives 1 &lt; 3 and the dialog advances; at index 2, 3 &lt; 3
		/// is false, so the dialog ends.
		/// </summary>
		bool ExistNextPhrase() {
			return (DialogPhraseIndex + 1) < DialogTable.DialogPhraseList.Count;
		}

		/// <summary>
		/// Increments the index first, then builds a hide-then-show sequence: the new text's
		/// process is set to start after the old text's hide process, so the two never overlap.
		/// </summary>
		MoveResult NextDialogPhrase() {
			++DialogPhraseIndex;
			var dialogPhrase = DialogTable.DialogPhraseList[DialogPhraseIndex];
			var moveResult = new MoveResult();
			var dialogHideTextFxProcess = moveResult.AddAfterLast(new DialogHideTextFxProcess());
			var dialogShowTextFxProcess =	moveResult.Add(new DialogShowTextFxProcess(dialogPhrase.TranslateText));
			dialogShowTextFxProcess.StartAfter(dialogHideTextFxProcess);
			
			return moveResult;
		}

		public void RefreshAttention() {
			MainPanelGui.SetAttentionVisible(false);
		}

		void RefreshGreeting() {
			if (StateMachineData.ProfileManager.CurrentProfileRecord.IsDef()) {
				GreetingPanel.SetGreetingText(StateMachineData.ProfileManager.CurrentProfile.PlayerName);
			} else {
				GreetingPanel.HideGreetingText();
			}
		}

		/// <summary>
		/// Rebuilds the profile panel from the profile slots. Each slot gets its player name, or
		/// null when empty, plus a flag marking the slot selected in settings. Create is enabled by
		/// ProfileManager.EnableCreate and Ok only when a current profile exists, then the
		/// settings, greeting and attention displays are refreshed. Called at construction and
		/// after each create, select and remove.
		/// </summary>
		void RefreshProfile() {
			foreach (var index in SetInfoHelper.ProfileSet) {
				var currentIndex = index == StateMachineData.SettingsManager.CurrentProfileIndex;
				var profile = StateMachineData.ProfileManager.ProfileRecord[index];
				if (profile.IsDef()) {
					ProfilePanelGui.MainProfilePanelGui.SetProfile(index, profile.Profile.PlayerName, currentIndex);
				} else {
					ProfilePanelGui.MainProfilePanelGui.SetProfile(index, null, currentIndex);
				}
			}
			ProfilePanelGui.MainProfilePanelGui.SetEnableCreateButton(StateMachineData.ProfileManager.EnableCreate());
			ProfilePanelGui.MainProfilePanelGui.SetEnableOk(StateMachineData.ProfileManager.CurrentProfileRecord.IsDef());

			RefreshSettingsButtonState();
			RefreshGreeting();
			RefreshAttention();
		}

		/// <summary>
		/// Proposes the first default name not used by any existing profile; only slots that hold a
		/// profile are compared.
		/// </summary>
		public string GetNewPlayerName() {
			foreach (var name in DefaultPlayerName()) {
				var nameTaken =
					(SetInfoHelper.ProfileSet
					.Where(index => StateMachineData.ProfileManager.ProfileRecord[index].IsDef())
					.Any(index => StateMachineData.ProfileManager.ProfileRecord[index].Profile.PlayerName == name));

				if (!nameTaken) {
					return name;
				}
			}
			throw new ImpossibleHappenException();
		}
		/// <summary>
		/// Yields the localized base name, then the base name followed by Helper.Digit2 of 1, 2, 3
		/// and so on from Helper.TraverseInteger; the exception is reached only if that sequence
		/// ends.
		/// </summary>
		IEnumerable<string> DefaultPlayerName() {
			var defaultPlayerName = StateMachineData.GetLocalizedText(LocalizedTextType.ProfilePlayer);
			yield return defaultPlayerName;
			foreach (var index in Helper.TraverseInteger(1)) {
				yield return defaultPlayerName + Helper.Digit2(index);
			}
			throw new ImpossibleHappenException();
		}

		public void OnProfileButtonClick() {
			LogoPersPanelGui.SetVisible(false);
			GreetingPanel.SetVisible(false);
			MainPanelGui.Hide();
			MainTopRightPanelGui.Hide();
			// The overlay panel is shown behind each sub-window and hidden again when returning to
			// the main screen.
			ZtmlPanelGui.SetVisible(true, MoveableProcessType.Skip);
			ProfilePanelGui.SetVisible(true);
			UiMenuLayoutGui.SetVisible(false, MoveableProcessType.Skip);
			State = StateType.Profile;
		}

		public void OnStoreButtonClick() {
			StateMachine.SetStoreState(false);
		}

		public void OnPlayButtonClick() {
			PlayPhase1();
		}

		/// <summary>
		/// First play step: if the profile has no gameplay mode yet, the difficulty panel opens and
		/// its close handler, OnDifficultyWindowClose, resumes with PlayPhase2; otherwise
		/// PlayPhase2 runs at once.
		/// </summary>
		public void PlayPhase1() {
			if (StateMachineData.ProfileManager.CurrentProfile.GameplayMode == GameplayMode.Unsellected) {
				ZtmlPanelGui.SetVisible(true, MoveableProcessType.Skip);
				DifficultyPanelGui.Show(StateMachineData.ProfileManager.CurrentProfile.GameplayMode);
				
				OpenDifficultyFromSettings = false;
				MainPanelGui.Hide();
				GreetingPanel.SetVisible(false);
				MainTopRightPanelGui.Hide();
				UiMenuLayoutGui.SetVisible(false, MoveableProcessType.Skip);
			} else {
				PlayPhase2();
			}
		}

		/// <summary>
		/// When the profile still needs the first-start dialog, this loads the intro dialog, resets
		/// the phrase index to 0 and queues the start, cloud and first text effects one after
		/// another; later phrases come from clicks in OnUpdate. Otherwise it goes straight to the
		/// level menu.
		/// </summary>
		public void PlayPhase2() {
			if (StateMachineData.ProfileManager.NeedShowFirstStartDialog()) {
				State = StateType.ShowDialog;
				DialogTable = StateMachineData.DataBase.GetDialog(DialogType.Intro);
				DialogPhraseIndex = 0;
				var moveResult = new MoveResult();
				moveResult.Add(new DialogStartFxProcess());
				moveResult.AddAfterLast(new DialogShowCloudFxProcess(DialogTable.DialogPhraseList[DialogPhraseIndex].Direction));
				moveResult.AddAfterLast(new DialogShowTextFxProcess(DialogTable.DialogPhraseList[DialogPhraseIndex].TranslateText));
				FxController.Execute(moveResult);
			} else {
				PlayPhase3();
			}
		}

		public void PlayPhase3() {
			StateMachine.SetLevelMenuState();
		}

		public void OnLeaderboardButtonClick() {
			LogoPersPanelGui.SetVisible(false);
			GreetingPanel.SetVisible(false);
			ZtmlPanelGui.SetVisible(true, MoveableProcessType.Skip);
			UiMenuLayoutGui.SetVisible(false, MoveableProcessType.Skip);
			OpenHelpFromSettings = false;
			LeaderboardWindowPanelGui.Show();
			MainPanelGui.Hide();
			MainTopRightPanelGui.Hide();
			State = StateType.Leaderboard;
		}

		public void OnSettingsButtonClick() {
			LogoPersPanelGui.SetVisible(false);
			GreetingPanel.SetVisible(false);
			ZtmlPanelGui.SetVisible(true, MoveableProcessType.Skip);
			SettingsPanelGui.SetVisible(true);
			UiMenuLayoutGui.SetVisible(false, MoveableProcessType.Skip);
			MainPanelGui.Hide();
			MainTopRightPanelGui.Hide();
			State = StateType.Settings;
		}

		/// <summary>
		/// Quitting goes through a confirmation dialog; Application.Quit is passed as the action
		/// run on confirmation.
		/// </summary>
		public void OnCloseButtonClick() {
			StateMachine.ShowDialoguePanel(
				StateMachineData.GetLocalizedText(LocalizedTextType.DialoguePanelQuitApplication),
				Application.Quit
			);
			
		}

		public void OnSettingsOkButtonClick() {
			LogoPersPanelGui.SetVisible(true);
			GreetingPanel.SetVisible(true);
			ZtmlPanelGui.SetVisible(false, MoveableProcessType.Skip);
			SettingsPanelGui.SetVisible(false);
			MainPanelGui.Show();
			UiMenuLayoutGui.SetVisible(true, MoveableProcessType.Skip);
			if (NeedClosePanel) {
				MainTopRightPanelGui.Show();
			}
			State = StateType.Main;
		}

		public void OnSettingsSetSoundVolume(float volume) {
			StateMachineData.SettingsManager.SoundVolume.Value = volume;
		}

		public void OnSettingsSetMusicVolume(float volume) {
			StateMachineData.SettingsManager.MusicVolume.Value = volume;
		}

		public void OnChangeFullscreen(bool fullscreen) {
			RenderHelper.RefreshResolution(fullscreen);
		}

		public void OnChangeCustomCursor(bool customCursor) {
			StateMachineData.CursorManager.UseCustomCursor = customCursor;
		}

		public void OnSettingsDifficultyButtonClick() {
			SettingsPanelGui.SetVisible(false);
			DifficultyPanelGui.Show(StateMachineData.ProfileManager.CurrentProfile.GameplayMode);
			OpenDifficultyFromSettings = true;
		}

		public void OnSettingsRestartButtonClick() {
			throw new ImpossibleCaseException();
		}

		public void OnSettingsSkipButtonClick() {
			throw new ImpossibleCaseException();
		}

		public void OnSettingsLevelMenuButtonClick() {
			throw new ImpossibleCaseException();
		}

		public void OnSelectLanguage(string languageId) {
			StateMachine.SwitchLanguage(languageId);
		}

		public void OnSettingsBackButtonClick() {
			throw new ImpossibleHappenException();
		}

		public void OnProfileOkButtonClick() {
			LogoPersPanelGui.SetVisible(true);
			GreetingPanel.SetVisible(true);
			MainPanelGui.Show();
			if (NeedClosePanel) {
				MainTopRightPanelGui.Show();
			}
			ProfilePanelGui.SetVisible(false);
			ZtmlPanelGui.SetVisible(false, MoveableProcessType.Skip);
			UiMenuLayoutGui.SetVisible(true, MoveableProcessType.Skip);
			State = StateType.Main;
		}

		public void OnProfileRemoveButtonClick() {
			StateMachine.ShowDialoguePanel(
					StateMachineData.GetLocalizedText(LocalizedTextType.DialoguePanelRemoveProfile),
					OnProfileRemoveConfirm
				);
		}

		/// <summary>
		/// Removes the profile at the current settings index, then RefreshProfile redraws the slots
		/// and disables Ok if no current profile remains.
		/// </summary>
		void OnProfileRemoveConfirm() {
			StateMachineData.ProfileManager.Remove(StateMachineData.SettingsManager.CurrentProfileIndex);
			RefreshProfile();
		}

		#region ProfilePanelGui.IListener
		
		public ProfilePanelGui.CreateProfileResult CheckPlayerName(String playerName) {
			return StateMachineData.ProfileManager.CheckPlayerName(playerName);
		}

		/// <summary>
		/// Creates the profile and re-enters the menu. Passing ShowInstantly when NeedClosePanel is
		/// set and Show otherwise makes OnEnter set NeedClosePanel to true in both cases, so after
		/// a profile is created the top-right panel counts as shown.
		/// </summary>
		void ProfilePanelGui.IListener.OnProfileCreateButtonClick(String playerName) {
			ZtmlPanelGui.SetVisible(false, MoveableProcessType.Skip);
			StateMachineData.ProfileManager.Create(playerName);
			UiMenuLayoutGui.SetVisible(true, MoveableProcessType.Skip);
			RefreshProfile();
			OnEnter(NeedClosePanel ? AnimationTriggerType.ShowInstantly : AnimationTriggerType.Show, AnimationTriggerType.Hide, AnimationTriggerType.Hide);
		}

		public void OnProfileProfileButtonClick(Index1<ProfileSet> index) {
			// Selecting a slot makes it the current profile; RefreshProfile then moves the
			// selection mark and updates the greeting.
			StateMachineData.SettingsManager.CurrentProfileIndex = index;
			RefreshProfile();
		}
		#endregion

		public void OnLeaderboardOkClick() {
			LogoPersPanelGui.SetVisible(true);
			GreetingPanel.SetVisible(true);
			UiMenuLayoutGui.SetVisible(true, MoveableProcessType.Skip);
			MainPanelGui.Show();
			if (NeedClosePanel) {
				MainTopRightPanelGui.Show();
			}
			ZtmlPanelGui.SetVisible(false, MoveableProcessType.Skip);
			LeaderboardWindowPanelGui.Hide();
			State = StateType.Main;
		}

		public void RefreshLocalization() {
			GreetingPanel.RefreshLocalization();
			SettingsPanelGui.RefreshLocalization();
			ProfilePanelGui.RefreshLocalization();
			LeaderboardWindowPanelGui.RefreshLocalization();
			CheckSymbol();
		}

		public void CheckSymbol() {
		}

		IEnumerable<string> TraverseAllTranslateText() {
			foreach (var table in StateMachineData.DataBase.LocalizedTextTable.Values) {
				if (table.TranslateText == null) {
					throw new Exception("table.TranslateText == null. " + table.Id);
				}
				yield return table.TranslateText;
			}
			foreach (var dialog in StateMachineData.DataBase.DialogTable.Values) {
				foreach (var dialogPhrase in dialog.DialogPhraseList) {
					if (dialogPhrase.TranslateText == null) {
						throw new Exception("dialogPhrase.TranslateText == null. " + dialog.Id);
					}
					yield return dialogPhrase.TranslateText;
				}
			}
			
		}

		public void OnMoreGamesClick() {
			UiMoreGamesGui.SetVisible(true, MoveableProcessType.Skip);
		}

		public void OnMoreGamesButtonClick(string url) {
			Application.OpenURL(url);
		}

		public void OnMoreGamesHideClick() {
			UiMoreGamesGui.SetVisible(false, MoveableProcessType.Skip);
		}

		/// <summary>
		/// Saves the chosen mode to the current profile. When the panel was opened from settings,
		/// this goes back to the settings panel; when it was opened from Play, it hides the overlay
		/// and continues with PlayPhase2.
		/// </summary>
		public void OnDifficultyWindowClose(GameplayMode gameplayMode) {
			DifficultyPanelGui.SetVisible(false);
			StateMachineData.ProfileManager.SetGameplayMode(gameplayMode);
			if (OpenDifficultyFromSettings) {
				SettingsPanelGui.SetVisible(true);
			}
			else {
				ZtmlPanelGui.SetVisible(false, MoveableProcessType.Skip);
				PlayPhase2();
			}
		}

		/// <summary>
		/// Static, so the value survives when the controller is created again on a later entry to
		/// the menu; it becomes false after the logo's first animated show.
		/// </summary>
		static bool FirstTimeShow = true; // пришлось использовать статическую переменную так как при уничтожении ресурса (при выходе из этого состояния) статический ображ уничтожается(

		enum StateType {
			Main,
			Profile,
			Leaderboard,
			Settings,
			ShowDialog
		}
	}
}
