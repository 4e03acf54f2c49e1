/*
 * Data naming an item and whether it should now be shown as selected or unselected.
 */
namespace GameLogic
{
	public class SelectHogFxProcess : FxProcess
	{
		public readonly ItemProgress ItemProgress;
		public readonly bool Selected;

		public SelectHogFxProcess(ItemProgress itemProgress, bool selected) : base(GroupType.Default)
		{
			ItemProgress = itemProgress;
			Selected = selected;
		}
	}
}
