using System.Collections.Generic;

namespace GameLogic
{
	/// <summary>
	/// PositionDictionary gives each moved item its hog-center target. SwapLayer lists the items
	/// whose snake index changes.
	/// </summary>
	public class ShuffleHogFxProcess : FxProcess
	{
		public readonly Dictionary<ItemProgress, XVector3<HogCenterLinearSpace3>> PositionDictionary;
		public readonly Dictionary<ItemProgress, int> SwapLayer;

		public ShuffleHogFxProcess(Dictionary<ItemProgress, XVector3<HogCenterLinearSpace3>> positionDictionary, Dictionary<ItemProgress, int> swapLayer) : base(GroupType.Default)
		{
			PositionDictionary = positionDictionary;
			SwapLayer = swapLayer;
		}
	}
}
