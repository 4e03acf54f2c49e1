/*
 * Starts the grid's restriction display for the index and template and keeps the returned status.
 * It calls SetNeedDestroy on the first update where that status reports Ended.
 */
using Utils;

namespace GameLogic
{
	public class ShowRestrictionHogFxProcessRender : HogFxProcessRender<ShowRestrictionHogFxProcess>
	{
		private IProcessStatus Status;

		public ShowRestrictionHogFxProcessRender(HogFxManager hogFxManager, ShowRestrictionHogFxProcess fxProcess) : base(hogFxManager, fxProcess)
		{
		}

		public override void OnStartProcess()
		{
			Status = GridManager.ShowRestriction(HogFxProcess.Index, HogFxProcess.ItemTemplate);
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
		}
	}
}
