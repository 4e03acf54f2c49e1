/*
 * Sets the grid item's selected state from the process flag, then calls SetNeedDestroy in the same
 * step.
 */
namespace GameLogic
{
	public class SelectHogFxProcessRender : HogFxProcessRender<SelectHogFxProcess>
	{
		public SelectHogFxProcessRender(HogFxManager hogFxManager, SelectHogFxProcess fxProcess) : base(hogFxManager, fxProcess)
		{
		}

		public override void OnStartProcess()
		{
			GridManager.GetItem(HogFxProcess.ItemProgress).SetSelected(HogFxProcess.Selected);
			SetNeedDestroy();
		}

		public override void OnDestroyProcess()
		{
		}
	}
}
