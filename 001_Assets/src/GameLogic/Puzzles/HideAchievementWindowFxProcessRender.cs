namespace GameLogic
{
	public class HideAchievementWindowFxProcessRender : FxProcessRender
	{
		readonly IPuzzleFxController PuzzleFxController;

		public HideAchievementWindowFxProcessRender(IPuzzleFxController puzzleFxController, HideAchievementWindowFxProcess fxProcess) : base(fxProcess)
		{
			PuzzleFxController = puzzleFxController;
		}

		/// <summary>
		/// Hides the achievement and asks to be destroyed on the same start call, so the update and
		/// destroy hooks never have work to do.
		/// </summary>
		public override void OnStartProcess()
		{
			PuzzleFxController.HideAchievement();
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
