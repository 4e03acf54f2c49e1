/*
 * Pairs base start settings with a candidate item group count, match time and complexity.
 * GetCorrected copies the settings with only those two values replaced. The comparer orders
 * candidates by ascending complexity.
 */
namespace GameLogic
{
	using System.Collections.Generic;

	public struct LevelStartSettingsCorrection
	{
		public HogStartSettings HogStartSettings;

		public int ItemGroupCount;

		public int MatchTime;

		public float Complexity;

		public HogStartSettings GetCorrected()
		{
			// Arguments are positional, so their order must match the HogStartSettings
			// constructor. Only the 2nd (ItemGroupCount) and 19th (MatchTime) come from this
			// struct.
			return new HogStartSettings(
				this.HogStartSettings.LevelIndex,
				ItemGroupCount,
				this.HogStartSettings.SetHogMode,
				this.HogStartSettings.SplitHogMode,
				this.HogStartSettings.ColorHogMode,
				this.HogStartSettings.SameColorRepeat,
				this.HogStartSettings.SizeHogMode,
				this.HogStartSettings.SameSizeRepeat,
				this.HogStartSettings.AlphaHogMode,
				this.HogStartSettings.RotationHogMode,
				this.HogStartSettings.PositionHogMode,
				this.HogStartSettings.RestrictionHogMode,
				this.HogStartSettings.ActionHogMode,
				this.HogStartSettings.BlockerHogMode,
				this.HogStartSettings.ShuffleHogMode,
				this.HogStartSettings.BonusHogMode,
				this.HogStartSettings.BubbleHogMode,
				this.HogStartSettings.TotalRepeat,
				MatchTime,
				this.HogStartSettings.RestrictionTimerS,
				this.HogStartSettings.UsedAtlasList,
				this.HogStartSettings.BananaModeIndex,
				this.HogStartSettings.TotalObjectCount,
				this.HogStartSettings.SizeHogModeVariant,
				this.HogStartSettings.BubbleHogModeSpeed,
				this.HogStartSettings.ActionHogModeWasteCount,
				this.HogStartSettings.ItemScale,
				this.HogStartSettings.MirrorHogMode,
				this.HogStartSettings.DragHogMode,
				this.HogStartSettings.SnakeSpeed,
				this.HogStartSettings.SnakeDensity
				);
		}
	}

	public struct LevelStartSettingsCorrectionComparer : IComparer<LevelStartSettingsCorrection>
	{
		public int Compare(LevelStartSettingsCorrection x, LevelStartSettingsCorrection y)
		{
			// Example: complexities 0.3 and 0.7 give a negative result, so 0.3 sorts first.
			return x.Complexity.CompareTo(y.Complexity);
		}
	}
}
