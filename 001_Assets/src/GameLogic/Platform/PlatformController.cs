/*
 * Base class for platform back ends that runs stats requests one at a time. The public request
 * methods only enqueue request objects. OnUpdate passes at most one of them per call to the
 * subclass's Execute, and only while IsIdle reports true. The constructor queues a current-stats
 * request, so it is the first one executed. Subclasses supply idle state, request handling,
 * achievements, a single int stat and a default language id.
 */
using System.Collections.Generic;
using System.Linq;
using DataBaseLib;

namespace GameLogic
{
    public abstract class PlatformController : IActor
    {
        readonly Queue<Request> RequestQueue = new Queue<Request>();

        protected PlatformController()
        {
            RequestCurrentStats();
        }

        public void OnUpdate()
        {
            // Dequeuing only while idle keeps a request waiting until the subclass reports that
            // the previous one has finished.
            if (RequestQueue.Any() && IsIdle())
            {
                var request = RequestQueue.Dequeue();
                Execute(request);
            }
        }

        public abstract bool IsIdle();
        protected abstract void Execute(Request request);

        public void RequestCurrentStats()
        {
            RequestQueue.Enqueue(new RequestCurrentStatsRequest());
        }

        public void StoreStats()
        {
            RequestQueue.Enqueue(new StoreStatsRequest());
        }

        public void ResetAllStats()
        {
            RequestQueue.Enqueue(new ResetAllStatsRequest());
        }

        public virtual void OnGui()
        {
        }

        public abstract void SetAchievementState(Index1<EpisodeSet> achievementIndex);

        public abstract bool GetAchievementState(Index1<EpisodeSet> achievementIndex);

        public abstract int GetStats();

        public abstract void SetStats(int value);

        public abstract string GetDefaultLanguageId();

        protected abstract class Request
        {
        }

        protected class StoreStatsRequest : Request
        {
        }

        protected class RequestCurrentStatsRequest : Request
        {
        }

        protected class ResetAllStatsRequest : Request
        {
        }
    }
}
