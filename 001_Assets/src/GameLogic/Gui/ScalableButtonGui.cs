/*
 * Adds hover scaling to buttons. ScalableButtonGui runs its normal button update and then lets a
 * ScalableMixin animate the scale. The mixin moves a smoothed flag toward "hovered and available"
 * each frame and maps its value onto a scale between 1 and MaxScale. On the frame the pointer
 * first comes over the element, it also raises the element to draw on top.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Utils;

namespace GameLogic
{
    public class ScalableButtonGui : ButtonGui
    {
        private readonly ScalableMixin ScalableMixin;

        public ScalableButtonGui(GameObject gameObject) : base(gameObject)
        {
            ScalableMixin = new ScalableMixin(this);
        }

        public override void OnUpdate(float elapse)
        {
            base.OnUpdate(elapse);

            ScalableMixin.OnUpdate(elapse);
        }
    }
    
    public class ScalableMixin
    {
        private const float MaxScale = 1.2f;

        private readonly ClickableGui ClickableGui;
        /// <summary>
        /// Smoothed hover flag. Its float value drives the scale, moving at speed 10 in both
        /// directions.
        /// </summary>
        private readonly MoveableBool Scale = new MoveableBool(false);
        private UnityAction ActionOk;
        private UnityAction ActionFail;

        private VersionBool MouseOverVersion = new VersionBool();

        private bool DrawOnTop = true;

        public ScalableMixin(ClickableGui clickableGui)
        {
            ClickableGui = clickableGui;
            Scale.SetSpeed(10f, 10f);
        }

        public void OnUpdate(float elapse)
        {
            // Grows only while the element is both hovered and available. Releasing either shrinks
            // it back toward scale 1.
            Scale.Set(ClickableGui.GetOver() && ClickableGui.Available);
            Scale.OnUpdate(elapse);
            var scale = Helper.Interpolate(Scale.ValueFloat, 1, MaxScale);
            ClickableGui.SetScale(scale, scale);

            // This uses hover alone, ignoring Available, so an unavailable element is still
            // brought to the front when the pointer enters it.
            MouseOverVersion.Set(ClickableGui.GetOver());

            // BecomeTrue catches only the false-to-true edge, so the reorder happens once per
            // hover rather than every frame.
            if (DrawOnTop && MouseOverVersion.BecomeTrue())
            {
                RenderHelper.DrawOnTop(ClickableGui.GameObject);
            }
        }

        public void SetDrawOnTop(bool drawOnTop)
        {
            DrawOnTop = drawOnTop;
        }
    }
}
