/*
 * A process with no data that sets up and reveals the board.
 */
namespace GameLogic
{
	public class InitHogFxProcess : FxProcess
	{
		public InitHogFxProcess() : base(GroupType.Default)
		{
		}
	}
}
