/*
 * Drives a ClickableGui's Animator. Each OnUpdate sets the Over bool from hover and availability.
 * On the frame hover starts, it may raise the object's draw order through RenderHelper. Click and
 * Show triggers fire on demand, and SetBoolTrigger sets any other Animator bool directly.
 */
namespace GameLogic
{
    using UnityEngine;
    using Utils;

    public class AnimMixin
    {
        private VersionBool MouseOverVersion = new VersionBool();

        private readonly ClickableGui ClickableGui;
        private readonly Animator Animator;
        private bool DrawOnTop = true;


        public AnimMixin(ClickableGui clickableGui)
        {
            this.ClickableGui = clickableGui;
            this.Animator = AnimatorHelper.GetAnimator(this.ClickableGui);
        }

        public void OnUpdate(float elapse)
        {
            // The bool needs both the pointer over the control and Available. Hovering an
            // unavailable control plays no Over animation but still counts for DrawOnTop below.
            AnimatorHelper.SetBool(
                this.Animator,
                AnimationTriggerType.Over,
                this.ClickableGui.GetOver() && this.ClickableGui.Available);

            this.MouseOverVersion.Set(this.ClickableGui.GetOver());
            if (this.DrawOnTop && MouseOverVersion.BecomeTrue())
            {
                RenderHelper.DrawOnTop(ClickableGui.GameObject);
            }
        }

        public void OnClickVirt()
        {
            if (this.ClickableGui.Available)
            {
                AnimatorHelper.SetTrigger(this.Animator, AnimationTriggerType.Click);
            }
        }

        public void ShowAnimation()
        {
            AnimatorHelper.SetTrigger(this.Animator, AnimationTriggerType.Show);
        }

        public void SetDrawOnTop(bool drawOnTop)
        {
            this.DrawOnTop = drawOnTop;
        }

        /// <summary>
        /// This is a direct pass-through with no caching, so the Animator is written on every call.
        /// </summary>
        public void SetBoolTrigger(AnimationTriggerType triggerType, bool value)
        {
            AnimatorHelper.SetBool(this.Animator, triggerType, value);
        }
    }
}
