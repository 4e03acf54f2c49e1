/*
 * Pairs a data-free level-menu process with a renderer that unlocks the right arrow, refreshes the
 * page dots with animation, places a star scatter on the arrow and plays the episode-unlock sound.
 * It finishes after one second and asks for destruction after two.
 */
using DataBaseLib;
using Utils;

namespace GameLogic
{
	public class UnlockRightArrowFxProcess : FxProcess
	{
		public UnlockRightArrowFxProcess() : base(GroupType.LevelMenu)
		{
		}
	}

	public class UnlockRightArrowFxProcessRender : LevelMenuFxProcessRender
	{
		public readonly UnlockRightArrowFxProcess UnlockRightArrowStateFxProcess;
		
		private IFxObject FxObject;

		public UnlockRightArrowFxProcessRender(
			ILevelMenuFxController levelMenuFxController,
			UnlockRightArrowFxProcess stateFxProcess)
			: base(levelMenuFxController, stateFxProcess)
		{
			this.UnlockRightArrowStateFxProcess = stateFxProcess;
		}

		public override void OnStartProcess()
		{
			this.LevelMenuFxController.LevelArrowPanelGui.UnlockRightArrow();
			this.LevelMenuFxController.RefreshPageDot(MoveableProcessType.Process);

			var position = this.LevelMenuFxController.LevelArrowPanelGui.RightArrowButton.GetWorldPosition().Vector3;
			position.z -= 1f;
			this.FxObject = F3DHelper.CreateStarScatter(1, transform: null, position: position);
			SoundManager.Instance.Play(SoundType.UnlockEpisode);
		}

		public override void OnUpdateProcess(float elapse)
		{
			// This renderer advances Elapsed itself from each frame's elapse.
			this.Elapsed += elapse;
			if (this.Elapsed > 1f)
			{
				this.Finish();
			}
			if (this.Elapsed > 2f)
			{
				this.SetNeedDestroy();
			}
		}

		public override void OnDestroyProcess()
		{
			// FxObject is only assigned in OnStartProcess, so destruction assumes the process has
			// started.
			FxObject.Destroy();
		}
	}
}
