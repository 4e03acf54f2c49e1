/*
 * Runs the difficulty window, where two radio buttons pick Easy or Expert into the GameplayMode
 * field. Refresh mirrors that field onto the buttons, and OK hands the chosen mode to the
 * listener. Show presets the mode and opens the window, SetListener wires all three clicks, and
 * RefreshLocalization fills the caption, button labels and descriptions. The buttons have no click
 * actions until SetListener has run.
 */
using DataBaseLib;
using Utils;
using UnityEngine;
using UnityEngine.Events;

namespace GameLogic
{
	public class DifficultyPanelGui : WindowPanelGui
	{
		private readonly ILocalizer Localizer;
		private readonly GameObjectGui CaptionFrame;
		private readonly TextGui Caption;
		private readonly RadioButtonGui EasyButton;
		private readonly RadioButtonGui ExpertButton;
		private readonly TextGui EasyDescription;
		private readonly TextGui ExpertDescription;
		private readonly TooltipAnimButtonGui OkButton;

		private IListener Listener;

		/// <summary>
		/// Holds the current choice; Unsellected means nothing has been picked yet, which keeps OK
		/// disabled.
		/// </summary>
		private GameplayMode GameplayMode;

		public DifficultyPanelGui(
			ILocalizer localizer,
			IStateMachineShowTooltipPanel stateMachine,
			GameObject gameObject)
			:
			base(gameObject)
		{
			this.Localizer = localizer;
			this.CaptionFrame = new GameObjectGui(this.GetChild(TransformName.CaptionFrame));
			this.Caption = new TextGui(this.CaptionFrame.GetChild(TransformName.Caption));
			this.EasyButton = new RadioButtonGui(this.GetChild(TransformName.EasyButton), localizer, LocalizedTextType.DifficultyEasyButton);
			this.ExpertButton = new RadioButtonGui(this.GetChild(TransformName.ExpertButton), localizer, LocalizedTextType.DifficultyExpertButton);
			this.EasyDescription = new TextGui(this.GetChild(TransformName.EasyDescription));
			this.ExpertDescription = new TextGui(this.GetChild(TransformName.ExpertDescription));
			this.OkButton = new TooltipAnimButtonGui(LocalizedTextType.UI_ButtonDone, stateMachine, this.GetChild(TransformName.OkButton));
		}

		public static DifficultyPanelGui Find(
			ILocalizer localizer,
			IStateMachineShowTooltipPanel stateMachine)
		{
			var gameObject = RenderHelper.Find(TransformName.DifficultyPanelGui);
			return new DifficultyPanelGui(localizer, stateMachine, gameObject);
		}

		public void SetListener(IListener listener)
		{
			this.Listener = listener;
			this.EasyButton.SetClickAction(new UnityAction(() => this.OnClick(GameplayMode.Easy)), SoundType.Click1);
			this.ExpertButton.SetClickAction(new UnityAction(() => this.OnClick(GameplayMode.Expert)), SoundType.Click1);
			// The lambda reads Listener and GameplayMode at click time, so the reported mode is
			// whatever was last picked.
			this.OkButton.SetClickAction(new UnityAction(() => this.Listener.OnDifficultyWindowClose(this.GameplayMode)), SoundType.Click1);
		}

		public void RefreshLocalization()
		{
			this.Caption.SetText(this.Localizer.GetLocalizedText(LocalizedTextType.DifficultyCaption));
			this.EasyButton.RefreshLocalization();
			this.ExpertButton.RefreshLocalization();
			RenderHelper.SetTextFit(this.EasyDescription, this.Localizer.GetLocalizedText(LocalizedTextType.DifficultyEasyDescription), 50);
			RenderHelper.SetTextFit(this.ExpertDescription, this.Localizer.GetLocalizedText(LocalizedTextType.DifficultyExpertDescription), 50);
		}

		private void OnClick(GameplayMode gameplayMode)
		{
			this.GameplayMode = gameplayMode;
			this.Refresh();
		}

		public override void OnUpdate(float elapse)
		{
			base.OnUpdate(elapse);
			this.EasyButton.OnUpdate(elapse);
			this.ExpertButton.OnUpdate(elapse);
			this.OkButton.OnUpdate(elapse);
		}

		/// <summary>
		/// The chosen button is made unavailable and non-interactable so it cannot be clicked
		/// again, while the other stays clickable. For example, Show(Unsellected) leaves OK
		/// disabled and both buttons clickable; clicking Easy then enables OK, marks Easy selected
		/// and locks it, and leaves Expert free.
		/// </summary>
		private void Refresh()
		{
			this.OkButton.SetInteractable(this.GameplayMode != GameplayMode.Unsellected);
			this.EasyButton.SetAvailable(this.GameplayMode != GameplayMode.Easy);
			this.EasyButton.SetInteractable(this.GameplayMode != GameplayMode.Easy);
			this.EasyButton.SetSelected(this.GameplayMode == GameplayMode.Easy);
			this.ExpertButton.SetAvailable(this.GameplayMode != GameplayMode.Expert);
			this.ExpertButton.SetInteractable(this.GameplayMode != GameplayMode.Expert);
			this.ExpertButton.SetSelected(this.GameplayMode == GameplayMode.Expert);
		}

		public void Show(GameplayMode gameplayMode)
		{
			// The mode is set before Refresh and SetVisible, so the window opens already showing
			// the preset choice.
			this.GameplayMode = gameplayMode;
			this.Refresh();
			this.SetVisible(true);
		}

		/// <summary>
		/// Receives the picked mode when OK is clicked.
		/// </summary>
		public interface IListener
		{
			void OnDifficultyWindowClose(GameplayMode gameplayMode);
		}
	}
}
