/*
 * Pairs a SystemResourceLoader for persistentPath with a UnityResourceLoader for resourcePath, in
 * that order, inside AlternativeResourceLoader.
 */
using DataBaseLib;

namespace GameLogic
{
	public class AndroidResourceLoader : AlternativeResourceLoader
	{
		public AndroidResourceLoader(string persistentPath, string resourcePath, LogMessager logMessager)
			: base(new SystemResourceLoader(persistentPath), new UnityResourceLoader(resourcePath, logMessager))
		{
		}
	}
}
