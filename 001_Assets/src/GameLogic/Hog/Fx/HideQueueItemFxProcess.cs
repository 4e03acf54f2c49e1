/*
 * Data naming the item to take out of the pipeline queue.
 */
namespace GameLogic
{
	public class HideQueueItemFxProcess : FxProcess
	{
		public readonly ItemProgress ItemProgress;

		public HideQueueItemFxProcess(ItemProgress itemProgress) : base(GroupType.Default)
		{
			ItemProgress = itemProgress;
		}
	}
}
