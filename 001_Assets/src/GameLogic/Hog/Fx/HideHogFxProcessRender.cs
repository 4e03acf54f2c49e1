/*
 * Hides every selected item other than LastSelected at once. It then rescales LastSelected to its
 * maximum size and starts a two-second fade with the hide sound. The fade is not awaited:
 * SetNeedDestroy is called right after starting it.
 */
using System.Linq;
using DataBaseLib;
using Utils;

namespace GameLogic
{
	public class HideHogFxProcessRender : HogFxProcessRender<HideHogFxProcess>
	{
		public HideHogFxProcessRender(HogFxManager hogFxManager, HideHogFxProcess fxProcess) : base(hogFxManager, fxProcess)
		{
		}

		public override void OnStartProcess()
		{
			foreach (var itemProgress in HogFxProcess.SelectedList.Where(i => i != HogFxProcess.LastSelected))
			{
				GridManager.GetItem(itemProgress).Hide();
			}
			var item = GridManager.GetItem(HogFxProcess.LastSelected);
			item.RescaleToMaxSize();
			item.SetVisible(false, 2f, MoveableProcessType.Process);
			SoundManager.Instance.Play(SoundType.HogHideItem);
			SetNeedDestroy();
		}

		public override void OnDestroyProcess()
		{
		}
	}
}
