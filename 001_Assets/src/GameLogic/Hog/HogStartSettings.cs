/*
 * Read-only bundle of the options a Hog level starts with: level index, item-group count, set and
 * split modes, the per-feature mode enums, repeat counts, timers, an atlas list and tuning numbers
 * for size, bubble, action, scale, mirror, drag and snake. Its one constructor copies each
 * argument into a readonly field and does no checks. Out-of-range or null values therefore pass
 * straight through to readers such as the instruction window.
 */
using System;
using System.Collections.Generic;
using DataBaseLib;

namespace GameLogic {
	public class HogStartSettings {
		public readonly Index2<LevelSet> LevelIndex;
		public readonly Int32 ItemGroupCount;
		public readonly ParamVariant SetHogMode;
		public readonly AlphaHogMode AlphaHogMode;
		public readonly RotationHogMode RotationHogMode;
		public readonly PositionHogMode PositionHogMode;
		public readonly RestrictionHogMode RestrictionHogMode;
		public readonly ActionHogMode ActionHogMode;
		public readonly BlockerHogMode BlockerHogMode;
		public readonly ShuffleHogMode ShuffleHogMode;
		public readonly BonusHogMode BonusHogMode;
		public readonly BubbleHogMode BubbleHogMode;
		public readonly SplitHogMode SplitHogMode;
		public readonly SizeHogMode SizeHogMode;
		public readonly ColorHogMode ColorHogMode;
		/// <summary>
		/// Wrapped in Maybe, so a level can carry no same-size repeat value at all; SameColorRepeat
		/// works the same way.
		/// </summary>
		public readonly Maybe<ParamVariant> SameSizeRepeat;
		public readonly Maybe<ParamVariant> SameColorRepeat;
		public readonly Int32 TotalRepeat;
		public readonly Int32 MatchTimeS;
		public readonly Int32 RestrictionTimerS;

		public readonly Int32 BananaModeIndex;
		/// <summary>
		/// Only the reference is readonly: the constructor stores the caller's list as given, so
		/// later changes to that list show up here.
		/// </summary>
		public readonly List<Int32> UsedAtlasList;
		public readonly Int32 TotalObjectCount;

		public readonly Int32 SizeHogModeVariant;
		public readonly Single BubbleHogModeSpeed;
		public readonly Int32 ActionHogModeWasteCount;

		public readonly Single ItemScale;
		public readonly MirrorHogMode MirrorHogMode;
		public readonly DragHogMode DragHogMode;
		public readonly Single SnakeSpeed;
		public readonly Single SnakeDensity;

		/// <summary>
		/// Parameters run in a different order from the fields (split, color and size modes come
		/// early; atlas list, banana index and counts come after the timers), so positional callers
		/// must follow this signature, not the field list.
		/// </summary>
		public HogStartSettings(Index2<LevelSet> levelIndex, Int32 itemGroupCount, ParamVariant setHogMode, SplitHogMode splitHogMode, ColorHogMode colorHogMode, Maybe<ParamVariant> sameColorRepeat, SizeHogMode sizeHogMode,
			Maybe<ParamVariant> sameSizeRepeat, AlphaHogMode alphaHogMode, RotationHogMode rotationHogMode, PositionHogMode positionHogMode, RestrictionHogMode restrictionHogMode, ActionHogMode actionHogMode,
			BlockerHogMode blockerHogMode, ShuffleHogMode shuffleHogMode, BonusHogMode bonusHogMode, BubbleHogMode bubbleHogMode, Int32 totalRepeat, Int32 matchTimeS, Int32 restrictionTimerS,
			List<Int32> usedAtlasList, Int32 bananaModeIndex, Int32 totalObjectCount, Int32 sizeHogModeVariant, Single bubbleHogModeSpeed, Int32 actionHogModeWasteCount, Single itemScale, MirrorHogMode mirrorHogMode,
			DragHogMode dragHogMode, Single snakeSpeed, Single snakeDensity) {
			LevelIndex = levelIndex;
			ItemGroupCount = itemGroupCount;
			SetHogMode = setHogMode;
			AlphaHogMode = alphaHogMode;
			RotationHogMode = rotationHogMode;
			PositionHogMode = positionHogMode;
			RestrictionHogMode = restrictionHogMode;
			ActionHogMode = actionHogMode;
			BlockerHogMode = blockerHogMode;
			ShuffleHogMode = shuffleHogMode;
			BonusHogMode = bonusHogMode;
			BubbleHogMode = bubbleHogMode;
			SplitHogMode = splitHogMode;
			SizeHogMode = sizeHogMode;
			ColorHogMode = colorHogMode;
			SameSizeRepeat = sameSizeRepeat;
			SameColorRepeat = sameColorRepeat;
			TotalRepeat = totalRepeat;
			MatchTimeS = matchTimeS;
			RestrictionTimerS = restrictionTimerS;
			UsedAtlasList = usedAtlasList;
			BananaModeIndex = bananaModeIndex;
			TotalObjectCount = totalObjectCount;
			SizeHogModeVariant = sizeHogModeVariant;
			BubbleHogModeSpeed = bubbleHogModeSpeed;
			ActionHogModeWasteCount = actionHogModeWasteCount;
			ItemScale = itemScale;
			MirrorHogMode = mirrorHogMode;
			DragHogMode = dragHogMode;
			SnakeSpeed = snakeSpeed;
			SnakeDensity = snakeDensity;
		}
	}
}
