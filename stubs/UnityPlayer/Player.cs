// Stand-in for the Unity player: creates the MonoBehaviour the scene would hold, runs frames and obeys typed commands.
using System;
using System.IO;
using UnityEngine;

public static class Player
{
	public static int Main(string[] args)
	{
		string data = "001_Assets", persistent = Path.Combine(Path.GetTempPath(), "ProgramPersistent"), start = "GameLogic.MainMono";
		for (var i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--data")
				data = args[i + 1];
			else if (args[i] == "--persistent")
				persistent = args[i + 1];
			else if (args[i] == "--start")
				start = args[i + 1];
		}
		Start(data, persistent, start);
		string line;
		while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
			foreach (var output in Run(line))
				Console.WriteLine(output);
		EngineHost.Shutdown();
		return 0;
	}

	public static void Start(string data, string persistent, string start)
	{
		EngineHost.Reset(data, persistent);
		var type = typeof(GameLogic.MainMono).Assembly.GetType(start) ?? throw new ArgumentException("No MonoBehaviour " + start);
		EngineHost.Create(type, b => (b as GameLogic.MainMono)?.StartGame = true, type == typeof(GameLogic.MainMono));
		EngineHost.Frame();
	}

	public static string[] Run(string line)
	{
		var parts = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		if (parts.Length == 0)
			return Array.Empty<string>();
		var arg = line.Trim().Substring(parts[0].Length).Trim();
		switch (parts[0])
		{
			case "frames":
				for (var i = int.Parse(arg); i > 0 && !EngineHost.QuitRequested; i--)
					EngineHost.Frame();
				return Array.Empty<string>();
			case "click":
				return Frames(EngineHost.Click(arg), "not clickable: " + arg);
			case "tap":
			case "drag":
				var from = EngineHost.ScreenPosition(parts[1]);
				var by = parts[0] == "drag" ? parts[2].Split(' ') : null;
				var to = by == null ? from : by.Length == 2 && float.TryParse(by[0], out var dx) && float.TryParse(by[1], out var dy) ? from + new Vector3(dx, dy) : EngineHost.ScreenPosition(parts[2]);
				if (from == null || to == null)
					return new[] { "not found: " + arg };
				EngineHost.MouseMove(from.Value);
				EngineHost.MouseDown();
				EngineHost.Frame();
				EngineHost.MouseMove(to.Value);
				EngineHost.Frame();
				EngineHost.MouseUp();
				return Frames(true, null);
			case "key":
				var keys = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
				var unknown = Array.Find(keys, key => !Enum.TryParse<KeyCode>(key, out _));
				if (unknown != null)
					return new[] { "no such key: " + unknown };
				foreach (var key in keys)
					EngineHost.Key(Enum.Parse<KeyCode>(key));
				return Frames(true, null);
			case "gui":
				return Frames(EngineHost.PressGui(arg), "not shown: " + arg);
			case "type":
				return Frames(EngineHost.Submit(parts[1], parts.Length > 2 ? parts[2] : ""), "not an input field: " + parts[1]);
			case "dump":
				return EngineHost.Dump(arg == "" ? null : arg).ToArray();
			default:
				return new[] { "unknown command: " + parts[0] };
		}
	}

	static string[] Frames(bool done, string refusal)
	{
		if (!done)
			return new[] { refusal };
		EngineHost.Frame();
		return Array.Empty<string>();
	}
}
