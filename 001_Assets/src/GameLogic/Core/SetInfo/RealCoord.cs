/*
 * Two-dimensional grid of real coordinates whose row and column axes each get their own
 * one-dimensional set with the same counts and start indices. Projector1 maps an index to its row
 * and Projector2 maps it to its column.
 */
using UnityEngine;

namespace GameLogic
{
    public class RealCoord: SetInfo2<RealCoord>
    {
        public readonly Projector1<RealCoord, RealRow> Projector1;
        public readonly Projector2<RealCoord, RealColumn> Projector2;

        public RealCoord(int count1, int count2, int startIndex1 = 0, int startIndex2 = 0)
            : base(count1, count2, startIndex1, startIndex2)
        {
            Projector1 = new Projector1<RealCoord, RealRow>(new RealRow(count1, startIndex1));
            Projector2 = new Projector2<RealCoord, RealColumn>(new RealColumn(count2, startIndex2));
        }

        public Index2<RealCoord> GetIndex(Index1<RealRow> row, Index1<RealColumn> column)
        {
            return new Index2<RealCoord>(row.Value, column.Value);
        }

        /// <summary>
        /// Projects the index onto its row and its column, reduces each part with the matching
        /// one-dimensional set's Mod, and rebuilds the pair.
        /// </summary>
        public Index2<RealCoord> Mod(Index2<RealCoord> index)
        {
            var row = Projector1.SetInfo.Mod(Projector1.GetProj(index));
            var column = Projector2.SetInfo.Mod(Projector2.GetProj(index));
            return GetIndex(row, column);
        }
    }
}
