/*
 * On start, tells the dialog controller to hide the cloud and character. It gets no status back,
 * so it ends on a fixed time.
 */
namespace GameLogic
{
	public class DialogHidePersAndCloudFxProcessRender : FxProcessRender
	{
		private readonly IDialogFxController FxController;
		private readonly DialogHidePersAndCloudFxProcess DialogHidePersAndCloudFxProcess;

		public DialogHidePersAndCloudFxProcessRender(IDialogFxController fxController, DialogHidePersAndCloudFxProcess fxProcess)
			: base(fxProcess)
		{
			FxController = fxController;
			DialogHidePersAndCloudFxProcess = fxProcess;
		}

		public override void OnStartProcess()
		{
			FxController.HideDialogCloudAndPers();
		}

		public override void OnUpdateProcess(float elapse)
		{
			// Finishes once ElapsedTotal passes 0.2.
			if (ElapsedTotal > 0.2f)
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
