/*
 * Covers the first play flow and the level menu by clicking through a running session and checking
 * dumps and the saved profile. The first test goes from the difficulty choice through the opening
 * dialogues to the level menu, then restarts to show that later plays skip them. The second
 * unlocks the next episode by editing the profile and moves between episodes with the arrows and
 * page dots. The third opens a level from the table and a generated one in the second episode.
 */
using Xunit;

namespace Game.Tests
{
	public class LevelMenuTests
	{
		const string Message = "Canvas/MessagePanelGui(Clone)/MainPanel";

		[Fact]
		public void FirstPlayAsksDifficultyPlaysDialoguesThenLaterPlayOpensLevelMenu()
		{
			using var game = new GameSession("Alice");
			game.Run("click MainPanelGui/PlayButton", "frames 30");
			// OK stays disabled until a difficulty is chosen.
			Assert.Contains("DifficultyPanelGui/OkButton button disabled", game.Dump("DifficultyPanelGui"));
			// The later difficulty click wins, and the profile stores the choice as gameplayMode
			// 2.
			game.Run("click DifficultyPanelGui/EasyButton", "click DifficultyPanelGui/ExpertButton", "click DifficultyPanelGui/OkButton", "frames 60");
			Assert.Contains("\"gameplayMode\":2", game.Profile);
			Assert.Contains("Text text=\"Hello! I am the Green Hedgehog, and this is my friend the Yellow Hedgehog.\"", game.Dump("DialogTextPanelGui"));
			game.Run("tap DialogTextPanelGui/Text", "frames 60");
			Assert.Contains("Text text=\"We travel around the world and collect rare prizes.\"", game.Dump("DialogTextPanelGui"));
			// After the two opening pages the game switches to the store scene for its own
			// dialogue.
			game.Run("tap DialogTextPanelGui/Text", "frames 60", "tap DialogTextPanelGui/Text", "frames 60");
			var store = game.Dump();
			Assert.StartsWith("scene storeState", store);
			Assert.Contains("Text text=\"Welcome to the Forest Clearing! Many things are hidden here.\"", store);
			game.Run("tap DialogTextPanelGui/Text", "frames 60", "tap DialogTextPanelGui/Text", "frames 60");
			Assert.StartsWith("scene levelMenuState", game.Dump());
			// Once the dialogues have been played, Play goes straight to the level menu after a
			// restart.
			game.Restart();
			game.Run(GameSession.ToMainMenu, "click MainPanelGui/PlayButton", "frames 60");
			Assert.StartsWith("scene levelMenuState", game.Dump());
		}

		[Fact]
		public void LevelMenuShowsLocksMovesEpisodesAndCloses()
		{
			using var game = new GameSession("Alice");
			game.FirstPlay();
			game.Run("click LevelArrowPanelGui/RightPanel/RightArrowButton", "frames 30");
			// Episode 2 is still locked, so the right arrow only shows a message.
			Assert.Contains("Caption text=\"Complete this episode to open the next one.\"", game.Dump(Message));
			// The box matched without an index is a locked level, so clicking it gives the
			// locked-level message.
			game.Run("click " + Message + "/OkButton", "frames 30", "click Container1/LevelBoxGui(Clone)", "frames 30");
			Assert.Contains("Caption text=\"This level is locked. Complete the previous one first.\"", game.Dump(Message));
			Assert.Contains("PageDot_2 button disabled", game.Dump("LevelPanelGui"));

			// Setting lockStatus logic to 0 on the entry with episodeIndex 1 enables page dot 2,
			// which opens the second episode.
			game.EditProfile(p => p.Replace("\"episodeIndex\":1,\"lockStatus\":{\"logic\":1", "\"episodeIndex\":1,\"lockStatus\":{\"logic\":0"), "click MainPanelGui/PlayButton", "frames 60");
			Assert.DoesNotContain("PageDot_2 button disabled", game.Dump("LevelPanelGui"));
			game.Run("click LevelArrowPanelGui/RightPanel/RightArrowButton", "frames 60");
			// The current episode is written to the profile as soon as the menu moves.
			Assert.Contains("\"currentEpisodeIndex\":2,", game.Profile);
			Assert.Contains("LevelArrowPanelGui/LeftPanel animator=show", game.Dump("LevelArrowPanelGui"));
			game.Run("click LevelArrowPanelGui/LeftPanel/LeftArrowButton", "frames 60");
			Assert.Contains("\"currentEpisodeIndex\":1,", game.Profile);
			game.Run("click LevelPanelGui/DotPanel/PageDot_2", "frames 60");
			Assert.Contains("\"currentEpisodeIndex\":2,", game.Profile);
			game.Run("click LevelTopRightPanelGui/CloseButton", "frames 60");
			Assert.StartsWith("scene mainMenuState", game.Dump());
		}

		[Fact]
		public void HiddenObjectLevelsStartWithInstructionFromTableAndGenerator()
		{
			using var game = new GameSession("Alice");
			game.FirstPlay();
			game.Run("click Container1/LevelBoxGui(Clone)#8", "frames 60");
			var dump = game.Dump();
			Assert.StartsWith("scene hogState", dump);
			Assert.Contains("LevelNumberText text=\"1.1\"", dump);
			Assert.Contains("CounterPanelGui/Text text=\"10\"", dump);
			Assert.Contains("HogCenter/HogItem_0_", dump);
			Assert.Contains("InstructionWindowPanelGui/Panel/MessageText text=\"• Find pairs of matching items.", dump);

			// Unlocks the second episode and also opens its first level, state 0/0 becoming 1/1,
			// so its box can be clicked.
			game.EditProfile(p => p.Replace("\"episodeIndex\":1,\"lockStatus\":{\"logic\":1,\"visual\":1}", "\"episodeIndex\":1,\"lockStatus\":{\"logic\":0,\"visual\":0}")
				.Replace("{\"Value1\":2,\"Value2\":1},\"stateType\":{\"logic\":0,\"visual\":0}", "{\"Value1\":2,\"Value2\":1},\"stateType\":{\"logic\":1,\"visual\":1}"), "click MainPanelGui/PlayButton", "frames 60");
			game.Run("click LevelArrowPanelGui/RightPanel/RightArrowButton", "frames 60", "click Container2/LevelBoxGui(Clone)#8", "frames 60");
			dump = game.Dump();
			Assert.Contains("LevelNumberText text=\"2.1\"", dump);
			Assert.Contains("HogCenter/HogItem_0_", dump);
			// Only the bullet is checked, because the generated level's instruction text depends
			// on its generated modes.
			Assert.Contains("InstructionWindowPanelGui/Panel/MessageText text=\"• ", dump);
		}
	}
}
