using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using GameLogic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	public sealed class GameSession : IDisposable
	{
		public readonly string Persistent = Path.Combine(Path.GetTempPath(), "game-session-" + Guid.NewGuid().ToString("N"));

		readonly string Data;

		public GameSession(string data = null)
		{
			Data = data ?? DataPath();
			Start();
		}

		public static string DataPath([CallerFilePath] string testFile = null)
		{
			return Path.Combine(Path.GetDirectoryName(testFile), "..", "..", "001_Assets");
		}

		public static string DataCopy(string file, Func<string, string> change)
		{
			var source = DataPath();
			var data = Path.Combine(Path.GetTempPath(), "game-data-" + Guid.NewGuid().ToString("N"));
			foreach (var path in new[] { "Resources", "StreamingAssets" }.SelectMany(d => Directory.GetFiles(Path.Combine(source, d), "*", SearchOption.AllDirectories)))
			{
				var target = Path.Combine(data, Path.GetRelativePath(source, path));
				Directory.CreateDirectory(Path.GetDirectoryName(target));
				File.Copy(path, target);
			}
			var changed = Path.Combine(data, "StreamingAssets", file);
			File.WriteAllText(changed, change(File.Exists(changed) ? File.ReadAllText(changed) : ""));
			return data;
		}

		public void Start()
		{
			MainMono._stateMachine = null;
			Player.Start(Data, Persistent, "GameLogic.MainMono");
		}

		public void Restart()
		{
			EngineHost.Shutdown();
			Start();
		}

		public string Run(params string[] commands)
		{
			return string.Join("\n", commands.SelectMany(Player.Run));
		}

		public string NamePlayer(string name, params string[] then)
		{
			return Run(new[] { "frames 90", "type ProfilePanelGui/NameRequestPanel/NameInputField " + name, "click ProfilePanelGui/NameRequestPanel/NameOkButton", "frames 60" }.Concat(then).ToArray());
		}

		public string Dump(string path = "")
		{
			return Run("dump " + path);
		}

		public void Dispose()
		{
			EngineHost.Shutdown();
			Directory.Delete(Persistent, true);
		}
	}
}
