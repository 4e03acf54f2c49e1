/*
 * Canvas subclass whose only constructor is private, so outside code cannot create one.
 */
using UnityEngine;

namespace GameLogic
{
	public class MosaicCanvas : Canvas
	{
		private MosaicCanvas(GameObject gameObject)
			: base(gameObject)
		{
		}
	}
}
