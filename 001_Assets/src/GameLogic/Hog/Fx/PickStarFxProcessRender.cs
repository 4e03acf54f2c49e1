/*
 * Moves the star item for one second to the star GUI position, mapped into hog-center space, and
 * plays the pick sound. It also spawns a star scatter with no parent at the item's global
 * position. The process waits for the move, and OnDestroyProcess destroys the scatter, so the
 * scatter lasts as long as this render.
 */
using DataBaseLib;
using Utils;

namespace GameLogic
{
	public class PickStarFxProcessRender : HogFxProcessRender<PickStarFxProcess>
	{
		private IProcessStatus Status;
		private IFxObject FxObject;

		public PickStarFxProcessRender(HogFxManager hogFxManager, PickStarFxProcess fxProcess) : base(hogFxManager, fxProcess)
		{
		}

		public override void OnStartProcess()
		{
			var item = GridManager.GetItem(HogFxProcess.ItemProgress);
			var position = SceneHierarchy.GlobalToHogCenter.Map(GridManager.GetStarGuiPosition());
			Status = item.MoveTo(HogHelper.GetItemPositionMatch(position.Vector3), 1f, Helper.Slow);
			SoundManager.Instance.Play(SoundType.HogPickStar);
			FxObject = F3DHelper.CreateStarScatter(0, transform: null, position: SceneHierarchy.GlobalToHogCenter.BackMap(item.Position).Vector3);
		}

		public override void OnUpdateProcess(float elapse)
		{
			if (Status.Ended)
			{
				SetNeedDestroy();
			}
		}

		public override void OnDestroyProcess()
		{
			FxObject.Destroy();
		}
	}
}
