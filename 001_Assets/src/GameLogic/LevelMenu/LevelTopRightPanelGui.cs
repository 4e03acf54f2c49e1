/*
 * Wraps the level menu's top-right panel and its tooltip close button. Showing the panel also
 * plays the button's show animation, and OnUpdate advances only the close button.
 */
using DataBaseLib;
using Utils;
using UnityEngine;
using UnityEngine.Events;

namespace GameLogic
{
	public class LevelTopRightPanelGui : AnimGameObjectGui
	{
		private readonly IListener Listener;
		private readonly TooltipAnimButtonGui CloseButton;

		private LevelTopRightPanelGui(
			IStateMachineShowTooltipPanel stateMachine, UnityEngine.GameObject gameObject)
			:
			base(gameObject)
		{
			// The button's tooltip uses the level-menu close text and is shown through the given
			// state machine.
			this.CloseButton = new TooltipAnimButtonGui(LocalizedTextType.TooltipLevelMenuClose, stateMachine, this.GetChild(TransformName.CloseButton));
		}

		public static LevelTopRightPanelGui Find(IStateMachineShowTooltipPanel stateMachine)
		{
			var gameObject = RenderHelper.Find(TransformName.LevelTopRightPanelGui);
			return new LevelTopRightPanelGui(stateMachine, gameObject);
		}

		public void OnUpdate(float elapse)
		{
			this.CloseButton.OnUpdate(elapse);
		}

		public override void Show()
		{
			base.Show();
			this.CloseButton.ShowAnimation();
		}

		public void SetListener(IListener listener)
		{
			// The close button calls the given listener's OnCloseButtonClick with the Click1
			// sound.
			this.CloseButton.SetClickAction(
				new UnityAction(listener.OnCloseButtonClick),
				SoundType.Click1);
		}

		/// <summary>
		/// Receives the close button's click once wired through SetListener.
		/// </summary>
		public interface IListener
		{
			void OnCloseButtonClick();
		}
	}
}
