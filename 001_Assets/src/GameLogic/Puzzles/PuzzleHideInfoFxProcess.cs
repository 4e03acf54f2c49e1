/*
 * Effect process with no behaviour of its own, placed in the Fake group.
 */
namespace GameLogic
{
	public class PuzzleHideInfoFxProcess : FxProcess
	{
		public PuzzleHideInfoFxProcess()
			: base(GroupType.Fake)
		{
		}
	}
}
