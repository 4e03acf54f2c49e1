/*
 * Gameplay constants and index helpers for levels addressed as episode and sublevel pairs through
 * SetInfoHelper. PuzzleIndex holds SublevelCount and HogIndex holds one less. Increment and
 * Decrement move through sublevels up to HogIndex and carry over into the next or previous
 * episode, staying put at the ends. Other helpers build background scene names, switch menu
 * states, and map the gameplay mode to a shuffle timer.
 */
namespace GameLogic
{
    using DataBaseLib;
    using Utils;

    public static class GameplayHelper
    {
        public static Index1<EpisodeSet> MobileLockedLevelIndex = new Index1<EpisodeSet>(2);

        public const int LeaderboardSlotCount = 6;
        public const int StoreSlotCount = 5;

        public const int ProfileCount = 5;
        public const int FakeProfileCount = 5;

        public const int EpisodeCount = 20;
        public const int SublevelCount = 8;

        public static Index1<SublevelSet> HogIndex = new Index1<SublevelSet>(SublevelCount - 1);
        public static Index1<SublevelSet> PuzzleIndex = new Index1<SublevelSet>(SublevelCount);

        /// <summary>
        /// Example: with SublevelCount 8, this is 7.
        /// </summary>
        public const int HogSublevelCount = SublevelCount - 1;

        public const int DirectionCount = 4;
        public const int MobileLockedLevelCount = 2;
        public const int RestrictionCount = 5;
        public const int StarCount = 30;

        public const float PipelineDuration = 10;

        public const int HintStar = 10;
        public const float SnakeSpeedBase = 0.03f;
        public const float SnakeDensityBase = 0.15f;
        public const int ScoreByTime = 10;
        public const int ScoreByHint = 500;
        public const int ScoreByItem = 100;
        public const int ShuffleTimerEasy = 20;
        public const int ShuffleTimerExpert = 10;
        public const int BubbleTimer = 8;
        public const int BonusTimer = 5;
        public const int BubbleCount = 5;

        public const int MaxBubbleSpawn = 2;
        public const int BlueBackgroundCount = 4;

        public const float HintShiftDistance = 250;

        private static string GetLevelBackgroundScene(Index1<LevelSet> level)
        {
            // Values below 10 get a leading zero: level 3 gives "mosaicBackground03" and level 12
            // gives "mosaicBackground12".
            if (level.Value < 10)
            {
                return "mosaicBackground0" + level.Value;
            }
            return "mosaicBackground" + level.Value;
        }

        public static void SetTestLevelMenuState(IStateMachineSwitcher stateMachineSwitcher)
        {
            stateMachineSwitcher.SetTestLevelMenuState();
        }

        public static void SetMainMenuState(IStateMachineSwitcher stateMachineSwitcher)
        {
            // The main menu always uses the background built from level 0.
            stateMachineSwitcher.SetMainMenuState(GetLevelBackgroundScene(new Index1<LevelSet>(0)));
        }

        public static string GetSublevelTotalNumber(this Index2<LevelSet> levelIndex)
        {
            // Example: Value1 3 and Value2 5 give "3.5".
            return string.Format("{0}.{1}", levelIndex.Value1, levelIndex.Value2);
        }

        public static int GetTotalSublevelIndex(this Index2<LevelSet> levelIndex)
        {
            // The result is 1 + internal episode index * SublevelCount + internal sublevel index.
            // Example: internal episode 2 and internal sublevel 3 give 1 + 16 + 3 = 20.
            return 1 + SetInfoHelper.EpisodeSet.GetInternalIndex(SetInfoHelper.GetEpisodeIndex(levelIndex))*SublevelCount + SetInfoHelper.SublevelSet.GetInternalIndex(SetInfoHelper.GetSublevelIndex(levelIndex));
        }

        public static bool LevelMenuLeftArrowButtonVisible(ProfileManager profileManager)
        {
            // The left arrow is visible while the current episode is past the first; the right
            // arrow (below) while it is before the last.
            return profileManager.CurrentProfile.CurrentEpisodeIndex.Greater(SetInfoHelper.EpisodeSet.MinIndex);
        }

        public static bool LevelMenuRightArrowButtonVisible(ProfileManager profileManager)
        {
            return profileManager.CurrentProfile.CurrentEpisodeIndex.Less(SetInfoHelper.EpisodeSet.MaxIndex);
        }

        public static SublevelType GetSublevelType(this Index1<SublevelSet> sublevelIndex)
        {
            // Only PuzzleIndex is a puzzle; every other index, out-of-range ones included, is
            // treated as Hog.
            if (sublevelIndex == PuzzleIndex)
            {
                return SublevelType.Puzzle;
            }
            return SublevelType.Hog;
        }

        public static Index2<LevelSet> Increment(this Index2<LevelSet> levelIndex)
        {
            var episodeIndex = SetInfoHelper.GetEpisodeIndex(levelIndex);
            var sublevelIndex = SetInfoHelper.GetSublevelIndex(levelIndex);
            // Stepping stops at HogIndex, so Increment never lands on the puzzle sublevel. From
            // HogIndex or PuzzleIndex it moves to the next episode's first sublevel. Example:
            // (3,7) becomes (4, min). On the last episode the index is returned unchanged.
            if (sublevelIndex < HogIndex)
            {
                return SetInfoHelper.LevelSet.GetIndex(episodeIndex, sublevelIndex.Plus(1));
            }
            if (episodeIndex < SetInfoHelper.EpisodeSet.MaxIndex)
            {
                return SetInfoHelper.LevelSet.GetIndex(episodeIndex.Plus(1), SetInfoHelper.SublevelSet.MinIndex);
            }
            return levelIndex;
        }

        public static Index2<LevelSet> Decrement(this Index2<LevelSet> levelIndex)
        {
            var episodeIndex = SetInfoHelper.GetEpisodeIndex(levelIndex);
            var sublevelIndex = SetInfoHelper.GetSublevelIndex(levelIndex);
            // Stepping back from an episode's first sublevel lands on the previous episode's
            // HogIndex, skipping its puzzle. On the first episode's first sublevel the index is
            // returned unchanged.
            if (sublevelIndex > SetInfoHelper.SublevelSet.MinIndex)
            {
                return SetInfoHelper.LevelSet.GetIndex(episodeIndex, sublevelIndex.Plus(-1));
            }
            if (episodeIndex > SetInfoHelper.EpisodeSet.MinIndex)
            {
                return SetInfoHelper.LevelSet.GetIndex(episodeIndex.Plus(-1), HogIndex);
            }
            return levelIndex;
        }

        public static int GetShuffleTimer(GameplayMode gameplayMode)
        {
            switch (gameplayMode)
            {
                case GameplayMode.Expert:
                    {
                        return ShuffleTimerExpert;
                    }
                case GameplayMode.Easy:
                    {
                        return ShuffleTimerEasy;
                    }
            }

            // Any mode other than Expert and Easy throws.
            throw new ImpossibleCaseException();
        }
    }
}
