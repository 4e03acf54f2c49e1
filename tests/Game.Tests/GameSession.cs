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
