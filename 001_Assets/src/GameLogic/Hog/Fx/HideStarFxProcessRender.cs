/*
 * Starts a two-second fade of the star item and calls SetNeedDestroy without waiting for it to
 * finish.
 */
using Utils;

namespace GameLogic
{
	public class HideStarFxProcessRender : HogFxProcessRender<HideStarFxProcess>
	{
		public HideStarFxProcessRender(HogFxManager hogFxManager, HideStarFxProcess fxProcess) : base(hogFxManager, fxProcess)
		{
		}

		public override void OnStartProcess()
		{
			GridManager.GetItem(HogFxProcess.ItemProgress).SetVisible(false, 2f, MoveableProcessType.Process);
			SetNeedDestroy();
		}

		public override void OnDestroyProcess()
		{
		}
	}
}
