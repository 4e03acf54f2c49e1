/*
 * Loads game tables from one JSON text read through an IResourceLoader and answers lookups on
 * them. The constructor parses the text with LoadOther, then records the instance in the static
 * Current. The static GetLocalizedText(int) and GetDialog(int) read Current, so the last instance
 * built wins, and neither can be called before one exists. Each table is a dictionary keyed by row
 * Id. Instance lookups either index by key or scan the rows for the first match.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using MiniJSON;
using UnityEngine;

namespace DataBaseLib
{
	public class DataBase
	{
		private const string PuzzleTableParam = "PuzzleTable";
		private const string LocalizedTextTableParam = "LocalizedTextTable";
		private const string DialogTableParam = "DialogTable";
		private const string EpisodeTableParam = "EpisodeTable";

		/// <summary>
		/// Set only after loading succeeds, so a load that throws leaves the previous instance in
		/// place.
		/// </summary>
		private static DataBase Current;

		private readonly bool IsLogging;
		private NumberSplitterType NumberSplitterType;

		public readonly Dictionary<int, LevelTable> LevelTable = new Dictionary<int, LevelTable>();
		public Dictionary<int, PuzzleTable> PuzzleTable;
		public Dictionary<int, LocalizedTextTable> LocalizedTextTable;
		public Dictionary<int, DialogTable> DialogTable;
		public Dictionary<int, EpisodeTable> EpisodeTable;

		public DataBase(string dataBasePath, IResourceLoader resourceLoader, bool isLogging = false)
		{
			IsLogging = isLogging;
			LoadOther(dataBasePath, resourceLoader);
			Current = this;
		}

		/// <summary>
		/// Parses the root as a JSON object and hands each named key to Deserialize with a table
		/// converter. The log line then reads all four table counts.
		/// </summary>
		public void LoadOther(string dataBasePath, IResourceLoader resourceLoader)
		{
			var dict = resourceLoader.ReadAllText(dataBasePath).Deserialize(obj => (Dictionary<string, object>)obj);
			dict.Deserialize(ref PuzzleTable, PuzzleTableParam, ConvertTable<PuzzleTable>);
			dict.Deserialize(ref LocalizedTextTable, LocalizedTextTableParam, ConvertTable<LocalizedTextTable>);
			dict.Deserialize(ref DialogTable, DialogTableParam, ConvertTable<DialogTable>);
			dict.Deserialize(ref EpisodeTable, EpisodeTableParam, ConvertTable<EpisodeTable>);
			if (IsLogging)
			{
				Debug.Log(string.Format("DataBase {0}: {1} puzzles, {2} texts, {3} dialogs, {4} episodes", dataBasePath, PuzzleTable.Count, LocalizedTextTable.Count, DialogTable.Count, EpisodeTable.Count));
			}
		}

		/// <summary>
		/// Converts a JSON list into rows of T and keys them by Id. Two rows with the same Id make
		/// ToDictionary throw.
		/// </summary>
		private static Dictionary<int, T> ConvertTable<T>(object obj) where T : DataBaseTable, new()
		{
			return MiniJsonHelper.ConvertList<T>(MiniJsonHelper.ConvertType<T>)(obj).ToDictionary(table => table.Id);
		}

		public void SetNumberSplitterType(NumberSplitterType numberSplitterType)
		{
			NumberSplitterType = numberSplitterType;
		}

		public string GetLocalizedText(LocalizedTextType type)
		{
			// First throws when no row has this type. When several rows have it, the first in
			// dictionary order wins.
			return LocalizedTextTable.Values.First(table => table.LocalizedTextType == type).GetText();
		}

		public static string GetLocalizedText(int id)
		{
			return Current.LocalizedTextTable[id].GetText();
		}

		/// <summary>
		/// Always groups with the invariant comma pattern, then swaps the separator. For 1234567,
		/// Dot gives 1.234.567 and Space gives 1 234 567, while None skips grouping and gives
		/// 1234567. Any other value keeps 1,234,567.
		/// </summary>
		public string GetLocalizedNumber(int number)
		{
			var text = number.ToString("#,0", CultureInfo.InvariantCulture);
			switch (NumberSplitterType)
			{
				case NumberSplitterType.None:
					return number.ToString(CultureInfo.InvariantCulture);
				case NumberSplitterType.Dot:
					return text.Replace(',', '.');
				case NumberSplitterType.Space:
					return text.Replace(',', ' ');
				default:
					return text;
			}
		}

		public DialogTable GetDialog(DialogType type)
		{
			return DialogTable.Values.First(dialog => dialog.DialogType == type);
		}

		public static DialogTable GetDialog(int id)
		{
			return Current.DialogTable[id];
		}

		public EpisodeTable GetEpisode(int episodeIndex)
		{
			return EpisodeTable[episodeIndex];
		}

		/// <summary>
		/// Scans every level for the episode and sublevel pair. When none matches, it returns the
		/// default value instead of throwing.
		/// </summary>
		public LevelTable GetLevelIfExist(int episodeIndex, int sublevelIndex)
		{
			return LevelTable.Values.FirstOrDefault(level => level.EpisodeIndex == episodeIndex && level.SublevelIndex == sublevelIndex);
		}

		public PuzzleTable GetPuzzle(int episodeIndex)
		{
			return PuzzleTable.Values.First(puzzle => puzzle.EpisodeIndex == episodeIndex);
		}
	}
}
