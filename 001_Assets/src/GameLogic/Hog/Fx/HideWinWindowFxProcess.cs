/*
 * A process with no data, in the FinishGame group, that closes the win window.
 */
namespace GameLogic
{
	public class HideWinWindowFxProcess : FxProcess
	{
		public HideWinWindowFxProcess() : base(GroupType.FinishGame)
		{
		}
	}
}
