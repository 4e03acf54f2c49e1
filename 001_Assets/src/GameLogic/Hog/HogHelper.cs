/*
 * Static geometry, randomness and sequence helpers for the hidden-object board. Item placement
 * works in a normalized 0-to-1 space that TransformPosition maps onto a board whose right edge
 * moves in when restrictions are on. GetRandomPosition chooses among random, heap, grid and figure
 * layouts, and GetItemPosition adds a depth taken from the item's layer. Per-variant tables give
 * scale factors, heap centres and tint colours. A few LINQ-style extensions return Maybe values,
 * reversed lists, prefixes and first-occurrence filtering.
 */
using System.Collections.Generic;
using System.Linq;
using DataBaseLib;
using UnityEngine;
using Utils;

namespace GameLogic
{
    public static partial class HogHelper
    {
        /// <summary>
        /// Board bounds in hog-centre units; the right edge is chosen by GetHogRight.
        /// </summary>
        public const float HogTop = 550f;

        public const float HogBottom = -500f;

        public const float HogLeft = -1150f;

        /// <summary>
        /// Right edge used whenever restrictions are on; with no restriction it is 1150, which
        /// makes the board symmetric around x = 0.
        /// </summary>
        public const float HogRightRestriction = 800f;

        public const float HogRightNoRestriction = 1150f;

        /// <summary>
        /// Fixed depth used by GetItemPositionMatch in place of the layer-based depth.
        /// </summary>
        public const float HogMatchZ = -17f;

        public const int HogItemLayer = 9;

        /// <summary>
        /// Unity layer mask with only bit 9 set, value 512.
        /// </summary>
        public const int HogItemMask = 1 << HogItemLayer;

        /// <summary>
        /// Keeps x and y and sets z = (layer + 1) × -0.1. Layer 0 gives -0.1 and layer 4 gives
        /// -0.5, so each layer gets its own depth.
        /// </summary>
        public static XVector3<HogCenterLinearSpace3> GetItemPosition(Vector3 position, int layer)
        {
            return new XVector3<HogCenterLinearSpace3>(position.x, position.y, (layer + 1) * -0.1f);
        }

        public static XVector3<HogCenterLinearSpace3> GetItemPositionMatch(Vector3 position)
        {
            return new XVector3<HogCenterLinearSpace3>(position.x, position.y, HogMatchZ);
        }

        /// <summary>
        /// Wraps any value, null included, with no check; ToMaybe below is the null-aware variant
        /// for references.
        /// </summary>
        public static Maybe<T> ToJust<T>(this T value)
        {
            return new Maybe<T>(value);
        }

        public static Maybe<T> ToMaybe<T>(this T obj) where T : class
        {
            if (obj == null)
            {
                return Maybe<T>.Nothing();
            }

            return new Maybe<T>(obj);
        }

        /// <summary>
        /// Picks the texture corners by split mode. Single reads the mirror variant, the two
        /// single-axis splits share one helper that receives the mode, and the cross split has its
        /// own helper. Any other mode throws.
        /// </summary>
        public static void GetMaterialTextureCoord(ParamValueVariant paramValueVariant, SplitHogMode splitHogMode, ParamValueVariant mirrorValue, out Vector2 corner1, out Vector2 corner2)
        {
            switch (splitHogMode)
            {
                case SplitHogMode.Single:
                    GetMaterialTextureCoordSingle(mirrorValue, out corner1, out corner2);
                    break;
                case SplitHogMode.SplitHorizontalPickDifferent:
                    GetMaterialTextureCoordSplit(paramValueVariant, splitHogMode, out corner1, out corner2);
                    break;
                case SplitHogMode.SplitVerticalPickDifferent:
                    GetMaterialTextureCoordSplit(paramValueVariant, splitHogMode, out corner1, out corner2);
                    break;
                case SplitHogMode.SplitCrossPickDifferent:
                    GetMaterialTextureCoordSplitCross(paramValueVariant, out corner1, out corner2);
                    break;
                default:
                    throw new ImpossibleCaseException();
            }
        }

        /// <summary>
        /// Scale is 1 plus or minus a step set by the position in the group. The step is doubled
        /// unless sizeHogModeVariant is 1, and the result is multiplied by 1.5 for pickable items
        /// in cross-split mode. Example: QuadPosition1 with variant 2 gives 1 - 0.4 × 2 = 0.2, or
        /// 0.3 when pickable in cross split; PairPosition2 with variant 1 gives 1.25.
        /// </summary>
        public static float GetScaleFactor(ParamValueVariant paramValueVariant, int sizeHogModeVariant, SplitHogMode splitHogMode, bool pickable)
        {
            var sizeMultiplier = sizeHogModeVariant == 1 ? 1 : 2;
            var pickableMultiplier = pickable && splitHogMode == SplitHogMode.SplitCrossPickDifferent ? 1.5f : 1f;

            switch (paramValueVariant)
            {
                case ParamValueVariant.SinglePosition1:
                    return 1f * pickableMultiplier;

                case ParamValueVariant.PairPosition1:
                    return (1f - 0.25f * sizeMultiplier) * pickableMultiplier;
                case ParamValueVariant.PairPosition2:
                    return (1f + 0.25f * sizeMultiplier) * pickableMultiplier;

                case ParamValueVariant.TriplePosition1:
                    return (1f - 0.25f * sizeMultiplier) * pickableMultiplier;
                case ParamValueVariant.TriplePosition2:
                    return 1f * pickableMultiplier;
                case ParamValueVariant.TriplePosition3:
                    return (1f + 0.25f * sizeMultiplier) * pickableMultiplier;

                case ParamValueVariant.QuadPosition1:
                    return (1f - 0.4f * sizeMultiplier) * pickableMultiplier;
                case ParamValueVariant.QuadPosition2:
                    return (1f - 0.1f * sizeMultiplier) * pickableMultiplier;
                case ParamValueVariant.QuadPosition3:
                    return (1f + 0.1f * sizeMultiplier) * pickableMultiplier;
                case ParamValueVariant.QuadPosition4:
                    return (1f + 0.4f * sizeMultiplier) * pickableMultiplier;

                default:
                    throw new ImpossibleCaseException();
            }
        }

        /// <summary>
        /// Opaque items get full alpha; every other mode gives 0.7.
        /// </summary>
        public static float GetAlpha(AlphaHogMode alphaHogMode)
        {
            return alphaHogMode == AlphaHogMode.Opaque ? 1f : 0.7f;
        }

        /// <summary>
        /// Interpolates normalized x between HogLeft and the mode's right edge and y between
        /// HogBottom and HogTop; z is 0.
        /// </summary>
        public static Vector3 TransformPosition(Vector2 pos, RestrictionHogMode restrictionHogMode)
        {
            return new Vector3(
                pos.x.Interpolate(HogLeft, GetHogRight(restrictionHogMode)),
                pos.y.Interpolate(HogBottom, HogTop));
        }

        /// <summary>
        /// Only OneHeap skips TransformPosition, returning board coordinates within ±200 of the
        /// centre directly; the other layouts produce normalized points first.
        /// </summary>
        public static Vector3 GetRandomPosition(System.Random random, PositionHogMode positionHogMode, RestrictionHogMode restrictionHogMode, ParamValueVariant setParam, int itemIndex, Figure figure)
        {
            switch (positionHogMode)
            {
                case PositionHogMode.Random:
                    return TransformPosition(new Vector2((float)random.NextDouble(), (float)random.NextDouble()), restrictionHogMode);
                case PositionHogMode.OneHeap:
                    return new Vector3(
                        ((float)random.NextDouble()).Interpolate(-200f, 200f),
                        ((float)random.NextDouble()).Interpolate(-200f, 200f),
                        0f);
                // Items wrap every 36 in rows of 9. Example: itemIndex 40 gives 40 % 36 = 4, so
                // row 0, col 4; itemIndex 30 gives row 3, col 3. Col (0 to 8) and row (0 to 3) go
                // to Interpolate with counts 9 and 4 and ranges 0 to 1 and 0.05 to 0.9.
                case PositionHogMode.Grid:
                    var row = itemIndex % 36 / 9;
                    var col = itemIndex % 36 % 9;
                    return TransformPosition(new Vector2(
                                 col.Interpolate(9, 0f, 1f),
                                 row.Interpolate(4, 0.05f, 0.9f)),
                        restrictionHogMode);
                case PositionHogMode.SeveralHeap:
                    return TransformPosition(GetHeapPosition(random, setParam), restrictionHogMode);
                // All figure modes delegate to the given figure, so figure must be non-null for
                // them; the other modes do not read it.
                case PositionHogMode.FigureRound:
                case PositionHogMode.FigureSquare:
                case PositionHogMode.FigureTriangle:
                case PositionHogMode.FigureCross:
                case PositionHogMode.FigureLines:
                case PositionHogMode.FigureSpiral:
                case PositionHogMode.FigureH:
                case PositionHogMode.FigureHeart:
                    return TransformPosition(figure.GetRandomPosition(random), restrictionHogMode);

                default:
                    throw new ImpossibleCaseException();
            }
        }

        /// <summary>
        /// Heap centres in normalized space for each set position, with half-widths of 0.15 in x
        /// (0.125 for four heaps) and 0.3 in y. Pair heaps span x 0.1–0.4 and 0.6–0.9, triples
        /// 0–0.3, 0.35–0.65 and 0.7–1, and quads tile 0–1 in quarters. For three or four heaps the
        /// y centres alternate between 0.3 and 0.7.
        /// </summary>
        private static Vector2 GetHeapPosition(System.Random random, ParamValueVariant setParam)
        {
            switch (setParam)
            {
                case ParamValueVariant.SinglePosition1:
                    return GetRandomHeapPosition(random, new Vector3(0.5f, 0.5f), 0.15f, 0.3f);

                case ParamValueVariant.PairPosition1:
                    return GetRandomHeapPosition(random, new Vector3(0.25f, 0.5f), 0.15f, 0.3f);
                case ParamValueVariant.PairPosition2:
                    return GetRandomHeapPosition(random, new Vector3(0.75f, 0.5f), 0.15f, 0.3f);

                case ParamValueVariant.TriplePosition1:
                    return GetRandomHeapPosition(random, new Vector3(0.15f, 0.3f), 0.15f, 0.3f);
                case ParamValueVariant.TriplePosition2:
                    return GetRandomHeapPosition(random, new Vector3(0.5f, 0.7f), 0.15f, 0.3f);
                case ParamValueVariant.TriplePosition3:
                    return GetRandomHeapPosition(random, new Vector3(0.85f, 0.3f), 0.15f, 0.3f);

                case ParamValueVariant.QuadPosition1:
                    return GetRandomHeapPosition(random, new Vector3(0.125f, 0.3f), 0.125f, 0.3f);
                case ParamValueVariant.QuadPosition2:
                    return GetRandomHeapPosition(random, new Vector3(0.375f, 0.7f), 0.125f, 0.3f);
                case ParamValueVariant.QuadPosition3:
                    return GetRandomHeapPosition(random, new Vector3(0.625f, 0.3f), 0.125f, 0.3f);
                case ParamValueVariant.QuadPosition4:
                    return GetRandomHeapPosition(random, new Vector3(0.875f, 0.7f), 0.125f, 0.3f);

                default:
                    throw new ImpossibleCaseException();
            }
        }

        /// <summary>
        /// Draws x and y independently, each between the centre minus and plus its half-size; the
        /// centre's z is ignored.
        /// </summary>
        private static Vector2 GetRandomHeapPosition(System.Random random, Vector3 center, float sizeX, float sizeY)
        {
            var x = ((float)random.NextDouble()).Interpolate(center.x - sizeX, center.x + sizeX);
            var y = ((float)random.NextDouble()).Interpolate(center.y - sizeY, center.y + sizeY);
            return new Vector2(x, y);
        }

        /// <summary>
        /// Tint per set position as 0–255 channel values. The single position is white; in every
        /// group of two or more the first position is (0, 255, 255) and the last is (255, 255, 0).
        /// </summary>
        public static Color GetHueColor(ParamValueVariant paramValueVariant)
        {
            switch (paramValueVariant)
            {
                case ParamValueVariant.SinglePosition1:
                    return RenderHelper.Color(255, 255, 255);

                case ParamValueVariant.PairPosition1:
                    return RenderHelper.Color(0, 255, 255);
                case ParamValueVariant.PairPosition2:
                    return RenderHelper.Color(255, 255, 0);

                case ParamValueVariant.TriplePosition1:
                    return RenderHelper.Color(0, 255, 255);
                case ParamValueVariant.TriplePosition2:
                    return RenderHelper.Color(255, 0, 255);
                case ParamValueVariant.TriplePosition3:
                    return RenderHelper.Color(255, 255, 0);

                case ParamValueVariant.QuadPosition1:
                    return RenderHelper.Color(0, 255, 255);
                case ParamValueVariant.QuadPosition2:
                    return RenderHelper.Color(255, 0, 0);
                case ParamValueVariant.QuadPosition3:
                    return RenderHelper.Color(0, 0, 255);
                case ParamValueVariant.QuadPosition4:
                    return RenderHelper.Color(255, 255, 0);

                default:
                    throw new ImpossibleCaseException();
            }
        }

        /// <summary>
        /// Places the split value on y for horizontal splits and on x for vertical splits, with the
        /// other argument on the remaining axis; other modes throw.
        /// </summary>
        private static Vector2 GetCoord(SplitHogMode splitHogMode, float ortogonalDirection, float splitDirection)
        {
            switch (splitHogMode)
            {
                case SplitHogMode.SplitHorizontalPickDifferent:
                    return new Vector2(ortogonalDirection, splitDirection);
                case SplitHogMode.SplitVerticalPickDifferent:
                    return new Vector2(splitDirection, ortogonalDirection);
                default:
                    throw new ImpossibleCaseException();
            }
        }

        /// <summary>
        /// Red, green and blue are each drawn independently between 0.5 and 1, with alpha 1.
        /// </summary>
        public static Color GetRandomMonochromeColor(this System.Random random)
        {
            return new Color(
                ((float)random.NextDouble()).Interpolate(0.5f, 1f),
                ((float)random.NextDouble()).Interpolate(0.5f, 1f),
                ((float)random.NextDouble()).Interpolate(0.5f, 1f),
                1f);
        }

        /// <summary>
        /// Yields lazily from last to first, reading list[list.Count - 1 - i] with Count taken
        /// again at each step.
        /// </summary>
        public static IEnumerable<T> TraverseBack<T>(this List<T> list)
        {
            foreach (var i in list.Count.Traverse())
            {
                yield return list[list.Count - 1 - i];
            }
        }

        /// <summary>
        /// Pairs each element with a counter from TraverseInteger(0) and stops at the first pair
        /// whose counter is at least n, yielding the elements before it lazily.
        /// </summary>
        public static IEnumerable<T> GetFirst<T>(this IEnumerable<T> list, int n)
        {
            foreach (var pair in Helper.Zip(list, Helper.TraverseInteger(0)))
            {
                if (pair.Second >= n)
                {
                    break;
                }

                yield return pair.First;
            }
        }

        /// <summary>
        /// Lazily yields each element the first time it is seen and skips later duplicates, keeping
        /// the original order; equality is the HashSet default for T.
        /// </summary>
        public static IEnumerable<T> GetUnique<T>(this IEnumerable<T> list)
        {
            var set = new HashSet<T>();
            foreach (var element in list)
            {
                if (set.Contains(element))
                {
                    continue;
                }

                yield return element;
                set.Add(element);
            }
        }

        /// <summary>
        /// Same, but duplicates are judged by the key that func returns, so the first element with
        /// each key is kept.
        /// </summary>
        public static IEnumerable<T1> GetUnique<T1, T2>(this IEnumerable<T1> list, System.Func<T1, T2> func)
        {
            var set = new HashSet<T2>();
            foreach (var element in list)
            {
                var value = func(element);
                if (set.Contains(value))
                {
                    continue;
                }

                yield return element;
                set.Add(value);
            }
        }

        public static float GetHogRight(RestrictionHogMode restrictionHogMode)
        {
            return restrictionHogMode == RestrictionHogMode.No ? HogRightNoRestriction : HogRightRestriction;
        }

        /// <summary>
        /// Each axis gets speed 100 pointing back across zero: a negative coordinate gets +100, and
        /// zero or positive gets -100. Example: (-300, 200) gives (100, -100).
        /// </summary>
        public static Vector3 GetBubbleSpeed(Vector3 position)
        {
            var xDirection = position.x < 0f ? 100 : -100;
            var yDirection = position.y < 0f ? 100 : -100;
            return new Vector3(xDirection, yDirection);
        }
    }
}
