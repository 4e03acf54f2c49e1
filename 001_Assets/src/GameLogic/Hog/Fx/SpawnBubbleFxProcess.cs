namespace GameLogic
{
	/// <summary>
	/// Data for putting a bubble on one item.
	/// </summary>
	public class SpawnBubbleFxProcess : FxProcess
	{
		public readonly ItemProgress ItemProgress;

		public SpawnBubbleFxProcess(ItemProgress itemProgress) : base(GroupType.Default)
		{
			ItemProgress = itemProgress;
		}
	}
}
