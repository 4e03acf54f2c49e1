/*
 * Drives an Animator from a ClickableGui's state; the owner must call OnUpdate every frame. The
 * Over bool follows hover only while the control is available. On the frame hover starts, the
 * object can be raised in draw order through RenderHelper. Selection is pushed to the Selected
 * bool only when it flips. Click and Show triggers fire on demand.
 */
namespace GameLogic
{
    using UnityEngine;
    using Utils;

    public class Anim2Mixin
    {
        /// <summary>
        /// Each VersionBool keeps the previous value, so BecomeTrue and Changed can detect edges
        /// between frames.
        /// </summary>
        private VersionBool MouseOverVersion = new VersionBool();
        private VersionBool SelectedVersion = new VersionBool();

        private readonly ClickableGui ClickableGui;
        private readonly Animator Animator;
        private bool DrawOnTop = true;


        public Anim2Mixin(ClickableGui clickableGui)
        {
            this.ClickableGui = clickableGui;
            this.Animator = AnimatorHelper.GetAnimator(this.ClickableGui);
        }

        public void OnUpdate(float elapse)
        {
            AnimatorHelper.SetBool(
                this.Animator,
                AnimationTriggerType.Over,
                this.ClickableGui.GetOver() && this.ClickableGui.Available);

            this.MouseOverVersion.Set(this.ClickableGui.GetOver());
            // BecomeTrue fires only on the frame hover begins, so DrawOnTop runs once per hover
            // rather than every frame. Hover counts here even when the control is unavailable.
            if (this.DrawOnTop && MouseOverVersion.BecomeTrue())
            {
                RenderHelper.DrawOnTop(ClickableGui.GameObject);
            }

            this.SelectedVersion.Set(this.ClickableGui.Selected);
            // The Animator is written only when Selected flips, not on every frame.
            if (this.SelectedVersion.Changed)
            {
                AnimatorHelper.SetBool(
                    this.Animator,
                    AnimationTriggerType.Selected,
                    this.SelectedVersion.CurrentValue);
            }
        }

        public void OnClickVirt()
        {
            // An unavailable control gets no Click animation. Hover state and sound are handled
            // elsewhere.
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
    }
}
