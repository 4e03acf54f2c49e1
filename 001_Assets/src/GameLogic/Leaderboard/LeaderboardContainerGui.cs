/*
 * Fills a fixed column of leaderboard rows with the scores of the fake profiles and the defined
 * player profiles. The constructor creates one row per index of SetInfoHelper.LeaderboardSet.
 * RefreshRecordList takes the window's state, picks a score function, gathers and sorts the
 * records, then writes a window of them around the current profile into the rows and hides the
 * rows left over. Records are rebuilt on every refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GameLogic
{
    public class LeaderboardContainerGui : GameObjectGui
    {
        readonly ProfileManager ProfileManager;
        readonly DataBaseLib.ILocalizer Localizer;
        readonly Array1<LeaderboardSet, LeaderboardRecordGui> LeaderboardRecordGui;

        public LeaderboardContainerGui(DataBaseLib.ILocalizer localizer, ProfileManager profileManager, GameObject gameObject)
            : base(gameObject)
        {
            Localizer = localizer;
            ProfileManager = profileManager;

            LeaderboardRecordGui = new Array1<LeaderboardSet, LeaderboardRecordGui>(SetInfoHelper.LeaderboardSet);

            foreach (var index in LeaderboardRecordGui.TraverseIndex())
            {
                // Rows stack 100 units apart going down: index value 1 sits at y 0, value 2 at y
                // -100, and so on.
                LeaderboardRecordGui[index] = GameLogic.LeaderboardRecordGui.Create(localizer, new XVector2<VirtualScreenSpace>(0, (index.Value - 1) * -100), this);
            }
        }

        public void RefreshRecordList(LeaderboardWindowPanelGui.StateType state)
        {
            var funcRecordList = GetLeaderboardRecordList(GetScoreFunc(state)).ToList();
            // Negating the score sorts highest first. LINQ OrderBy is stable, so equal scores keep
            // their gathering order, with fake profiles first.
            var sortedRecordList = funcRecordList.OrderBy(r => -r.Score).ToList();

            var playerIndex = sortedRecordList.FindIndex(r => r.Profile == ProfileManager.CurrentProfile);
            // If the current profile has no record, for example because it has no score, the
            // window is placed as if the player were first.
            if (playerIndex == -1)
            {
                playerIndex = 0;
            }

            // The start puts the player in slot SlotCount - 3, third from the bottom, and is then
            // bounded so the window does not run past the end of the list. The 0 bound is applied
            // last, so a list shorter than the slots starts at 0. Example with 5 slots and 20
            // records: the player at 10 gives start 8 (rows 8 to 12); the player at 18 gives 16,
            // which is bounded to 15.
            var startIndex = playerIndex + 3 - GameplayHelper.LeaderboardSlotCount;
            Utils.Helper.LimitUp(ref startIndex, sortedRecordList.Count - GameplayHelper.LeaderboardSlotCount);
            Utils.Helper.LimitDown(ref startIndex, 0);

            foreach (var i in Utils.Helper.Traverse(GameplayHelper.LeaderboardSlotCount))
            {
                var index = startIndex + i;
                if (index < sortedRecordList.Count)
                {
                    var record = sortedRecordList[index];
                    // The shown rank is the 1-based position in the sorted list. Only fake records
                    // have a null Profile, so every stored profile is highlighted, not just the
                    // current one.
                    LeaderboardRecordGui[SetInfoHelper.LeaderboardSet.MinIndex.Plus(i)].Set(record.Name, index + 1, record.Score, record.Profile != null);
                }
                else
                {
                    LeaderboardRecordGui[SetInfoHelper.LeaderboardSet.MinIndex.Plus(i)].Hide();
                }
            }
        }

        /// <summary>
        /// Local scores the level that the current profile has selected for the leaderboard, so the
        /// result depends on that index when this runs.
        /// </summary>
        Func<ProfileV1, Maybe<int>> GetScoreFunc(LeaderboardWindowPanelGui.StateType state)
        {
            switch (state)
            {
                case LeaderboardWindowPanelGui.StateType.Total:
                    return ProfileHelper.GetTotalScore;
            }

            if (state == LeaderboardWindowPanelGui.StateType.Local)
            {
                return ProfileHelper.GetLevelScore(ProfileManager.CurrentProfile.LeaderboardLevelIndex);
            }

            throw new Utils.ImpossibleCaseException();
        }

        /// <summary>
        /// Lazy sequence of fake profiles first, then every defined profile record. Entries whose
        /// score function yields no value are skipped, and the current profile's name gets the
        /// LeaderboardYou text appended.
        /// </summary>
        IEnumerable<LeaderboardRecord> GetLeaderboardRecordList(Func<ProfileV1, Maybe<int>> scoreFunc)
        {
            foreach (var fakeProfile in ProfileManager.FakeProfileRecord)
            {
                var scoreMaybe = scoreFunc(fakeProfile);
                if (scoreMaybe.IsJust)
                {
                    yield return new LeaderboardRecord(fakeProfile.PlayerName, scoreMaybe.Value, null);
                }
            }

            foreach (var profileRecord in ProfileManager.ProfileRecord)
            {
                if (profileRecord.IsDef())
                {
                    var scoreMaybe = scoreFunc(profileRecord.Profile);
                    if (scoreMaybe.IsJust)
                    {
                        var playerName = profileRecord.Profile.PlayerName;
                        if (ProfileManager.CurrentProfileRecord == profileRecord)
                        {
                            playerName = profileRecord.Profile.PlayerName + Localizer.GetLocalizedText(DataBaseLib.LocalizedTextType.LeaderboardYou);
                        }

                        yield return new LeaderboardRecord(playerName, scoreMaybe.Value, profileRecord.Profile);
                    }
                }
            }
        }
    }

    /// <summary>
    /// One entry of the sorted list. A null Profile marks a fake entry, which affects both the
    /// player lookup and the row colour.
    /// </summary>
    struct LeaderboardRecord
    {
        public readonly string Name;
        public readonly int Score;
        public readonly ProfileV1 Profile;

        public LeaderboardRecord(string name, int score, ProfileV1 profile)
        {
            Name = name;
            Score = score;
            Profile = profile;
        }
    }
}
