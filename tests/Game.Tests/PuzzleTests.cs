using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using GameLogic;
using Xunit.Abstractions;

namespace Game.Tests
{
	public class PuzzleTests
	{
		readonly ITestOutputHelper Out;

		public PuzzleTests(ITestOutputHelper output) { Out = output; }

		[Theory]
		[InlineData(2)]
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
			foreach (Transform t in EngineHost.Find("PuzzleGameObject").transform) Out.WriteLine(t.name + " " + t.localPosition + " " + t.gameObject.activeInHierarchy);
			var st = typeof(GameLogic.StateMachine).GetField("State", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(GameLogic.MainMono._stateMachine);
			var ctl = st.GetType().GetField("PuzzleController", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(st);
			string Fields(object o) => string.Join(" ", o.GetType().GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance).Where(f => f.FieldType.IsValueType || f.FieldType == typeof(string)).Select(f => f.Name + "=" + f.GetValue(o)));
			string Prog() { var p = ctl.GetType().BaseType.GetField("Progress", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(ctl); return p.GetType().GetProperty("State").GetValue(p) + " " + string.Join(",", p.GetType().GetFields().Select(f => f.GetValue(p)).OfType<System.Collections.IEnumerable>().Where(e => !(e is string)).Select(e => string.Join(" ", e.Cast<object>()))); }
			void Step(Vector3? pos, bool? down) { if (pos != null) EngineHost.MouseMove(pos.Value); if (down == true) EngineHost.MouseDown(); if (down == false) EngineHost.MouseUp(); EngineHost.Frame(); Out.WriteLine("  hits: " + string.Join(",", Physics.RaycastAll(Camera.main.ScreenPointToRay(Input.mousePosition), 1000, -1).Select(h => h.collider.name + "[" + string.Join("+", ((System.Collections.Generic.List<Component>)typeof(GameObject).GetField("components", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(h.collider.gameObject)).Select(c => c.GetType().Name)) + "]@" + h.collider.transform.position + h.collider.transform.localRotation.y + " " + h.collider.transform.localScale))); Out.WriteLine("  " + Fields(ctl) + " | " + Prog()); }
			Out.WriteLine(Prog());
			var comps = typeof(GameObject).GetField("components", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
			Out.WriteLine("sel: " + string.Join("+", ((System.Collections.Generic.List<Component>)comps.GetValue(EngineHost.Find("PuzzleGameObject/PuzzleTileSelection"))).Select(c => c.GetType().Name)));
			var fresh = RenderHelper.CreateGameObject("Puzzle/PuzzleTileSelectionPref");
			var smd = (StateMachineData)ctl.GetType().BaseType.GetField("StateMachineData", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(ctl);
			var pr = new Puzzle7Progress(new Puzzle7StartSettings(3, 3, new Index2<LevelSet>(7, 8)), null, null, new System.Random(1));
			var sel = new PuzzleTileSelection(fresh);
			Out.WriteLine("sel2: " + string.Join("+", ((System.Collections.Generic.List<Component>)comps.GetValue(sel.GameObject)).Select(c => c.GetType().Name)));
			var gm = new Puzzle7GridManager(pr, smd.AssetBundleManager);
			string C(GameObject g) => string.Join("+", ((System.Collections.Generic.List<Component>)comps.GetValue(g)).Select(c => c.GetType().Name));
			sel.OnUpdate(0.1f); Out.WriteLine("a " + C(sel.GameObject));
			sel.Show(gm.PuzzleTile[new Index2<RightCoord>(0, 0)], 1); Out.WriteLine("b " + C(sel.GameObject));
			sel.OnUpdate(0.1f); Out.WriteLine("c " + C(sel.GameObject));
			sel.GameObject.transform.localPosition = new Vector3(1, 2, 3); Out.WriteLine("d " + C(sel.GameObject));
			Out.WriteLine("sel3: " + string.Join("+", ((System.Collections.Generic.List<Component>)comps.GetValue(sel.GameObject)).Select(c => c.GetType().Name)));
			Out.WriteLine("fresh: " + string.Join("+", ((System.Collections.Generic.List<Component>)comps.GetValue(fresh)).Select(c => c.GetType().Name)));
			Out.WriteLine("tap");
			Step(EngineHost.ScreenPosition("PuzzleGameObject/TileCollider_1_1"), true); Step(null, null); Step(null, false); game.Run("frames 60"); Step(EngineHost.ScreenPosition("PuzzleGameObject/TileCollider_1_2"), true); Step(null, null); Step(null, false);
			game.Run("frames 60");
			Out.WriteLine("drag");
			
			game.Run("frames 60");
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
