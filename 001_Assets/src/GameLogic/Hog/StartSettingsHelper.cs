/*
 * Maps each item mode to an IListOperation that turns a slot position (ParamValue) into
 * ParamValueVariant values. TraverseSplitColorSize then nests these operations to enumerate
 * HogItemCombination entries for a set variant. A Single mode gets a ConstListOperation built from
 * SinglePosition1. A PickSame mode gets a CombinatoricListOperation over every value of a repeat
 * variant. Any other mode zips a position to the set variant's value at that same position.
 * GetParamValueVariant and TraverseParamValue fix which positions each ParamVariant has: one for
 * Single up to four for Quad. Any other case throws ImpossibleCaseException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataBaseLib;
using UnityEngine;
using Utils;

namespace GameLogic
{
    public static class StartSettingsHelper
    {
        /// <summary>
        /// These predicates decide which operation each GetListOperator overload builds. For color,
        /// the PickSame value is HuePickSame.
        /// </summary>
        public static bool IsPickSame(this SizeHogMode sizeHogMode)
        {
            return sizeHogMode == SizeHogMode.PickSame;
        }

        public static bool IsPickSame(this ColorHogMode colorHogMode)
        {
            return colorHogMode == ColorHogMode.HuePickSame;
        }

        public static bool IsPickSame(this MirrorHogMode mirrorHogMode)
        {
            return mirrorHogMode == MirrorHogMode.PickSame;
        }

        public static bool IsSingle(this SplitHogMode splitHogMode)
        {
            return splitHogMode == SplitHogMode.Single;
        }

        public static bool IsSingle(this SizeHogMode sizeHogMode)
        {
            return sizeHogMode == SizeHogMode.Single;
        }

        public static bool IsSingle(this ColorHogMode colorHogMode)
        {
            return colorHogMode == ColorHogMode.Single;
        }

        public static bool IsSingle(this MirrorHogMode mirrorHogMode)
        {
            return mirrorHogMode == MirrorHogMode.Single;
        }

        /// <summary>
        /// Mirror takes no repeat variant: in PickSame it always uses the Pair values,
        /// PairPosition1 and PairPosition2.
        /// </summary>
        public static IListOperation<ParamValue, ParamValueVariant> GetListOperator(this MirrorHogMode mirrorHogMode, ParamVariant setVariant)
        {
            if (mirrorHogMode.IsSingle())
            {
                return new ConstListOperation<ParamValue, ParamValueVariant>(ParamValueVariant.SinglePosition1);
            }

            if (mirrorHogMode.IsPickSame())
            {
                return new CombinatoricListOperation<ParamValue, ParamValueVariant>(ParamVariant.Pair.TraverseValues().ToList());
            }

            // Any other mirror mode zips, so a Triple set with Position2 gives TriplePosition2.
            return new ZipListOperation<ParamValue, ParamValueVariant>(x => GetParamValueVariant(setVariant, x));
        }

        public static IListOperation<ParamValue, ParamValueVariant> GetListOperator(this SizeHogMode sizeHogMode, Maybe<ParamVariant> sameRepeatVariant, ParamVariant setVariant)
        {
            if (sizeHogMode.IsSingle())
            {
                return new ConstListOperation<ParamValue, ParamValueVariant>(ParamValueVariant.SinglePosition1);
            }

            if (sizeHogMode.IsPickSame())
            {
                // sameRepeatVariant.Value is read only in PickSame mode, so callers must supply a
                // variant for that mode. Other modes ignore it.
                return new CombinatoricListOperation<ParamValue, ParamValueVariant>(sameRepeatVariant.Value.TraverseValues().ToList());
            }

            return new ZipListOperation<ParamValue, ParamValueVariant>(x => GetParamValueVariant(setVariant, x));
        }

        public static IListOperation<ParamValue, ParamValueVariant> GetListOperator(this ColorHogMode colorHogMode, Maybe<ParamVariant> sameRepeatVariant, ParamVariant setVariant)
        {
            if (colorHogMode.IsSingle())
            {
                return new ConstListOperation<ParamValue, ParamValueVariant>(ParamValueVariant.SinglePosition1);
            }

            if (colorHogMode.IsPickSame())
            {
                // Same rule as for size: the repeat variant is read only for HuePickSame.
                return new CombinatoricListOperation<ParamValue, ParamValueVariant>(sameRepeatVariant.Value.TraverseValues().ToList());
            }

            return new ZipListOperation<ParamValue, ParamValueVariant>(x => GetParamValueVariant(setVariant, x));
        }

        /// <summary>
        /// Split has no PickSame branch; any mode other than Single zips to the set variant.
        /// </summary>
        public static IListOperation<ParamValue, ParamValueVariant> GetListOperator(this SplitHogMode splitHogMode, ParamVariant setVariant)
        {
            if (splitHogMode.IsSingle())
            {
                return new ConstListOperation<ParamValue, ParamValueVariant>(ParamValueVariant.SinglePosition1);
            }

            return new ZipListOperation<ParamValue, ParamValueVariant>(x => GetParamValueVariant(setVariant, x));
        }

        /// <summary>
        /// The set dimension always zips, so it yields one variant per position.
        /// </summary>
        public static IListOperation<ParamValue, ParamValueVariant> GetSetListOperator(ParamVariant setVariant)
        {
            return new ZipListOperation<ParamValue, ParamValueVariant>(x => GetParamValueVariant(setVariant, x));
        }

        /// <summary>
        /// Each position of the set variant traverses set, split, color, size and mirror in that
        /// order, and the method yields their cross product. The mirror value therefore changes
        /// fastest. When every operation yields one value per position, a Pair set gives two
        /// combinations, both with setIndex 0.
        /// </summary>
        public static IEnumerable<HogItemCombination> TraverseSplitColorSize(ParamVariant setVariant, SplitHogMode splitHogMode, ColorHogMode colorHogMode, Maybe<ParamVariant> sameColorRepeatVariant, SizeHogMode sizeHogMode, Maybe<ParamVariant> sameSizeRepeatVariant, MirrorHogMode mirrorHogMode)
        {
            // Each operator is built once here and then traversed again for every position.
            var splitListOperator = splitHogMode.GetListOperator(setVariant);
            var setListOperator = GetSetListOperator(setVariant);
            var colorListOperator = colorHogMode.GetListOperator(sameColorRepeatVariant, setVariant);
            var sizeListOperator = sizeHogMode.GetListOperator(sameSizeRepeatVariant, setVariant);
            var mirrorListOperator = mirrorHogMode.GetListOperator(setVariant);

            foreach (var setParamValue in setVariant.TraverseParamValue())
            {
                // setIndex restarts at 0 for each position and counts only the combinations
                // yielded for that position.
                var setIndex = 0;
                foreach (var setParam in setListOperator.Traverse(setParamValue))
                {
                    foreach (var split in splitListOperator.Traverse(setParamValue))
                    {
                        foreach (var color in colorListOperator.Traverse(setParamValue))
                        {
                            foreach (var size in sizeListOperator.Traverse(setParamValue))
                            {
                                foreach (var mirror in mirrorListOperator.Traverse(setParamValue))
                                {
                                    yield return new HogItemCombination(setParam, split, color, size, mirror, setIndex);
                                    ++setIndex;
                                }
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Joins a variant and a position into one ParamValueVariant. A position beyond the
        /// variant's size, such as Position3 for Pair, throws ImpossibleCaseException, and so does
        /// an unknown variant.
        /// </summary>
        public static ParamValueVariant GetParamValueVariant(this ParamVariant paramVariant, ParamValue paramValue)
        {
            switch (paramVariant)
            {
                case ParamVariant.Single:
                    switch (paramValue)
                    {
                        case ParamValue.Position1:
                            return ParamValueVariant.SinglePosition1;
                        default:
                            throw new ImpossibleCaseException();
                    }
                case ParamVariant.Pair:
                    switch (paramValue)
                    {
                        case ParamValue.Position1:
                            return ParamValueVariant.PairPosition1;
                        case ParamValue.Position2:
                            return ParamValueVariant.PairPosition2;
                        default:
                            throw new ImpossibleCaseException();
                    }
                case ParamVariant.Triple:
                    switch (paramValue)
                    {
                        case ParamValue.Position1:
                            return ParamValueVariant.TriplePosition1;
                        case ParamValue.Position2:
                            return ParamValueVariant.TriplePosition2;
                        case ParamValue.Position3:
                            return ParamValueVariant.TriplePosition3;
                        default:
                            throw new ImpossibleCaseException();
                    }
                case ParamVariant.Quad:
                    switch (paramValue)
                    {
                        case ParamValue.Position1:
                            return ParamValueVariant.QuadPosition1;
                        case ParamValue.Position2:
                            return ParamValueVariant.QuadPosition2;
                        case ParamValue.Position3:
                            return ParamValueVariant.QuadPosition3;
                        case ParamValue.Position4:
                            return ParamValueVariant.QuadPosition4;
                        default:
                            throw new ImpossibleCaseException();
                    }
                default:
                    throw new ImpossibleCaseException();
            }
        }


        /// <summary>
        /// Lists a variant's values in position order; for example, Pair gives PairPosition1 then
        /// PairPosition2. The PickSame operators are built from this list.
        /// </summary>
        public static IEnumerable<ParamValueVariant> TraverseValues(this ParamVariant paramVariant)
        {
            return TraverseParamValue(paramVariant).Select(paramValue => GetParamValueVariant(paramVariant, paramValue));
        }


        /// <summary>
        /// Positions run from Position1 up to the variant's size, and every call returns a new
        /// array.
        /// </summary>
        public static IEnumerable<ParamValue> TraverseParamValue(this ParamVariant paramVariant)
        {
            switch (paramVariant)
            {
                case ParamVariant.Single:
                    return new[] { ParamValue.Position1 };
                case ParamVariant.Pair:
                    return new[] { ParamValue.Position1, ParamValue.Position2 };
                case ParamVariant.Triple:
                    return new[] { ParamValue.Position1, ParamValue.Position2, ParamValue.Position3 };
                case ParamVariant.Quad:
                    return new[] { ParamValue.Position1, ParamValue.Position2, ParamValue.Position3, ParamValue.Position4 };
                default:
                    throw new ImpossibleCaseException();
            }
        }
    }
}
