/*
 * Starts the game with a config line rewritten to pick a store platform build and checks that a
 * refused purchase, a failed sign-in or the licence gate stops the player before the main menu and
 * asks to quit. A last test pages the level calculator scene through its GUI labels.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class PlatformTests
	{
		static GameSession Platform(string platform)
		{
			// The config text is edited as it loads: the Windows platform line becomes the given
			// text, so extra keys can follow it after a newline.
			return new GameSession(null, "config.txt", config => config.Replace("platform = Windows", platform));
		}

		[Theory]
		[InlineData("7000000", @"The game is not purchased for the user 1.\nPlease buy it in VK to play.")]
		[InlineData("-1", "Could not sign in to VK. Please try again later.")]
		public void VkBuildRefusesUnpaidOrFailedSignInAndQuits(string appId, string message)
		{
			using var game = Platform("platform = WindowsVk\nvkAppId = " + appId);
			game.Run(GameSession.ToMainMenu);
			Assert.Contains("MainPanel/Caption text=\"" + message + "\"", game.Dump("Canvas"));
			Assert.DoesNotContain("MainPanelGui", game.Dump());
			game.Run("click Canvas/MessagePanelGui(Clone)/MainPanel/OkButton");
			Assert.True(EngineHost.QuitRequested);
		}

		[Fact]
		public void SteamBuildQuitsAtTheLicenceGate()
		{
			using var game = Platform("platform = WindowsSteam\nsteamAppId = 480");
			// QuitRequested is checked before the test runs any command, so the quit must come
			// during session start itself.
			Assert.True(EngineHost.QuitRequested);
			game.Run("frames 90");
			Assert.DoesNotContain("MainPanelGui", game.Dump());
		}

		[Fact]
		public void LevelCalculatorPagesThroughEpisodesAndLevels()
		{
			using var game = new GameSession(start: "LevelCalculatorMono");
			// Keeps only dump lines that start with "gui label: " and cuts those 11 characters off
			// before joining.
			string Labels() => string.Join(" | ", game.Dump().Split('\n').Where(l => l.StartsWith("gui label: ")).Select(l => l.Substring(11)));
			Assert.Equal("level  1.1 | 1 / 140 | PositionGrid | SeveralHeap | alternative", Labels());
			game.Run("gui >>", "frames 1");
			Assert.Equal("level  2.1 | 8 / 140 | SizePickSame2 | Blocker | alternative", Labels());
			game.Run("gui <<#2", "frames 1");
			Assert.Equal("level  1.7 | 7 / 140 | PositionOneHeap | SplitHorizontal", Labels());
		}
	}
}
