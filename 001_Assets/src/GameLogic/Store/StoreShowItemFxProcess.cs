/*
 * Carries the episode index of one item to reveal, in the Shop group. StoreFxController renders it
 * with StoreShowItemFxProcessRender.
 */
namespace GameLogic
{
    public class StoreShowItemFxProcess : FxProcess
    {
        public readonly Index1<EpisodeSet> EpisodeIndex;
        
        public StoreShowItemFxProcess(Index1<EpisodeSet> episodeIndex) : base(GroupType.Shop)
        {
            this.EpisodeIndex = episodeIndex;
        }
    }
}
