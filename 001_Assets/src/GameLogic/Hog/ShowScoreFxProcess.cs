/*
 * Pairs a level-menu process carrying a level index and a score with a renderer. On start, the
 * renderer writes the score into the matching level box, spawns a star scatter at the box's score
 * panel and plays the score sound. It reports finished after one second and asks to be destroyed
 * after two, at which point the scatter is removed.
 */
using DataBaseLib;
using Utils;

namespace GameLogic
{
	public class ShowScoreFxProcess : FxProcess
	{
		public readonly Index2<LevelSet> LevelIndex;
		public readonly int Score;
		
		public ShowScoreFxProcess(Index2<LevelSet> levelIndex, int score) : base(GroupType.LevelMenu)
		{
			this.LevelIndex = levelIndex;
			this.Score = score;
		}
	}

	public class ShowScoreFxProcessRender : LevelMenuFxProcessRender
	{
		public readonly ShowScoreFxProcess ShowScoreFxProcess;
		
		private IFxObject FxObject;

		public ShowScoreFxProcessRender(
			ILevelMenuFxController levelMenuFxController,
			ShowScoreFxProcess stateFxProcess)
			: base(levelMenuFxController, stateFxProcess)
		{
			this.ShowScoreFxProcess = stateFxProcess;
		}

		public override void OnStartProcess()
		{
			var episodeIndex = SetInfoHelper.GetEpisodeIndex(this.ShowScoreFxProcess.LevelIndex);
			var sublevelIndex = SetInfoHelper.GetSublevelIndex(this.ShowScoreFxProcess.LevelIndex);
			// The episode index selects the container and the sublevel index selects the box
			// inside it.
			var levelBoxGui = this.LevelMenuFxController.LevelBoxContainerGui.ContainerList[episodeIndex].LevelBoxGuiArray[sublevelIndex];
			levelBoxGui.SetScore(this.ShowScoreFxProcess.Score);

			{
				var position = levelBoxGui.GetScorePanelWorldPosition();
				position.z -= 1f;
				this.FxObject = F3DHelper.CreateStarScatter(1, transform: null, position: position);
				SoundManager.Instance.Play(SoundType.ShowScore);
			}
		}

		public override void OnUpdateProcess(float elapse)
		{
			if (this.Elapsed > 1f)
			{
				// Between one and two seconds the process is finished but still alive, so the
				// effect keeps playing.
				this.Finish();
			}
			if (this.Elapsed > 2f)
			{
				this.SetNeedDestroy();
			}
		}

		public override void OnDestroyProcess()
		{
			if (this.FxObject != null)
			{
				this.FxObject.Destroy();
			}
		}
	}
}
