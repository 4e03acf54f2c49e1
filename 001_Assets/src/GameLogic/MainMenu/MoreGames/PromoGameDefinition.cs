using UnityEngine;

namespace GameLogic
{
	/// <summary>
	/// Immutable pair of a loaded promo texture and the link that goes with it.
	/// </summary>
	public class PromoGameDefinition
	{
		public readonly Texture2D LoadedTexture;
		public readonly string Link;

		public PromoGameDefinition(Texture2D loadedTexture, string link)
		{
			LoadedTexture = loadedTexture;
			Link = link;
		}
	}
}
