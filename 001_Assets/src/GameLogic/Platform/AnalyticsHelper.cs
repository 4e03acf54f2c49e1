/*
 * Keeps analytics settings in static fields: Init copies the bundle id and the analytics flag from
 * ApplicationConfig, and GetBundleId returns the stored id. The event methods take level and
 * episode details for reporting.
 */
using JetBrains.Annotations;

namespace GameLogic
{
    [PublicAPI]
    public static class AnalyticsHelper
    {
        public static string GetBundleId()
        {
            return BundleId;
        }

        /// <summary>
        /// Empty until Init runs; afterwards it holds the config's bundle_id value, which is null
        /// if that parameter was absent.
        /// </summary>
        [PublicAPI]
        public static string BundleId = string.Empty;

        public static bool Enable = false;

        public static void Init(ApplicationConfig applicationConfig)
        {
            BundleId = applicationConfig.BundleId;
            Enable = applicationConfig.UseAnalytics;
        }

        [PublicAPI]
        public static void LevelComplete(Index2<LevelSet> levelIndex, ScoreInfo scoreInfo, int timeTaken, GameplayMode gameplayMode)
        {
        }

        public static void LevelSkipped(Index2<LevelSet> levelIndex, int timeTaken, GameplayMode gameplayMode)
        {
        }

        public static void LevelLose(Index2<LevelSet> levelIndex)
        {
        }

        public static void LevelRestarted(Index2<LevelSet> levelIndex, GameplayMode gameplayMode)
        {
        }

        public static void LevelHintUsed(Index2<LevelSet> levelIndex, int hintCount, GameplayMode gameplayMode)
        {
        }

        public static void EpisodeComplete(Index1<EpisodeSet> episodeIndex)
        {
        }
    }
}
