/*
 * Counts down a queued item's stay. After OnTrigger, each OnUpdate adds a tenth of the elapsed
 * time, so NeedToRemove turns true after more than 10 units.
 */
namespace GameLogic
{
	public class ItemQueueRecord : IFxProcessTrigger
	{
		private bool Started;

		public readonly ItemProgress ItemProgress;

		public float Progress;

		public ItemQueueRecord(ItemProgress itemProgress)
		{
			ItemProgress = itemProgress;
		}

		public void OnUpdate(float elapse)
		{
			if (Started == true)
			{
				Progress += elapse / 10;
			}
		}

		public bool NeedToRemove()
		{
			return Progress > 1;
		}

		public void OnTrigger()
		{
			Started = true;
		}
	}
}
