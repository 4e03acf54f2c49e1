/*
 * Data for a bubble-burst effect: the item to burst and the position in the HogCenterLinearSpace3
 * space that it then moves to.
 */
namespace GameLogic
{
	public class BurstBubbleFxProcess : FxProcess
	{
		public readonly ItemProgress ItemProgress;
		public readonly XVector3<HogCenterLinearSpace3> Position;

		public BurstBubbleFxProcess(ItemProgress itemProgress, XVector3<HogCenterLinearSpace3> position) : base(GroupType.Default)
		{
			ItemProgress = itemProgress;
			Position = position;
		}
	}
}
