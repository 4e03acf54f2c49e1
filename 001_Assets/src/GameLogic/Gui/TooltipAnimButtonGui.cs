/*
 * A button combining AnimMixin behaviour with a hover tooltip. Each frame it runs the base update,
 * then the animation mixin, then the tooltip mixin. Animation control, including named bool
 * triggers, goes to AnimMixin. The tooltip can use either localized or plain text, and the last
 * setter called decides which one is shown.
 */
using DataBaseLib;
using UnityEngine;

namespace GameLogic
{
    public class TooltipAnimButtonGui : ButtonGui
    {
        private readonly AnimMixin AnimMixin;
        private readonly TooltipMixin TooltipMixin;

        public TooltipAnimButtonGui(LocalizedTextType tooltipText, IStateMachineShowTooltipPanel stateMachine, GameObject gameObject) : base(gameObject)
        {
            AnimMixin = new AnimMixin(this);
            TooltipMixin = new TooltipMixin(tooltipText, stateMachine, this);
        }

        public override void OnUpdate(float elapse)
        {
            base.OnUpdate(elapse);

            AnimMixin.OnUpdate(elapse);
            TooltipMixin.OnUpdate(elapse);
        }

        public void ShowAnimation()
        {
            AnimMixin.ShowAnimation();
        }

        public void SetDrawOnTop(bool drawOnTop)
        {
            AnimMixin.SetDrawOnTop(drawOnTop);
        }

        protected override void OnClickVirt()
        {
            AnimMixin.OnClickVirt();
        }

        public void SetTooltipText(LocalizedTextType tooltipText)
        {
            TooltipMixin.SetTooltipText(tooltipText);
        }

        /// <summary>
        /// Plain text takes precedence over localized text in TooltipMixin until
        /// SetTooltipText(LocalizedTextType) clears it.
        /// </summary>
        public void SetTooltipText(string text)
        {
            TooltipMixin.SetTooltipText(text);
        }

        /// <summary>
        /// Passes the trigger and value to the animation mixin.
        /// </summary>
        public void SetBoolTrigger(AnimationTriggerType triggerType, bool value)
        {
            AnimMixin.SetBoolTrigger(triggerType, value);
        }
    }
}
