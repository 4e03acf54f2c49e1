/*
 * A process with no data, in the FinishGame group, that sends every item away.
 */
namespace GameLogic
{
	public class ItemFlyawayFxProcess : FxProcess
	{
		public ItemFlyawayFxProcess() : base(GroupType.FinishGame)
		{
		}
	}
}
