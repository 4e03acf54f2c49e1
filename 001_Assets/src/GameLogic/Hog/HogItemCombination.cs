/*
 * Immutable record of one generated item's choices: five parameter variants (set, split, colour,
 * size, mirror) plus the index of its set.
 */
using DataBaseLib;

namespace GameLogic
{
    public class HogItemCombination
    {
        public readonly ParamValueVariant SetParamValueVariant;

        public readonly ParamValueVariant SplitParamValueVariant;

        public readonly ParamValueVariant ColorParamValueVariant;

        public readonly ParamValueVariant SizeParamValueVariant;

        public readonly ParamValueVariant MirrorParamValueVariant;

        public readonly int SetIndex;

        /// <summary>
        /// Copies the arguments as given with no checks; the readonly fields keep a combination
        /// fixed once built.
        /// </summary>
        public HogItemCombination(ParamValueVariant setParamValueVariant, ParamValueVariant splitParamValueVariant, ParamValueVariant colorParamValueVariant, ParamValueVariant sizeParamValueVariant, ParamValueVariant mirrorParamValueVariant, int setIndex)
        {
            SetParamValueVariant = setParamValueVariant;
            SplitParamValueVariant = splitParamValueVariant;
            ColorParamValueVariant = colorParamValueVariant;
            SizeParamValueVariant = sizeParamValueVariant;
            MirrorParamValueVariant = mirrorParamValueVariant;
            SetIndex = setIndex;
        }
    }
}
