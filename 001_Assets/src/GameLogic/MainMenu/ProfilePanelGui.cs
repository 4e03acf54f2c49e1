/*
 * Coordinates the profile window and the name-entry window, both children of one scene object
 * found by name. It listens to both. Create hides the profile window and opens name entry with a
 * name from the outer listener. OK on a name sends it to the outer listener and hides both
 * windows, and close returns to the profile window. CreateNewProfile opens name entry without a
 * close option. SetListener must run before any create path, since the suggested name and the name
 * checks come from that listener.
 */
using DataBaseLib;
using UnityEngine;
using UnityEngine.Events;
using Utils;

namespace GameLogic
{
    public class ProfilePanelGui : GameObjectGui,
        MainProfilePanelGui.IListener,
        NameRequestPanelGui.IListener
    {
        #region Classes, Structs & Interface

        /// <summary>
        /// Outcome of a name check; NameRequestPanelGui maps each value to the OK button state and
        /// an error message.
        /// </summary>
        public enum CreateProfileResult
        {
            Ok,
            ExistName,
            Empty,
        }

        /// <summary>
        /// Outer listener that supplies suggested names and name checks and receives the profile
        /// actions.
        /// </summary>
        public interface IListener
        {
            void OnProfileOkButtonClick();
            void OnProfileRemoveButtonClick();
            CreateProfileResult CheckPlayerName(string playerName);
            string GetNewPlayerName();
            void OnProfileCreateButtonClick(string playerName);
            void OnProfileProfileButtonClick(Index1<ProfileSet> index);
        }

        #endregion

        #region Fields

        private readonly ILocalizer Localizer;

        public readonly MainProfilePanelGui MainProfilePanelGui;
        public readonly NameRequestPanelGui NameRequestPanelGui;

        private ProfilePanelGui.IListener Listener;

        #endregion

        #region Operation

        private ProfilePanelGui(IStateMachineShowTooltipPanel stateMachine,
            ILocalizer localizer,
            GameObject gameObject) : base(gameObject)
        {
            this.Localizer = localizer;

            this.MainProfilePanelGui = new MainProfilePanelGui(stateMachine, localizer, this.GetChild("MainProfilePanel"));
            this.NameRequestPanelGui = new NameRequestPanelGui(stateMachine, localizer, this.GetChild("NameRequestPanel"));
        }

        public static ProfilePanelGui Find(IStateMachineShowTooltipPanel stateMachine, ILocalizer localizer)
        {
            var gameObject = RenderHelper.Find("ProfilePanelGui");
            return new ProfilePanelGui(stateMachine, localizer, gameObject);
        }

        public void SetListener(ProfilePanelGui.IListener listener)
        {
            // Kept here for the suggested name in Create; both child windows are also given it for
            // their own clicks.
            Listener = listener;

            this.MainProfilePanelGui.SetListener(listener, this);
            this.NameRequestPanelGui.SetListener(listener, this);
        }

        private void Create(bool enableClose)
        {
            this.MainProfilePanelGui.SetVisible(false);
            // The suggested name is fetched from the outer listener at the moment the window
            // opens.
            this.NameRequestPanelGui.Show(enableClose, this.Listener.GetNewPlayerName());
        }

        #endregion

        #region ProfilePanelGui.IListener

        public void OnUpdate(float elapse)
        {
            this.MainProfilePanelGui.OnUpdate(elapse);
            this.NameRequestPanelGui.OnUpdate(elapse);
        }

        /// <summary>
        /// Only the profile window is affected; the name-entry window keeps its current state.
        /// </summary>
        public void SetVisible(bool visible)
        {
            this.MainProfilePanelGui.SetVisible(visible);
        }

        public void CreateNewProfile()
        {
            // false leaves the close button non-interactable, so the name window cannot be closed.
            this.Create(false);
        }

        #endregion

        #region ProfileGui.IListener

        public void OnProfileCreateButtonClick()
        {
            this.Create(true);
        }

        public void OnProfileNameOkButtonClick(string name)
        {
            // The listener is told first, then both windows close; the profile window is not
            // reopened here.
            this.Listener.OnProfileCreateButtonClick(name);
            this.NameRequestPanelGui.Hide();

            this.MainProfilePanelGui.SetVisible(false);
        }

        public void OnProfileNameCloseButtonClick()
        {
            this.NameRequestPanelGui.Hide();
            // Closing name entry brings back the profile window the create button hid.
            this.MainProfilePanelGui.SetVisible(true);
        }

        #endregion

        #region ILangauge

        public void RefreshLocalization()
        {
            this.MainProfilePanelGui.RefreshLocalization();
            this.NameRequestPanelGui.RefreshLocalization();
        }

        #endregion
    }
}
