/*
 * Removes the item from the pipeline controller first, then stops its pipeline animation and hides
 * it. It plays the hide sound and calls SetNeedDestroy at once.
 */
using DataBaseLib;

namespace GameLogic
{
	public class HideQueueItemFxProcessRender : HogFxProcessRender<HideQueueItemFxProcess>
	{
		public HideQueueItemFxProcessRender(HogFxManager hogFxManager, HideQueueItemFxProcess fxProcess) : base(hogFxManager, fxProcess)
		{
		}

		public override void OnStartProcess()
		{
			var item = GridManager.GetItem(HogFxProcess.ItemProgress);
			PipelineController.Remove(item);
			item.StopPipelineAnimation();
			item.Hide();
			SoundManager.Instance.Play(SoundType.HogHideItem);
			SetNeedDestroy();
		}

		public override void OnDestroyProcess()
		{
		}
	}
}
