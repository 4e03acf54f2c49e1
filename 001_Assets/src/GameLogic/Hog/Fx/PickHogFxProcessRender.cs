/*
 * Sends the last selected item to the pipeline. The other selected items are hidden, and the item
 * is rescaled and moved for one second to the pipeline start point. The process waits for that
 * move.
 */
using System.Linq;
using DataBaseLib;
using Utils;

namespace GameLogic
{
	public class PickHogFxProcessRender : HogFxProcessRender<PickHogFxProcess>
	{
		private ItemProgressRender Item;
		private IProcessStatus Status;

		public PickHogFxProcessRender(HogFxManager hogFxManager, PickHogFxProcess fxProcess) : base(hogFxManager, fxProcess)
		{
		}

		public override void OnStartProcess()
		{
			Item = GridManager.GetItem(HogFxProcess.LastSelected);
			foreach (var itemProgress in HogFxProcess.SelectedList.Where(i => i != HogFxProcess.LastSelected))
			{
				GridManager.GetItem(itemProgress).Hide();
			}
			Item.RescaleToMaxSize();
			// The pipeline start point is a global position, so it is mapped into hog-center space
			// before being used as a move target.
			var position = SceneHierarchy.GlobalToHogCenter.Map(GridManager.PipelineGameobject.GetStartPoint());
			Status = Item.MoveTo(HogHelper.GetItemPositionMatch(position.Vector3), 1f, Helper.Slow);
			SoundManager.Instance.Play(SoundType.HogPutItem);
		}

		public override void OnUpdateProcess(float elapse)
		{
			// Only after arrival does the item start its pipeline animation and join the pipeline.
			// The queue record is triggered after that.
			if (Status.Ended)
			{
				Item.StartPipelineAnimation(PipelineController.ItemContainer);
				PipelineController.Add(Item);
				HogFxProcess.ItemQueueRecord.OnTrigger();
				SetNeedDestroy();
			}
		}

		public override void OnDestroyProcess()
		{
		}
	}
}
