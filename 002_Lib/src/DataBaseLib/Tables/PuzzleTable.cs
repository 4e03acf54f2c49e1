/*
 * Holds one puzzle definition, a set of integers plus a PuzzleType enum, filled from a JSON
 * dictionary by DeserializeVirt or from an XML node by Read. Both paths look values up under the
 * same key-name fields, so changing a name here changes the key for both formats.
 */
namespace DataBaseLib
{
    using System.Collections.Generic;
    using MiniJSON;

    public class PuzzleTable : DataBaseTable, IReader
    {
		/// <summary>
		/// The key names live in private instance fields rather than constants, so each PuzzleTable
		/// carries its own copies of the strings. The code here only reads them and never reassigns
		/// them.
		/// </summary>
		private string EpisodeIndexParam = "EpisodeIndex";
        private string PuzzleTypeParam = "PuzzleType";
        private string RowParam = "Row";
        private string ColumnParam = "Column";
        private string Puzzle2ImageCountParam = "Puzzle2ImageCount";
        private string Puzzle2MatchCountParam = "Puzzle2MatchCount";
        private string Puzzle4HoleCountParam = "Puzzle4HoleCount";

		public int EpisodeIndex;
        public PuzzleType PuzzleType;
        public int Row;
        public int Column;
        public int Puzzle2ImageCount;
        public int Puzzle2MatchCount;
        public int Puzzle4HoleCount;

        public override void DeserializeVirt(Dictionary<string, object> dict)
        {
            Deserialize(dict, ref EpisodeIndex, EpisodeIndexParam, MiniJsonHelper.ConvertInt);
            Deserialize(dict, ref PuzzleType, PuzzleTypeParam, MiniJsonHelper.ConvertEnum<PuzzleType>(i => (PuzzleType)i));
            Deserialize(dict, ref Row, RowParam, MiniJsonHelper.ConvertInt);
            Deserialize(dict, ref Column, ColumnParam, MiniJsonHelper.ConvertInt);
            Deserialize(dict, ref Puzzle2ImageCount, Puzzle2ImageCountParam, MiniJsonHelper.ConvertInt);
            Deserialize(dict, ref Puzzle2MatchCount, Puzzle2MatchCountParam, MiniJsonHelper.ConvertInt);
            Deserialize(dict, ref Puzzle4HoleCount, Puzzle4HoleCountParam, MiniJsonHelper.ConvertInt);
        }

		/// <summary>
		/// ReadBase runs first for the inherited fields. The puzzle type then arrives as an integer
		/// and is cast to PuzzleType with no range check, so a stored 5 becomes (PuzzleType)5 even
		/// if no member has that value.
		/// </summary>
		public void Read(XmlNodeResult xmlNodeResult)
		{
			ReadBase(xmlNodeResult);
            EpisodeIndex = xmlNodeResult.Get(EpisodeIndexParam).GetValueInt();
            PuzzleType = (PuzzleType)xmlNodeResult.Get(PuzzleTypeParam).GetValueInt();
            Row = xmlNodeResult.Get(RowParam).GetValueInt();
            Column = xmlNodeResult.Get(ColumnParam).GetValueInt();
            Puzzle2ImageCount = xmlNodeResult.Get(Puzzle2ImageCountParam).GetValueInt();
            Puzzle2MatchCount = xmlNodeResult.Get(Puzzle2MatchCountParam).GetValueInt();
            Puzzle4HoleCount = xmlNodeResult.Get(Puzzle4HoleCountParam).GetValueInt();
		}
    }
}
