/*
 * Sets the score panel to Score with MoveableProcessType.Process, then calls SetNeedDestroy in the
 * same step.
 */
using Utils;

namespace GameLogic
{
	public class SetScoreHogFxProcessRender : HogFxProcessRender<SetScoreHogFxProcess>
	{
		public SetScoreHogFxProcessRender(HogFxManager hogFxManager, SetScoreHogFxProcess fxProcess) : base(hogFxManager, fxProcess)
		{
		}

		public override void OnStartProcess()
		{
			GridManager.ScorePanelGui.Set(HogFxProcess.Score, MoveableProcessType.Process);
			SetNeedDestroy();
		}

		public override void OnDestroyProcess()
		{
		}
	}
}
