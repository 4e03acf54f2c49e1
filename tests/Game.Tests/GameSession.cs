/*
 * Starts the game in-process for one test and drives it with text commands. Player.Start gets a
 * data folder and a fresh temporary persistent folder. Tests that pass a StreamingAssets file and
 * a change function get their own copy of Resources and StreamingAssets with that file rewritten.
 * Everything written to standard error is captured while the session runs. Start clears the static
 * MainMono._stateMachine before every Player.Start, and Restart and EditProfile shut the engine
 * down first, so a profile edit lands on disk between runs. Dispose shuts down, restores the error
 * writer, deletes the temporary folders and fails the test if the log holds "Exception:".
 */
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
	/// <summary>
	/// Sessions share static game state such as MainMono._stateMachine, so the assembly turns off
	/// parallel test runs.
	/// </summary>
	public sealed class GameSession : IDisposable
	{
		// A start's splash and loading take this long before the main menu takes input.
		public const string ToMainMenu = "frames 160";

		/// <summary>
		/// A new folder name for each session, so profiles saved by one test are never seen by
		/// another; Dispose deletes it.
		/// </summary>
		public readonly string Persistent = Path.Combine(Path.GetTempPath(), "game-session-" + Guid.NewGuid().ToString("N"));

		readonly string Data;
		readonly string StartType;
		readonly StringWriter Log = new StringWriter();
		readonly TextWriter Error = Console.Error;

		/// <summary>
		/// When a player name is given, the first-start name panel is filled and confirmed, so the
		/// session opens at the main menu with that profile.
		/// </summary>
		public GameSession(string player = null, string file = null, Func<string, string> change = null, string start = "GameLogic.MainMono")
		{
			Data = file == null ? DataPath() : DataCopy(file, change);
			StartType = start;
			Console.SetError(Log);
			Start();
			if (player != null)
				Run(ToMainMenu, "type ProfilePanelGui/NameRequestPanel/NameInputField " + player, "click ProfilePanelGui/NameRequestPanel/NameOkButton", "frames 60");
		}

		/// <summary>
		/// CallerFilePath fills testFile with the path of the calling source file, so the assets
		/// are found relative to the test sources and not to the working directory.
		/// </summary>
		public static string DataPath([CallerFilePath] string testFile = null)
		{
			return Path.Combine(Path.GetDirectoryName(testFile), "..", "..", "001_Assets");
		}

		static string DataCopy(string file, Func<string, string> change)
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
			// If the file does not exist yet, change receives an empty string and the result
			// creates the file.
			File.WriteAllText(changed, change(File.Exists(changed) ? File.ReadAllText(changed) : ""));
			return data;
		}

		void Start()
		{
			MainMono._stateMachine = null;
			Player.Start(Data, Persistent, StartType);
		}

		public void Restart()
		{
			EngineHost.Shutdown();
			Start();
		}

		public string Run(params string[] commands)
		{
			// One command may return several output lines; all of them are joined with newlines in
			// command order.
			return string.Join("\n", commands.SelectMany(Player.Run));
		}

		public string Dump(string path = "")
		{
			return Run("dump " + path);
		}

		public string Profile => File.ReadAllText(Path.Combine(Persistent, "ProfileRecord_0.txt"));

		public string EditProfile(Func<string, string> change, params string[] then)
		{
			EngineHost.Shutdown();
			// Profile is read before the write, so change sees the saved text from the run that
			// was just shut down.
			File.WriteAllText(Path.Combine(Persistent, "ProfileRecord_0.txt"), change(Profile));
			Start();
			return Run(then.Prepend(ToMainMenu).ToArray());
		}

		public string FirstPlay(string difficulty = "Easy")
		{
			Run("click MainPanelGui/PlayButton", "frames 30", $"click DifficultyPanelGui/{difficulty}Button", "click DifficultyPanelGui/OkButton", "frames 60");
			// Covers five dialogue pages; each page is dumped before it is tapped, so the result
			// holds every page's text.
			return string.Concat(Enumerable.Range(0, 5).Select(_ => Run("dump", "tap DialogTextPanelGui/Text", "frames 60")));
		}

		public void Dispose()
		{
			EngineHost.Shutdown();
			Console.SetError(Error);
			Directory.Delete(Persistent, true);
			// Data equals DataPath only when no file was given, and the shared assets folder must
			// not be deleted.
			if (Data != DataPath())
				Directory.Delete(Data, true);
			// Checked after the clean-up, so a logged exception fails the test without leaving
			// temporary folders behind.
			Assert.DoesNotContain("Exception:", Log.ToString());
		}
	}
}
