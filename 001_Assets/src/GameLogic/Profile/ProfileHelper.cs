/*
 * Loads a profile from JSON for the single supported version and reads level scores from it. Only
 * levels whose logic state is Completed contribute a score; every other level counts as having
 * none.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using MiniJSON;
using Utils;

namespace GameLogic
{
    public static class ProfileHelper
    {
        public const int ProfileVersion = 1;

        public static ProfileV1 Deserialize(string json)
        {
            return Deserialize(json, ProfileVersion);
        }

        /// <summary>
        /// Any version other than ProfileVersion throws ImpossibleCaseException, so each new
        /// version needs its own branch here.
        /// </summary>
        public static ProfileV1 Deserialize(string json, int version)
        {
            if (version == ProfileVersion)
            {
                return json.Deserialize(MiniJsonHelper.ConvertType<ProfileV1>);
            }

            throw new ImpossibleCaseException();
        }

        private static string Md5(string data)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(data);
            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] hash = md5.ComputeHash(bytes);

            string result = String.Empty;
            foreach (byte b in hash)
            {
                int hi = b / 16;
                int lo = b % 16;
                result += ToHex(hi);
                result += ToHex(lo);
            }

            return result;
        }

        private static char ToHex(int value)
        {
            if (value >= 10)
            {
                return (char)('a' + (value - 10));
            }

            return (char)('0' + value);
        }

        /// <summary>
        /// Returns a function of the profile rather than a score, so the level index is fixed first
        /// and the profile is supplied later. First throws InvalidOperationException if the profile
        /// has no state for that index.
        /// </summary>
        public static Func<ProfileV1, Maybe<int>> GetLevelScore(Index2<LevelSet> levelIndex)
        {
            return profile =>
            {
                LevelState state = profile.LevelStateList.First(l => l.LevelIndex == levelIndex);
                if (state.StateType.Logic == LevelStateType.Completed)
                {
                    return Maybe<int>.Just(state.Score.Logic);
                }

                return Maybe<int>.Nothing();
            };
        }

        /// <summary>
        /// The result is always Just: a profile with no completed levels gives Just 0, not Nothing.
        /// </summary>
        public static Maybe<int> GetTotalScore(this ProfileV1 profileV1)
        {
            int totalScore = 0;
            foreach (LevelState levelState in profileV1.LevelStateList)
            {
                if (levelState.StateType.Logic == LevelStateType.Completed)
                {
                    // Only the Logic score is summed, so a score that has not yet been synced to
                    // Visual still counts here.
                    totalScore += levelState.Score.Logic;
                }
            }

            return totalScore.ToJust();
        }
    }
}
