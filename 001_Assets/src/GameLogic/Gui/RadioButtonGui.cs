/*
 * Shows a selectable radio option whose dot icon fades in when selected and whose label comes from
 * a localizer. SetSelected sets the dot's target, and OnUpdate advances it and writes the icon
 * alpha, which starts from a higher floor while the pointer is over the button. The constructor
 * sets no text, so RefreshLocalization must be called to fill the label.
 */
using UnityEngine;
using UnityEngine.UI;
using Utils;
using DataBaseLib;
using UnityEngine.Events;

namespace GameLogic
{
    public class RadioButtonGui : ButtonGui
    {
        #region Fields

        private readonly ILocalizer Localizer;

        private readonly LocalizedTextType LocalizedTextType;

        /// <summary>
        /// Fade target for the dot icon, set by SetSelected and advanced in OnUpdate.
        /// </summary>
        private readonly MoveableBool DotVisible = new MoveableBool(false);

        private readonly GameObjectGui DotFrame;
        private readonly GameObjectGui DotIcon;
        private readonly TextGui Text;

        #endregion

        #region Operation

        public RadioButtonGui(
        GameObject gameObject,
          ILocalizer localizer,
          LocalizedTextType localizedTextType
          ) : base(gameObject)
        {
            Localizer = localizer;

            LocalizedTextType = localizedTextType;

            DotFrame = new GameObjectGui(GetChild("DotFrame"));
            DotIcon = new ImageGui(DotFrame.GetChild("DotIcon"));
            Text = new TextGui(GetChild("Text"));

            DotVisible.SetSpeed(3);
        }

        public void RefreshLocalization()
        {
            // Reads the text type fixed at construction, so calling this again after a language
            // change relabels the button.
            Text.SetText(Localizer.GetLocalizedText(LocalizedTextType));
        }

        public override void OnUpdate(float elapse)
        {
            base.OnUpdate(elapse);

            DotVisible.OnUpdate(elapse);

            DotIcon.SetCanvasGroupAlpha(GetAlpha());
        }

        private float GetAlpha()
        {
            // Both branches map DotVisible onto a range that ends at 1.0. Hovering raises the
            // start of that range from 0.0 to 0.5, so an unselected dot still shows faintly under
            // the pointer.
            if (GetOver())
                return Helper.Interpolate(DotVisible.ValueFloat, 0.5f, 1.0f);
            else
                return Helper.Interpolate(DotVisible.ValueFloat, 0.0f, 1.0f);
        }

        public override void SetSelected(bool selected)
        {
            base.SetSelected(selected);
            // Only the target changes here; the visible fade happens over later OnUpdate calls.
            DotVisible.Set(selected);
        }
        #endregion
    }
}
