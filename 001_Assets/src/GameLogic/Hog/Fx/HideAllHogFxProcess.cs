/*
 * A process with no data, in the default group, that clears the board.
 */
namespace GameLogic
{
	public class HideAllHogFxProcess : FxProcess
	{
		public HideAllHogFxProcess() : base(GroupType.Default)
		{
		}
	}
}
