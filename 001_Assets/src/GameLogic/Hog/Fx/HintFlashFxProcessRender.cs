/*
 * Starts a two-second slow move of each item in HintShift to its shifted position on its own
 * layer, then flashes each selected item. Nothing is awaited, so SetNeedDestroy follows at once.
 */
using Utils;

namespace GameLogic
{
	public class HintFlashFxProcessRender : HogFxProcessRender<HintFlashFxProcess>
	{
		public HintFlashFxProcessRender(HogFxManager hogFxManager, HintFlashFxProcess fxProcess) : base(hogFxManager, fxProcess)
		{
		}

		public override void OnStartProcess()
		{
			foreach (var pair in HogFxProcess.HintShift)
			{
				GridManager.GetItem(pair.Key).MoveTo(HogHelper.GetItemPosition(pair.Value, pair.Key.Layer), 2f, Helper.Slow);
			}
			foreach (var itemProgress in HogFxProcess.SelectedList)
			{
				GridManager.GetItem(itemProgress).HintFlash();
			}
			SetNeedDestroy();
		}

		public override void OnDestroyProcess()
		{
		}
	}
}
