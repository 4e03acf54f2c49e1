// Stand-in for UnityEngine.Resources and AssetBundle (a folder) with their asset types: text from real files, art as blank placeholders.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		/// <summary>
		/// Always loads a TextAsset here, while Unity's untyped Load returns whatever asset type is
		/// found at the path.
		/// </summary>
		public static Object Load(string path) => Load<TextAsset>(path);

		public static T Load<T>(string path) where T : Object
		{
			var dir = Path.GetDirectoryName(Path.Combine(Application.dataPath, "Resources", path));
			var file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault(f => !f.EndsWith(".meta")) : null;
			return (T)EngineHost.Asset(typeof(T), "Resources/" + path, file);
		}
	}

	public class TextAsset : Object
	{
		public TextAsset(string text)
		{
			this.text = text;
		}

		public string text { get; }
	}

	public sealed class AudioClip : Object
	{
	}

	public sealed class Font : Object
	{
	}

	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public class YieldInstruction
	{
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone => true;
	}

	public class AssetBundleCreateRequest : AsyncOperation
	{
		public AssetBundle assetBundle { get; internal set; }
	}

	public class AssetBundle : Object
	{
		string folder;

		/// <summary>
		/// A bundle is a plain folder here, and the request is already done when returned; a
		/// missing folder gives a null assetBundle.
		/// </summary>
		public static AssetBundleCreateRequest LoadFromFileAsync(string path) =>
			new AssetBundleCreateRequest { assetBundle = Directory.Exists(path) ? new AssetBundle { folder = path, name = Path.GetFileName(path) } : null };

		public string[] GetAllAssetNames() =>
			Directory.GetFiles(this.folder, "*", SearchOption.AllDirectories).Where(f => !f.EndsWith(".meta"))
				.Select(f => Path.GetRelativePath(this.folder, f).Replace('\\', '/').ToLowerInvariant()).ToArray();

		public T LoadAsset<T>(string name) where T : Object
		{
			var file = Directory.GetFiles(this.folder, "*", SearchOption.AllDirectories).FirstOrDefault(f =>
				new[] { Path.GetRelativePath(this.folder, f), Path.GetFileName(f), Path.GetFileNameWithoutExtension(f) }.Any(n => string.Equals(n.Replace('\\', '/'), name, StringComparison.OrdinalIgnoreCase)));
			return file == null ? null : (T)EngineHost.Asset(typeof(T), this.folder + "/" + name, file);
		}
	}
}
