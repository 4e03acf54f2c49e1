/*
 * Passes Count and Fill to the hint button with MoveableProcessType.Process, then calls
 * SetNeedDestroy in the same step.
 */
using Utils;

namespace GameLogic
{
	public class RefreshHintFxProcessRender : HogFxProcessRender<RefreshHintFxProcess>
	{
		public RefreshHintFxProcessRender(HogFxManager hogFxManager, RefreshHintFxProcess fxProcess) : base(hogFxManager, fxProcess)
		{
		}

		public override void OnStartProcess()
		{
			GridManager.HintButtonGui.Set(HogFxProcess.Count, HogFxProcess.Fill, MoveableProcessType.Process);
			SetNeedDestroy();
		}

		public override void OnDestroyProcess()
		{
		}
	}
}
