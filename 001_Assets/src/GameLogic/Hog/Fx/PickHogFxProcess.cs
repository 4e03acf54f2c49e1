/*
 * Data for picking an item. It holds the queue record to trigger when done, the item that goes to
 * the pipeline, and the selection whose other items are hidden.
 */
using System.Collections.Generic;

namespace GameLogic
{
	public class PickHogFxProcess : FxProcess
	{
		public readonly ItemQueueRecord ItemQueueRecord;
		public readonly ItemProgress LastSelected;
		public readonly List<ItemProgress> SelectedList;

		public PickHogFxProcess(ItemQueueRecord itemQueueRecord, ItemProgress lastSelected, List<ItemProgress> selectedList) : base(GroupType.Default)
		{
			ItemQueueRecord = itemQueueRecord;
			LastSelected = lastSelected;
			SelectedList = selectedList;
		}
	}
}
