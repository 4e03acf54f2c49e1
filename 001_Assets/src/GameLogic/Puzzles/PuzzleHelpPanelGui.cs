/*
 * Modal help panel that shows a text description with an OK button. It is found by name in the
 * scene, starts hidden, and gets its OK action from a listener.
 */
using DataBaseLib;
using UnityEngine;
using UnityEngine.Events;

namespace GameLogic
{
    public class PuzzleHelpPanelGui : WindowPanelGui
    {
        private readonly ILocalizer Localizer;
        private readonly IListener Listener;
        private readonly TooltipAnimButtonGui OkButton;
        private readonly TextGui Description;

        private PuzzleHelpPanelGui(ILocalizer localizer, IStateMachineShowTooltipPanel stateMachine,
            GameObject gameObject) : base(gameObject)
        {
            Localizer = localizer;
            OkButton = new TooltipAnimButtonGui(LocalizedTextType.PuzzleHelp_OkButton, stateMachine,
                GetChild("OkButton"));
            Description = new TextGui(GetChild("Description"));
            // Starts inactive, so the panel stays hidden until Show is called.
            SetActive(false);
        }

        public void Show(string text)
        {
            // The description is fitted into its text element through RenderHelper before the
            // panel becomes visible.
            RenderHelper.SetTextFit(Description, text, 80);
            SetVisible(true);
        }

        public void Hide()
        {
            SetVisible(false);
        }

        public static PuzzleHelpPanelGui Find(ILocalizer localizer, IStateMachineShowTooltipPanel stateMachine)
        {
            var gameObject = RenderHelper.Find("PuzzleHelpPanelGui");
            return new PuzzleHelpPanelGui(localizer, stateMachine, gameObject);
        }

        public override void OnUpdate(float elapse)
        {
            base.OnUpdate(elapse);
            // The button needs its own per-frame update, next to the window's, for its animation
            // and tooltip.
            OkButton.OnUpdate(elapse);
        }

        /// <summary>
        /// Only the button's click action is set, with the Click1 sound; PuzzleController passes
        /// itself as the listener.
        /// </summary>
        public void SetListener(IListener listener)
        {
            OkButton.SetClickAction(listener.OnPuzzleHelpOkButtonClick, SoundType.Click1);
        }

        public interface IListener
        {
            void OnPuzzleHelpOkButtonClick();
        }
    }
}
