/*
 * Data for removing a restriction: its index in the restriction set and the item template whose
 * hint flash must stop.
 */
namespace GameLogic
{
	public class HideRestrictionHogFxProcess : FxProcess
	{
		public readonly Index1<RestrictionSet> Index;
		public readonly ItemTemplate OldItemTemplate;

		public HideRestrictionHogFxProcess(Index1<RestrictionSet> index, ItemTemplate oldItemTemplate) : base(GroupType.Default)
		{
			Index = index;
			OldItemTemplate = oldItemTemplate;
		}
	}
}
