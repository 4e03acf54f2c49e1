/*
 * End-to-end puzzle tests through a full game session. Each one opens the puzzle at sublevel 8 of
 * an episode by editing the saved profile, then drives it with click, tap and drag commands. It
 * checks the dumped scene and the profile JSON afterwards. Helpers read the tile transforms under
 * PuzzleGameObject and use a regex to pull a level's state and score out of the profile text.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using GameLogic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class PuzzleJobTests
	{
		/// <summary>
		/// JSON fragment just before a level's logic state. For example, Level(1, 8) gives
		/// {"Value1":1,"Value2":8},"stateType":{"logic": and the doubled braces are escapes of the
		/// interpolated string.
		/// </summary>
		static string Level(int episode, int sublevel) => $"{{\"Value1\":{episode},\"Value2\":{sublevel}}},\"stateType\":{{\"logic\":";
		/// <summary>
		/// Captures the one-digit logic state and the logic score that follow the fragment. If the
		/// level is absent, the groups are empty strings and int.Parse throws.
		/// </summary>
		static (LevelStateType, int) StateAndScore(GameSession game, int episode, int sublevel) => Regex.Match(game.Profile, Regex.Escape(Level(episode, sublevel)) + @"(\d),""visual"":\d},""score"":\{""logic"":(\d+)")
			is var m ? ((LevelStateType)int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value)) : default;
		/// <summary>
		/// Tile_0_0 gets the #2 suffix, which points past the first object of that name; Tiles()
		/// likewise drops the first Tile_ child.
		/// </summary>
		static string TilePath(string name) => "PuzzleGameObject/" + name + (name == "Tile_0_0" ? "#2" : "");
		/// <summary>
		/// Tile_ children of PuzzleGameObject in hierarchy order, minus the first one.
		/// </summary>
		static Transform[] Tiles() => EngineHost.Find("PuzzleGameObject").transform.Cast<Transform>().Where(t => t.name.StartsWith("Tile_")).Skip(1).ToArray();
		static string Positions() => string.Join(" ", Tiles().Select(t => t.localPosition));

		// Opens puzzle N.8 as if episode N were reached: the saved profile is edited between two runs of the player.
		static void OpenPuzzle(GameSession game, int episode)
		{
			// Sets currentEpisodeIndex and turns the episode's lockStatus from 1 to 0 in both
			// logic and visual. It also moves the logic state of sublevel 8 from 0 to 1, then
			// plays to that episode's level box. Each Replace is a plain text match and changes
			// nothing if the profile holds other values.
			game.EditProfile(p => Regex.Replace(p, "\"currentEpisodeIndex\":\\d+", "\"currentEpisodeIndex\":" + episode)
				.Replace($"\"episodeIndex\":{episode},\"lockStatus\":{{\"logic\":1,\"visual\":1}}", $"\"episodeIndex\":{episode},\"lockStatus\":{{\"logic\":0,\"visual\":0}}")
				.Replace(Level(episode, 8) + "0,", Level(episode, 8) + "1,"), "click MainPanelGui/PlayButton", "frames 60", $"click Container{episode}/LevelBoxGui(Clone)", "frames 60");
			Assert.Contains($"LevelNumberText text=\"{episode}.8\"", game.Dump());
		}

		// Swap puzzle: each tile is swapped with the tile at its home; a tap on the win panel follows.
		static void SolveSwapPuzzle(GameSession game)
		{
			var tiles = Tiles();
			Assert.DoesNotContain("Puzzle completed!", game.Dump());
			foreach (var tile in tiles)
			{
				// Names carry the home cell as Tile_row_col. Row grows downward, so the tile for
				// row r, column c belongs at local y = -r, x = c, which the rounded comparison
				// matches.
				var home = tile.name.Split('_').Skip(1).Select(int.Parse).ToArray();
				var there = tiles.First(t => Math.Round(-t.localPosition.y) == home[0] && Math.Round(t.localPosition.x) == home[1]);
				// The tile now on the home cell is looked up from current positions, so earlier
				// swaps are taken into account.
				if (there != tile)
					game.Run("tap " + TilePath(tile.name), "tap " + TilePath(there.name), "frames 60");
			}
			Assert.Contains("PuzzleCompletedPanelGui/Message text=\"Puzzle completed!\"", game.Dump());
			game.Run("tap PuzzleGameObject/Tile_1_1", "frames 60");
		}

		// Rotate puzzle, read from the dump: a tile shown turn=DEG takes DEG / 90 taps, each a quarter turn clockwise.
		[Fact]
		public void TheRotatePuzzleIsSolvedFromTheTurnsTheDumpShows()
		{
			using var game = new GameSession("Alice");
			game.FirstPlay();
			OpenPuzzle(game, 3);
			// Only tiles printed with a turn field match; once every listed tile is tapped round,
			// the dump must show no turn field left.
			var turned = Regex.Matches(game.Dump("PuzzleGameObject"), @"PuzzleGameObject/(Tile_\d_\d) texture=puzzle_03_orig at=\S+ turn=(\d+)").ToList();
			Assert.NotEmpty(turned);
			foreach (var tile in turned)
				for (var tap = int.Parse(tile.Groups[2].Value) / 90; tap > 0; tap--)
					game.Run("tap " + TilePath(tile.Groups[1].Value), "frames 30");
			var dump = game.Run("frames 30", "dump");
			Assert.DoesNotMatch(@"puzzle_03_orig at=\S+ turn=", dump);
			Assert.Contains("PuzzleCompletedPanelGui/Message text=\"Puzzle completed!\"", dump);
		}

		// Mirror puzzle: a drag let go off the board ends there, so a later tap on a neighbour of the dragged tile moves nothing.
		[Fact]
		public void AMirrorPuzzleDragLetGoOffTheBoardEnds()
		{
			using var game = new GameSession("Alice");
			game.FirstPlay();
			OpenPuzzle(game, 7);
			var tiles = Tiles();
			// The neighbour is the first tile whose distance from the dragged tile is 1 within
			// 0.1, that is, one cell beside it.
			var neighbour = tiles.First(t => Math.Abs((t.localPosition - tiles[0].localPosition).magnitude - 1) < 0.1f);
			var positions = Positions();
			// Dragging 2000 units down lets go off the board. The layout string must come out
			// unchanged after the later tap.
			game.Run($"drag {TilePath(tiles[0].name)} 0 -2000", "frames 30", "tap " + TilePath(neighbour.name), "frames 60");
			Assert.Equal(positions, Positions());
		}

		[Fact]
		public void TheInfoButtonShowsThePuzzlesOwnDescriptionAndOkClosesIt()
		{
			// Expected descriptions come from the English localisation bundle, keyed by each Text
			// element's name, with the {count} placeholder filled as 2.
			var texts = XDocument.Load(Path.Combine(GameSession.DataPath(), "StreamingAssets", "bundles", "localization_base_en.xml")).Descendants("Text")
				.ToDictionary(t => (string)t.Attribute("name"), t => ((string)t.Attribute("TranslateText")).Replace("{count}", "2"));
			using var game = new GameSession("Alice");
			game.FirstPlay();
			// All ten episodes run in one session, and each pass reopens its puzzle through the
			// profile edit in OpenPuzzle.
			for (var episode = 1; episode <= 10; episode++)
			{
				OpenPuzzle(game, episode);
				game.Run("click PuzzleTopLeftPanelGui/InfoButton", "frames 60");
				Assert.Contains($"PuzzleHelpPanelGui/Description text=\"{texts[$"Puzzle{episode}Description"]}\"", game.Dump());
				game.Run("click PuzzleHelpPanelGui/OkButton", "frames 60");
				Assert.DoesNotContain("PuzzleHelpPanelGui/", game.Dump());
			}
		}

		[Fact]
		public void ThePauseMenuOfAPuzzleContinuesRestartsLeavesAndSkips()
		{
			using var game = new GameSession("Alice");
			game.FirstPlay();
			OpenPuzzle(game, 1);
			var panel = "SettingsPanelGui/SettingsWindowPanelGui/";
			var tiles = Positions();
			game.Run("click PuzzleTopRightPanelGui/CloseButton", "frames 30");
			var dump = game.Dump();
			// All four pause-menu buttons must be present with their English captions.
			Assert.All(new[] { "BackButton/Text text=\"Continue\"", "RestartButton/Text text=\"Restart\"", "SkipButton/Text text=\"Skip level\"", "LevelMenuButton/Text text=\"Levels\"" }, b => Assert.Contains(panel + b, dump));
			game.Run($"click {panel}BackButton", "frames 30");
			Assert.DoesNotContain(panel, game.Dump());
			Assert.Equal(tiles, Positions());
			game.Run("click PuzzleTopRightPanelGui/CloseButton", "frames 30", $"click {panel}RestartButton", "frames 60");
			// Restart must leave the tiles in a layout different from the one saved before
			// pausing.
			Assert.NotEqual(tiles, Positions());
			game.Run("click PuzzleTopRightPanelGui/CloseButton", "frames 30", $"click {panel}LevelMenuButton", "frames 60");
			Assert.Contains("scene levelMenuState", game.Dump());
			// After leaving to the level menu, the same puzzle is reopened and skipped. The level
			// must then be saved as Skipped with score 0, and level 2.1 must be Unlocked.
			game.Run("click Container1/LevelBoxGui(Clone)", "frames 60", "click PuzzleTopRightPanelGui/CloseButton", "frames 30", $"click {panel}SkipButton", "frames 90", "tap PuzzleGameObject/Tile_1_1", "frames 60");
			Assert.Contains("AchievementPanelGui/MessageText text=\"You have won a new prize!\"", game.Dump());
			Assert.Equal((LevelStateType.Skipped, 0), StateAndScore(game, 1, 8));
			Assert.Equal(LevelStateType.Unlocked, StateAndScore(game, 2, 1).Item1);
		}

		[Fact]
		public void APuzzleSolvedAgainGivesNoSecondPrize()
		{
			using var game = new GameSession("Alice");
			game.FirstPlay();
			// Taps the dialogue up to 12 times, 60 frames apart, adding each dump to the collected
			// text. It stops adding once that text contains the level menu scene.
			string TapUntilLevelMenu() => Enumerable.Range(0, 12).Aggregate("", (seen, _) => seen.Contains("scene levelMenuState") ? seen : seen + game.Run("tap DialogTextPanelGui/Text", "frames 60", "dump"));
			OpenPuzzle(game, 1);
			SolveSwapPuzzle(game);
			var prize = game.Dump();
			Assert.Contains("AchievementPanelGui/Frame/AchievementIcon sprite=10_prizes_01", prize);
			Assert.Contains("AchievementPanelGui/MessageText text=\"You have won a new prize!\"", prize);
			Assert.Equal(LevelStateType.Completed, StateAndScore(game, 1, 8).Item1);
			// Winning the prize sets the episode's episodeItemStatus logic to 1 in the profile.
			Assert.Matches("\"episodeIndex\":1,\"lockStatus\":{[^}]*},\"episodeItemStatus\":{\"logic\":1,", game.Profile);
			game.Run("click AchievementPanelGui/OkButton", "frames 60");
			// On the way back to the level menu the collected dumps must have passed through the
			// store scene.
			Assert.Contains("scene storeState", TapUntilLevelMenu());
			OpenPuzzle(game, 1);
			SolveSwapPuzzle(game);
			// A second win shows no achievement panel and goes straight back to the level menu.
			Assert.DoesNotContain("AchievementPanelGui/", game.Dump());
			Assert.Contains("scene levelMenuState", game.Dump());
			Assert.Equal(LevelStateType.Completed, StateAndScore(game, 1, 8).Item1);
		}
	}
}
