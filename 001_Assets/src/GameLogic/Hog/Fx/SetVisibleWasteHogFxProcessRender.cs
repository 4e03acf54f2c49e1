/*
 * Starts a two-second visibility change of the item toward the Visible flag. The show sound plays
 * only when showing, and hiding is silent. SetNeedDestroy follows without waiting.
 */
using DataBaseLib;
using Utils;

namespace GameLogic
{
	public class SetVisibleWasteHogFxProcessRender : HogFxProcessRender<SetVisibleWasteHogFxProcess>
	{
		public SetVisibleWasteHogFxProcessRender(HogFxManager hogFxManager, SetVisibleWasteHogFxProcess fxProcess) : base(hogFxManager, fxProcess)
		{
		}

		public override void OnStartProcess()
		{
			GridManager.GetItem(HogFxProcess.ItemProgress).SetVisible(HogFxProcess.Visible, 2f, MoveableProcessType.Process);
			if (HogFxProcess.Visible)
			{
				SoundManager.Instance.Play(SoundType.HogShowItem);
			}
			SetNeedDestroy();
		}

		public override void OnDestroyProcess()
		{
		}
	}
}
