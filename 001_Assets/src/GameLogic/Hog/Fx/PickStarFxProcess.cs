/*
 * Data naming the star item being collected.
 */
namespace GameLogic
{
	public class PickStarFxProcess : FxProcess
	{
		public readonly ItemProgress ItemProgress;

		public PickStarFxProcess(ItemProgress itemProgress) : base(GroupType.Default)
		{
			ItemProgress = itemProgress;
		}
	}
}
