using Utils;

namespace GameLogic
{
	public class ShuffleHogFxProcessRender : HogFxProcessRender<ShuffleHogFxProcess>
	{
		public ShuffleHogFxProcessRender(HogFxManager hogFxManager, ShuffleHogFxProcess fxProcess) : base(hogFxManager, fxProcess)
		{
		}

		public override void OnStartProcess()
		{
			foreach (var pair in HogFxProcess.PositionDictionary)
			{
				// Each item moves for 1 second, with a MoveableVector3Shifter(100f, 2) applied to
				// its path.
				GridManager.GetItem(pair.Key).MoveTo(pair.Value, 1f, new MoveableVector3Shifter(100f, 2));
			}
			// Snake indices change at once, while the moves are still running.
			foreach (var pair in HogFxProcess.SwapLayer)
			{
				GridManager.GetItem(pair.Key).SetSnakeIndex(pair.Value);
			}
			SetNeedDestroy();
		}

		public override void OnDestroyProcess()
		{
		}
	}
}
