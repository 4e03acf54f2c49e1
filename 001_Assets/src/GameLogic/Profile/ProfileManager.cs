/*
 * Manages the player's saved profile slots and the progress stored in the selected one. The
 * constructor stores its dependencies, then Initialize builds one ProfileRecord per slot from
 * settings and loads the defined slots, and InitializeFakeProfile fills the leaderboard fake
 * profiles from database assets. Queries and setters work on CurrentProfile, which is the slot
 * chosen by SettingsManager.CurrentProfileIndex, and most setters save that record right after the
 * change. Completing a sublevel updates its score and state, then recomputes every episode's lock
 * status and every sublevel's unlock before saving.
 */
using DataBaseLib;
using System;
using System.Collections.Generic;
using System.Linq;
using Utils;

namespace GameLogic
{
    public partial class ProfileManager : IHogProfileManager, ILevelProfileManager
    {
        private readonly AssetBundleManager AssetBundleManager;
        private readonly IResourceLoader StreamingAssetsLoader;
        private readonly LogMessager LogMessager;
        /// <summary>
        /// Read once at construction and written into every profile that Create or Reset builds.
        /// </summary>
        private readonly string DeviceId;
        public readonly SettingsManager SettingsManager;
        public readonly DataBase DataBase;
        public readonly Random Random;
        /// <summary>
        /// One record per profile slot; a slot whose stored value is undefined keeps a null
        /// Profile.
        /// </summary>
        public readonly Array1<ProfileSet, ProfileRecord> ProfileRecord;
        /// <summary>
        /// Fake leaderboard profiles, filled from database assets rather than from settings.
        /// </summary>
        public readonly Array1<FakeProfileSet, ProfileV1> FakeProfileRecord;
        public StateType State;

        public ProfileManager (
            LogMessager logMessager,
            IResourceLoader streamingAssetsLoader,
            SettingsManager settingsManager,
            AssetBundleManager assetBundleManager,
            DataBase dataBase,
            Random random
        ) {
            AssetBundleManager = assetBundleManager;
            StreamingAssetsLoader = streamingAssetsLoader;
            LogMessager = logMessager;
            SettingsManager = settingsManager;
            DataBase = dataBase;
            Random = random;
            ProfileRecord = new Array1<ProfileSet, ProfileRecord>(SetInfoHelper.ProfileSet);
            FakeProfileRecord = new Array1<FakeProfileSet, ProfileV1>(SetInfoHelper.FakeProfileSet);

            // Every field must be assigned before the two calls below, because Initialize reads
            // SettingsManager and InitializeFakeProfile reads AssetBundleManager.
            DeviceId = PlatformHelper.GetDeviceId();

            Initialize();
            InitializeFakeProfile();
        }

        /// <summary>
        /// Profile is null when the selected slot was never created or has been removed, so callers
        /// need a defined current slot.
        /// </summary>
        public ProfileV1 CurrentProfile { get { return ProfileRecord[SettingsManager.CurrentProfileIndex].Profile; } }
        public ProfileRecord CurrentProfileRecord { get { return ProfileRecord[SettingsManager.CurrentProfileIndex]; } }

        public void InitializeFakeProfile() {
            foreach (var index in FakeProfileRecord.TraverseIndex()) {
                // Each fake slot index maps to its own asset file name in the database bundle.
                string text = AssetBundleManager.Load<UnityEngine.TextAsset>(AssetBundleManager.AssetType.Database, FakeProfileGeneratorHelper.GetFakeProfileFileName(index)).text;

                ProfileV1 profile = ProfileHelper.Deserialize(text);
                // Placeholder name until RefreshFakeProfileName replaces it with localized text.
                profile.PlayerName = "*";

                FakeProfileRecord.Set(index, profile);
            }
        }
        public void RefreshFakeProfileName() {
            // Pairs the fake slots in index order with the localized names; the names are read
            // from DataBase on each call, so calling again picks up the current texts.
            foreach (var fakeProfileAndName in Helper.Zip(FakeProfileRecord.TraverseIndex(), GetFakeProfileNameList())) {
                var fakeProfileSet = fakeProfileAndName.First;
                var fakeProfileName = fakeProfileAndName.Second;

                ProfileV1 profile = FakeProfileRecord.Get(fakeProfileSet);
                profile.PlayerName = fakeProfileName;
            }
        }
        /// <summary>
        /// Lazy iterator, so each GetLocalizedText call runs only as the caller enumerates.
        /// </summary>
        public IEnumerable<string> GetFakeProfileNameList() {
            yield return DataBase.GetLocalizedText(LocalizedTextType.LeaderboardFakePlayerName1);
            yield return DataBase.GetLocalizedText(LocalizedTextType.LeaderboardFakePlayerName2);
            yield return DataBase.GetLocalizedText(LocalizedTextType.LeaderboardFakePlayerName3);
            yield return DataBase.GetLocalizedText(LocalizedTextType.LeaderboardFakePlayerName4);
            yield return DataBase.GetLocalizedText(LocalizedTextType.LeaderboardFakePlayerName5);
        }

        public void Initialize () {
            foreach (var profileSetIndex in ProfileRecord.TraverseIndex()) {
                // Each record wraps the slot's settings value; only defined slots are
                // deserialized, and undefined ones keep a null Profile.
                ProfileRecord.Set(profileSetIndex, new ProfileRecord(SettingsManager.Profile[profileSetIndex], null, profileSetIndex));
                if (ProfileRecord[profileSetIndex].IsDef())
                    ProfileRecord[profileSetIndex].Load();
            }
            // Set after every slot has been built.
            State = StateType.Initialized;
        }

        /// <summary>
        /// Builds a profile with every episode in it and with only the very first level unlocked.
        /// For example, 2 episodes of 3 sublevels each give 6 LevelStates, and only the one for the
        /// first episode's first sublevel is Unlocked.
        /// </summary>
        private static ProfileV1 CreateNewProfilePc (string playerName, string deviceId) {
            var profile = new ProfileV1();
            profile.PlayerName = playerName;
            profile.DeviceId = deviceId;
            profile.CurrentEpisodeIndex = SetInfoHelper.EpisodeSet.MinIndex;
            profile.EpisodeStateList =
                SetInfoHelper.EpisodeSet
                    .Select(index => new EpisodeState(index, false))
                        .ToList();
            // Cross product of episodes and sublevels, converted to flat LevelSet indices.
            profile.LevelStateList =

                SetInfoHelper.EpisodeSet
                    .SelectMany(
                        episodeIndex => SetInfoHelper.SublevelSet,
                        (episodeIndex, sublevelIndex) => new { episodeIndex, sublevelIndex })
                        .Select(
                            a => new { a, isUnlockedLevel = a.episodeIndex.Equals(SetInfoHelper.EpisodeSet.MinIndex) && a.sublevelIndex.Equals(SetInfoHelper.SublevelSet.MinIndex) })
                            .Select(
                                a => new LevelState(SetInfoHelper.LevelSet.GetIndex(a.a.episodeIndex, a.a.sublevelIndex), a.isUnlockedLevel ? LevelStateType.Unlocked : LevelStateType.Locked))
                                    .ToList();
            profile.Money = 0;
            profile.FinalDialogShowed = new BoolLvValue(false, false);
            // The leaderboard starts on the first level of the first episode.
            profile.LeaderboardLevelIndex = SetInfoHelper.LevelSet.GetIndex(SetInfoHelper.EpisodeSet.MinIndex, SetInfoHelper.SublevelSet.MinIndex);
            return profile;
        }
        public ProfilePanelGui.CreateProfileResult CheckPlayerName(string playerName) {
            // All returns true for an empty string too, so both "" and "   " give Empty.
            if (playerName.All(c => c == ' '))
                return ProfilePanelGui.CreateProfileResult.Empty;
            // An exact, case-sensitive match against every loaded profile; the null check skips
            // empty slots.
            if (ProfileRecord.Any(r => r.Profile != null && r.Profile.PlayerName == playerName))
                return ProfilePanelGui.CreateProfileResult.ExistName;
            return ProfilePanelGui.CreateProfileResult.Ok;
        }
        public void Create (string playerName) {
            // Takes the first free slot in index order; callers should check EnableCreate first,
            // because with no free slot this method throws.
            var emptyRecord = ProfileRecord.FirstOrDefault(r => r.IsUndef());
            if (emptyRecord != null) {
                if (PlatformHelper.IsMobile())
                    emptyRecord.Profile = CreateNewProfileMobile(playerName, DeviceId);
                else
                    emptyRecord.Profile = CreateNewProfilePc(playerName, DeviceId);
                emptyRecord.Save();
                
                // The newly created profile becomes the current one.
                SettingsManager.CurrentProfileIndex = emptyRecord.Index;
            }
            else {
                throw new Exception();
            }
        }
        public bool EnableCreate () {
            return ProfileRecord.Any(r => r.IsUndef());
        }

        public void RemoveAll () {
            foreach (var profileIndex in ProfileRecord.TraverseIndex())
                ProfileRecord[profileIndex].Remove();
            SettingsManager.CurrentProfileIndex = SetInfoHelper.ProfileSet.MinIndex;
        }
        /// <summary>
        /// Removes a slot by shifting every later slot down one place and clearing the last slot.
        /// For example, with slots 0–3 and index 1 removed, slot 1 takes slot 2, slot 2 takes slot
        /// 3, and slot 3 is cleared.
        /// </summary>
        public void Remove (Index1<ProfileSet> profileIndex) {
            foreach (var index in ProfileRecord.TraverseIndex()) {
                if (index >= profileIndex) {
                    if (index.Equals(ProfileRecord.SetInfo.MaxIndex))
                        ProfileRecord[index].Remove();
                    else
                        ProfileRecord[index].MoveFrom(ProfileRecord[index.Plus(1)]);
                }
            }
            // Keeps the selection on the same profile after the shift. If the current slot was 3
            // and slot 1 is removed, it becomes 2; if the removed slot itself was current, the
            // selection falls back to the first slot.
            if (SettingsManager.CurrentProfileIndex == profileIndex)
                SettingsManager.CurrentProfileIndex = SetInfoHelper.ProfileSet.MinIndex;
            else if (SettingsManager.CurrentProfileIndex > profileIndex)
                SettingsManager.CurrentProfileIndex = SettingsManager.CurrentProfileIndex.Plus(-1);
        }

        public void Reset () {
            // Overwrites the current slot with a fresh PC-layout profile under a fixed player
            // name, whatever the platform, and saves it.
            CurrentProfileRecord.Profile = CreateNewProfilePc("Vasya", DeviceId);
            CurrentProfileRecord.Save();
        }

        /// <summary>
        /// First throws if no entry matches, so every queried level index must exist in
        /// LevelStateList.
        /// </summary>
        private LevelState GetSublevelState (Index2<LevelSet> levelIndex) {
            return CurrentProfile.LevelStateList.First(origin => CompareHelper.IsEqual(origin.LevelIndex, levelIndex));
        }
        private EpisodeState GetEpisodeState (Index1<EpisodeSet> episodeIndex) {
            return CurrentProfile.EpisodeStateList.First(origin => CompareHelper.IsEqual(origin.EpisodeIndex, episodeIndex));
        }

        public LevelStateTypeLvValue GetSublevelStateType (Index2<LevelSet> levelIndex) {
            return GetSublevelState(levelIndex).StateType;
        }
        public LockStatusLvValue GetEpisodeLockStatus (Index1<EpisodeSet> episodeIndex) {
            return GetEpisodeState(episodeIndex).LockStatus;
        }
        public EpisodeItemStatusLvValue GetEpisodeItemStatus(Index1<EpisodeSet> episodeIndex) {
            return GetEpisodeState(episodeIndex).EpisodeItemStatus;
        }
        public BoolLvValue GetEpisodeStartDialogShowed(Index1<EpisodeSet> episodeIndex) {
            return GetEpisodeState(episodeIndex).StartDialogShowed;
        }
        public BoolLvValue GetFinalDialogShowed () {
            return CurrentProfile.FinalDialogShowed;
        }
        public IntLvValue GetSublevelScore (Index2<LevelSet> levelIndex) {
            return GetSublevelState(levelIndex).Score;
        }
        /// <summary>
        /// Checks the start-dialog value of the first episode.
        /// </summary>
        public bool NeedShowFirstStartDialog () {
            var firstDialogShowedValue = GetEpisodeStartDialogShowed(SetInfoHelper.EpisodeSet.MinIndex);
            return firstDialogShowedValue.BecomeTrue();
        }
        /// <summary>
        /// A level unlocks when the level before it in play order is Completed or Skipped. That
        /// previous level is the preceding sublevel in the same episode, or, for a first sublevel,
        /// the last sublevel of the previous episode. The first level of the first episode always
        /// qualifies.
        /// </summary>
        private bool NeedUnlock (Index2<LevelSet> levelIndex) {
            var episodeIndex = SetInfoHelper.GetEpisodeIndex(levelIndex);
            var sublevelIndex = SetInfoHelper.GetSublevelIndex(levelIndex);
            var prevLevelIndex = SetInfoHelper.LevelSet.GetIndex(episodeIndex, sublevelIndex.Plus(-1));
            if (sublevelIndex == SetInfoHelper.SublevelSet.MinIndex) {
                if (episodeIndex == SetInfoHelper.EpisodeSet.MinIndex)
                    return true;
                else {
                    var prevEpisodeIndex = episodeIndex.Plus(-1);
                    prevLevelIndex = SetInfoHelper.LevelSet.GetIndex(prevEpisodeIndex, SetInfoHelper.SublevelSet.MaxIndex);
                }
            }
            var prevLevelState = GetSublevelState(prevLevelIndex).StateType.Logic;
            return prevLevelState == LevelStateType.Completed || prevLevelState == LevelStateType.Skipped;
        }
        public Index1<EpisodeSet> GetCurrentEpisodeIndex () {
            return CurrentProfile.CurrentEpisodeIndex;
        }
        public void SetStoreTextShowed () {
            CurrentProfile.StoreTextShowed = true;
            CurrentProfileRecord.Save();
        }
        public void SetEpisodeNeedShowStartDialog (Index1<EpisodeSet> episodeIndex) {
            var dialogShowedValue = GetEpisodeStartDialogShowed(episodeIndex);
            dialogShowedValue.Logic = true;
            CurrentProfileRecord.Save();
        }
        public void SetNeedShowFinalDialog () {
            var dialogShowedValue = GetFinalDialogShowed();
            dialogShowedValue.Logic = true;
            CurrentProfileRecord.Save();
        }
        /// <summary>
        /// True if any episode's start-dialog value, or the final-dialog value, reports BecomeTrue.
        /// </summary>
        public bool ExistDialogToShow () {
            foreach (var episodeIndex in SetInfoHelper.EpisodeSet) {
                var episodeState = GetEpisodeState(episodeIndex);
                if (episodeState.StartDialogShowed.BecomeTrue())
                    return true;
            }
            if (GetFinalDialogShowed().BecomeTrue())
                return true;
            return false;
        }
        /// <summary>
        /// Overload that always saves.
        /// </summary>
        public void CompleteSublevel(Index2<LevelSet> levelIndex, ScoreInfo scoreInfo, bool skip, int timeTaken, bool cheat) {
            CompleteSublevel(levelIndex, scoreInfo, skip, timeTaken, cheat, true);
        }
        public void CompleteSublevel (Index2<LevelSet> levelIndex, ScoreInfo scoreInfo, bool skip, int timeTaken, bool cheat, bool needSave) {
            var sublevelState = GetSublevelState(levelIndex);
            // The score only ever rises: a score of 500 followed by a replay scoring 300 keeps
            // 500.
            if (sublevelState.Score.Logic < scoreInfo.Total)
                sublevelState.Score.Logic = scoreInfo.Total;
            // A skip marks the level Skipped only if it was not already Completed, so a completed
            // level never goes back to Skipped.
            if (skip && sublevelState.StateType.Logic != LevelStateType.Completed)
                sublevelState.StateType.Logic = LevelStateType.Skipped;
            else
                sublevelState.StateType.Logic = LevelStateType.Completed;
            // Completing the puzzle sublevel unlocks that episode's item.
            if (SetInfoHelper.GetSublevelIndex(levelIndex) == GameplayHelper.PuzzleIndex) {
                var episodeState = GetEpisodeState(SetInfoHelper.GetEpisodeIndex(levelIndex));
                episodeState.EpisodeItemStatus.Logic = EpisodeItemStatus.Unlocked;
            }
            // Episode lock statuses are recomputed before the sublevel unlocks, and both scan the
            // whole game, not only this level.
            CheckUnlockLevel(cheat);
            CheckUnlockSublevel();
            // needSave false lets batch callers such as CheatCompleteAll write the profile once at
            // the end.
            if (needSave)
                CurrentProfileRecord.Save();
            // Cheat completions send no analytics event.
            if (!cheat) {
                if (skip)
                    AnalyticsHelper.LevelSkipped(levelIndex, timeTaken, CurrentProfile.GameplayMode);
                else
                    AnalyticsHelper.LevelComplete(levelIndex, scoreInfo, timeTaken, CurrentProfile.GameplayMode);
            }
        }
        public void SetLeaderboardLevelIndex (Index2<LevelSet> levelIndex) {
            CurrentProfile.LeaderboardLevelIndex = levelIndex;
            CurrentProfileRecord.Save();
        }
        public void SetCurrentEpisodeIndex (Index1<EpisodeSet> episodeIndex) {
            CurrentProfile.CurrentEpisodeIndex = episodeIndex;
            CurrentProfileRecord.Save();
        }
        public void SetEpisodeItemStatus(Index1<EpisodeSet> episodeIndex, EpisodeItemStatus episodeItemStatus) {
            var episodeState = GetEpisodeState(episodeIndex);
            var itemStatus = episodeState.EpisodeItemStatus;
            itemStatus.Logic = episodeItemStatus;
            CurrentProfileRecord.Save();
        }
        public void SetGameplayMode (GameplayMode gameplayMode) {
            CurrentProfile.GameplayMode = gameplayMode;
            CurrentProfileRecord.Save();
        }
        /// <summary>
        /// The Sync methods call Sync on a single value; passing needSave as false defers the write
        /// so several changes can be saved together.
        /// </summary>
        public void SyncSublevelStateType (Index2<LevelSet> levelIndex, bool needSave = true) {
            var sublevelState = GetSublevelState(levelIndex);
            sublevelState.StateType.Sync();
            if (needSave)
                CurrentProfileRecord.Save();
        }
        public void SyncSublevelScore (Index2<LevelSet> levelIndex, bool needSave = true) {
            var sublevelState = GetSublevelState(levelIndex);
            sublevelState.Score.Sync();
            if (needSave)
                CurrentProfileRecord.Save();
        }
        public void SyncLockStatus (Index1<EpisodeSet> episodeIndex, bool needSave = true) {
            var episodeState = GetEpisodeState(episodeIndex);
            episodeState.LockStatus.Sync();
            if (needSave)
                CurrentProfileRecord.Save();
        }
        public void SyncEpisodeItemStatus (Index1<EpisodeSet> episodeIndex, bool needSave = true) {
            var itemStatus = GetEpisodeItemStatus(episodeIndex);
            itemStatus.Sync();
            if (needSave)
                CurrentProfileRecord.Save();
        }
        public void SyncEpisodeStartDialogShowed (Index1<EpisodeSet> episodeIndex, bool needSave = true) {
            var startDialogShowed = GetEpisodeStartDialogShowed(episodeIndex);
            startDialogShowed.Sync();
            if (needSave)
                CurrentProfileRecord.Save();
        }
        /// <summary>
        /// Unlike the other Sync methods, this one always saves.
        /// </summary>
        public void SyncFinalDialogShowed () {
            var finalDialogShowed = GetFinalDialogShowed();
            finalDialogShowed.Sync();
            CurrentProfileRecord.Save();
        }
        /// <summary>
        /// Completes every level except the last sublevel of the last episode. It syncs each value
        /// as it goes and saves only once at the end.
        /// </summary>
        public void CheatCompleteAll () {
            foreach (var episodeIndex in SetInfoHelper.EpisodeSet) {
                foreach (var sublevelIndex in SetInfoHelper.SublevelSet) {
                    var levelIndex = SetInfoHelper.LevelSet.GetIndex(episodeIndex, sublevelIndex);
                    if (episodeIndex != SetInfoHelper.EpisodeSet.MaxIndex || sublevelIndex != SetInfoHelper.SublevelSet.MaxIndex) {
                        // Non-puzzle sublevels get an ItemBonus of 3000; puzzle sublevels get 0.
                        CompleteSublevel(levelIndex, new ScoreInfo() { ItemBonus = sublevelIndex != GameplayHelper.PuzzleIndex ? 3000 : 0 }, false, 0, true, false);
                        SyncEpisodeItemStatus(episodeIndex, false);
                        SyncLockStatus(episodeIndex, false);
                        SyncEpisodeStartDialogShowed(episodeIndex, false);
                        SyncSublevelStateType(levelIndex, false);
                        SyncSublevelScore(levelIndex, false);
                    }
                }
            }
            CurrentProfileRecord.Save();
        }

        /// <summary>
        /// Recomputes every episode's lock status from its sublevel states.
        /// </summary>
        private void CheckUnlockLevel (bool cheat) {
            foreach (var episodeIndex in SetInfoHelper.EpisodeSet) {
                var lockStatus = CalcLockStatus(episodeIndex);
                var episodeState = GetEpisodeState(episodeIndex);
                // Any change in status, in either direction, fires an EpisodeComplete event unless
                // cheat is set.
                if (!cheat && episodeState.LockStatus.Logic != lockStatus)
                    AnalyticsHelper.EpisodeComplete(episodeIndex);
                episodeState.LockStatus.Logic = lockStatus;
            }
        }
        /// <summary>
        /// Returns None or LockedByPurchase when the episode's last sublevel is Completed or
        /// Skipped, unless it is the last episode. Every other case, including the last episode,
        /// yields LockedByLevel.
        /// </summary>
        private LockStatus CalcLockStatus (Index1<EpisodeSet> episodeIndex) {
            var sublevelState = GetSublevelState(SetInfoHelper.LevelSet.GetIndex(episodeIndex, SetInfoHelper.SublevelSet.MaxIndex));
            if (sublevelState.StateType.Logic == LevelStateType.Completed ||
                sublevelState.StateType.Logic == LevelStateType.Skipped
            )
                if (episodeIndex != SetInfoHelper.EpisodeSet.MaxIndex) {
                    // On mobile, episodes from MobileLockedLevelIndex onward stay LockedByPurchase
                    // until the unlock-all purchase setting is true.
                    if (PlatformHelper.IsMobile() && !SettingsManager.PurchaseUnlockAllLevels.Value && episodeIndex >= GameplayHelper.MobileLockedLevelIndex)
                        return LockStatus.LockedByPurchase;
                    else
                        return LockStatus.None;
                }
            return LockStatus.LockedByLevel;
        }
        /// <summary>
        /// Walks every level in play order and turns Locked into Unlocked when NeedUnlock holds;
        /// levels already Unlocked, Completed or Skipped are left as they are.
        /// </summary>
        private void CheckUnlockSublevel () {
            foreach (var episodeIndex in SetInfoHelper.EpisodeSet) {
                foreach (var sublevelIndex in SetInfoHelper.SublevelSet) {
                    var index = SetInfoHelper.LevelSet.GetIndex(episodeIndex, sublevelIndex);
                    var needUnlock = NeedUnlock(index);
                    if (needUnlock) {
                        var sublevelState = GetSublevelState(index);
                        if (sublevelState.StateType.Logic == LevelStateType.Locked)
                            sublevelState.StateType.Logic = LevelStateType.Unlocked;
                    }
                }
            }
        }

        public enum StateType {
            WaitForInitialize,
            Initialized,
            InitializationFailed,
            InitializedVersionAbsolete
        }
    }
}
