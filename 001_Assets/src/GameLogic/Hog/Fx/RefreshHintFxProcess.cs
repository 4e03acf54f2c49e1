/*
 * Data holding the hint count and fill level for the hint button.
 */
namespace GameLogic
{
	public class RefreshHintFxProcess : FxProcess
	{
		public readonly int Count;
		public readonly int Fill;

		public RefreshHintFxProcess(int count, int fill) : base(GroupType.Default)
		{
			Count = count;
			Fill = fill;
		}
	}
}
