/*
 * Stops the hint flash on the old template before starting the grid's restriction hide. It then
 * polls the returned status on each update and calls SetNeedDestroy once it reports Ended.
 */
using Utils;

namespace GameLogic
{
	public class HideRestrictionHogFxProcessRender : HogFxProcessRender<HideRestrictionHogFxProcess>
	{
		private IProcessStatus Status;

		public HideRestrictionHogFxProcessRender(HogFxManager hogFxManager, HideRestrictionHogFxProcess fxProcess) : base(hogFxManager, fxProcess)
		{
		}

		public override void OnStartProcess()
		{
			GridManager.StopHintFlash(HogFxProcess.OldItemTemplate);
			Status = GridManager.HideRestriction(HogFxProcess.Index);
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
