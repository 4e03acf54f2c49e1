/*
 * Stops all hint flashes, starts FlyAway for every grid index and plays the fly-away sound. The
 * process then stays alive until more than one second has elapsed, not until the flights end.
 */
using DataBaseLib;
using Utils;

namespace GameLogic
{
	public class ItemFlyawayFxProcessRender : HogFxProcessRender<ItemFlyawayFxProcess>
	{
		public ItemFlyawayFxProcessRender(HogFxManager hogFxManager, ItemFlyawayFxProcess fxProcess) : base(hogFxManager, fxProcess)
		{
		}

		public override void OnStartProcess()
		{
			GridManager.StopHintFlash();
			foreach (var index in GridManager.GetCount().Traverse())
			{
				GridManager.FlyAway(index);
			}
			SoundManager.Instance.Play(SoundType.HogFlyAway);
		}

		public override void OnUpdateProcess(float elapse)
		{
			if (Elapsed > 1f)
			{
				SetNeedDestroy();
			}
		}

		public override void OnDestroyProcess()
		{
		}
	}
}
