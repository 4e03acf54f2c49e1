/*
 * A process with no data, in the FinishGame group, that opens the lose window.
 */
namespace GameLogic
{
	public class ShowLoseWindowFxProcess : FxProcess
	{
		public ShowLoseWindowFxProcess() : base(GroupType.FinishGame)
		{
		}
	}
}
