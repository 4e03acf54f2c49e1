/*
 * Pairs a level-menu process carrying an episode index with a renderer that refreshes the whole
 * level menu with animated transitions when it starts. The renderer finishes and requests
 * destruction together once more than one second has passed. It creates no effect object, so
 * destroying it does nothing.
 */
using Utils;

namespace GameLogic
{
	public class SetCurrentEpisodeFxProcess : FxProcess
	{
		public readonly Index1<EpisodeSet> EpisodeIndex;
		
		public SetCurrentEpisodeFxProcess(Index1<EpisodeSet> episodeIndex) : base(GroupType.LevelMenu)
		{
			this.EpisodeIndex = episodeIndex;
		}
	}

	public class SetCurrentEpisodeFxProcessRender : LevelMenuFxProcessRender
	{
		public readonly SetCurrentEpisodeFxProcess SetCurrentEpisodeFxProcess;
		
		private IFxObject FxObject;

		public SetCurrentEpisodeFxProcessRender(
			ILevelMenuFxController levelMenuFxController,
			SetCurrentEpisodeFxProcess stateFxProcess)
			: base(levelMenuFxController, stateFxProcess)
		{
			this.SetCurrentEpisodeFxProcess = stateFxProcess;
		}

		public override void OnStartProcess()
		{
			this.LevelMenuFxController.RefreshAll(MoveableProcessType.Process);
		}

		public override void OnUpdateProcess(float elapse)
		{
			if (this.Elapsed > 1f)
			{
				this.Finish();
				this.SetNeedDestroy();
			}
		}

		public override void OnDestroyProcess()
		{
		}
	}

}
