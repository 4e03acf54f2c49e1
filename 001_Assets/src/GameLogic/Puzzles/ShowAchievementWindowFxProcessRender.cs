namespace GameLogic
{
	public class ShowAchievementWindowFxProcessRender : FxProcessRender
	{
		readonly IPuzzleFxController PuzzleFxController;
		readonly ShowAchievementWindowFxProcess ShowAchievementWindowFxProcess;

		public ShowAchievementWindowFxProcessRender(IPuzzleFxController puzzleFxController, ShowAchievementWindowFxProcess fxProcess) : base(fxProcess)
		{
			PuzzleFxController = puzzleFxController;
			ShowAchievementWindowFxProcess = fxProcess;
		}

		/// <summary>
		/// One-shot effect: it opens the achievement window when it starts and marks itself for
		/// destruction straight away, which is why the update and destroy hooks are empty.
		/// </summary>
		public override void OnStartProcess()
		{
			PuzzleFxController.ShowAchievement(ShowAchievementWindowFxProcess.EpisodeIndex);
			SetNeedDestroy();
		}

		public override void OnUpdateProcess(float elapse)
		{
		}

		public override void OnDestroyProcess()
		{
		}
	}
}
