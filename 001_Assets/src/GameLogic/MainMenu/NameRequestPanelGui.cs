/*
 * Runs the window for entering a profile name: an input field, OK and close buttons, and an error
 * line. Show makes it visible, puts a suggested name in the field and enables or disables closing.
 * While the window is visible, OnUpdate rechecks the name through CheckPlayerName whenever the
 * field reports a change, and the result either enables OK or shows an empty-name or name-taken
 * error. OK sends the current text and close sends a plain notice to this panel's own IListener.
 * SetListener must run before Show, because the check uses the stored listener.
 */
using UnityEngine;
using UnityEngine.Events;
using DataBaseLib;
using Utils;

namespace GameLogic
{
    public class NameRequestPanelGui : WindowPanelGui
    {
        #region Fields

        /// <summary>
        /// Set by SetListener and used only for name checks; it must be set before Show or any text
        /// change is processed.
        /// </summary>
        private ProfilePanelGui.IListener Listener;

        private readonly ILocalizer Localizer;

        private readonly TextGui Caption2;
        private readonly GameObjectGui CaptionFrame2;

        private readonly GameObjectGui ErrorFrame;
        private readonly TextGui ErrorText;

        private readonly InputFieldGui NameInputField;
        private readonly TooltipAnimButtonGui NameOkButton;
        private readonly TooltipAnimButtonGui NameCloseButton;

        #endregion

        #region Operation

        public NameRequestPanelGui(IStateMachineShowTooltipPanel stateMachine,
            ILocalizer localizer,
            GameObject gameObject) : base(gameObject)
        {
            this.Localizer = localizer;

            this.CaptionFrame2 = new GameObjectGui(this.GetChild("CaptionFrame2"));
            this.Caption2 = new TextGui(this.CaptionFrame2.GetChild("Caption2"));

            this.NameInputField = new InputFieldGui(this.GetChild("NameInputField"));
            this.NameOkButton = new TooltipAnimButtonGui(LocalizedTextType.ProfileNameCaptionOkButton, stateMachine, this.GetChild("NameOkButton"));
            this.NameCloseButton = new TooltipAnimButtonGui(LocalizedTextType.TooltipCloseWindow, stateMachine, this.GetChild("NameCloseButton"));

            this.ErrorFrame = new GameObjectGui(this.GetChild("ErrorFrame"));
            this.ErrorText = new TextGui(this.ErrorFrame.GetChild("ErrorText"));
        }

        public void SetListener(ProfilePanelGui.IListener profilePanelListener, IListener nameRequestPanelListener)
        {
            Listener = profilePanelListener;

            // The lambda reads the field's text at click time, so OK sends the name as it is then.
            this.NameOkButton.SetClickAction(() => nameRequestPanelListener.OnProfileNameOkButtonClick(NameInputField.Text), DataBaseLib.SoundType.Click1);
            this.NameCloseButton.SetClickAction(nameRequestPanelListener.OnProfileNameCloseButtonClick, DataBaseLib.SoundType.Click1);
        }

        public void RefreshLocalization()
        {
            Caption2.SetText(Localizer.GetLocalizedText(LocalizedTextType.ProfileMenuEnterNameCaption));
            NameInputField.SetDefaultText(Localizer.GetLocalizedText(LocalizedTextType.ProfileMenuEnterName));
        }

        public override void OnUpdate(float elapse)
        {
            base.OnUpdate(elapse);

            this.NameOkButton.OnUpdate(elapse);
            this.NameCloseButton.OnUpdate(elapse);

            // The field updates every frame, but changes are checked only while the window is
            // visible. A change made while it is hidden keeps the flag set until the first visible
            // frame.
            NameInputField.OnUpdate();
            if (VisibleValue.ValueBool)
            {
                if (NameInputField.Changed)
                {
                    RefreshNameOkButton();
                    // Clearing the flag after the check keeps the check from running again each
                    // frame.
                    NameInputField.ResetChanged();
                }
            }
        }

        public void Show(bool enableClose, string name)
        {
            SetVisible(true);
            // The suggested name goes into the field before the check, so the check below sees it.
            NameInputField.SetFocus(name);
            NameCloseButton.SetInteractable(enableClose);
            // Checks the suggested name at once, so the OK button and error line are correct
            // before any typing.
            RefreshNameOkButton();
        }

        public void Hide()
        {
            SetVisible(false);
        }

        private void RefreshNameOkButton()
        {
            var createProfileResult = Listener.CheckPlayerName(NameInputField.Text);
            // Any result outside the three handled values throws ImpossibleCaseException.
            switch (createProfileResult)
            {
                case ProfilePanelGui.CreateProfileResult.Ok:
                    // A valid name enables OK and hides both the error text and its frame.
                    NameOkButton.SetAvailable(true);
                    NameOkButton.SetInteractable(true);
                    ErrorText.SetActive(false);
                    ErrorFrame.SetActive(false);
                    break;
                case ProfilePanelGui.CreateProfileResult.Empty:
                    // Both error cases disable OK and show the frame with a matching localized
                    // message.
                    NameOkButton.SetAvailable(false);
                    NameOkButton.SetInteractable(false);
                    ErrorText.SetActive(true);
                    ErrorText.SetText(Localizer.GetLocalizedText(LocalizedTextType.ProfileMenuErrorNameEmpty));
                    ErrorFrame.SetActive(true);
                    break;
                case ProfilePanelGui.CreateProfileResult.ExistName:
                    NameOkButton.SetAvailable(false);
                    NameOkButton.SetInteractable(false);
                    ErrorText.SetActive(true);
                    ErrorText.SetText(Localizer.GetLocalizedText(LocalizedTextType.ProfileMenuErrorNameExist));
                    ErrorFrame.SetActive(true);
                    break;
                default:
                    throw new ImpossibleCaseException();
            }
        }

        protected override XVector2<VirtualScreenSpace> GetPosition(XVector2<VirtualScreenSpace> startPosition, float visible)
        {
            // On mobile, subtracting the delta (0, -250) adds 250 to the y coordinate; a base
            // position of (0, 100) becomes (0, 350).
            if (PlatformHelper.IsMobile())
                return base.GetPosition(startPosition, visible) - new XVectorDelta2<VirtualScreenSpace>(0, -250);
            else
                return base.GetPosition(startPosition, visible);
        }

        #endregion

        #region Classes, Structs & Interface

        /// <summary>
        /// Receives the name-entry window's OK, with the typed text, and its close click.
        /// </summary>
        public interface IListener
        {
            void OnProfileNameOkButtonClick(string name);
            void OnProfileNameCloseButtonClick();
        }

        #endregion
    }
}
