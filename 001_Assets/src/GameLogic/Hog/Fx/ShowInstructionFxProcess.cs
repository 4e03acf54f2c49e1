/*
 * A process with no data that opens the instruction window.
 */
namespace GameLogic
{
	public class ShowInstructionFxProcess : FxProcess
	{
		public ShowInstructionFxProcess() : base(GroupType.Default)
		{
		}
	}
}
