/*
 * Data holding the score value for the score panel.
 */
namespace GameLogic
{
	public class SetScoreHogFxProcess : FxProcess
	{
		public readonly int Score;

		public SetScoreHogFxProcess(int score) : base(GroupType.Default)
		{
			Score = score;
		}
	}
}
