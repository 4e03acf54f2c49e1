using DataBaseLib;
using UnityEngine;
using Utils;

namespace GameLogic
{
	public class HintButtonGui : GameObjectGui
	{
		public interface IListener
		{
			void OnHintButtonClick();
		}

		readonly HintProgress HintProgress;
		readonly TooltipAnimButtonGui Button;
		readonly ImageGui FillImage;
		readonly TextGui CountText;
		readonly MoveableFloat Fill = new MoveableFloat(0);

		/// <summary>
		/// Last count shown, starting at 0, so that a rise can be detected.
		/// </summary>
		private int Count;

		public HintButtonGui(HintProgress hintProgress, IStateMachineShowTooltipPanel stateMachine, GameObject gameObject) : base(gameObject)
		{
			HintProgress = hintProgress;

			Button = new TooltipAnimButtonGui(LocalizedTextType.TooltipHogHelp, stateMachine, GetChild("Button"));
			FillImage = new ImageGui(GetChild("Fill"));
			CountText = new TextGui(GetChild("Text"));
		}

		public static HintButtonGui Find(HintProgress hintProgress, IStateMachineShowTooltipPanel stateMachine)
		{
			GameObject gameObject = RenderHelper.Find(nameof(HintButtonGui));
			return new HintButtonGui(hintProgress, stateMachine, gameObject);
		}

		public void SetListener(IListener listener)
		{
			Button.SetClickAction(listener.OnHintButtonClick, null, SoundType.HogHintClick, SoundType.ButtonDisabled);
		}

		public void Refresh(MoveableProcessType processType)
		{
			Set(HintProgress.Count, HintProgress.Fill, processType);
		}

		public void Set(int count, int fill, MoveableProcessType processType)
		{
			// The sound plays only on an increase, so the first Set with a positive count also
			// plays it.
			if (count > Count)
			{
				SoundManager.Instance.Play(SoundType.HogHintIncrease);
			}

			Count = count;
			CountText.SetText(count.ToString());
			// Disabled while no hints remain.
			Button.SetAvailable(count > 0);
			// The float cast keeps the fraction. Fill 2 of MaxFill 3 animates to 0.667 over 2
			// seconds, where integer division would give 0.
			Fill.MoveToWithConstTime((float)fill / HintProgress.MaxFill, 2f, Helper.Slow, processType);
		}

		public void OnUpdate(float elapse)
		{
			Button.OnUpdate(elapse);
			Fill.OnUpdate(elapse);
			FillImage.SetFillAmount(Fill.Current);
		}

		public XVector3<GlobalLinearSpace3> GetHintButtonPosition()
		{
			return Button.GetWorldPosition();
		}
	}
}
