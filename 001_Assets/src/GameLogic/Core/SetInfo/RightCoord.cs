/*
 * Two-dimensional grid of right coordinates, built like RealCoord from a row set and a column set.
 * Its projectors are properties here, which lets it satisfy IProjectorSetInfo2.
 */
namespace GameLogic
{
    public class RightCoord: SetInfo2<RightCoord>, IProjectorSetInfo2<RightCoord, RightRow, RightColumn>
    {
        public RightCoord(int count1, int count2, int startIndex1 = 0, int startIndex2 = 0)
            : base(count1, count2, startIndex1, startIndex2)
        {
            Projector1 = new Projector1<RightCoord, RightRow>(new RightRow(count1, startIndex1));
            Projector2 = new Projector2<RightCoord, RightColumn>(new RightColumn(count2, startIndex2));
        }

        public Projector1<RightCoord, RightRow> Projector1
        {
            get;
            private set;
        }

        public Projector2<RightCoord, RightColumn> Projector2
        {
            get;
            private set;
        }

        /// <summary>
        /// Pairs a row index and a column index by copying their raw values; no range check is made
        /// here.
        /// </summary>
        public Index2<RightCoord> GetIndex(Index1<RightRow> index1, Index1<RightColumn> index2)
        {
            return new Index2<RightCoord>(index1.Value, index2.Value);
        }
    }
}
