/*
 * Data naming the item whose blocker the render highlights.
 */
namespace GameLogic
{
	public class ClickBlockerFxProcess : FxProcess
	{
		public readonly ItemProgress ItemProgress;

		public ClickBlockerFxProcess(ItemProgress itemProgress) : base(GroupType.Default)
		{
			ItemProgress = itemProgress;
		}
	}
}
