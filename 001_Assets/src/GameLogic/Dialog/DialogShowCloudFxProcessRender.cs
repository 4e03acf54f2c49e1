/*
 * On start, shows the dialog cloud from the process's direction, then ends on a fixed time because
 * the controller returns no status.
 */
namespace GameLogic
{
	public class DialogShowCloudFxProcessRender : FxProcessRender
	{
		private readonly IDialogFxController FxController;
		private readonly DialogShowCloudFxProcess DialogShowCloudFxProcess;

		public DialogShowCloudFxProcessRender(IDialogFxController fxController, DialogShowCloudFxProcess fxProcess)
			: base(fxProcess)
		{
			FxController = fxController;
			DialogShowCloudFxProcess = fxProcess;
		}

		public override void OnStartProcess()
		{
			FxController.ShowDialogCloud(DialogShowCloudFxProcess.DialogDirectionType);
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
