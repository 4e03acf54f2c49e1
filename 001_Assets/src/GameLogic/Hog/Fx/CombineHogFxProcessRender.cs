/*
 * Plays a match. Every item switches to a single texture, runs its match animation and moves to a
 * shared spot, while the score popup and combine sound start. The render stays alive until all the
 * item moves report Ended.
 */
using System.Collections.Generic;
using System.Linq;
using DataBaseLib;
using Utils;

namespace GameLogic
{
	public class CombineHogFxProcessRender : HogFxProcessRender<CombineHogFxProcess>
	{
		private const float Speed = 2f;
		private static readonly SoundType[] FindSoundList =
		{
			SoundType.HogCombine1, SoundType.HogCombine2, SoundType.HogCombine3, SoundType.HogCombine4, SoundType.HogCombine5,
			SoundType.HogCombine6, SoundType.HogCombine7, SoundType.HogCombine8, SoundType.HogCombine9, SoundType.HogCombine10
		};
		private IProcessStatus Status;

		public CombineHogFxProcessRender(HogFxManager hogFxManager, CombineHogFxProcess fxProcess) : base(hogFxManager, fxProcess)
		{
		}

		public override void OnStartProcess()
		{
			var itemList = HogFxProcess.ItemProgressList.Select(GridManager.GetItem).ToList();
			// Center is the first item's position minus its own shift. Adding each item's shift
			// back keeps the items' offsets around one point. The list must not be empty.
			var center = itemList[0].Position - itemList[0].ShiftXVectorDelta3;
			var statusList = new List<IProcessStatus>();
			foreach (var item in itemList)
			{
				item.SetSingleTexture();
				item.Match(Speed);
				if (HogFxProcess.RotationHogMode == RotationHogMode.NoRotation)
				{
					item.MoveRotation(0f, Speed);
				}
				statusList.Add(item.MoveTo(HogHelper.GetItemPositionMatch((center + item.ShiftXVectorDelta3).Vector3), Speed, Helper.Slow));
			}
			Status = new AllProcessStatus(statusList);
			GridManager.StopHintFlash(HogFxProcess.ItemProgressList[0].ItemInfo.ItemTemplate);
			ScoreContainerGui.Add(SceneHierarchy.GlobalToHogCenter.BackMap(center), HogFxProcess.Bonus, HogFxProcess.TimeBonus);
			// BonusLevel is capped at the ten sounds and made zero-based, so 1 plays HogCombine1
			// and 12 plays HogCombine10. A level below 1 gives a negative index.
			SoundManager.Instance.Play(FindSoundList[System.Math.Min(HogFxProcess.BonusLevel, FindSoundList.Length) - 1]);
		}

		public override void OnUpdateProcess(float elapse)
		{
			if (Status.Ended)
			{
				SetNeedDestroy();
			}
		}

		public override void OnDestroyProcess()
		{
		}
	}
}
