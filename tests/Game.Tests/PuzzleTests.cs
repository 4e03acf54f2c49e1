using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
	public class PuzzleTests
	{
		readonly ITestOutputHelper Out;

		public PuzzleTests(ITestOutputHelper output) { Out = output; }

		[Theory]
		[InlineData(2)][InlineData(3)][InlineData(4)][InlineData(5)][InlineData(6)][InlineData(7)][InlineData(8)][InlineData(9)][InlineData(10)]
		public void Explore(int n)
		{
			using var game = new GameSession();
			game.Run("frames 90", "type ProfilePanelGui/NameRequestPanel/NameInputField Alice", "click ProfilePanelGui/NameRequestPanel/NameOkButton", "frames 60",
				"click MainPanelGui/PlayButton", "frames 30", "click DifficultyPanelGui/EasyButton", "click DifficultyPanelGui/OkButton", "frames 60");
			for (var i = 0; i < 5; i++)
				game.Run("tap DialogTextPanelGui/Text", "frames 60");
			EngineHost.Shutdown();
			var file = Path.Combine(game.Persistent, "ProfileRecord_0.txt");
			File.WriteAllText(file, File.ReadAllText(file).Replace("\"Value1\":" + n + ",\"Value2\":8},\"stateType\":{\"logic\":0,\"visual\":0}", "\"Value1\":" + n + ",\"Value2\":8},\"stateType\":{\"logic\":1,\"visual\":1}")
				.Replace("\"episodeIndex\":" + n + ",\"lockStatus\":{\"logic\":1,\"visual\":1}", "\"episodeIndex\":" + n + ",\"lockStatus\":{\"logic\":0,\"visual\":0}").Replace("\"currentEpisodeIndex\":1,", "\"currentEpisodeIndex\":" + n + ","));
			game.Start();
			Out.WriteLine(game.Run("frames 90", "click MainPanelGui/PlayButton", "frames 60", "click Container" + n + "/LevelBoxGui(Clone)", "frames 60"));
			var dump = game.Dump();
			Out.WriteLine(string.Join("\n", dump.Split('\n').Where(l => l.StartsWith("scene") || l.Contains("Puzzle") || l.Contains("Level"))));
			foreach (Transform t in EngineHost.Find("PuzzleGameObject").transform) Out.WriteLine(t.name + " " + t.localPosition + " " + t.gameObject.activeInHierarchy + " " + (t.GetComponent<Collider>()?.enabled));
			foreach (var cmd in new[] { "tap PuzzleGameObject/Tile_1_1", "drag PuzzleGameObject/Tile_1_1 PuzzleGameObject/Tile_1_2", "drag PuzzleGameObject/Tile_1_1 PuzzleGameObject/Tile_2_1" })
			{
				Out.WriteLine(cmd + ": " + game.Run(cmd, "frames 60"));
				Out.WriteLine(string.Join(" ", EngineHost.Find("PuzzleGameObject").transform.Cast<Transform>().Select(t => t.name + t.localPosition + (t.gameObject.activeInHierarchy ? "" : "off") + (t.localRotation * new Vector3(1, 0, 0)))));
			}
			Out.WriteLine(string.Join("\n", EngineHost.Exceptions));
		}

		public void SwapPuzzleIsSolvedByTappingTilesThroughThePlayer()
		{
			using var game = new GameSession();
			game.Run("frames 90", "type ProfilePanelGui/NameRequestPanel/NameInputField Alice", "click ProfilePanelGui/NameRequestPanel/NameOkButton", "frames 60",
				"click MainPanelGui/PlayButton", "frames 30", "click DifficultyPanelGui/EasyButton", "click DifficultyPanelGui/OkButton", "frames 60");
			for (var i = 0; i < 5; i++)
				game.Run("tap DialogTextPanelGui/Text", "frames 60");
			EngineHost.Shutdown();
			var file = Path.Combine(game.Persistent, "ProfileRecord_0.txt");
			File.WriteAllText(file, File.ReadAllText(file).Replace("\"Value1\":1,\"Value2\":8},\"stateType\":{\"logic\":0,\"visual\":0}", "\"Value1\":1,\"Value2\":8},\"stateType\":{\"logic\":1,\"visual\":1}"));
			game.Start();
			game.Run("frames 90", "click MainPanelGui/PlayButton", "frames 60", "click Container1/LevelBoxGui(Clone)", "frames 60");
			Out.WriteLine(game.Dump());
			var tiles = EngineHost.Find("PuzzleGameObject").transform.Cast<Transform>().Where(t => t.name.StartsWith("Tile_")).Skip(1).ToList();
			string TilePath(Transform t) => "PuzzleGameObject/" + t.name + (t.name == "Tile_0_0" ? "#2" : "");
			foreach (var t in tiles) Out.WriteLine(t.name + " " + t.localPosition + " " + (t.GetComponent<Collider>() != null));
			foreach (var t in tiles)
			{
				var want = new Vector3(int.Parse(t.name.Split('_')[2]), -int.Parse(t.name.Split('_')[1]), 0);
				var here = tiles.First(x => Math.Abs(x.localPosition.x - want.x) < 0.1 && Math.Abs(x.localPosition.y - want.y) < 0.1);
				if (here != t)
					Out.WriteLine(game.Run("tap " + TilePath(t), "frames 5", "tap " + TilePath(here), "frames 60"));
			}
			foreach (var t in tiles) Out.WriteLine(t.name + " " + t.localPosition);
			Out.WriteLine(game.Dump());
			Out.WriteLine(string.Join("\n", EngineHost.Exceptions));
			game.Run("tap PuzzleGameObject/Tile_1_1", "frames 60");
			Out.WriteLine(game.Dump());
			Out.WriteLine(File.ReadAllText(file));
		}
	}
}
