/*
 * Two-dimensional set of levels, sized episode count by sublevel count with both axes starting at
 * 1. It carries projectors onto its episode axis and its sublevel axis.
 */
namespace GameLogic
{
    public class LevelSet: SetInfo2<LevelSet>, IProjectorSetInfo2<LevelSet, EpisodeSet, SublevelSet>
    {
        public LevelSet()
            : base(GameplayHelper.EpisodeCount, GameplayHelper.SublevelCount, 1, 1)
        {
            Projector1 = new Projector1<LevelSet, EpisodeSet>(new EpisodeSet());
            Projector2 = new Projector2<LevelSet, SublevelSet>(new SublevelSet());
        }

        public Projector1<LevelSet, EpisodeSet> Projector1
        {
            get;
            private set;
        }

        public Projector2<LevelSet, SublevelSet> Projector2
        {
            get;
            private set;
        }

        /// <summary>
        /// Builds a level index from an episode index and a sublevel index by copying their raw
        /// values; no range check is made here.
        /// </summary>
        public Index2<LevelSet> GetIndex(Index1<EpisodeSet> index1, Index1<SublevelSet> index2)
        {
            return new Index2<LevelSet>(index1.Value, index2.Value);
        }
    }
}
