/*
 * Wraps System.IO.Path to strip a path's directory or drop its last extension (a.b.txt gives a.b).
 */
using System.IO;

namespace Utils
{
	public static class FilePathHelper
	{
		public static string GetFileName(string path)
		{
			return Path.GetFileName(path);
		}

		public static string RemoveExtension(string path)
		{
			return Path.ChangeExtension(path, null);
		}
	}
}
