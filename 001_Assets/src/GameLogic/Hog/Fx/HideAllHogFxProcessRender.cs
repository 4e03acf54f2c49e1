/*
 * Hides items, score popups, pipeline contents, both result windows and the Ztml panel in one
 * step. The process then stays alive until more than half a second has elapsed.
 */
namespace GameLogic
{
	public class HideAllHogFxProcessRender : HogFxProcessRender<HideAllHogFxProcess>
	{
		public HideAllHogFxProcessRender(HogFxManager hogFxManager, HideAllHogFxProcess fxProcess) : base(hogFxManager, fxProcess)
		{
		}

		public override void OnStartProcess()
		{
			GridManager.StopHintFlash();
			GridManager.HideAll();
			ScoreContainerGui.HideAll();
			PipelineController.Clear();
			LoseWindowPanelGui.Hide();
			WinWindowPanelGui.Hide();
			ZtmlPanelGui.SetVisible(false);
		}

		public override void OnUpdateProcess(float elapse)
		{
			if (Elapsed > 0.5f)
			{
				SetNeedDestroy();
			}
		}

		public override void OnDestroyProcess()
		{
		}
	}
}
