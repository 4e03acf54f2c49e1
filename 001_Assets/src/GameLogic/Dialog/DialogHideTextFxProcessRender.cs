/*
 * Hides the dialog text and stays alive until the status returned by the controller reports Ended,
 * so the controller sets how long it lasts.
 */
using Utils;

namespace GameLogic
{
	public class DialogHideTextFxProcessRender : FxProcessRender
	{
		private readonly IDialogFxController FxController;
		private readonly DialogHideTextFxProcess DialogHideTextFxProcess;
		private IProcessStatus ProcessStatus;

		public DialogHideTextFxProcessRender(IDialogFxController fxController, DialogHideTextFxProcess fxProcess)
			: base(fxProcess)
		{
			FxController = fxController;
			DialogHideTextFxProcess = fxProcess;
		}

		public override void OnStartProcess()
		{
			// ProcessStatus is only assigned here. OnUpdateProcess depends on FxController calling
			// OnStartProcess first, which it does.
			ProcessStatus = FxController.HideDialogText();
		}

		public override void OnUpdateProcess(float elapse)
		{
			if (ProcessStatus.Ended)
			{
				SetNeedDestroy();
				return;
			}
		}

		public override void OnDestroyProcess()
		{
			//NoOp
		}
	}
}
