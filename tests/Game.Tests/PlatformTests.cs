using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class PlatformTests
	{
		static string DataWith(string platform)
		{
			return GameSession.DataCopy("config.txt", config => config.Replace("platform = Windows", platform));
		}

		[Theory]
		[InlineData("7000000", @"The game is not purchased for the user 1.\nPlease buy it in VK to play.")]
		[InlineData("-1", "Could not sign in to VK. Please try again later.")]
		public void VkBuildRefusesUnpaidOrFailedSignInAndQuits(string appId, string message)
		{
			var data = DataWith("platform = WindowsVk\nvkAppId = " + appId);
			try
			{
				using var game = new GameSession(data);
				game.Run("frames 90");
				Assert.Contains("MainPanel/Caption text=\"" + message + "\"", game.Dump("Canvas"));
				Assert.DoesNotContain("MainPanelGui", game.Dump());
				game.Run("click Canvas/MessagePanelGui(Clone)/MainPanel/OkButton");
				Assert.True(EngineHost.QuitRequested);
			}
			finally
			{
				Directory.Delete(data, true);
			}
		}

		[Fact]
		public void SteamBuildQuitsAtTheLicenceGate()
		{
			var data = DataWith("platform = WindowsSteam\nsteamAppId = 480");
			try
			{
				using var game = new GameSession(data);
				Assert.True(EngineHost.QuitRequested);
				game.Run("frames 90");
				Assert.DoesNotContain("MainPanelGui", game.Dump());
			}
			finally
			{
				Directory.Delete(data, true);
			}
		}

		static string Labels()
		{
			return string.Join(" | ", Player.Run("dump").Where(l => l.StartsWith("gui label: ")).Select(l => l.Substring(11)));
		}

		[Fact]
		public void LevelCalculatorPagesThroughEpisodesAndLevels()
		{
			Player.Start(GameSession.DataPath(), Path.GetTempPath(), "LevelCalculatorMono");
			try
			{
				Assert.Equal("level  1.1 | 1 / 140 | PositionGrid | SeveralHeap | alternative", Labels());
				Player.Run("gui >>");
				Player.Run("frames 1");
				Assert.Equal("level  2.1 | 8 / 140 | SizePickSame2 | Blocker | alternative", Labels());
				Player.Run("gui <<#2");
				Player.Run("frames 1");
				Assert.Equal("level  1.7 | 7 / 140 | PositionOneHeap | SplitHorizontal", Labels());
			}
			finally
			{
				EngineHost.Shutdown();
			}
		}
	}
}
