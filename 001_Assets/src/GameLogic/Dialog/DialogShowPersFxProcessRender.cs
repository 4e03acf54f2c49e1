/*
 * On start, asks the dialog controller to show the given character type from the given direction.
 * It returns no status, so it ends after a fixed time.
 */
namespace GameLogic
{
	public class DialogShowPersFxProcessRender : FxProcessRender
	{
		private readonly IDialogFxController FxController;
		private readonly DialogShowPersFxProcess DialogShowPersFxProcess;

		public DialogShowPersFxProcessRender(IDialogFxController fxController, DialogShowPersFxProcess fxProcess)
			: base(fxProcess)
		{
			FxController = fxController;
			DialogShowPersFxProcess = fxProcess;
		}

		public override void OnStartProcess()
		{
			FxController.ShowPers(DialogShowPersFxProcess.DialogPersType, DialogShowPersFxProcess.DialogDirectionType);
		}

		public override void OnUpdateProcess(float elapse)
		{
			// Finishes once ElapsedTotal passes 0.3.
			if (ElapsedTotal > 0.3f)
			{
				SetNeedDestroy();
				return;
			}
		}

		public override void OnDestroyProcess()
		{
		}
	}
}
