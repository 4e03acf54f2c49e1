/*
 * Data for hiding a selection. LastSelected gets a rescaled fade-out, while the other items in
 * SelectedList are hidden directly.
 */
using System.Collections.Generic;

namespace GameLogic
{
	public class HideHogFxProcess : FxProcess
	{
		public readonly ItemProgress LastSelected;
		public readonly List<ItemProgress> SelectedList;

		public HideHogFxProcess(ItemProgress lastSelected, List<ItemProgress> selectedList) : base(GroupType.Default)
		{
			LastSelected = lastSelected;
			SelectedList = selectedList;
		}
	}
}
