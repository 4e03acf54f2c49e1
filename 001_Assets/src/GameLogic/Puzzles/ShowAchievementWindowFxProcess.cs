namespace GameLogic
{
	/// <summary>
	/// Effect process that carries only the episode index whose achievement window should open. It
	/// uses the Fake group.
	/// </summary>
	public class ShowAchievementWindowFxProcess : FxProcess
	{
		public readonly Index1<EpisodeSet> EpisodeIndex;

		public ShowAchievementWindowFxProcess(Index1<EpisodeSet> episodeIndex) : base(FxProcess.GroupType.Fake)
		{
			EpisodeIndex = episodeIndex;
		}
	}
}
