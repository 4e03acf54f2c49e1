using DataBaseLib;

namespace GameLogic
{
	public class ShowWinWindowFxProcessRender : HogFxProcessRender<ShowWinWindowFxProcess>
	{
		public ShowWinWindowFxProcessRender(HogFxManager hogFxManager, ShowWinWindowFxProcess fxProcess) : base(hogFxManager, fxProcess)
		{
		}

		public override void OnStartProcess()
		{
			// The overlay becomes visible before the win window opens with the score and the win
			// sound.
			ZtmlPanelGui.SetVisible(true);
			WinWindowPanelGui.Show(HogFxProcess.Score);
			SoundManager.Instance.Play(SoundType.HogWin);
			SetNeedDestroy();
		}

		public override void OnDestroyProcess()
		{
		}
	}
}
