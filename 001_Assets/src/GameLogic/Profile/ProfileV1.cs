/*
 * Holds the saved profile data: the current episode, player name, device id, episode and level
 * progress lists, money, several shown-once flags, the leaderboard level and the gameplay mode.
 * Deserialize reads each field from a dictionary under its key through a converter for that type,
 * and Serialize writes the same keys back, so the key constants are the saved format and must stay
 * in step with both methods. Nested states go through their own Serialize and Deserialize, one
 * dictionary per list element.
 */
using System.Collections.Generic;
using MiniJSON;

namespace GameLogic
{
    public class ProfileV1 : IDeserializable, ISerializable
    {
        private const string CurrentEpisodeIndexParam = "currentEpisodeIndex";
        private const string PlayerNameParam = "playerName";
        private const string DeviceIdParam = "deviceId";
        private const string EpisodeStateListParam = "episodeStateList";
        private const string LevelStateListParam = "levelStateList";
        private const string MoneyParam = "money";
        private const string MainLevelCompleteShowedParam = "mainLevelCompleteShowed";
        private const string StoreTextShowedParam = "storeTextShowed";
        private const string FinalDialogShowedParam = "finalDialogShowed";
        private const string LeaderboardLevelIndexParam = "leaderboardLevelIndex";
        private const string GameplayModeParam = "gameplayMode";

        public Index1 <EpisodeSet> CurrentEpisodeIndex;
        public string PlayerName;
        public string DeviceId;
        public List<EpisodeState> EpisodeStateList;
        public List<LevelState> LevelStateList;
        public int Money;
        public bool MainLevelCompleteShowed;
        public bool StoreTextShowed;
        public BoolLvValue FinalDialogShowed;
        public Index2<LevelSet> LeaderboardLevelIndex;
        public GameplayMode GameplayMode;

        public void Deserialize(Dictionary<string, object> dict)
        {
            // Index1.Convert reads the plain int that Serialize writes from
            // CurrentEpisodeIndex.Value.
            dict.Deserialize(ref CurrentEpisodeIndex, CurrentEpisodeIndexParam, Index1<EpisodeSet>.Convert);
            dict.Deserialize(ref PlayerName, PlayerNameParam, MiniJsonHelper.ConvertString);
            dict.Deserialize(ref DeviceId, DeviceIdParam, MiniJsonHelper.ConvertString);
            // Each list element is converted from its own dictionary by the element type's
            // Deserialize.
            dict.Deserialize(ref EpisodeStateList, EpisodeStateListParam, MiniJsonHelper.ConvertList<EpisodeState>(MiniJsonHelper.ConvertType<EpisodeState>));
            dict.Deserialize(ref LevelStateList, LevelStateListParam, MiniJsonHelper.ConvertList<LevelState>(MiniJsonHelper.ConvertType<LevelState>));
            dict.Deserialize(ref Money, MoneyParam, MiniJsonHelper.ConvertInt);
            dict.Deserialize(ref MainLevelCompleteShowed, MainLevelCompleteShowedParam, MiniJsonHelper.ConvertBool);
            dict.Deserialize(ref StoreTextShowed, StoreTextShowedParam, MiniJsonHelper.ConvertBool);
            dict.Deserialize(ref FinalDialogShowed, FinalDialogShowedParam, MiniJsonHelper.ConvertType<BoolLvValue>);
            dict.Deserialize(ref LeaderboardLevelIndex, LeaderboardLevelIndexParam, MiniJsonHelper.ConvertType<Index2<LevelSet>>);
            // The mode is saved as an int and cast straight back to the enum, so the enum's
            // numeric values are part of the saved format.
            dict.Deserialize(ref GameplayMode, GameplayModeParam, MiniJsonHelper.ConvertEnum<GameplayMode>(i => (GameplayMode)i));
        }

        public void Serialize(Dictionary<string, object> dict)
        {
            // Only the raw int of the index is stored, matching Index1.Convert on read.
            dict.Add(CurrentEpisodeIndexParam, CurrentEpisodeIndex.Value);
            dict.Add(PlayerNameParam, PlayerName);
            dict.Add(DeviceIdParam, DeviceId);
            // Each element becomes its own dictionary through its Serialize.
            dict.Add(EpisodeStateListParam, EpisodeStateList, MiniJsonHelper.SerializeList<EpisodeState, Dictionary<string, object>>(MiniJsonHelper.SerializeType<EpisodeState>));
            dict.Add(LevelStateListParam, LevelStateList, MiniJsonHelper.SerializeList<LevelState, Dictionary<string, object>>(MiniJsonHelper.SerializeType<LevelState>));
            dict.Add(MoneyParam, Money);
            dict.Add(MainLevelCompleteShowedParam, MainLevelCompleteShowed);
            dict.Add(StoreTextShowedParam, StoreTextShowed);
            dict.Add(FinalDialogShowedParam, FinalDialogShowed, MiniJsonHelper.SerializeType<BoolLvValue>);
            dict.Add(LeaderboardLevelIndexParam, LeaderboardLevelIndex, MiniJsonHelper.SerializeType<Index2<LevelSet>>);
            // Written as an int to match ConvertEnum in Deserialize.
            dict.Add(GameplayModeParam, (int) GameplayMode);
        }
    }
}
