/*
 * Derives a hog level's start settings deterministically from where the level sits in the level
 * set. GetTotalHogSublevel flattens episode and sublevel into one index, and Permutation scrambles
 * that index with modular exponentiation. GetModeStruct then reads the scrambled value as two
 * base-31 digits, each picking an entry of UsedModeList. Generate passes the resulting ModeStruct
 * to a chain of selectors, each turning the presence of certain modes, or whether Mode2's enum
 * value is below Mode1's, into one setting. It adds per-episode tables and seeded-random atlas and
 * banana choices, and ToLevelTable copies the result into a LevelTable row.
 */
using Utils;
using System.Collections.Generic;
using System;
using System.Linq;
using DataBaseLib;

namespace GameLogic
{    
	public static class StartSettingsGeneratorHelper
	{
		/// <summary>
		/// The numeric values matter beyond naming: ModeStruct.Alternative compares them directly,
		/// so renumbering a member changes which levels count as alternative.
		/// </summary>
		public enum Mode
		{
			None     = -1,
			Blocker  = 0,
			Triple   = 1,
			PositionOneHeap = 2,
			Transparent = 3,
			ActionRemoveWaste1 = 4,
			ActionAddWaste1 = 5,
			ActionAddNessesary = 6,
			RestrictionShape = 7,
			RestrictionColor = 8,
			SplitHorizontal = 9,
			SplitVertical = 10,
			SizePickSame1 = 11,
			SizePickDifferent1 = 12,
			ColorPickSame = 13,
			ColorPickDifferent = 14,
			ColorMonochrome = 15,
			Shuffle = 16,
			Bubble1 = 17,
			TimeBonus = 18,
			BananaMode = 19,
			SeveralHeap = 20,
			ColorMonochromePair = 21,
			ActionRemoveWaste2 = 22,
			ActionAddWaste2 = 23,
			Bubble2 = 24,
			SizePickSame2 = 25,
			SizePickDifferent2 = 26,
			PositionRound = 27,
			PositionSquare = 28,
			PositionTriangle = 29,
			PositionCross = 30,
			SplitCross = 31,
			MirrorPickSame = 32,
			MirrorPickDifferent = 33,
			DragSnake = 34,
			DragUndraggable = 35,
			PositionLines = 36,
			PositionSpiral = 37,
			PositionH = 38,
			PositionGrid = 39,
		}

		/// <summary>
		/// 713 = 23 * 31, which is the number of distinct (Mode1, Mode2) index pairs GetModeStruct
		/// can produce from the 31-entry UsedModeList. It is also the size of the range Permutation
		/// shuffles.
		/// </summary>
		public const int PermutationCount = 713;
		/// <summary>
		/// 23 shares no factor with lcm(22, 30) = 330, so raising to this power modulo 713 = 23 *
		/// 31 is one-to-one on 0..712, which CheckPermutation confirms at run time.
		/// </summary>
		private const int PermutationSeed = 23;

		/// <summary>
		/// The position of each entry is the digit value GetModeStruct decodes, so reordering or
		/// resizing the list reassigns every level. Only the first 23 entries, Blocker through
		/// SeveralHeap, can be drawn as Mode2.
		/// </summary>
		public static List<Mode> UsedModeList =
			new List<Mode> 
		{
			Mode.Blocker,
			Mode.Triple,
			Mode.Transparent,
			Mode.ActionAddNessesary,
			Mode.ActionRemoveWaste2,
			Mode.ActionAddWaste2,
			Mode.Bubble2,
			Mode.RestrictionColor,
			Mode.SplitHorizontal,
			Mode.SplitVertical,
			Mode.SplitCross,
			Mode.ColorPickSame,
			Mode.ColorPickDifferent,
			Mode.ColorMonochrome,
			Mode.ColorMonochromePair,
			Mode.SizePickSame2,
			Mode.SizePickDifferent2,
			Mode.MirrorPickSame,
			Mode.MirrorPickDifferent,
			Mode.TimeBonus,
			Mode.BananaMode,
			Mode.PositionOneHeap,
			Mode.SeveralHeap,
			Mode.PositionRound,
			Mode.PositionSquare,
			Mode.PositionTriangle,
			Mode.PositionCross,
			Mode.PositionLines,
			Mode.PositionSpiral,
			Mode.PositionH,
			Mode.PositionGrid,
		};

		/// <summary>
		/// Fixed pool of 15 values from which GetBananaModeIndex draws one per sublevel.
		/// </summary>
		static List<int> UsedBananaModeIndexList = 
			new List<int> 
		{
			2,
			16,			
			17,
			20,
			36,
			37,
			38,
			39,
			40,
			41,
			42,
			43,
			44,
			45,
			46,
		};

		/// <summary>
		/// Returns true only if Permutation gives 713 distinct values for inputs 0..712, so every
		/// flat sublevel index gets its own mode pair.
		/// </summary>
		public static bool CheckPermutation()
		{
			HashSet<int> hashSet = new HashSet<int>();
			foreach(var index in  Enumerable.Range(0, PermutationCount))
			{
				var perm = Permutation(index);
				if (hashSet.Contains(perm))
				{
					return false;
				}
				else
				{
					hashSet.Add(perm);
				}
			}
			return true;
		}

		/// <summary>
		/// x is expected in 0..712; larger x makes the base negative, and C#'s % keeps that sign.
		/// The base is reversed, so x = 0 gives 712, which is -1 mod 713, and (-1)^23 gives 712.
		/// </summary>
		public static int Permutation(int x)
		{
			return Pow(PermutationCount - x - 1,PermutationSeed, PermutationCount);
		}

		/// <summary>
		/// Reducing modulo d after every multiply keeps the running product below 713 * 713, well
		/// inside int range.
		/// </summary>
		private static int Pow(int x, int n, int d)
		{
			int result = 1;
			foreach (int _ in Helper.Traverse(n))
			{
				result = result * x % d;
			}
			return result;
		}

		/// <summary>
		/// Does not reduce, so it can overflow for large inputs. GetDigit only calls it with
		/// exponent 0 or 1.
		/// </summary>
		public static int Pow(int x, int n)
		{
			int result = 1;
			foreach (int _ in Helper.Traverse(n))
			{
				result *= x;
			}
			return result;
		}

		public static int GetTotalHogSublevel(Index2<LevelSet> levelIndex)
		{
			// Flat index = episode internal index * HogSublevelCount + sublevel internal index. It
			// seeds Permutation, the banana draw and the atlas shuffle alike.
			return SetInfoHelper.EpisodeSet.GetInternalIndex(SetInfoHelper.GetEpisodeIndex(levelIndex)) * GameplayHelper.HogSublevelCount + SetInfoHelper.SublevelSet.GetInternalIndex(SetInfoHelper.GetSublevelIndex(levelIndex));
		}

		/// <summary>
		/// Two or three modes chosen for one level. GetModeStruct always sets Mode3 to None, but
		/// callers of Generate(ModeStruct) may fill it.
		/// </summary>
		public struct ModeStruct
		{
			public Index2<LevelSet> LevelIndex;
			public Mode Mode1;
			public Mode Mode2;
			public Mode Mode3;

			public bool ExistMode(Mode compare)
			{
				return 
					Mode1 == compare ||
					Mode2 == compare ||
					Mode3 == compare;
			}

			/// <summary>
			/// Compares enum values, not list positions. For example, Mode1 = PositionGrid (39) and
			/// Mode2 = SeveralHeap (20) gives true. Equal modes give false.
			/// </summary>
			public bool Alternative()
			{
				return Mode2 < Mode1;
			}

			public bool Same()
			{
				return Mode1 == Mode2;
			}
		}

		/// <summary>
		/// Worked case: flat index 0 gives perm 712. Digit 0 is 712 % 31 = 30, which is
		/// PositionGrid, and digit 1 is 712 / 31 = 22, which is SeveralHeap. The two digits may
		/// coincide, in which case Same() is true.
		/// </summary>
		public static ModeStruct GetModeStruct(Index2<LevelSet> levelIndex, int permutationSeed)
		{
			int totalHogSublevel = GetTotalHogSublevel(levelIndex);
			int perm = Permutation(totalHogSublevel);
			int count = UsedModeList.Count;
			return new ModeStruct()
			{
				LevelIndex = levelIndex,
				Mode1 = UsedModeList[GetDigit(perm, 0, count)],
				Mode2 = UsedModeList[GetDigit(perm, 1, count)],
				Mode3 = Mode.None,
			};
		}

		/// <summary>
		/// Reads the digit at the given position of x written in base systemBase, e.g. 712 in base
		/// 31 has digit 0 = 30 and digit 1 = 22. Since perm is at most 712, digit 1 never exceeds
		/// 22.
		/// </summary>
		private static int GetDigit(int x, int index, int systemBase)
		{
			return x / Pow(systemBase, index) % systemBase;
		}

		/// <summary>
		/// Convenience path from a level index; permutationSeed is passed through, but the mode
		/// choice depends only on the level's flat index.
		/// </summary>
		public static HogStartSettings Generate(Index2<LevelSet> levelIndex, int permutationSeed)
		{
			var modeStruct = GetModeStruct(levelIndex, permutationSeed);
			return Generate(modeStruct);
		}

		/// <summary>
		/// Each setting is computed independently from the mode struct and episode. The only
		/// dependencies are that the repeat getters need the color and size modes computed just
		/// before them. Modes outside UsedModeList, such as Shuffle or DragSnake, can only take
		/// effect when a ModeStruct is built by hand.
		/// </summary>
		public static HogStartSettings Generate(ModeStruct modeStruct)
		{
			var episodeIndex = SetInfoHelper.GetEpisodeIndex(modeStruct.LevelIndex);

			int itemGroupCount = GetItemGroupCount(episodeIndex);
			int matchTime = GetMatchTime(episodeIndex, modeStruct);
			ParamVariant setHogMode = GetSetHogMode(modeStruct);
			SplitHogMode splitHogMode = GetSplitHogMode(modeStruct);
			ColorHogMode colorHogMode = GetColorHogMode(modeStruct);
			Maybe<ParamVariant> sameColorRepeat = GetSameColorRepeat(colorHogMode, modeStruct);
			SizeHogMode sizeHogMode = GetSizeHogMode(modeStruct);
			Maybe<ParamVariant> sameSizeRepeat = GetSameSizeRepeat(sizeHogMode, modeStruct);
			AlphaHogMode alphaHogMode = GetAlphaHogMode(modeStruct);
			RotationHogMode rotationHogMode = GetRotationHogMode(modeStruct);
			PositionHogMode positionHogMode = GetPositionHogMode(modeStruct);
			RestrictionHogMode restrictionHogMode = GetRestrictionHogMode(modeStruct);
			ActionHogMode actionHogMode = GetActionHogMode(modeStruct);
			BlockerHogMode blockerHogMode = GetBlockerHogMode(modeStruct);
			ShuffleHogMode shuffleHogMode = GetShuffleHogMode(modeStruct);
			BonusHogMode bonusHogMode = GetBonusHogMode(modeStruct);
			BubbleHogMode bubbleHogMode = GetBubbleHogMode(modeStruct);
			int totalRepeat = GetTotalRepeat(modeStruct);

			int restrictionTime = GetRestrictionTime(episodeIndex);
			int bananaModeIndex = GetBananaModeIndex(modeStruct.LevelIndex);
			var usedAtlasList = GetUsedAtlasList(modeStruct.LevelIndex);
			int totalObjectCount = GetTotalObjectCount(modeStruct);
			int sizeHogModeVariant = GetSizeHogModeVariant(modeStruct);
			float bubbleHogModeSpeed = GetBubbleHogModeSpeed(modeStruct);
			int actionHogModeWasteCount = GetActionHogModeWasteCount(modeStruct);
			float itemScale = 1f;
			MirrorHogMode mirrorHogMode = GetMirrorHogMode(modeStruct);
			DragHogMode dragHogMode = GetDragHogMode(modeStruct);
			float snakeSpeed = 1f;
			float snakeDensity = 1f;
			

			// Given the precedence in GetSetHogMode and GetColorHogMode, ColorMonochromePair color
			// only arises without SplitCross or BananaMode, which leaves the set mode as Pair.
			// This check rejects any future change that breaks that pairing.
			if (colorHogMode == ColorHogMode.ColorMonochromePair && setHogMode != ParamVariant.Pair)
			{
				throw new Exception("colorHogMode == ColorHogMode.ColorMonochromePair && setHogMode != ParamVariant.Pair");
			}

			// SplitCrossPickDifferent requires SplitCross, which GetSetHogMode maps to Quad first,
			// so this pairing is kept by the selectors as written.
			if (splitHogMode == SplitHogMode.SplitCrossPickDifferent && setHogMode != ParamVariant.Quad)
			{
				throw new Exception("splitHogMode == SplitHogMode.SplitCrossPickDifferent && setHogMode != ParamVariant.Quad");
			}

			return new HogStartSettings(
					modeStruct.LevelIndex,
					itemGroupCount, 
					setHogMode,
					splitHogMode,
					colorHogMode,
					sameColorRepeat,
					sizeHogMode,
					sameSizeRepeat,
					alphaHogMode,
					rotationHogMode,
					positionHogMode,
					restrictionHogMode,
					actionHogMode,
					blockerHogMode,
					shuffleHogMode,
					bonusHogMode,
					bubbleHogMode,
					totalRepeat,
					matchTime,
					restrictionTime,
					usedAtlasList,
					bananaModeIndex,
					totalObjectCount,
					sizeHogModeVariant,
					bubbleHogModeSpeed,
					actionHogModeWasteCount,
					itemScale,
					mirrorHogMode,
					dragHogMode,
					snakeSpeed,
					snakeDensity);
		}

		/// <summary>
		/// Integer division: episode value 7 gives 15 + 3 = 18 groups.
		/// </summary>
		private static int GetItemGroupCount(Index1<EpisodeSet> episodeIndex)
		{
			return 15 + episodeIndex.Value / 2;
		}

		/// <summary>
		/// TimeBonus overrides the episode table. Otherwise, for example, episode 7 gets 240 and
		/// episode 16 or later gets 360.
		/// </summary>
		private static int GetMatchTime(Index1<EpisodeSet> episodeIndex, ModeStruct modeStruct)
		{
			if (modeStruct.ExistMode(Mode.TimeBonus))
			{
				return 30;
			}
			else if (episodeIndex.Value <= 5)
			{
				return 180;
			}
			else if (episodeIndex.Value <= 10)
			{
				return 240;
			}
			else if (episodeIndex.Value <= 15)
			{
				return 300;
			}

			return 360;

		}



		/// <summary>
		/// Checks run in priority order: SplitCross wins over BananaMode, which wins over
		/// ColorMonochromePair and Triple. Any other combination falls back to Pair.
		/// </summary>
		private static ParamVariant GetSetHogMode(ModeStruct modeStruct)
		{
			if (modeStruct.ExistMode(Mode.SplitCross))
			{
				return ParamVariant.Quad;
			}
			else if (modeStruct.ExistMode(Mode.BananaMode))
			{
				return ParamVariant.Single;
			}
			else if (modeStruct.ExistMode(Mode.ColorMonochromePair))
			{
				return ParamVariant.Pair;
			}
			else if (modeStruct.ExistMode(Mode.Triple))
			{
				return ParamVariant.Triple;
			}
			else return ParamVariant.Pair;
		}

		/// <summary>
		/// BananaMode forces Single before any split mode is considered. If several split modes are
		/// present, Horizontal is checked first.
		/// </summary>
		private static SplitHogMode GetSplitHogMode(ModeStruct modeStruct)
		{
			if (modeStruct.ExistMode(Mode.BananaMode))
			{
				return SplitHogMode.Single;
			}
			else if (modeStruct.ExistMode(Mode.SplitHorizontal))
			{
				return SplitHogMode.SplitHorizontalPickDifferent;
			}
			else if (modeStruct.ExistMode(Mode.SplitVertical))
			{
				return SplitHogMode.SplitVerticalPickDifferent;
			}
			else if (modeStruct.ExistMode(Mode.SplitCross))
			{
				return SplitHogMode.SplitCrossPickDifferent;
			}
			else return SplitHogMode.Single;
		}

		/// <summary>
		/// BananaMode forces Single first. ColorMonochromePair is skipped alongside SplitCross
		/// because that pairing needs the Pair set mode, which SplitCross replaces with Quad.
		/// </summary>
		private static ColorHogMode GetColorHogMode(ModeStruct modeStruct)
		{
			if (modeStruct.ExistMode(Mode.BananaMode))
			{
				return ColorHogMode.Single;
			}
			else if (modeStruct.ExistMode(Mode.ColorPickSame))
			{
				return ColorHogMode.HuePickSame;
			}
			else if (modeStruct.ExistMode(Mode.ColorPickDifferent))
			{
				return ColorHogMode.HuePickDifferent;
			}
			else if (modeStruct.ExistMode(Mode.ColorMonochrome))
			{
				return ColorHogMode.Monochrome;
			}
			else if (modeStruct.ExistMode(Mode.ColorMonochromePair) && !modeStruct.ExistMode(Mode.SplitCross))
			{
				return ColorHogMode.ColorMonochromePair;
			}
			else return ColorHogMode.Single;
		}

		/// <summary>
		/// Only HuePickSame gets a repeat value: Triple on alternative levels, otherwise Pair.
		/// ToLevelTable turns Nothing into Single.
		/// </summary>
		private static Maybe<ParamVariant> GetSameColorRepeat(ColorHogMode colorHogMode, ModeStruct modeStruct)
		{
			if (colorHogMode == ColorHogMode.HuePickSame)
			{
				if (modeStruct.Alternative())
				{
					return ParamVariant.Triple.ToJust();
				}
				else
				{
					return ParamVariant.Pair.ToJust();
				}
			}
			else
			{
				return Maybe<ParamVariant>.Nothing();
			}
		}


		private static DragHogMode GetDragHogMode(ModeStruct modeStruct)
		{
			if (modeStruct.ExistMode(Mode.DragSnake))
			{
				return DragHogMode.Snake;
			}
			else if (modeStruct.ExistMode(Mode.DragUndraggable))
			{
				return DragHogMode.Undraggable;
			}
			else return DragHogMode.Draggable;
		}

		private static MirrorHogMode GetMirrorHogMode(ModeStruct modeStruct)
		{
			if (modeStruct.ExistMode(Mode.MirrorPickSame))
			{
				return MirrorHogMode.PickSame;
			}
			else if (modeStruct.ExistMode(Mode.MirrorPickDifferent))
			{
				return MirrorHogMode.PickDifferent;
			}
			else return MirrorHogMode.Single;
		}

		/// <summary>
		/// Both numbered variants map to the same size mode; GetSizeHogModeVariant keeps them
		/// apart.
		/// </summary>
		private static SizeHogMode GetSizeHogMode(ModeStruct modeStruct)
		{
			if (modeStruct.ExistMode(Mode.BananaMode))
			{
				return SizeHogMode.Single;
			}
			else if (modeStruct.ExistMode(Mode.SizePickSame1) || modeStruct.ExistMode(Mode.SizePickSame2))
			{
				return SizeHogMode.PickSame;
			}
			else if (modeStruct.ExistMode(Mode.SizePickDifferent1) || modeStruct.ExistMode(Mode.SizePickDifferent2))
			{
				return SizeHogMode.PickDifferent;
			}
			else return SizeHogMode.Single;
		}

		/// <summary>
		/// Mirrors GetSameColorRepeat for size: Triple when Alternative, Pair otherwise, Nothing
		/// unless PickSame.
		/// </summary>
		private static Maybe<ParamVariant> GetSameSizeRepeat(SizeHogMode sizeHogMode, ModeStruct modeStruct)
		{
			if (sizeHogMode == SizeHogMode.PickSame)
			{
				if (modeStruct.Alternative())
				{
					return ParamVariant.Triple.ToJust();
				}
				else
				{
					return ParamVariant.Pair.ToJust();
				}
			}
			else
			{
				return Maybe<ParamVariant>.Nothing();
			}
		}

		private static AlphaHogMode GetAlphaHogMode(ModeStruct modeStruct)
		{
			if (modeStruct.ExistMode(Mode.Transparent))
			{
				return AlphaHogMode.Transparent;
			}
			else return AlphaHogMode.Opaque;
		}

		/// <summary>
		/// Alternative levels, where Mode2's enum value is below Mode1's, disable rotation, while
		/// the others rotate.
		/// </summary>
		private static RotationHogMode GetRotationHogMode(ModeStruct modeStruct)
		{
			if (modeStruct.Alternative())
			{
				return RotationHogMode.NoRotation;
			}
			else
			{
				return RotationHogMode.ExistRotation;
			}
		}

		/// <summary>
		/// Shape layouts are checked before BananaMode, so a shape still applies alongside
		/// BananaMode, while OneHeap and SeveralHeap are overridden by it. From GetModeStruct a
		/// shape can only appear as Mode1.
		/// </summary>
		private static PositionHogMode GetPositionHogMode(ModeStruct modeStruct)
		{
			if (modeStruct.ExistMode(Mode.PositionRound))
			{
				return PositionHogMode.FigureRound;
			}
			else if (modeStruct.ExistMode(Mode.PositionSquare))
			{
				return PositionHogMode.FigureSquare;
			}
			else if (modeStruct.ExistMode(Mode.PositionTriangle))
			{
				return PositionHogMode.FigureTriangle;
			}
			else if (modeStruct.ExistMode(Mode.PositionCross))
			{
				return PositionHogMode.FigureCross;
			} 
			else if (modeStruct.ExistMode(Mode.PositionLines))
			{
				return PositionHogMode.FigureLines;
			}
			else if (modeStruct.ExistMode(Mode.PositionSpiral))
			{
				return PositionHogMode.FigureSpiral;
			}
			else if (modeStruct.ExistMode(Mode.PositionH))
			{
				return PositionHogMode.FigureH;
			}
			else if (modeStruct.ExistMode(Mode.PositionGrid))
			{
				return PositionHogMode.Grid;
			}
			else if (modeStruct.ExistMode(Mode.BananaMode))
			{
				return PositionHogMode.Random;
			}
			else if (modeStruct.ExistMode(Mode.PositionOneHeap))
			{
				return PositionHogMode.OneHeap;
			}
			else if (modeStruct.ExistMode(Mode.SeveralHeap))
			{
				return PositionHogMode.SeveralHeap;
			}
			else return PositionHogMode.Random;
		}

		private static RestrictionHogMode GetRestrictionHogMode(ModeStruct modeStruct)
		{
			if (modeStruct.ExistMode(Mode.RestrictionShape))
			{
				return RestrictionHogMode.ShapeRestriction;
			}
			else if (modeStruct.ExistMode(Mode.RestrictionColor))
			{
				return RestrictionHogMode.ColorRestriction;
			}
			else return RestrictionHogMode.No;
		}

		/// <summary>
		/// Remove-waste variants take priority over add-waste, then AddNecessary.
		/// GetActionHogModeWasteCount tells the numbered variants apart.
		/// </summary>
		private static ActionHogMode GetActionHogMode(ModeStruct modeStruct)
		{
			if (modeStruct.ExistMode(Mode.ActionRemoveWaste1) || modeStruct.ExistMode(Mode.ActionRemoveWaste2))
			{
				return ActionHogMode.RemoveWaste;
			}
			else if (modeStruct.ExistMode(Mode.ActionAddWaste1) || modeStruct.ExistMode(Mode.ActionAddWaste2))
			{
				return ActionHogMode.AddWaste;
			}
			else if (modeStruct.ExistMode(Mode.ActionAddNessesary))
			{
				return ActionHogMode.AddNecessary;
			}
			return ActionHogMode.None;
		}

		private static BlockerHogMode GetBlockerHogMode(ModeStruct modeStruct)
		{
			if (modeStruct.ExistMode(Mode.Blocker))
			{
				return BlockerHogMode.Exist;
			}
			else return BlockerHogMode.No;
		}

		private static ShuffleHogMode GetShuffleHogMode(ModeStruct modeStruct)
		{
			if (modeStruct.ExistMode(Mode.Shuffle))
			{
				return ShuffleHogMode.Shuffle;
			}
			else return ShuffleHogMode.No;
		}

		private static BonusHogMode GetBonusHogMode(ModeStruct modeStruct)
		{
			if (modeStruct.ExistMode(Mode.TimeBonus))
			{
				return BonusHogMode.TimeBonus;
			}
			else return BonusHogMode.No;
		}

		private static BubbleHogMode GetBubbleHogMode(ModeStruct modeStruct)
		{
			if (modeStruct.ExistMode(Mode.Bubble1) || modeStruct.ExistMode(Mode.Bubble2))
			{
				return BubbleHogMode.Exist;
			}
			else return BubbleHogMode.No;
		}

		/// <summary>
		/// Alternative levels repeat twice; this goes together with the larger count in
		/// GetTotalObjectCount.
		/// </summary>
		private static int GetTotalRepeat(ModeStruct modeStruct)
		{
			if (modeStruct.Alternative())
			{
				return 2;
			}
			else
			{
				return 1;
			}
		}

		/// <summary>
		/// Uses the same episode thresholds as GetMatchTime but different values.
		/// </summary>
		private static int GetRestrictionTime(Index1<EpisodeSet> episodeIndex)
		{
			if (episodeIndex.Value <= 5)
			{
				return 180;
			}
			else if (episodeIndex.Value <= 10)
			{
				return 20;
			}
			else if (episodeIndex.Value <= 15)
			{
				return 15;
			}

			return 10;
		}

		/// <summary>
		/// A fresh generator seeded with the flat sublevel index, so repeated calls for one level
		/// on the same runtime give the same pick.
		/// </summary>
		private static int GetBananaModeIndex(Index2<LevelSet> levelIndex)
		{
			var totalSublevelIndex = GetTotalHogSublevel(levelIndex);
			var random = new System.Random(totalSublevelIndex);
			return UsedBananaModeIndexList.GetRandom(random);
		}


		/// <summary>
		/// Shuffles the values 0..13 with a generator seeded by the flat sublevel index, giving
		/// each level a repeatable order.
		/// </summary>
		public static List<int> GetUsedAtlasList(Index2<LevelSet> levelIndex)
		{
			var totalSublevelIndex = GetTotalHogSublevel(levelIndex);
			var random = new System.Random(totalSublevelIndex);
			var result = Enumerable.Range(0,14).ToList();//atlas count
			result.Shuffle(random);
			return result;
		}

		/// <summary>
		/// 120 objects on regular levels, 160 on alternative ones.
		/// </summary>
		public static int GetTotalObjectCount(ModeStruct modeStruct)
		{
			return !modeStruct.Alternative() ? 120 : 160;
		}

		/// <summary>
		/// 2 for the SizePick…2 modes, 1 otherwise. This is not gated by BananaMode the way
		/// GetSizeHogMode is.
		/// </summary>
		public static int GetSizeHogModeVariant(ModeStruct modeStruct)
		{
			if (modeStruct.ExistMode(Mode.SizePickDifferent2) || modeStruct.ExistMode(Mode.SizePickSame2))
			{
				return 2;
			}
			else return 1;
		}

		/// <summary>
		/// Bubble2 runs at 0.3 speed. Bubble1, or no bubble at all, reports 1.
		/// </summary>
		public static float GetBubbleHogModeSpeed(ModeStruct modeStruct)
		{
			if (modeStruct.ExistMode(Mode.Bubble2))
			{
				return 0.3f;
			}
			else return 1f;
		}

		/// <summary>
		/// 2 for the …Waste2 modes, 1 otherwise, regardless of whether the action mode is active.
		/// </summary>
		public static int GetActionHogModeWasteCount(ModeStruct modeStruct)
		{
			if (modeStruct.ExistMode(Mode.ActionAddWaste2) || modeStruct.ExistMode(Mode.ActionRemoveWaste2))
			{
				return 2;
			}
			else return 1;
		}



		/// <summary>
		/// Flattens the settings into a LevelTable row. The name uses the episode and sublevel
		/// Index values, e.g. "Level 3.5", rather than the internal indices GetTotalHogSublevel
		/// uses.
		/// </summary>
		public static LevelTable ToLevelTable(this HogStartSettings startSettings, Index2<LevelSet> levelIndex)
		{
			var result = new LevelTable();
			result.Name = $"Level {SetInfoHelper.GetEpisodeIndex(levelIndex).Value}.{SetInfoHelper.GetSublevelIndex(levelIndex).Value}";
			result.EpisodeIndex = SetInfoHelper.GetEpisodeIndex(levelIndex).Value;
			result.SublevelIndex = SetInfoHelper.GetSublevelIndex(levelIndex).Value;
			result.ItemGroupCount = startSettings.ItemGroupCount;
			//Set
			result.SetHogMode = startSettings.SetHogMode;//ParamVariant
			result.AlphaHogMode = startSettings.AlphaHogMode;//AlphaHogMode
			result.RotationHogMode = startSettings.RotationHogMode;//RotationHogMode
			result.PositionHogMode = startSettings.PositionHogMode;//PositionHogMode
			result.RestrictionHogMode = startSettings.RestrictionHogMode;//RestrictionHogMode
			result.ActionHogMode = startSettings.ActionHogMode;//ActionHogMode
			result.BlockerHogMode = startSettings.BlockerHogMode;//BlockerHogMode
			result.ShuffleHogMode = startSettings.ShuffleHogMode;//ShuffleHogMode
			result.BonusHogMode = startSettings.BonusHogMode;//BonusHogMode
			result.BubbleHogMode = startSettings.BubbleHogMode;//BubbleHogMode
			result.BananaModeIndex = startSettings.BananaModeIndex;//BananaModeIndex

			//Pick
			result.SplitHogMode = startSettings.SplitHogMode;//SplitHogMode
			result.SizeHogMode = startSettings.SizeHogMode;//SizeHogMode
			result.ColorHogMode = startSettings.ColorHogMode;//ColorHogMode

			// A missing repeat value is stored as Single, because the row has no empty state for
			// it.
			result.SameSizeRepeat = !startSettings.SameSizeRepeat.IsJust ? 
				ParamVariant.Single : 
				startSettings.SameSizeRepeat.Value;//ParamVariant
			result.SameColorRepeat = !startSettings.SameColorRepeat.IsJust ? 
				ParamVariant.Single : 
				startSettings.SameColorRepeat.Value;//ParamVariant

			result.TotalRepeat = startSettings.TotalRepeat;

			result.MatchTime = startSettings.MatchTimeS;
			result.RestrictionTimer = startSettings.RestrictionTimerS;
			// Joins the atlas indices with commas and no separator before the first, e.g. [4, 0,
			// 9] becomes "4,0,9".
			result.UsedAtlasList = startSettings.UsedAtlasList.TraverseWithIndex().Aggregate(
				string.Empty, (s, pair) => s + (!pair.IsFirst ? "," : string.Empty) + pair.Object);
			result.TotalObjectCount = startSettings.TotalObjectCount;
			result.SizeHogModeVariant = startSettings.SizeHogModeVariant;
			result.BubbleHogModeSpeed = startSettings.BubbleHogModeSpeed;
			result.ActionHogModeWasteCount = startSettings.ActionHogModeWasteCount;
			result.ItemScale = startSettings.ItemScale;
			result.MirrorHogMode = startSettings.MirrorHogMode;
			result.DragHogMode = startSettings.DragHogMode;
			result.SnakeSpeed = startSettings.SnakeSpeed;
			result.SnakeDensity = startSettings.SnakeDensity;
			return result;
		}

	}
}
