/*
 * Shows the process's text through the dialog controller and stays alive until the returned status
 * reports Ended, so the text display sets its length.
 */
using Utils;

namespace GameLogic
{
	public class DialogShowTextFxProcessRender : FxProcessRender
	{
		private readonly IDialogFxController FxController;
		private readonly DialogShowTextFxProcess DialogShowTextFxProcess;
		private IProcessStatus ProcessStatus;

		public DialogShowTextFxProcessRender(IDialogFxController fxController, DialogShowTextFxProcess fxProcess)
			: base(fxProcess)
		{
			FxController = fxController;
			DialogShowTextFxProcess = fxProcess;
		}

		public override void OnStartProcess()
		{
			// ProcessStatus is only assigned here, and OnUpdateProcess reads it, which relies on
			// FxController calling OnStartProcess first.
			ProcessStatus = FxController.ShowDialogText(DialogShowTextFxProcess.Text);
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
