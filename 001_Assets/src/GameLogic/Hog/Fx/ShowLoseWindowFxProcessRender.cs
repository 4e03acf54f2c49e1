/*
 * Shows the Ztml panel and the lose window, plays the lose sound and calls SetNeedDestroy in the
 * same step.
 */
using DataBaseLib;

namespace GameLogic
{
	public class ShowLoseWindowFxProcessRender : HogFxProcessRender<ShowLoseWindowFxProcess>
	{
		public ShowLoseWindowFxProcessRender(HogFxManager hogFxManager, ShowLoseWindowFxProcess fxProcess) : base(hogFxManager, fxProcess)
		{
		}

		public override void OnStartProcess()
		{
			ZtmlPanelGui.SetVisible(true);
			LoseWindowPanelGui.Show();
			SoundManager.Instance.Play(SoundType.HogLose);
			SetNeedDestroy();
		}

		public override void OnDestroyProcess()
		{
		}
	}
}
