/*
 * Shows a tooltip after the pointer has rested on an interactable element for TooltipTime seconds,
 * and hides it when the pointer leaves. Each OnUpdate watches the hover edges to start or stop a
 * timer. When the timer finishes, it asks the state machine to show the panel at the mouse
 * position, then hides the panel once hover ends. Plain text wins over localized text whenever it
 * is non-null.
 */
using DataBaseLib;
using Utils;

namespace GameLogic
{
    public class TooltipMixin
    {
        private const float TooltipTime = 1f;

        private readonly SimpleAnimator Timer = new SimpleAnimator(TooltipTime);

        private readonly ClickableGui ClickableGui;
        private readonly IStateMachineShowTooltipPanel StateMachine;

        private LocalizedTextType TooltipText;
        /// <summary>
        /// Tracks "hovered and interactable" so the timer reacts only to its edges, not to every
        /// frame.
        /// </summary>
        private VersionBool OverVersion = new VersionBool();

        private string Text;
        /// <summary>
        /// Set after a show request so the panel is requested only once per hover, and used to send
        /// exactly one hide request.
        /// </summary>
        private bool TooltipShowed;

        public TooltipMixin(LocalizedTextType tooltipText, IStateMachineShowTooltipPanel stateMachine, ClickableGui clickableGui)
        {
            TooltipText = tooltipText;
            StateMachine = stateMachine;
            ClickableGui = clickableGui;
        }

        public TooltipMixin(string text, IStateMachineShowTooltipPanel stateMachine, ClickableGui clickableGui)
        {
            Text = text;
            StateMachine = stateMachine;
            ClickableGui = clickableGui;
        }

        public virtual void OnUpdate(float elapse)
        {
            OverVersion.Set(ClickableGui.GetOver() && ClickableGui.GetInteractable());

            if (OverVersion.BecomeTrue())
            {
                Timer.Start();
            }

            if (OverVersion.BecomeFalse())
            {
                Timer.Stop();
            }

            // The timer advances after the edge checks, so a tooltip can appear in the same frame
            // the delay runs out.
            Timer.OnUpdate(elapse);

            if (Timer.Finished && !TooltipShowed)
            {
                var position = LinearSpaceHelper.GetMouseRealPosition();
                // The text is read only at the moment of showing. Changing it while the tooltip is
                // open does not update the panel.
                if (Text != null)
                {
                    StateMachine.ShowTooltipPanel(Text, position);
                }
                else
                {
                    StateMachine.ShowTooltipPanel(TooltipText, position);
                }
                TooltipShowed = true;
            }

            // Making the element non-interactable while the tooltip is shown also hides it,
            // because the tracked value combines both conditions.
            if (TooltipShowed && !OverVersion.CurrentValue)
            {
                StateMachine.HideTooltipPanel();
                TooltipShowed = false;
            }
        }

        /// <summary>
        /// Setting null falls back to the localized text.
        /// </summary>
        public void SetTooltipText(string text)
        {
            Text = text;
        }

        public void SetTooltipText(LocalizedTextType tooltipText)
        {
            Text = null;
            TooltipText = tooltipText;
        }
    }
}
