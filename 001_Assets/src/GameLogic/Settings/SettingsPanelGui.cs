/*
 * Coordinates the settings window and the language window, both children of one scene object found
 * by name. OnLanguageButtonClick swaps from the settings window to the language window, and
 * OnSelectLanguage swaps back and forwards the chosen id. Every other settings event goes straight
 * to the outer IListener. That listener must be set through SetListener before any event arrives.
 * SetVisible and the slider and checkbox refreshes reach only the settings window, while OnUpdate
 * and the localization and language refreshes reach both.
 */
using DataBaseLib;
using UnityEngine;
using UnityEngine.Events;

namespace GameLogic
{
    public class SettingsPanelGui : GameObjectGui,
        LanguageWindowPanelGui.IListener,
        SettingsWindowPanelGui.IListener
    {
        #region Fields

        private readonly LanguageWindowPanelGui LanguageWindowPanelGui;
        private readonly SettingsWindowPanelGui SettingsWindowPanelGui;

        /// <summary>
        /// Outer listener; it stays null until SetListener, and each forwarding method calls it
        /// directly.
        /// </summary>
        private SettingsPanelGui.IListener Listener;

        #endregion

        #region Operation

        public SettingsPanelGui(SettingsWindowPanelGui.StateType stateType,
            IStateMachineShowTooltipPanel stateMachine,
            ApplicationConfig applicationConfig,
            SettingsManager settingsManager,
            CursorManager cursorManager,
            AssetBundleManager assetBundleManager,
            ILocalizer localizer,
            GameObject gameObject)
            : base(gameObject)
        {
            this.LanguageWindowPanelGui = new LanguageWindowPanelGui(localizer, applicationConfig, settingsManager, assetBundleManager, GetChild("LanguageWindowPanelGui"));
            this.SettingsWindowPanelGui = new SettingsWindowPanelGui(stateType, stateMachine, assetBundleManager, applicationConfig, settingsManager, cursorManager, localizer, GetChild("SettingsWindowPanelGui"));

            // The language window is wired here at construction, while the settings window is
            // wired only in SetListener.
            LanguageWindowPanelGui.SetListener(this);
        }

        public static SettingsPanelGui Find(SettingsWindowPanelGui.StateType stateType,
            IStateMachineShowTooltipPanel stateMachine,
            ApplicationConfig applicationConfig,
            SettingsManager settingsManager,
            CursorManager cursorManager,
            AssetBundleManager assetBundleManager,
            ILocalizer localizer)
        {
            var gameObject = RenderHelper.Find("SettingsPanelGui");

            return new SettingsPanelGui(stateType, stateMachine, applicationConfig, settingsManager, cursorManager, assetBundleManager, localizer, gameObject);
        }

        public void RefreshLocalization()
        {
            this.SettingsWindowPanelGui.RefreshLocalization();
            this.LanguageWindowPanelGui.RefreshLocalization();
        }

        public void SetListener(SettingsPanelGui.IListener listener)
        {
            // Stored before the settings window is wired, so events it raises already have a
            // target.
            Listener = listener;

            this.SettingsWindowPanelGui.SetListener(this);
        }

        public void OnUpdate(float elapse)
        {
            this.SettingsWindowPanelGui.OnUpdate(elapse);
            this.LanguageWindowPanelGui.OnUpdate(elapse);
        }

        public void SetVisible(bool visible)
        {
            // Only the settings window; the language window is opened through
            // OnLanguageButtonClick.
            this.SettingsWindowPanelGui.SetVisible(visible);
        }

        #endregion

        #region LanguageWindowPanelGui.IListener

        public void OnLanguageButtonClick()
        {
            // Hides settings before showing language, so only one of the two windows is shown.
            this.SettingsWindowPanelGui.SetVisible(false);
            this.LanguageWindowPanelGui.SetVisible(true);
        }

        #endregion

        #region SettingsWindowPanelGui.IListener

        public void OnSelectLanguage(string languageId)
        {
            // The window swap happens before the listener is told, so the settings window is
            // already visible when the listener runs.
            this.LanguageWindowPanelGui.SetVisible(false);
            this.SettingsWindowPanelGui.SetVisible(true);
            Listener.OnSelectLanguage(languageId);
        }

        public void OnSettingsOkButtonClick()
        {
            Listener.OnSettingsOkButtonClick();
        }

        public void OnSettingsSetSoundVolume(float volume)
        {
            Listener.OnSettingsSetSoundVolume(volume);
        }

        public void OnSettingsSetMusicVolume(float volume)
        {
            Listener.OnSettingsSetMusicVolume(volume);
        }

        public void OnChangeFullscreen(bool fullscreen)
        {
            Listener.OnChangeFullscreen(fullscreen);
        }

        public void OnChangeCustomCursor(bool customCursor)
        {
            Listener.OnChangeCustomCursor(customCursor);
        }

        public void OnSettingsDifficultyButtonClick()
        {
            Listener.OnSettingsDifficultyButtonClick();
        }

        public void OnSettingsSkipButtonClick()
        {
            Listener.OnSettingsSkipButtonClick();
        }

        public void OnSettingsLevelMenuButtonClick()
        {
            Listener.OnSettingsLevelMenuButtonClick();
        }

        public void OnSettingsBackButtonClick()
        {
            Listener.OnSettingsBackButtonClick();
        }

        public void OnSettingsRestartButtonClick()
        {
            Listener.OnSettingsRestartButtonClick();
        }

        #endregion

        #region ILangauge

        public void RefreshAll()
        {
            // Runs the three refreshes in a fixed order: language, then sliders, then checkboxes.
            this.RefreshSelectedLanguage();
            this.RefreshSliderPosition();
            this.RefreshCheckboxState();
        }

        public void RefreshSelectedLanguage()
        {
            // The selected language is shown in both windows, so both are refreshed.
            this.SettingsWindowPanelGui.RefreshSelectedLanguage();
            this.LanguageWindowPanelGui.RefreshSelectedLanguage();
        }

        public void RefreshSliderPosition()
        {
            this.SettingsWindowPanelGui.RefreshSliderPosition();
        }

        public void RefreshCheckboxState()
        {
            this.SettingsWindowPanelGui.RefreshCheckboxState();
        }

        #endregion

        #region Classes, Structs & Interface

        /// <summary>
        /// Receives every settings event; OnSelectLanguage arrives only after the swap back to the
        /// settings window.
        /// </summary>
        public interface IListener
        {
            void OnSettingsOkButtonClick();
            void OnSettingsSetSoundVolume(float volume);
            void OnSettingsSetMusicVolume(float volume);
            void OnChangeFullscreen(bool fullscreen);
            void OnChangeCustomCursor(bool customCursor);
            void OnSettingsDifficultyButtonClick();
            void OnSettingsBackButtonClick();
            void OnSettingsRestartButtonClick();
            void OnSettingsSkipButtonClick();
            void OnSettingsLevelMenuButtonClick();
            void OnSelectLanguage(string languageId);
        }

        #endregion
    }
}
