/*
 * Data naming the star item to fade out.
 */
namespace GameLogic
{
	public class HideStarFxProcess : FxProcess
	{
		public readonly ItemProgress ItemProgress;

		public HideStarFxProcess(ItemProgress itemProgress) : base(GroupType.Default)
		{
			ItemProgress = itemProgress;
		}
	}
}
