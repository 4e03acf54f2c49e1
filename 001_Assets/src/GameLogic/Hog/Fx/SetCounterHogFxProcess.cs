/*
 * Data holding the match count shown by the counter panel.
 */
namespace GameLogic
{
	public class SetCounterHogFxProcess : FxProcess
	{
		public readonly int MatchCount;

		public SetCounterHogFxProcess(int matchCount) : base(GroupType.Default)
		{
			MatchCount = matchCount;
		}
	}
}
