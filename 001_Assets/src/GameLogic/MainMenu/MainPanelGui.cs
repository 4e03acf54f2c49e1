/*
 * Wraps the main-menu panel, found by name in the scene, and its five tooltip buttons: profile,
 * store, play, leaderboard and settings. SetListener routes each button's click to one IListener
 * method, all with the same click sound; until it runs, this class gives the buttons no click
 * action. OnUpdate forwards the frame time to every button. Show plays each button's show
 * animation after the base show. SetAttentionVisible toggles a marker icon that sits under the
 * store button.
 */
using UnityEngine.Events;

namespace GameLogic
{
    public class MainPanelGui : AnimGameObjectGui
    {
        #region Fields

        private readonly IListener Listener;

        private readonly TooltipAnimButtonGui ProfileButton;
        private readonly TooltipAnimButtonGui StoreButton;
        private readonly TooltipAnimButtonGui PlayButton;
        private readonly TooltipAnimButtonGui LeaderboardButton;
        private readonly TooltipAnimButtonGui SettingsButton;

        /// <summary>
        /// Marker icon toggled by SetAttentionVisible; it is a child of the store button.
        /// </summary>
        private readonly ImageGui AttentionIcon;

        #endregion

        #region Operation

        private MainPanelGui(IStateMachineShowTooltipPanel stateMachine, UnityEngine.GameObject gameObject)
            : base(gameObject)
        {
            // Each button gets its own tooltip text type and shares the tooltip state machine
            // passed to the constructor.
            this.ProfileButton = new TooltipAnimButtonGui(DataBaseLib.LocalizedTextType.TooltipProfileButton, stateMachine, this.GetChild("ProfileButton"));
            this.StoreButton = new TooltipAnimButtonGui(DataBaseLib.LocalizedTextType.TooltipStoreButton, stateMachine, this.GetChild("StoreButton"));
            this.PlayButton = new TooltipAnimButtonGui(DataBaseLib.LocalizedTextType.TooltipPlayButton, stateMachine, this.GetChild("PlayButton"));
            this.LeaderboardButton = new TooltipAnimButtonGui(DataBaseLib.LocalizedTextType.TooltipLeaderboardButton, stateMachine, this.GetChild("LeaderboardButton"));
            this.SettingsButton = new TooltipAnimButtonGui(DataBaseLib.LocalizedTextType.TooltipSettingsButton, stateMachine, this.GetChild("SettingsButton"));

            // The icon is looked up under the store button, not under the panel root.
            this.AttentionIcon = new ImageGui(this.StoreButton.GetChild("AttentionIcon"));
        }

        /// <summary>
        /// Builds a new wrapper around the scene object named MainPanelGui on every call.
        /// </summary>
        public static MainPanelGui Find(IStateMachineShowTooltipPanel stateMachine)
        {
            var gameObject = RenderHelper.Find("MainPanelGui");
            return new MainPanelGui(stateMachine, gameObject);
        }

        public void SetListener(IListener listener)
        {
            // The listener's methods are bound at this moment, so calling SetListener again
            // replaces the click actions with the new listener's methods.
            this.ProfileButton.SetClickAction(listener.OnProfileButtonClick, DataBaseLib.SoundType.Click1);
            this.StoreButton.SetClickAction(listener.OnStoreButtonClick, DataBaseLib.SoundType.Click1);
            this.PlayButton.SetClickAction(listener.OnPlayButtonClick, DataBaseLib.SoundType.Click1);
            this.LeaderboardButton.SetClickAction(listener.OnLeaderboardButtonClick, DataBaseLib.SoundType.Click1);
            this.SettingsButton.SetClickAction(listener.OnSettingsButtonClick, DataBaseLib.SoundType.Click1);
        }

        /// <summary>
        /// Only the five buttons are updated here; no base update is called.
        /// </summary>
        public void OnUpdate(float elapse)
        {
            this.ProfileButton.OnUpdate(elapse);
            this.StoreButton.OnUpdate(elapse);
            this.PlayButton.OnUpdate(elapse);
            this.LeaderboardButton.OnUpdate(elapse);
            this.SettingsButton.OnUpdate(elapse);
        }

        public override void Show()
        {
            // The base show runs first, then the buttons start their own show animations.
            base.Show();

            this.ProfileButton.ShowAnimation();
            this.StoreButton.ShowAnimation();
            this.PlayButton.ShowAnimation();
            this.LeaderboardButton.ShowAnimation();
            this.SettingsButton.ShowAnimation();
        }

        public void SetAttentionVisible(bool visible)
        {
            this.AttentionIcon.SetActive(visible);
        }

        #endregion

        #region Classes, Structs & Interface

        /// <summary>
        /// Callbacks for the five main-menu buttons, one method per button, wired by SetListener.
        /// </summary>
        public interface IListener
        {
            void OnProfileButtonClick();
            void OnStoreButtonClick();
            void OnPlayButtonClick();
            void OnLeaderboardButtonClick();
            void OnSettingsButtonClick();
        }

        #endregion
    }
}
