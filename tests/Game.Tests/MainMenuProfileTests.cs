/*
 * Checks the start screens and profile handling on the main menu. Sessions are started and
 * restarted, and the splash, name panel, profile panel and saved profile are read back through
 * dumps. EnterName types into the name field and returns the panel dump at once, so error text and
 * button states can be checked before anything is confirmed. CreateProfile opens the profile
 * panel, asks for a new profile and confirms the name.
 */
using System.Linq;
using Xunit;

namespace Game.Tests
{
	public class MainMenuProfileTests
	{
		const string Name = "ProfilePanelGui/NameRequestPanel";
		const string Panel = "ProfilePanelGui/MainProfilePanel";

		static string EnterName(GameSession game, string name)
		{
			// No frames are run between typing and the dump, so validation shows right away.
			return game.Run("type " + Name + "/NameInputField " + name, "dump " + Name);
		}

		static void CreateProfile(GameSession game, string name)
		{
			game.Run("click MainPanelGui/ProfileButton", "frames 30", "click " + Panel + "/CreateButton", "frames 30");
			EnterName(game, name);
			game.Run("click " + Name + "/NameOkButton", "frames 30");
		}

		[Fact]
		public void StartShowsSplashThenMainMenuWithGreetingAndLogo()
		{
			using var game = new GameSession("Alice");
			game.Restart();
			// Dumps after each of 90 single frames, so the order of splash, loading text and main
			// menu can be read from positions in one string.
			var start = string.Join("\n", Enumerable.Range(0, 90).Select(i => game.Run("frames 1", "dump")));
			Assert.Contains("scene splashScreenState\nMainMono\nSplashScreenQuad texture=1x1 at=960,540\nSplashScreenGarravio", start);
			Assert.True(start.IndexOf("SplashScreenGarravio") < start.IndexOf("\nLoadingText"));
			Assert.True(start.IndexOf("\nLoadingText") < start.IndexOf("scene mainMenuState"));
			var menu = game.Run("frames 30", "dump");
			Assert.Contains("scene mainMenuState + mosaicBackground00", menu);
			Assert.Contains("GreetingPanel/GreetingText text=\"Welcome, Alice!\"", menu);
			Assert.Contains("LogoPersPanelGui/LogoPanel sprite=01_logo", menu);
			Assert.Contains("LogoPersPanelGui/LogoText sprite=01_title", menu);
			Assert.Contains("MainPanelGui/PlayButton button", menu);
			Assert.DoesNotContain(Name, menu);
		}

		[Fact]
		public void FirstStartAsksForNameAndRefusesEmptyAndExistingNames()
		{
			using var game = new GameSession();
			// With no player given, the first start opens the name panel with "Player" in the
			// field and no way to close it.
			var dump = game.Run(GameSession.ToMainMenu, "dump " + Name);
			Assert.Contains(Name + "/NameInputField input=\"Player\"", dump);
			Assert.Contains(Name + "/NameCloseButton button disabled", dump);
			Assert.Contains(Name + "/ErrorFrame/ErrorText text=\"Please enter a name.\"", EnterName(game, ""));
			// With an empty name the OK button refuses clicks, and Run returns that as text
			// instead of failing.
			Assert.Equal("not clickable: " + Name + "/NameOkButton", game.Run("click " + Name + "/NameOkButton"));
			Assert.DoesNotContain("ErrorText", EnterName(game, "Alice"));
			game.Run("click " + Name + "/NameOkButton", "frames 30");
			Assert.Contains("GreetingPanel/GreetingText text=\"Welcome, Alice!\"", game.Dump());
			Assert.Contains("\"playerName\":\"Alice\"", game.Profile);

			// A second profile may not reuse a name, which disables OK.
			game.Run("click MainPanelGui/ProfileButton", "frames 30", "click " + Panel + "/CreateButton", "frames 30");
			dump = EnterName(game, "Alice");
			Assert.Contains(Name + "/ErrorFrame/ErrorText text=\"A profile with this name already exists.\"", dump);
			Assert.Contains(Name + "/NameOkButton button disabled", dump);
		}

		[Fact]
		public void ProfilePanelSelectsCreatesAndRemovesProfilesAndKeepsTheChoice()
		{
			using var game = new GameSession("Ann");
			foreach (var name in new[] { "Bob", "Cid", "Dan", "Eve" })
				CreateProfile(game, name);
			var dump = game.Run("click MainPanelGui/ProfileButton", "frames 30", "dump " + Panel);
			Assert.Contains(Panel + "/ProfileButton_0/Text text=\"Ann\"", dump);
			Assert.Contains(Panel + "/ProfileButton_4 sprite=profile_button_enabled", dump);
			Assert.Contains(Panel + "/ProfileButton_4/Text text=\"Eve\"", dump);
			// Five profiles are the limit, so the create button is disabled and uses another
			// sprite.
			Assert.Contains(Panel + "/CreateButton sprite=09_019 button disabled", dump);

			// Selects the second profile and asks to remove it.
			dump = game.Run("click " + Panel + "/ProfileButton_1", "click " + Panel + "/RemoveButton", "frames 30", "dump Canvas");
			Assert.Contains("MainPanel/Caption text=\"Remove this profile?\"", dump);
			dump = game.Run("click Canvas/DialoguePanelPref(Clone)/MainPanel/OkButton", "frames 30", "dump " + Panel);
			// After the removal later profiles move up one slot, and the create button is enabled
			// again.
			Assert.Contains(Panel + "/ProfileButton_1/Text text=\"Cid\"", dump);
			Assert.DoesNotContain("Bob", dump);
			Assert.DoesNotContain("ProfileButton_4", dump);
			Assert.Contains(Panel + "/CreateButton sprite=09_008 button", dump);

			// After the removal, slot 2 is the fourth profile created.
			game.Run("click " + Panel + "/ProfileButton_2", "click " + Panel + "/OkButton", "frames 30");
			Assert.Contains("GreetingPanel/GreetingText text=\"Welcome, Dan!\"", game.Dump());
			// The chosen profile is saved, so it is still current after a restart.
			game.Restart();
			Assert.Contains("GreetingPanel/GreetingText text=\"Welcome, Dan!\"", game.Run(GameSession.ToMainMenu, "dump"));
			dump = game.Run("click MainPanelGui/ProfileButton", "frames 30", "dump " + Panel);
			Assert.Contains(Panel + "/ProfileButton_2 sprite=profile_button_enabled", dump);
			Assert.Contains(Panel + "/ProfileButton_0 sprite=profile_button_disabled", dump);
		}
	}
}
