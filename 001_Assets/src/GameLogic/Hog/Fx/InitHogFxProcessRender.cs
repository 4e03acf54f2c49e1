/*
 * Initialises the grid first, because ShowAtStart is then called for every index from traversing
 * the grid count. It plays the start sound and calls SetNeedDestroy.
 */
using DataBaseLib;
using Utils;

namespace GameLogic
{
	public class InitHogFxProcessRender : HogFxProcessRender<InitHogFxProcess>
	{
		public InitHogFxProcessRender(HogFxManager hogFxManager, InitHogFxProcess fxProcess) : base(hogFxManager, fxProcess)
		{
		}

		public override void OnStartProcess()
		{
			GridManager.Init();
			foreach (var index in GridManager.GetCount().Traverse())
			{
				GridManager.ShowAtStart(index);
			}
			SoundManager.Instance.Play(SoundType.HogStart);
			SetNeedDestroy();
		}

		public override void OnDestroyProcess()
		{
		}
	}
}
