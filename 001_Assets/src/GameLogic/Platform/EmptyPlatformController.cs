using DataBaseLib;

namespace GameLogic
{
    public class EmptyPlatformController : PlatformController
    {
        public EmptyPlatformController()
        {
        }

        /// <summary>
        /// Always idle, so the base OnUpdate dequeues one queued request per call and the empty
        /// Execute discards it.
        /// </summary>
        public override bool IsIdle()
        {
            return true;
        }

        protected override void Execute(Request request)
        {
        }

        public override void SetAchievementState(Index1<EpisodeSet> achievementIndex)
        {
        }

        public override bool GetAchievementState(Index1<EpisodeSet> achievementIndex)
        {
            return false;
        }

        public override int GetStats()
        {
            return 0;
        }

        public override void SetStats(int value)
        {
        }

        public override string GetDefaultLanguageId()
        {
            return null;
        }
    }
}
