/*
 * Hides the Ztml panel and the instruction window held by the manager, then calls SetNeedDestroy
 * in the same step.
 */
namespace GameLogic
{
	public class HideInstructionFxProcessRender : HogFxProcessRender<HideInstructionFxProcess>
	{
		public HideInstructionFxProcessRender(HogFxManager hogFxManager, HideInstructionFxProcess fxProcess) : base(hogFxManager, fxProcess)
		{
		}

		public override void OnStartProcess()
		{
			ZtmlPanelGui.SetVisible(false);
			HogFxManager.InstructionWindowPanelGui.Hide();
			SetNeedDestroy();
		}

		public override void OnDestroyProcess()
		{
		}
	}
}
