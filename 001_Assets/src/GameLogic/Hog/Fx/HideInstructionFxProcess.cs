/*
 * A process with no data that closes the instruction window.
 */
namespace GameLogic
{
	public class HideInstructionFxProcess : FxProcess
	{
		public HideInstructionFxProcess() : base(GroupType.Default)
		{
		}
	}
}
