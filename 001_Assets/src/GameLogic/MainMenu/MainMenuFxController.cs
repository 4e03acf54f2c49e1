/*
 * Supplies the main-menu visuals for dialog effects. GetFxProcessRender maps each dialog FxProcess
 * to a renderer bound to this controller, and those renderers call back into its
 * IDialogFxController methods to hide the menu, show the speech cloud and change the text. The
 * text methods return the DialogueController's process status so an effect can wait until it
 * finishes.
 */
namespace GameLogic {
	using System;
	using DataBaseLib;
	using Utils;

	/// <summary>
	/// Управление анимацией
	/// </summary>
	public class MainMenuFxController : FxController, IDialogFxController {
		readonly GreetingPanel GreetingPanel;
		readonly MainPanelGui MainPanelGui;
		readonly MainTopRightPanelGui MainTopRightPanelGui;
		readonly LogoPersPanelGui LogoPersPanelGui;
		readonly PuzzleCompletedPanelGui PuzzleCompletedPanelGui;
		readonly DialogueController DialogueController;
		readonly UiMenuLayoutGui UiMenuLayoutGui;

		public MainMenuFxController(
			GreetingPanel greetingPanel,
			MainPanelGui mainPanelGui,
			MainTopRightPanelGui mainTopRightPanelGui,
			LogoPersPanelGui logoPersPanelGui,
			PuzzleCompletedPanelGui puzzleCompletedPanelGui,
			DialogueController dialogueController,
			UiMenuLayoutGui uiMenuLayoutGui
			) {
			GreetingPanel = greetingPanel;
			MainPanelGui = mainPanelGui;
			MainTopRightPanelGui = mainTopRightPanelGui;
			LogoPersPanelGui = logoPersPanelGui;
			PuzzleCompletedPanelGui = puzzleCompletedPanelGui;
			DialogueController = dialogueController;
			UiMenuLayoutGui = uiMenuLayoutGui;
		}

		/// <summary>
		/// Only the four dialog process types that MainMenuController queues are supported; any
		/// other type raises an exception naming it.
		/// </summary>
		public override FxProcessRender GetFxProcessRender(FxProcess fxProcess) {
			if (fxProcess is DialogStartFxProcess) {
				return new DialogStartFxProcessRender(this, fxProcess as DialogStartFxProcess);
			} else if (fxProcess is DialogShowCloudFxProcess) {
				return new DialogShowCloudFxProcessRender(this, fxProcess as DialogShowCloudFxProcess);
			} else if (fxProcess is DialogShowTextFxProcess) {
				return new DialogShowTextFxProcessRender(this, fxProcess as DialogShowTextFxProcess);
			} else if (fxProcess is DialogHideTextFxProcess) {
				return new DialogHideTextFxProcessRender(this, fxProcess as DialogHideTextFxProcess);
			}
			throw new Exception(String.Format("Unknown stateFxProcess {0}", fxProcess.GetType().Name.Envelope()));
		}

		public override void Execute(FxProcess fxProcess) {
		}

		public void ShowPers(DialogPersType dialogPersType, DialogDirectionType dialogDirectionType) { }

		/// <summary>
		/// Clears the main-menu panels and the logo so the dialog has the screen.
		/// </summary>
		public void StartDialog() {
			GreetingPanel.SetVisible(false);
			MainPanelGui.Hide();
			MainTopRightPanelGui.Hide();
			LogoPersPanelGui.HideLogo();
			UiMenuLayoutGui.SetVisible(false, MoveableProcessType.Skip);
		}

		/// <summary>
		/// Plays the dialog sound, shows the PuzzleCompletedPanelGui and opens the cloud on the
		/// side given by the phrase's direction.
		/// </summary>
		public void ShowDialogCloud(DialogDirectionType dialogDirectionType) {
			SoundManager.Instance.Play(SoundType.DialogShow);
			PuzzleCompletedPanelGui.Show();
			DialogueController.ShowCloud(dialogDirectionType);
		}
		
		public IProcessStatus ShowDialogText(string text) {
			return DialogueController.ShowText(text);
		}

		public IProcessStatus HideDialogText() {
			return DialogueController.HideText();
		}

		public IProcessStatus HideDialogCloudAndPers() {
			throw new ImpossibleHappenException();
		}
	}
}
