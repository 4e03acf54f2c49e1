/*
 * Settings-panel tests through a full game session. Volumes, both checkboxes and the language are
 * changed by clicks and drags. Each change is checked in the scene dump and in the per-setting
 * text files of the persistent folder, then read back after Restart. A last test covers the quit
 * confirmation dialogue.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class SettingsTests
	{
		const string Window = "SettingsPanelGui/SettingsWindowPanelGui";
		const string Languages = "SettingsPanelGui/LanguageWindowPanelGui";
		const string Dialog = "Canvas/DialoguePanelPref(Clone)/MainPanel";

		/// <summary>
		/// Each setting is a file named after it holding the bare value; for example,
		/// MusicVolume.txt holds 0.7 after the slider drag.
		/// </summary>
		static string Saved(GameSession game, string name) => File.ReadAllText(Path.Combine(game.Persistent, name + ".txt"));

		[Fact]
		public void SettingsAreSavedAndReadBackAtNextStart()
		{
			using var game = new GameSession("Alice");
			Assert.Contains("SoundManager/MusicSource2 audio=music_track_start volume=0.2 playing", game.Dump("SoundManager"));
			// The drag offsets move the knobs: +410 takes music from 0.2 to 0.7 and -164 takes
			// sound to 0, as the saved files then show.
			game.Run("click MainPanelGui/SettingsButton", "frames 30", "drag " + Window + "/MusicSlider/Button 410 0", "drag " + Window + "/SoundSlider/Button -164 0");
			// Both checkboxes are toggled once; after Restart, fullscreen must be off and the
			// custom cursor on.
			game.Run("click " + Window + "/FullscreenCheckbox", "click " + Window + "/CustomCursorCheckbox", "frames 30");
			Assert.Contains("SoundManager/MusicSource2 audio=music_track_start volume=0.7 playing", game.Dump("SoundManager"));
			Assert.Equal(("0.7", "0", "True"), (Saved(game, "MusicVolume"), Saved(game, "SoundVolume"), Saved(game, "UseCustomCursor")));

			game.Restart();
			var dump = game.Run(GameSession.ToMainMenu, "click MainPanelGui/SettingsButton", "frames 30", "dump");
			Assert.False(Screen.fullScreen);
			// An unchecked box prints its dot with alpha=0. The checked cursor box prints no alpha
			// field, hence the bare newline in the expected line.
			Assert.Contains(Window + "/FullscreenCheckbox/DotFrame/DotIcon alpha=0\n", dump);
			Assert.Contains(Window + "/CustomCursorCheckbox/DotFrame/DotIcon\n", dump);
			Assert.Contains("CursorCanvas(Clone)/Cursor/State1", dump);
			Assert.Contains("SoundManager/MusicSource2 audio=music_track_start volume=0.7 playing", dump);
		}

		[Fact]
		public void LanguageSwitchesTextsAndIsSaved()
		{
			using var game = new GameSession("Alice");
			game.Run("click MainPanelGui/SettingsButton", "frames 30", "click " + Window + "/LanguageButton", "frames 30");
			Assert.Contains(Languages + "/Caption text=\"Language\"", game.Dump(Languages));
			// Button #2 picks Russian and #1 English, as the saved LanguageId shows.
			game.Run("click " + Languages + "/ScrollArea/ScrollPanel/LanguageButtonGui(Clone)#2", "click " + Languages + "/OkButton", "frames 30");
			Assert.Contains(Window + "/SoundCaption text=\"Звук\"", game.Dump(Window));
			Assert.Equal("ru", Saved(game, "LanguageId"));
			game.Run("click " + Window + "/OkButton", "frames 30");
			// The main-menu greeting is shown in the new language once the settings window is
			// closed.
			Assert.Contains("GreetingPanel/GreetingText text=\"Добро пожаловать, Alice!\"", game.Dump("GreetingPanel"));

			game.Restart();
			game.Run(GameSession.ToMainMenu, "click MainPanelGui/SettingsButton", "frames 30", "click " + Window + "/LanguageButton", "frames 30");
			Assert.Contains(Languages + "/Caption text=\"Язык\"", game.Dump(Languages));
			game.Run("click " + Languages + "/ScrollArea/ScrollPanel/LanguageButtonGui(Clone)#1", "click " + Languages + "/OkButton", "frames 30");
			Assert.Contains(Window + "/SoundCaption text=\"Sound\"", game.Dump(Window));
			Assert.Equal("en", Saved(game, "LanguageId"));
		}

		[Fact]
		public void CloseButtonAsksBeforeQuitting()
		{
			using var game = new GameSession("Alice");
			game.Run("click MainTopRightPanelGui/CloseButton", "frames 30");
			Assert.Contains(Dialog + "/Caption text=\"Do you really want to quit?\"", game.Dump(Dialog));
			game.Run("click " + Dialog + "/CancelButton", "frames 30");
			Assert.DoesNotContain("DialoguePanelPref", game.Dump());
			// Cancel closes the dialogue without quitting; OK in the same dialogue then sets
			// QuitRequested.
			Assert.False(EngineHost.QuitRequested);
			game.Run("click MainTopRightPanelGui/CloseButton", "frames 30", "click " + Dialog + "/OkButton");
			Assert.True(EngineHost.QuitRequested);
		}
	}
}
