// Stand-in for UnityEngine.PlayerPrefs (a file in persistentDataPath), JsonUtility, WWW (file:// only, offline otherwise) and WWWForm.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

		static Dictionary<string, string> Values => values ?? (values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>());

		internal static void Reload() => values = null;

		/// <summary>
		/// Each SetString, SetInt, SetFloat and DeleteKey calls this and rewrites the whole file at
		/// once, whereas Unity keeps changes in memory until Save is called or the application
		/// quits.
		/// </summary>
		public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));

		static void Set(string key, string value)
		{
			Values[key] = value;
			Save();
		}

		public static bool HasKey(string key) => Values.ContainsKey(key);

		public static void DeleteKey(string key)
		{
			Values.Remove(key);
			Save();
		}

		public static string GetString(string key) => Values.TryGetValue(key, out var v) ? v : "";
		/// <summary>
		/// All values are kept as strings, so GetInt and GetFloat here parse a key written with
		/// SetString, where Unity keeps value types apart and gives the default on a mismatch.
		/// </summary>
		public static int GetInt(string key) => int.TryParse(GetString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? v : 0;
		public static float GetFloat(string key) => float.TryParse(GetString(key), NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : 0;
		public static void SetString(string key, string value) => Set(key, value);
		public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
		public static void SetFloat(string key, float value) => Set(key, value.ToString("R", CultureInfo.InvariantCulture));
	}

	public static class JsonUtility
	{
		public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
	}

	public class CustomYieldInstruction
	{
	}

	public sealed class WWW : CustomYieldInstruction
	{
		/// <summary>
		/// The request finishes inside the constructor: only file URLs are read, and every other
		/// URL fails at once with an error instead of going to the network as in Unity.
		/// </summary>
		public WWW(string url)
		{
			if (!Uri.TryCreate(url, UriKind.Absolute, out var uri) || !uri.IsFile)
				this.error = "offline: " + url;
			else if (File.Exists(uri.LocalPath))
				this.text = File.ReadAllText(uri.LocalPath);
			else
				this.error = "file not found: " + uri.LocalPath;
		}

		/// <summary>
		/// The form is ignored here and the URL is read like a plain GET, unlike Unity, which posts
		/// the form's fields.
		/// </summary>
		public WWW(string url, WWWForm form) : this(url)
		{
		}

		public bool isDone => true;
		public string text { get; } = "";
		public string error { get; }
	}

	public class WWWForm
	{
		internal readonly Dictionary<string, string> fields = new Dictionary<string, string>();

		public void AddField(string fieldName, string value) => this.fields[fieldName] = value;
		public void AddField(string fieldName, int i) => this.fields[fieldName] = i.ToString(CultureInfo.InvariantCulture);
	}
}
