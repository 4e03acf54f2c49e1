/*
 * An instant step: it starts the dialog and marks itself for destruction inside OnStartProcess.
 * The controller's OnUpdateProcess(0) call after that does nothing.
 */
namespace GameLogic
{
	public class DialogStartFxProcessRender : FxProcessRender
	{
		private readonly IDialogFxController FxController;
		private readonly DialogStartFxProcess DialogStartFxProcess;

		public DialogStartFxProcessRender(IDialogFxController fxController, DialogStartFxProcess fxProcess) 
			: base(fxProcess)
		{
			FxController = fxController;
			DialogStartFxProcess = fxProcess;
		}

		public override void OnStartProcess()
		{
			FxController.StartDialog();
			SetNeedDestroy();
		}

		public override void OnUpdateProcess(float elapse)
		{
			//NoOp
		}

		public override void OnDestroyProcess()
		{
			//NoOp
		}
	}
}
