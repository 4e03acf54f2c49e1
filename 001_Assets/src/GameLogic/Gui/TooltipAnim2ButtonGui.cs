/*
 * A button combining Anim2Mixin behaviour with a hover tooltip. Each frame it runs the base button
 * update, then the animation mixin, then the tooltip mixin. Clicks, draw order and the show
 * animation are handed to the animation mixin. The tooltip starts from a localized text type, and
 * the text can be replaced later.
 */
using DataBaseLib;
using UnityEngine;

namespace GameLogic
{
    public class TooltipAnim2ButtonGui : ButtonGui
    {
        private readonly Anim2Mixin AnimMixin;
        private readonly TooltipMixin TooltipMixin;

        public TooltipAnim2ButtonGui(LocalizedTextType tooltipText, IStateMachineShowTooltipPanel stateMachine, GameObject gameObject) : base(gameObject)
        {
            AnimMixin = new Anim2Mixin(this);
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

        /// <summary>
        /// Sends the click handling to the animation mixin.
        /// </summary>
        protected override void OnClickVirt()
        {
            AnimMixin.OnClickVirt();
        }

        /// <summary>
        /// Switches the tooltip to localized text. This takes effect the next time the tooltip is
        /// shown.
        /// </summary>
        public void SetTooltipText(LocalizedTextType tooltipText)
        {
            TooltipMixin.SetTooltipText(tooltipText);
        }
    }
}
