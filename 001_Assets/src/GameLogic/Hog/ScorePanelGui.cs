/*
 * Displays the score as a localized number that counts toward each new value. Set starts a
 * one-second move of Score toward the target using Helper.Slow. OnUpdate advances it and rewrites
 * the text, fitted with the value 90, only when the truncated integer changes.
 */
using DataBaseLib;
using UnityEngine;
using Utils;

namespace GameLogic
{
	public class ScorePanelGui: GameObjectGui
	{
		readonly ILocalizer Localizer;

		readonly TextGui Text;
		readonly MoveableFloat Score = new MoveableFloat(0);

		private VersionValue<int> ScoreVersion = new VersionValue<int>(0);

		public ScorePanelGui(ILocalizer localizer, GameObject gameObject) : base(gameObject)
		{
			Localizer = localizer;

			Text = new TextGui(GetChild("Text"));
		}

		public static ScorePanelGui Find(ILocalizer localizer)
		{
			GameObject gameObject = RenderHelper.Find("ScorePanelGui");
			return new ScorePanelGui(localizer, gameObject);
		}

		public void OnUpdate (float elapse)
		{
			Score.OnUpdate(elapse);

			// The cast truncates, so 41.7 shows as 41, and frames that stay within one integer
			// skip the text update.
			ScoreVersion.Set((int)Score.Current);
			if(ScoreVersion.Changed)
			{
				RenderHelper.SetTextFit(Text, Localizer.GetLocalizedNumber(ScoreVersion.CurrentValue), 90);
			}
		}

		public void Set(int score, MoveableProcessType processType)
		{
			Score.MoveToWithConstTime(score, 1, Helper.Slow, processType);
		}
	}
}
