/*
 * Data naming an item and whether it should be shown or hidden.
 */
namespace GameLogic
{
	public class SetVisibleWasteHogFxProcess : FxProcess
	{
		public readonly ItemProgress ItemProgress;
		public readonly bool Visible;

		public SetVisibleWasteHogFxProcess(ItemProgress itemProgress, bool visible) : base(GroupType.Default)
		{
			ItemProgress = itemProgress;
			Visible = visible;
		}
	}
}
