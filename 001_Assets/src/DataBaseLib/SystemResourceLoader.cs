/*
 * Implements IResourceLoader over the file system, resolving every path against the base directory
 * given at construction. Path.Combine returns an absolute second argument unchanged, so such paths
 * bypass the base directory.
 */
using System.IO;

namespace DataBaseLib
{
	public class SystemResourceLoader : IResourceLoader
	{
		private readonly string BasePath;

		public SystemResourceLoader(string basePath)
		{
			BasePath = basePath;
		}

		public bool Exists(string path)
		{
			return File.Exists(Path.Combine(BasePath, path));
		}

		public string ReadAllText(string path)
		{
			return File.ReadAllText(Path.Combine(BasePath, path));
		}

		public byte[] ReadAllBytes(string file)
		{
			return File.ReadAllBytes(Path.Combine(BasePath, file));
		}

		public void WriteAllText(string path, string contents)
		{
			File.WriteAllText(Path.Combine(BasePath, path), contents);
		}
	}
}
