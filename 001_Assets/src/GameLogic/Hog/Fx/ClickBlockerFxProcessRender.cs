/*
 * Highlights the blocker on the item's grid object and plays the wrong-click sound in one step. It
 * then calls SetNeedDestroy straight away, since nothing is left to wait for.
 */
using DataBaseLib;

namespace GameLogic
{
	public class ClickBlockerFxProcessRender : HogFxProcessRender<ClickBlockerFxProcess>
	{
		public ClickBlockerFxProcessRender(HogFxManager hogFxManager, ClickBlockerFxProcess fxProcess) : base(hogFxManager, fxProcess)
		{
		}

		public override void OnStartProcess()
		{
			GridManager.GetItem(HogFxProcess.ItemProgress).HighlightBlocker();
			SoundManager.Instance.Play(SoundType.HogWrongClick);
			SetNeedDestroy();
		}

		public override void OnDestroyProcess()
		{
		}
	}
}
