namespace GameLogic
{
	/// <summary>
	/// Effect-only process in the Fake group; its render hides the achievement window.
	/// </summary>
	public class HideAchievementWindowFxProcess : FxProcess
	{
		public HideAchievementWindowFxProcess() : base(FxProcess.GroupType.Fake)
		{
		}
	}
}
