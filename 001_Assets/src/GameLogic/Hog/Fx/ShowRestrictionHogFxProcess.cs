/*
 * Data for showing a restriction: its index in the restriction set and the item template it is
 * shown with.
 */
namespace GameLogic
{
	public class ShowRestrictionHogFxProcess : FxProcess
	{
		public readonly Index1<RestrictionSet> Index;
		public readonly ItemTemplate ItemTemplate;

		public ShowRestrictionHogFxProcess(Index1<RestrictionSet> index, ItemTemplate itemTemplate) : base(GroupType.Default)
		{
			Index = index;
			ItemTemplate = itemTemplate;
		}
	}
}
