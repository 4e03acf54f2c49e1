/*
 * Data for a hint: the items to flash, plus a map from items to the shifted positions they move
 * to.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameLogic
{
	public class HintFlashFxProcess : FxProcess
	{
		public readonly List<ItemProgress> SelectedList;
		public readonly Dictionary<ItemProgress, Vector3> HintShift;

		public HintFlashFxProcess(List<ItemProgress> selectedList, Dictionary<ItemProgress, Vector3> hintShift) : base(GroupType.Default)
		{
			SelectedList = selectedList;
			HintShift = hintShift;
		}
	}
}
