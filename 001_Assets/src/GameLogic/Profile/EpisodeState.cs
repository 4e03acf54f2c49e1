/*
 * Holds one episode's saved progress: its index, lock status, item status and start-dialog flag.
 * It converts that progress to and from a string-keyed dictionary for MiniJSON. The unlocked flag
 * given at construction sets the starting lock and item statuses. The parameterless constructor
 * leaves the fields at their defaults for Deserialize to fill.
 */
using System.Collections.Generic;
using MiniJSON;
using Utils;

namespace GameLogic
{
    public class EpisodeState : IDeserializable, ISerializable
    {
        private const string EpisodeIndexParam = "episodeIndex";
        private const string LockStatusParam = "lockStatus";
        private const string EpisodeItemStatusParam = "episodeItemStatus";
        private const string StartDialogShowedParam = "startDialogShowed";

        public Index1<EpisodeSet> EpisodeIndex;
        public LockStatusLvValue LockStatus;
        public EpisodeItemStatusLvValue EpisodeItemStatus;
        public BoolLvValue StartDialogShowed;

        public EpisodeState()
        {
        }

        /// <summary>
        /// Builds a fresh episode. When unlocked, it gets LockStatus.None and item status Unlocked;
        /// otherwise it gets LockedByLevel and item status None. The start-dialog value is built
        /// from whether the index equals the first episode index, so only that episode starts
        /// differently.
        /// </summary>
        public EpisodeState(Index1<EpisodeSet> episodeIndex, bool unlocked)
        {
            EpisodeIndex = episodeIndex;
            LockStatus = new LockStatusLvValue(unlocked ? GameLogic.LockStatus.None : GameLogic.LockStatus.LockedByLevel);
            EpisodeItemStatus = new EpisodeItemStatusLvValue(unlocked  ? GameLogic.EpisodeItemStatus.Unlocked : GameLogic.EpisodeItemStatus.None);
            StartDialogShowed = new BoolLvValue(episodeIndex == SetInfoHelper.EpisodeSet.MinIndex, false);
        }

        public void Deserialize(Dictionary<string, object> dict)
        {
            // Each field is read under the same key constant that Serialize writes, so renaming a
            // constant stops previously saved data from being found under its key.
            MiniJsonHelper.Deserialize<Index1<EpisodeSet>>(dict, ref EpisodeIndex, EpisodeIndexParam, Index1<EpisodeSet>.Convert);
            MiniJsonHelper.Deserialize<LockStatusLvValue>(dict, ref LockStatus, LockStatusParam, MiniJsonHelper.ConvertType<LockStatusLvValue>);
            MiniJsonHelper.Deserialize<EpisodeItemStatusLvValue>(dict, ref EpisodeItemStatus, EpisodeItemStatusParam, MiniJsonHelper.ConvertType<EpisodeItemStatusLvValue>);
            MiniJsonHelper.Deserialize<BoolLvValue>(dict, ref StartDialogShowed, StartDialogShowedParam, MiniJsonHelper.ConvertType<BoolLvValue>);
        }

        public void Serialize(Dictionary<string, object> dict)
        {
            dict.Add(EpisodeIndexParam, EpisodeIndex, Index1<EpisodeSet>.Serialize);
            dict.Add(LockStatusParam, LockStatus, MiniJsonHelper.SerializeType);
            dict.Add(EpisodeItemStatusParam, EpisodeItemStatus, MiniJsonHelper.SerializeType);
            dict.Add(StartDialogShowedParam, StartDialogShowed, MiniJsonHelper.SerializeType);
        }
    }
}
