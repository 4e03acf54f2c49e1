/*
 * Bursts the item's bubble and starts a three-second slow move to the stored position. It calls
 * SetNeedDestroy at once instead of waiting for the move to end.
 */
using Utils;

namespace GameLogic
{
	public class BurstBubbleFxProcessRender : HogFxProcessRender<BurstBubbleFxProcess>
	{
		public BurstBubbleFxProcessRender(HogFxManager hogFxManager, BurstBubbleFxProcess fxProcess) : base(hogFxManager, fxProcess)
		{
		}

		public override void OnStartProcess()
		{
			var item = GridManager.GetItem(HogFxProcess.ItemProgress);
			item.BurstBubble();
			item.MoveTo(HogFxProcess.Position, 3f, Helper.Slow);
			SetNeedDestroy();
		}

		public override void OnDestroyProcess()
		{
		}
	}
}
