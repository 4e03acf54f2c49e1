/*
 * Shows the Ztml panel and the manager's instruction window, the reverse of
 * HideInstructionFxProcessRender, then calls SetNeedDestroy.
 */
namespace GameLogic
{
	public class ShowInstructionFxProcessRender : HogFxProcessRender<ShowInstructionFxProcess>
	{
		public ShowInstructionFxProcessRender(HogFxManager hogFxManager, ShowInstructionFxProcess fxProcess) : base(hogFxManager, fxProcess)
		{
		}

		public override void OnStartProcess()
		{
			ZtmlPanelGui.SetVisible(true);
			HogFxManager.InstructionWindowPanelGui.Show();
			SetNeedDestroy();
		}

		public override void OnDestroyProcess()
		{
		}
	}
}
