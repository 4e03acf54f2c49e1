/*
 * Hides the Ztml panel and the win window, then calls SetNeedDestroy in the same step.
 */
namespace GameLogic
{
	public class HideWinWindowFxProcessRender : HogFxProcessRender<HideWinWindowFxProcess>
	{
		public HideWinWindowFxProcessRender(HogFxManager hogFxManager, HideWinWindowFxProcess fxProcess) : base(hogFxManager, fxProcess)
		{
		}

		public override void OnStartProcess()
		{
			ZtmlPanelGui.SetVisible(false);
			WinWindowPanelGui.Hide();
			SetNeedDestroy();
		}

		public override void OnDestroyProcess()
		{
		}
	}
}
