/*
 * Animated button that reports itself as hovered while ForceOver is set, even without the cursor
 * over it.
 */
using UnityEngine;

namespace GameLogic
{
	public class SliderButtonGui : AnimButtonGui
	{
		public bool ForceOver;

		public SliderButtonGui(GameObject gameObject)
			: base(gameObject)
		{
		}

		public override bool GetOver()
		{
			return base.GetOver() || ForceOver;
		}
	}
}
