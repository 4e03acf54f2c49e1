/*
 * Data for a match of several items. It holds the items, the Bonus and TimeBonus shown for the
 * match, and the BonusLevel that picks the combine sound. It also holds the rotation mode that
 * decides whether items are turned back to zero rotation.
 */
using System.Collections.Generic;
using DataBaseLib;

namespace GameLogic
{
	public class CombineHogFxProcess : FxProcess
	{
		public readonly List<ItemProgress> ItemProgressList;
		public readonly int Bonus;
		public readonly int BonusLevel;
		public readonly int TimeBonus;
		public readonly RotationHogMode RotationHogMode;

		public CombineHogFxProcess(List<ItemProgress> itemProgressList, int bonus, int bonusLevel, int timeBonus, RotationHogMode rotationHogMode) : base(GroupType.Default)
		{
			ItemProgressList = itemProgressList;
			Bonus = bonus;
			BonusLevel = bonusLevel;
			TimeBonus = timeBonus;
			RotationHogMode = rotationHogMode;
		}
	}
}
