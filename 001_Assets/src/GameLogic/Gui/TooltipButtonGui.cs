/*
 * A button with a hover tooltip and no animation. Its per-frame update runs the base button logic
 * and then the tooltip mixin. The tooltip starts from plain text and can later switch between
 * plain and localized text.
 */
using DataBaseLib;
using UnityEngine;

namespace GameLogic
{
    public class TooltipButtonGui : ButtonGui
    {
        private readonly TooltipMixin TooltipMixin;

        /// <summary>
        /// Builds the mixin with plain text, so the localized text stays unset until
        /// SetTooltipText(LocalizedTextType) is called.
        /// </summary>
        public TooltipButtonGui(string text, IStateMachineShowTooltipPanel stateMachine, GameObject gameObject) : base(gameObject)
        {
            TooltipMixin = new TooltipMixin(text, stateMachine, this);
        }

        public override void OnUpdate(float elapse)
        {
            base.OnUpdate(elapse);
            TooltipMixin.OnUpdate(elapse);
        }

        public void SetTooltipText(string text)
        {
            TooltipMixin.SetTooltipText(text);
        }

        public void SetTooltipText(LocalizedTextType tooltipText)
        {
            TooltipMixin.SetTooltipText(tooltipText);
        }
    }
}
