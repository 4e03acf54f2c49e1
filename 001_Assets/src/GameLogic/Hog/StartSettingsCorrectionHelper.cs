/*
 * Rates how hard a level's start settings are and returns them with that complexity, a group count
 * raised by 5 and a longer match time. Complexity is the product of an item-count rate, a
 * time-per-group rate and one factor for each active mode, looked up in ComplexityTable. The modes
 * array and ComplexityTable are matched by position, so a new setting must take the same slot in
 * both.
 */
using System;
using DataBaseLib;
using Utils;

namespace GameLogic
{
    public static class StartSettingsCorrectionHelper
    {
        /// <summary>
        /// Baselines are 9 groups and 18 s per group. Each 10 groups beyond 9 add 1.0 to the item
        /// rate, and each 6 s below 18 adds 0.5 to the time rate.
        /// </summary>
        const float DefaultGroupCount = 9;
        const float DefaultItemCountDeltaStep = 10;
        const float DefaultGroupCountDuringTime = 18;
        const float DeltaTimeSec = 6;
        const float ComplexityPerTimeSec = 0.5f;

        public static LevelStartSettingsCorrection GetCorrection(HogStartSettings hogStartSettings)
        {
            // Начальные настройки
            var itemGroupCount = (float)hogStartSettings.ItemGroupCount;
            // Example: 19 groups gives an item rate of 1 + (19-9)/10 = 2, while fewer than 9
            // groups drops the rate below 1.
            var matchTime = (float)hogStartSettings.MatchTimeS;

            // Анализ количества предметов
            var complexityItemCountRate = 1 + ((itemGroupCount - DefaultGroupCount)/DefaultItemCountDeltaStep);

            // Анализ доступного времени
            var timeCountPerItemGroup = (matchTime / itemGroupCount);
            // Example: 180 s over 9 groups is 20 s each, giving 1 + ((18-20)/6)*0.5 ≈ 0.833; 90 s
            // gives 10 s each and ≈ 1.667.
            var complexityTimeCountRate = 1 + ((DefaultGroupCountDuringTime - timeCountPerItemGroup)/DeltaTimeSec)*ComplexityPerTimeSec;
            
            var complexityPuzzeRate = 1f;
            complexityPuzzeRate *= complexityItemCountRate;
            complexityPuzzeRate *= complexityTimeCountRate;

            // Анализ модификаторов
            int[] modes = {
                0,
                0,
                0,
                0,
                0,
                (int) hogStartSettings.SetHogMode,
                (int) hogStartSettings.AlphaHogMode,
                (int) hogStartSettings.RotationHogMode,
                (int) hogStartSettings.PositionHogMode,
                (int) hogStartSettings.RestrictionHogMode,
                (int) hogStartSettings.ActionHogMode,
                (int) hogStartSettings.BlockerHogMode,
                (int) hogStartSettings.ShuffleHogMode,
                (int) hogStartSettings.BonusHogMode,
                (int) hogStartSettings.BubbleHogMode,
                (int) hogStartSettings.SplitHogMode,
                (int) hogStartSettings.SizeHogMode,
                (int) hogStartSettings.ColorHogMode,
                (int) (hogStartSettings.SameSizeRepeat.IsJust ? hogStartSettings.SameSizeRepeat.Value : 0),
                (int) (hogStartSettings.SameColorRepeat.IsJust ? hogStartSettings.SameColorRepeat.Value : 0),
                0,
                0,
                0,
                0,
                0,
                0,
                hogStartSettings.SizeHogModeVariant,
                0,
                hogStartSettings.ActionHogModeWasteCount
            };

            // Each mode value picks an entry in the table row at the same position. Rows of length
            // 1, which are placeholders and reserved slots, are skipped, so whatever sits at those
            // positions has no effect.
            foreach(var modeIndex in modes.TraverseWithIndex())
            {
                int index = modeIndex.Index;
                var mode = modes[index];
                if(ComplexityTable[index].Length > 1)
                {
                    // A value past the end of its row throws, naming the index and the value.
                    if(mode >= ComplexityTable[index].Length)
                        throw new Exception($"Try to get complexity for param {index}. Value = {mode}");

                    var modifierRate = ComplexityTable[index][mode];
                    // Every longer row starts with 0, 0, so values 0 and 1 leave the rate
                    // unchanged instead of zeroing it. Example: SetHogMode 3 multiplies by 4, and
                    // RestrictionHogMode 2 multiplies by 10.
                    if(modifierRate > 0)
                    {
                        complexityPuzzeRate *= modifierRate;
                    }
                }
            }

            // Extra match time is ten times the truncated half of seconds per group: 20 s per
            // group gives (int)10 * 10 = 100 s, and 13 s per group gives 60 s.
            return new LevelStartSettingsCorrection()
            {
                HogStartSettings = hogStartSettings,
                ItemGroupCount = hogStartSettings.ItemGroupCount + 5,
                MatchTime = hogStartSettings.MatchTimeS + ((int)(timeCountPerItemGroup * 0.5f))*10,
                Complexity = complexityPuzzeRate
            };
        }

        /// <summary>
        /// Row k applies to modes[k], and both have 29 entries. Row 26 serves SizeHogModeVariant,
        /// where value 2 halves the complexity, and row 28 serves ActionHogModeWasteCount.
        /// </summary>
        static readonly float[][] ComplexityTable = new float[][]
        {
            new float[] { 0 }, // Redundant
            new float[] { 0 }, // Redundant
            new float[] { 0 }, // Redundant
            new float[] { 0 }, // Redundant
            new float[] { 0 },
            new float[] { 0, 0, 2, 4, 8 },
            new float[] { 0, 0, 4 },
            new float[] { 0, 0, 2.1f },
            new float[] { 0, 0, 2f, 2.1f, 2.1f, 2.1f, 2.1f, 2.1f, 2.1f, 2.1f, 2.1f, 2.1f },
            new float[] { 0, 0, 10f, 16f },
            new float[] { 0, 0, 2f, 6f, 4f },
            new float[] { 0, 0, 6 },
            new float[] { 0, 0, 1.5f },
            new float[] { 0, 0, 2.5f },
            new float[] { 0, 0, 2f },
            new float[] { 0, 0, 5, 5f, 10f },
            new float[] { 0, 0, 2, 2 },
            new float[] { 0, 0, 2.2f, 2.5f, 3f, 3.1f },
            new float[] { 0, 0, 1f, 1.2f, 1.7f },
            new float[] { 0, 0, 1f, 1.3f, 1.8f },
            new float[] { 0 }, // Reserved
            new float[] { 0 }, // Reserved
            new float[] { 0 }, // Reserved
            new float[] { 0 }, // Reserved
            new float[] { 0 }, // Reserved
            new float[] { 0 }, //Reserved
            new float[]{ 0,0, 0.5f},
            new float[]{ 0}, //Reserved
            new float[]{ 0,0, 1.5f},
        };
    }
}
