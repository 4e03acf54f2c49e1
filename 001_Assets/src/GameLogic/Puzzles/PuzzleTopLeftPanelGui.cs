/*
 * Top-left puzzle panel with a single tooltip info button, found in the scene by the name
 * PuzzleTopLeftPanelGui. SetListener attaches the click handler, and Show and OnUpdate pass
 * through to the button.
 */
using UnityEngine.Events;
using Utils;
using DataBaseLib;
using UnityEngine;

namespace GameLogic
{
    public class PuzzleTopLeftPanelGui : AnimGameObjectGui
    {
        public interface IListener
        {
            void OnInfoButtonClick();
        }

        private readonly IListener Listener;
        private readonly TooltipAnimButtonGui InfoButton;

        private PuzzleTopLeftPanelGui(IStateMachineShowTooltipPanel stateMachine, GameObject gameObject) : base(gameObject)
        {
            InfoButton = new TooltipAnimButtonGui(
                LocalizedTextType.TooltipPuzzleInstruction, 
                stateMachine, 
                GetChild("InfoButton"));
        }

        public static PuzzleTopLeftPanelGui Find(IStateMachineShowTooltipPanel stateMachine)
        {
            var gameObject = RenderHelper.Find("PuzzleTopLeftPanelGui");
            return new PuzzleTopLeftPanelGui(stateMachine, gameObject);
        }

        public void OnUpdate(float elapse)
        {
            InfoButton.OnUpdate(elapse);
        }

        public override void Show()
        {
            base.Show();
            InfoButton.ShowAnimation();
        }

        public void SetListener(IListener listener)
        {
            // The handler is bound as a delegate at this call, with the Click1 sound, so a null
            // listener fails here.
            InfoButton.SetClickAction(listener.OnInfoButtonClick, SoundType.Click1);
        }
    }
}
