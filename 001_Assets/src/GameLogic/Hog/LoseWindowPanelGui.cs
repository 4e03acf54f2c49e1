/*
 * Wraps the scene object named LoseWindowPanelGui as a window that starts hidden, showing a
 * localized lose message and one animated OK button. Find builds the instance. SetListener routes
 * the button's click, with the Click1 sound, to the listener's callback. OnUpdate must run each
 * frame so the button animates, and RefreshLocalization re-reads the message text.
 */
using DataBaseLib;
using UnityEngine;
using Utils;

namespace GameLogic
{
    public class LoseWindowPanelGui : WindowPanelGui
    {
        readonly IListener Listener;
        readonly ILocalizer Localizer;

        readonly TextGui MessageText;
        readonly AnimButtonGui OkButton;

        /// <summary>
        /// Private, so instances come only from Find, which looks the object up by its fixed scene
        /// name.
        /// </summary>
        private LoseWindowPanelGui(ILocalizer localizer, GameObject gameObject) : base(gameObject)
        {
            Localizer = localizer;

            OkButton = new AnimButtonGui(GetChild("OkButton"));

            MessageText = new TextGui(GetChild("MessageText"));

            // The panel is inactive from construction; Show and Hide change visibility, not this
            // active flag.
            SetActive(false);
        }

        public void RefreshLocalization()
        {
            MessageText.SetText(Localizer.GetLocalizedText(LocalizedTextType.HogLoseWindowText));
        }

        public static LoseWindowPanelGui Find(ILocalizer localizer)
        {
            GameObject gameObject = RenderHelper.Find("LoseWindowPanelGui");
            return new LoseWindowPanelGui (localizer, gameObject);
        }

        public interface IListener
        {
            void OnLosePanelOkButtonClick ();
        }

        public void SetListener (IListener listener)
        {
            // The listener is bound directly to the button, so a later call replaces the click
            // target.
            OkButton.SetClickAction(listener.OnLosePanelOkButtonClick, SoundType.Click1);
        }

        public override void OnUpdate(float elapse)
        {
            base.OnUpdate(elapse);

            OkButton.OnUpdate(elapse);
        }

        public void Show()
        {
            SetVisible(true);
        }

        public void Hide()
        {
            SetVisible(false);
        }
    }
}
