/*
 * Top-right puzzle panel with a single tooltip close button, found in the scene by the name
 * PuzzleTopRightPanelGui. SetListener attaches the close handler, and Show and OnUpdate pass
 * through to the button after the base panel.
 */
using DataBaseLib;
using UnityEngine;
using UnityEngine.Events;
using Utils;

namespace GameLogic
{
    public class PuzzleTopRightPanelGui : AnimGameObjectGui
    {
        public interface IListener
        {
            void OnCloseButtonClick();
        }

        private readonly IListener Listener;
        private readonly TooltipAnimButtonGui CloseButton;

        private PuzzleTopRightPanelGui(IStateMachineShowTooltipPanel stateMachine, GameObject gameObject) : base(gameObject)
        {
            CloseButton = new TooltipAnimButtonGui(
                LocalizedTextType.TooltipPuzzleClose, 
                stateMachine, 
                GetChild("CloseButton"));
        }

        public static PuzzleTopRightPanelGui Find(IStateMachineShowTooltipPanel stateMachine)
        {
            var gameObject = RenderHelper.Find("PuzzleTopRightPanelGui");
            return new PuzzleTopRightPanelGui(stateMachine, gameObject);
        }

        public void OnUpdate(float elapse)
        {
            CloseButton.OnUpdate(elapse);
        }

        public override void Show()
        {
            base.Show();
            CloseButton.ShowAnimation();
        }

        public void SetListener(IListener listener)
        {
            // Binds listener.OnCloseButtonClick at this call with the Click1 sound, so the
            // listener must be non-null when the panel is wired.
            CloseButton.SetClickAction(listener.OnCloseButtonClick, SoundType.Click1);
        }
    }
}
