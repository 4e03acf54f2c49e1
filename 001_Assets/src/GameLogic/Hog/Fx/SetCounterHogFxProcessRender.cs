/*
 * Writes MatchCount into the counter panel, then calls SetNeedDestroy in the same step.
 */
namespace GameLogic
{
	public class SetCounterHogFxProcessRender : HogFxProcessRender<SetCounterHogFxProcess>
	{
		public SetCounterHogFxProcessRender(HogFxManager hogFxManager, SetCounterHogFxProcess fxProcess) : base(hogFxManager, fxProcess)
		{
		}

		public override void OnStartProcess()
		{
			GridManager.CounterPanelGui.Set(HogFxProcess.MatchCount);
			SetNeedDestroy();
		}

		public override void OnDestroyProcess()
		{
		}
	}
}
