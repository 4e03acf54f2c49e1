/*
 * Reads a comma-separated table with one line per level, in level order. Each line names the level
 * whose database settings that level should use, and overrides its item group count and match
 * time. The constructor parses every line, then checks that every non-puzzle level received an
 * entry, throwing otherwise. GetLevelStartSettings loads settings for the mapped level and
 * rebuilds them with the requested index and the two overridden values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DataBaseLib;
using Utils;

namespace GameLogic
{
    public class LevelCorrectionFile
    {
        /// <summary>
        /// Keyed by the level given by the line position; the value is the level given by column 1,
        /// whose table settings are used.
        /// </summary>
        readonly Dictionary<Index2<LevelSet>, Index2<LevelSet>> Map = new Dictionary<Index2<LevelSet>, Index2<LevelSet>>();
        readonly Dictionary<Index2<LevelSet>, int> MatchTime = new Dictionary<Index2<LevelSet>, int>();
        readonly Dictionary<Index2<LevelSet>, int> ItemGroupCount = new Dictionary<Index2<LevelSet>, int>();

        public LevelCorrectionFile(TextReader textReader)
        {
            // Line numbers are 1-based and only advance on a parsed line. A line that fails to
            // parse is logged and the exception rethrown, so blank or header lines stop the
            // constructor.
            var i = 1;
            while (textReader.Peek() != -1)
            {
                var line = textReader.ReadLine();
                try
                {
                    // Column 1 is the source level number, column 3 the item group count and
                    // column 4 the match time. Columns 0 and 2, and any further columns, are
                    // ignored.
                    var data = line.Split(',');
                    var wasIndex = int.Parse(data[1]);
                    var levelIndex = GetIndex(i);
                    var correctedIndex = GetIndex(wasIndex);
                    // Several lines may name the same source number, so several levels can share
                    // one row's settings. A later line with the same position cannot occur because
                    // i only increases.
                    Map[levelIndex] = correctedIndex;
                    ItemGroupCount[levelIndex] = int.Parse(data[3]);
                    MatchTime[levelIndex] = int.Parse(data[4]);
                    i++;
                }
                catch (Exception)
                {
                    UnityEngine.Debug.Log(line);
                    throw;
                }
            }

            // Puzzle sublevels are exempt. Every other level in LevelSet must have been listed, so
            // a file with too few lines fails here.
            foreach (var levelIndex in SetInfoHelper.LevelSet)
            {
                if (SetInfoHelper.GetSublevelIndex(levelIndex) == GameplayHelper.PuzzleIndex)
                {
                    continue;
                }
                if (Map.ContainsKey(levelIndex) == false)
                {
                    throw new Exception("Map.ContainsKey(levelIndex) == false");
                }
            }
        }

        /// <summary>
        /// Splits a 1-based number into zero-based internal episode and sublevel indices. For
        /// example, with HogSublevelCount 5, number 7 gives (7-1)/5 = 1 and (7-1)%5 = 1.
        /// </summary>
        private static Index2<LevelSet> GetIndex(int number)
        {
            var episodeIndex = (number - 1) / GameplayHelper.HogSublevelCount;
            var indexInGroup = (number - 1) % GameplayHelper.HogSublevelCount;
            return SetInfoHelper.LevelSet.GetIndex(SetInfoHelper.EpisodeSet.FromInternalIndex(episodeIndex),
                SetInfoHelper.SublevelSet.FromInternalIndex(indexInGroup));
        }

        /// <summary>
        /// The dictionary lookups throw KeyNotFoundException for a level the file did not list. The
        /// result keeps levelIndex rather than the mapped one, takes ItemGroupCount and MatchTime
        /// from this file, and copies every other field from the mapped table row.
        /// </summary>
        public HogStartSettings GetLevelStartSettings(DataBase dataBase, GlobalSettings globalSettings, Index2<LevelSet> levelIndex)
        {
            var correctedIndex = Map[levelIndex];
            var hogStartSettings = DataBaseHelper.GetLevelStartSettingsFromTable(dataBase, globalSettings, correctedIndex);
            return new HogStartSettings(levelIndex, ItemGroupCount[levelIndex], 
                hogStartSettings.SetHogMode, 
                hogStartSettings.SplitHogMode, 
                hogStartSettings.ColorHogMode,
                hogStartSettings.SameColorRepeat,
                hogStartSettings.SizeHogMode,
                hogStartSettings.SameSizeRepeat,
                hogStartSettings.AlphaHogMode,
                hogStartSettings.RotationHogMode,
                hogStartSettings.PositionHogMode,
                hogStartSettings.RestrictionHogMode,
                hogStartSettings.ActionHogMode,
                hogStartSettings.BlockerHogMode,
                hogStartSettings.ShuffleHogMode,
                hogStartSettings.BonusHogMode,
                hogStartSettings.BubbleHogMode,
                hogStartSettings.TotalRepeat,
                MatchTime[levelIndex],
                hogStartSettings.RestrictionTimerS,
                hogStartSettings.UsedAtlasList,
                hogStartSettings.BananaModeIndex,
                hogStartSettings.TotalObjectCount,
                hogStartSettings.SizeHogModeVariant,
                hogStartSettings.BubbleHogModeSpeed,
                hogStartSettings.ActionHogModeWasteCount,
                hogStartSettings.ItemScale,
                hogStartSettings.MirrorHogMode,
                hogStartSettings.DragHogMode,
                hogStartSettings.SnakeSpeed,
                hogStartSettings.SnakeDensity);
        }
    }
}
