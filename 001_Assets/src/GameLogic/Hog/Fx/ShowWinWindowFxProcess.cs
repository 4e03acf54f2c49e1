namespace GameLogic
{
	/// <summary>
	/// Carries the final Score shown in the win window.
	/// </summary>
	public class ShowWinWindowFxProcess : FxProcess
	{
		public readonly int Score;

		public ShowWinWindowFxProcess(int score) : base(GroupType.FinishGame)
		{
			Score = score;
		}
	}
}
