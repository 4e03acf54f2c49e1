/*
 * Shows a minutes:seconds countdown, but only in Expert gameplay mode, reading the time left from
 * HogProgress each frame. Nothing changes once the game is won. A VersionValue holds the last
 * whole second, so the text, color and tick sound update only when that second changes.
 */
using Utils;

namespace GameLogic
{
	public class TimerPanelGui : GameObjectGui
	{
		private readonly TextGui Text;
		private readonly HogProgress HogProgress;

		private int Count;
		
		private VersionValue<int> TotalSeconds = new VersionValue<int>();

		public TimerPanelGui(HogProgress hogProgress, UnityEngine.GameObject gameObject) : base(gameObject)
		{
			HogProgress = hogProgress;
			Text = new TextGui(GetChild("Text"));
			Text.SetText("--:--");
		}

		public static TimerPanelGui Find(HogProgress hogProgress)
		{
			var item = RenderHelper.Find("TimerPanelGui");
			return new TimerPanelGui(hogProgress, item);
		}

		public void OnUpdate(float elapse)
		{
			if (HogProgress.IsWin())
			{
				return;
			}

			if (HogProgress.GameplayMode != GameplayMode.Expert)
			{
				return;
			}

			var timeLeft = HogProgress.GetTimeLeft();
			// The cast truncates, so 9.7 seconds left counts as 9.
			var totalSecondsInt = (int) timeLeft;

			// Negative time is clamped to 0, so the display never shows a negative count.
			Helper.LimitDown(ref totalSecondsInt, 0);
			
			TotalSeconds.Set(totalSecondsInt);
			if (TotalSeconds.Changed)
			{
				// Every 30-second mark and each of the last ten seconds plays a tick and turns the
				// text reddish; other seconds turn it cyan.
				if (totalSecondsInt % 30 == 0 || totalSecondsInt <= 10)
				{
					SoundManager.Instance.Play(DataBaseLib.SoundType.HogTimerPik);
					Text.SetColor(RenderHelper.Color(255, 128, 128, 255));
				}
				else
				{
					Text.SetColor(RenderHelper.Color(102, 254, 255, 255));
				}

				// For example, 95 seconds splits into 1 minute and 35 seconds and shows as 1:35.
				var seconds = totalSecondsInt % 60;
				var minute = totalSecondsInt / 60;

				Text.SetText($"{minute}:{Helper.Digit2(seconds)}");
			}
		}
	}
}
