/*
 * Decides how each item is tinted, based on the ColorHogMode fixed at construction. Monochrome
 * mode gives each set index its own random monochrome color, cached until Clear so every item of a
 * set matches; index -1 draws a fresh color on each call. Pair mode keeps position-1 variants
 * white and non-monochrome and makes the rest monochrome. Any other mode takes a hue from the
 * value variant. All random draws use the injected Random, so the order of calls decides which
 * colors come out.
 */
namespace GameLogic
{
    using System;
    using System.Collections.Generic;
    using DataBaseLib;
    using UnityEngine;
    using Random = System.Random;

    public struct ItemColorInfo
    {
        public readonly bool IsMonochrome;
        public readonly Color HueColor;
        public readonly int MonochromeColorIndex;

        public ItemColorInfo(bool isMonochrome, Color hueColor, int monochromeColorIndex)
        {
            this.IsMonochrome = isMonochrome;
            this.HueColor = hueColor;
            this.MonochromeColorIndex = monochromeColorIndex;
        }
    }

    public class ItemColorInfoGenerator
    {
        /// <summary>
        /// Monochrome colors keyed by set index; entries persist across Get calls until Clear is
        /// called.
        /// </summary>
        private readonly Dictionary<int, Color> ColorDictionary = new Dictionary<int, Color>();
        private readonly ColorHogMode ColorHogMode;
        private readonly Random Random;

        public ItemColorInfoGenerator(ColorHogMode colorHogMode, Random random)
        {
            this.ColorHogMode = colorHogMode;
            this.Random = random;
        }

        public void Clear()
        {
            this.ColorDictionary.Clear();
        }

        public ItemColorInfo Get(ParamValueVariant color)
        {
            // Index -1 means no set: in Monochrome mode it skips the cache and returns a new
            // random color.
            return this.Get(-1, color);
        }

        public ItemColorInfo Get(int setIndex, ParamValueVariant colorValueVariant)
        {
            bool isMonochrome = this.ColorHogMode == ColorHogMode.Monochrome;

            Color hueColor = new Color();

            switch (this.ColorHogMode)
            {
                case ColorHogMode.Monochrome:
                    isMonochrome = true;
                    hueColor = this.GetColor(setIndex);
                    break;

                // PairPosition1 and SinglePosition1 get a white hue and are not monochrome. Every
                // other variant becomes monochrome with an uncached random color, and setIndex is
                // ignored.
                case ColorHogMode.ColorMonochromePair:
                    if (colorValueVariant == ParamValueVariant.PairPosition1
                        || colorValueVariant == ParamValueVariant.SinglePosition1)
                    {
                        isMonochrome = false;
                        hueColor = new Color(1, 1, 1);
                    }
                    else
                    {
                        isMonochrome = true;
                        hueColor = this.GetColor(-1);
                    }

                    break;

                default:
                    isMonochrome = false;
                    hueColor = HogHelper.GetHueColor(colorValueVariant);
                    break;
            }

            // setIndex is stored as MonochromeColorIndex in every mode, including -1 and
            // non-monochrome items.
            return new ItemColorInfo(isMonochrome, hueColor, setIndex);
        }

        private Color GetColor(int setIndex)
        {
            if (setIndex == -1)
            {
                return HogHelper.GetRandomMonochromeColor(this.Random);
            }

            if (this.ColorDictionary.ContainsKey(setIndex))
            {
                return this.ColorDictionary[setIndex];
            }

            Color monochromeColor = HogHelper.GetRandomMonochromeColor(this.Random);
            this.ColorDictionary[setIndex] = monochromeColor;
            return monochromeColor;
        }
    }
}
