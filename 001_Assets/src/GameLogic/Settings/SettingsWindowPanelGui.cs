/*
 * Builds the settings window from its child objects and routes their events to a listener. The
 * StateType given at construction decides which buttons are shown. The sound and music sliders
 * apply volume on every drag frame and report the final value to the listener only when the drag
 * ends. The sound slider also plays a sample sound while it is dragged. SetListener has to be
 * called before any drag ends, because the end handlers call Listener directly.
 */
using DataBaseLib;
using Utils;

namespace GameLogic
{
	public class SettingsWindowPanelGui : WindowPanelGui
	{
		public enum StateType
		{
			OkButton = 0,
			MainMenuBackButton = 1,
		}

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
			
			void OnLanguageButtonClick();
		}

		/// <summary>
		/// Slider track limits in local coordinates, shared by both sliders; a button at 90 maps to
		/// slide value 0 and a button at 910 maps to 1.
		/// </summary>
		private const int SliderMinValue = 90;
		private const int SliderMaxValue = 910;

		private readonly ApplicationConfig ApplicationConfig;
		private readonly AssetBundleManager AssetBundleManager;
		private readonly SettingsManager SettingsManager;
		private readonly CursorManager CursorManager;
		private readonly SoundManager SoundManager;

		private readonly TooltipAnimButtonGui OkButton;

		private readonly SliderGui SoundSliderGui;
		private readonly SliderGui MusicSliderGui;

		private readonly TextGui SoundCaption;
		private readonly TextGui MusicCaption;
		private readonly CheckboxGui FullscreenCheckbox;
		private readonly CheckboxGui CustomCursorCheckbox;

		private readonly GameObjectGui CaptionFrame;
		private readonly TextGui Caption;
		private readonly TooltipAnimButtonGui RestartButton;
		private readonly TooltipAnimButtonGui SkipButton;
		private readonly TooltipAnimButtonGui LevelMenuButton;
		private readonly TooltipAnimButtonGui BackButton;
		private readonly TooltipAnimButtonGui DifficultyButton;
		private readonly AnimButtonGui LanguageButton;
		private readonly ImageGui LanguageFlag;

		private readonly ILocalizer Localizer;
		private IListener Listener;
		/// <summary>
		/// Sample sound playing during a sound-slider drag; it is null when nothing is playing.
		/// </summary>
		private AudioSourceInfo Sound;

		public SettingsWindowPanelGui(StateType stateType,
			IStateMachineShowTooltipPanel stateMachine,
			AssetBundleManager assetBundleManager,
			ApplicationConfig applicationConfig, SettingsManager settingsManager,
			CursorManager cursorManager,
			ILocalizer localizer,
			UnityEngine.GameObject gameObject)
			: base(gameObject)
		{
			ApplicationConfig = applicationConfig;
			AssetBundleManager = assetBundleManager;
			SettingsManager = settingsManager;
			CursorManager = cursorManager;
			Localizer = localizer;

			SoundManager = SoundManager.Instance;

			OkButton = new TooltipAnimButtonGui(LocalizedTextType.OkButton, stateMachine, GetChild("OkButton"));

			SoundSliderGui = new SliderGui(SliderMinValue, SliderMaxValue, SliderController.SliderControllerType.Horisontal,
				GetChild("SoundSlider"));
			MusicSliderGui = new SliderGui(SliderMinValue, SliderMaxValue, SliderController.SliderControllerType.Horisontal,
				GetChild("MusicSlider"));

			SoundCaption = new TextGui(GetChild("SoundCaption"));
			MusicCaption = new TextGui(GetChild("MusicCaption"));

			FullscreenCheckbox = new CheckboxGui(GetChild("FullscreenCheckbox"), localizer, LocalizedTextType.SettingsMenuFullscreen);
			CustomCursorCheckbox = new CheckboxGui(GetChild("CustomCursorCheckbox"), localizer, LocalizedTextType.SettingsMenuCustomCursor);

			CaptionFrame = new GameObjectGui(GetChild("CaptionFrame"));

			Caption = new TextGui(CaptionFrame.GetChild("Caption"));

			LevelMenuButton = new TooltipAnimButtonGui(LocalizedTextType.TooltipSettingsLevelMenu, stateMachine,
				GetChild("LevelMenuButton"));
			BackButton = new TooltipAnimButtonGui(LocalizedTextType.OkButton, stateMachine,
				GetChild("BackButton"));
			RestartButton = new TooltipAnimButtonGui(LocalizedTextType.TooltipSettingsRestart, stateMachine,
				GetChild("RestartButton"));
			SkipButton = new TooltipAnimButtonGui(LocalizedTextType.TooltipSettingsSkip, stateMachine, GetChild("SkipButton"));

			DifficultyButton = new TooltipAnimButtonGui(LocalizedTextType.TooltipDifficulty, stateMachine,
				GetChild("DifficultyButton"));

			LanguageButton = new AnimButtonGui(GetChild("LanguageButton"));
			LanguageFlag = new ImageGui(LanguageButton.GetChild("LanguageFlag"));

			if (PlatformHelper.IsMobile())
			{
			}

			SetActive(false);

			// Only one button set is active: OkButton and DifficultyButton for StateType.OkButton,
			// or the level menu, back, restart and skip buttons for MainMenuBackButton.
			OkButton.SetActive(stateType == StateType.OkButton);
			LevelMenuButton.SetActive(stateType == StateType.MainMenuBackButton);
			BackButton.SetActive(stateType == StateType.MainMenuBackButton);
			RestartButton.SetActive(stateType == StateType.MainMenuBackButton);
			SkipButton.SetActive(stateType == StateType.MainMenuBackButton);
			DifficultyButton.SetActive(stateType == StateType.OkButton);

			UnityEngine.Debug.Log(stateType);
		}

		public void RefreshLocalization()
		{
			Caption.SetText(Localizer.GetLocalizedText(LocalizedTextType.SettingsMenuCaption));
			LevelMenuButton.SetText(Localizer.GetLocalizedText(LocalizedTextType.SettingsLevelMenu));
			BackButton.SetText(Localizer.GetLocalizedText(LocalizedTextType.SettingsBack));

			SoundCaption.SetText(Localizer.GetLocalizedText(LocalizedTextType.SettingsMenuSoundVolume));
			MusicCaption.SetText(Localizer.GetLocalizedText(LocalizedTextType.SettingsMenuMusicVolume));

			RestartButton.SetText(Localizer.GetLocalizedText(LocalizedTextType.SettingsRestart));
			SkipButton.SetText(Localizer.GetLocalizedText(LocalizedTextType.SettingsSkip));
			DifficultyButton.SetText(Localizer.GetLocalizedText(LocalizedTextType.DifficultyCaption));

			FullscreenCheckbox.RefreshLocalization();
			CustomCursorCheckbox.RefreshLocalization();
			
			RefreshSelectedLanguage();
		}
		
		public void RefreshSelectedLanguage()
		{
			// Loads the flag sprite for the current language id from the localization flag assets.
			var languageFlag = AssetBundleManager.Load<UnityEngine.Sprite>(AssetBundleManager.AssetType.LocalizationFlag, SettingsManager.LanguageId.Value, "flag");
			LanguageFlag.SetSprite(languageFlag);
			// The language button is shown only when more than one language is in use.
			LanguageButton.SetActive(ApplicationConfig.UsedLanguageList.Count > 1);
		}

		public void RefreshCheckboxState()
		{
			// Checkbox state is read live from the screen and the cursor manager, not from saved
			// settings.
			FullscreenCheckbox.SetSelected(UnityEngine.Screen.fullScreen);
			CustomCursorCheckbox.SetSelected(CursorManager.UseCustomCursor);
		}

		public void SetListener(IListener listener)
		{
			Listener = listener;
			LanguageButton.SetClickAction(listener.OnLanguageButtonClick, SoundType.Click1);
			OkButton.SetClickAction(listener.OnSettingsOkButtonClick, SoundType.Click1);

			// The slider handlers are private, so the listener only hears about volume changes
			// when a drag ends.
			SoundSliderGui.SetDragAction(OnSoundStart, OnSoundProcess, OnSoundEnd);
			MusicSliderGui.SetDragAction(OnMusicStart, OnMusicProcess, OnMusicEnd);

			FullscreenCheckbox.SetListener(listener.OnChangeFullscreen);
			CustomCursorCheckbox.SetListener(listener.OnChangeCustomCursor);

			LevelMenuButton.SetClickAction(listener.OnSettingsLevelMenuButtonClick, SoundType.Click1);
			BackButton.SetClickAction(listener.OnSettingsBackButtonClick, SoundType.Click1);
			RestartButton.SetClickAction(listener.OnSettingsRestartButtonClick, SoundType.Click1);
			SkipButton.SetClickAction(listener.OnSettingsSkipButtonClick, SoundType.Click1);

			DifficultyButton.SetClickAction(listener.OnSettingsDifficultyButtonClick, SoundType.Click1);
		}

		private void OnMusicStart(float volume)
		{
		}

		private void OnMusicProcess(float volume)
		{
			// Applied on every drag frame so the change is heard at once, before the final value
			// goes to the listener.
			SoundManager.SetMusicVolume(volume);
		}

		private void OnMusicEnd(float volume)
		{
			Listener.OnSettingsSetMusicVolume(volume);
		}

		private void OnSoundStart(float volume)
		{
			// The null check stops a repeated start from playing a second copy of the sample.
			if (Sound == null)
				Sound = SoundManager.Play(SoundType.SoundSettings);
		}

		private void OnSoundProcess(float volume)
		{
			SoundManager.SetSoundVolume(volume);
		}

		private void OnSoundEnd(float volume)
		{
			Listener.OnSettingsSetSoundVolume(volume);
			// Stops the sample and clears the field, so the next drag starts a fresh one.
			if (Sound != null)
				SoundManager.StopAndDespawn(Sound);
			Sound = null;
		}

		public override void OnUpdate(float elapse)
		{
			// Each child control must get its frame here; a slider that is left out would stop
			// following drags, since dragging is processed in its update.
			base.OnUpdate(elapse);

			LanguageButton.OnUpdate(elapse);
			FullscreenCheckbox.OnUpdate(elapse);
			CustomCursorCheckbox.OnUpdate(elapse);
			OkButton.OnUpdate(elapse);
			SoundSliderGui.OnUpdate(elapse);
			MusicSliderGui.OnUpdate(elapse);
			LevelMenuButton.OnUpdate(elapse);
			SkipButton.OnUpdate(elapse);
			RestartButton.OnUpdate(elapse);
			BackButton.OnUpdate(elapse);
			DifficultyButton.OnUpdate(elapse);
		}

		/// <summary>
		/// Moves both sliders to the stored volumes without firing any drag callbacks, because
		/// setting SlidePosition only stores the value and places the button.
		/// </summary>
		public void RefreshSliderPosition()
		{
			SoundSliderGui.SlidePosition = SettingsManager.SoundVolume.Value;
			MusicSliderGui.SlidePosition = SettingsManager.MusicVolume.Value;
		}
	}
}
