// Stand-in for UnityEngine.Application, Screen, Resolution, Display, Cursor, SystemInfo, Time and Debug.
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static class Application
	{
		public static string dataPath { get; internal set; } = "001_Assets";
		public static string streamingAssetsPath => dataPath + "/StreamingAssets";
		public static string persistentDataPath { get; internal set; } = ".";
		public static string identifier => "com.program.game";
		public static bool isFocused => true;

		/// <summary>
		/// In this stub Quit only sets EngineHost.QuitRequested and the program goes on, while
		/// Unity closes the player.
		/// </summary>
		public static void Quit() => EngineHost.QuitRequested = true;

		/// <summary>
		/// Prints the address rather than opening it as Unity does.
		/// </summary>
		public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
	}

	public sealed class Screen
	{
		const string FullscreenKey = "Screenmanager Is Fullscreen mode";

		public static int width { get; private set; } = 1920;
		public static int height { get; private set; } = 1080;
		public static bool fullScreen { get; private set; } = true;
		public static Resolution[] resolutions => new[] { new Resolution { width = 1280, height = 720 }, new Resolution { width = 1600, height = 900 }, new Resolution { width = 1920, height = 1080 } };

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
			PlayerPrefs.SetInt(FullscreenKey, fullscreen ? 1 : 0);
		}

		internal static void Load()
		{
			width = 1920;
			height = 1080;
			fullScreen = PlayerPrefs.GetString(FullscreenKey) != "0";
		}
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public sealed class Display
	{
		public static Display main { get; } = new Display();
		public int systemWidth => 1920;
		public int systemHeight => 1080;
	}

	public static class Cursor
	{
		public static bool visible { get; set; } = true;
	}

	public sealed class SystemInfo
	{
		public static string operatingSystem => RuntimeInformation.OSDescription;
		public static string deviceUniqueIdentifier =>
			Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName))).ToLowerInvariant();
	}

	public static class Time
	{
		/// <summary>
		/// Fixed at 1/30 s unless the host sets it, while Unity measures each frame.
		/// </summary>
		public static float deltaTime { get; internal set; } = 1 / 30f;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.Error.WriteLine(message);
		public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
		public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
		public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);
	}
}
