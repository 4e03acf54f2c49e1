/*
 * Combines two resource loaders. Reads come from the primary loader when it has the path and from
 * the fallback otherwise, while writes go only to the primary.
 */
namespace DataBaseLib
{
	public class AlternativeResourceLoader : IResourceLoader
	{
		private readonly IResourceLoader Primary;
		private readonly IResourceLoader Fallback;

		public AlternativeResourceLoader(IResourceLoader primary, IResourceLoader fallback)
		{
			Primary = primary;
			Fallback = fallback;
		}

		/// <summary>
		/// Asks the primary first. The fallback is returned even when it lacks the path too, so a
		/// missing file fails in whatever way the fallback fails.
		/// </summary>
		private IResourceLoader Choose(string path)
		{
			return Primary.Exists(path) ? Primary : Fallback;
		}

		public bool Exists(string path)
		{
			return Primary.Exists(path) || Fallback.Exists(path);
		}

		public string ReadAllText(string path)
		{
			return Choose(path).ReadAllText(path);
		}

		public byte[] ReadAllBytes(string file)
		{
			return Choose(file).ReadAllBytes(file);
		}

		public void WriteAllText(string path, string contents)
		{
			Primary.WriteAllText(path, contents);
		}
	}
}
