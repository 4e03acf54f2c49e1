/*
 * Builds the game's shared data services and loads their content in a fixed order: the sound
 * manager and database first, then global settings from the database asset bundle, which the item
 * database needs, then profiles. The saved language is checked against the configured list, the
 * level table is merged in only when levels come from asset bundles, the puzzle table is loaded,
 * and the language is applied last. DataBaseHelper adds index-based lookups on the database and
 * chooses whether a level's start settings come from its table row or from the generator.
 */
using System;
using System.Linq;
using UnityEngine;
using Utils;


namespace GameLogic
{
	public class Data
	{
		/// <summary>
		/// Kept after construction because SwitchLanguage and LoadLanguage use them again on each
		/// language change.
		/// </summary>
		readonly AssetBundleManager AssetBundleManager;
		readonly SettingsManager SettingsManager;

		public readonly SoundManager	SoundManager;

		public readonly DataBaseLib.DataBase	DataBase;
		public readonly ProfileManager			ProfileManager;
		public readonly ItemDatabase			ItemDatabase;
		public readonly DataBaseLib.GlobalSettings GlobalSettings;
		public Data(ApplicationConfig applicationConfig, DataBaseLib.IResourceLoader resourceLoader, DataBaseLib.IResourceLoader streamingResourceLoader, AssetBundleManager assetBundleManager, LogMessager logMessager, SettingsManager settingsManager, System.Random random)
		{
			AssetBundleManager = assetBundleManager;
			SettingsManager = settingsManager;

			SoundManager = new SoundManager(settingsManager, assetBundleManager);

			DataBase = new DataBaseLib.DataBase(applicationConfig.DataBasePath, resourceLoader, isLogging: true);

			GlobalSettings = DataBaseLib.XmlHelper.LoadFromXmlSingle<DataBaseLib.GlobalSettings>(AssetBundleManager.Load<TextAsset>(AssetBundleManager.AssetType.Database, "global_settings").text);
			ItemDatabase = new ItemDatabase(GlobalSettings, assetBundleManager, streamingResourceLoader);
			ProfileManager = new ProfileManager(logMessager, streamingResourceLoader, settingsManager, AssetBundleManager, DataBase, random);

			// A stored language id missing from the configured list is replaced by the default
			// before SwitchLanguage below applies it.
			if (!applicationConfig.UsedLanguageList.Contains(settingsManager.LanguageId.Value))
			{
				settingsManager.LanguageId.Value = applicationConfig.GetDefaultLanguageId();
			}

			// Outside the editor this check is always true; in the editor it depends on
			// DeveloperHelper.LevelMode, and without the table every level falls back to the
			// generator.
			if (DeveloperHelper.IsLoadFromAssetBundle())
			{
				DataBaseLib.XmlHelper.LoadFromXmlAdd<DataBaseLib.LevelTable>(DataBase.LevelTable, AssetBundleManager.LoadFromFile(AssetBundleManager.AssetType.LevelTable));
			}

			DataBaseLib.XmlHelper.LoadFromXml<DataBaseLib.PuzzleTable>(DataBase.PuzzleTable, AssetBundleManager.Load<TextAsset>(AssetBundleManager.AssetType.Database, "puzzle_table").text);

			SwitchLanguage(settingsManager.LanguageId.Value);
		}

		public void OnUpdate(float elapse)
		{
			SoundManager.OnUpdate(elapse);
		}

		public void SwitchLanguage(string languageId)
		{
			SettingsManager.LanguageId.Value = languageId;

			// The splitter comes from the language: "it" and "nl" give Comma, "fr" gives Space,
			// and any other id, such as "de", gives Dot.
			DataBase.SetNumberSplitterType(GetNumberSplitterType(languageId));
			LoadLanguage(languageId);

			ProfileManager.RefreshFakeProfileName();
		}
		static DataBaseLib.NumberSplitterType GetNumberSplitterType(string languageId)
		{
			switch (languageId)
			{
				case "it":
				case "nl":
					return DataBaseLib.NumberSplitterType.Comma;
				case "fr":
					return DataBaseLib.NumberSplitterType.Space;
				default:
					return DataBaseLib.NumberSplitterType.Dot;
			}
		}
		void LoadLanguage(string languageId)
		{
			// Both tables are reloaded from the language's files, and the addon files that follow
			// are also read into LocalizedTextTable.
			DataBaseLib.XmlHelper.LoadFromXml<DataBaseLib.LocalizedTextTable>(DataBase.LocalizedTextTable, AssetBundleManager.LoadFromFile(AssetBundleManager.AssetType.LocalizationBase, languageId));
			DataBaseLib.XmlHelper.LoadFromXml<DataBaseLib.DialogTable>(DataBase.DialogTable, AssetBundleManager.LoadFromFile(AssetBundleManager.AssetType.LocalizationSequelDialog, languageId));

			// The count is the span from LocalizationAddon1 to LocalizationAddon4 inclusive, and
			// each file is addressed as Addon1 plus an offset, so these enum members must stay
			// consecutive.
			foreach (var i in Helper.Traverse((int)AssetBundleManager.AssetType.LocalizationAddon4 - (int)AssetBundleManager.AssetType.LocalizationAddon1 + 1))
			{
				DataBaseLib.XmlHelper.LoadFromXml<DataBaseLib.LocalizedTextTable>(DataBase.LocalizedTextTable, AssetBundleManager.LoadFromFile(AssetBundleManager.AssetType.LocalizationAddon1 + i, languageId));
			}
		}
		
		public HogStartSettings GetLevelStartSettings(Index2<LevelSet> levelIndex)
		{
			return DataBaseHelper.GetLevelStartSettings(DataBase, GlobalSettings, levelIndex);
		}
	}

	public static class DataBaseHelper
	{
		public static DataBaseLib.EpisodeTable GetEpisodeTable(this DataBaseLib.DataBase dataBase, Index1<EpisodeSet> episodeIndex)
		{
			return dataBase.GetEpisode(episodeIndex.Value);
		}
		/// <summary>
		/// GetLevelStartSettings treats a null result as a missing row.
		/// </summary>
		public static DataBaseLib.LevelTable GetLevelTableIfExist(this DataBaseLib.DataBase dataBase, Index2<LevelSet> levelIndex)
		{
			return dataBase.GetLevelIfExist(levelIndex.Value1, levelIndex.Value2);
		}
		public static DataBaseLib.PuzzleTable GetPuzzleTable(this DataBaseLib.DataBase dataBase, Index1<EpisodeSet> episodeIndex)
		{
			return dataBase.GetPuzzle(episodeIndex.Value);
		}

		/// <summary>
		/// A table row is used only when loading from asset bundles and the row exists; otherwise
		/// settings are generated from the level index and the permutation seed in global settings.
		/// </summary>
		public static HogStartSettings GetLevelStartSettings(DataBaseLib.DataBase dataBase, DataBaseLib.GlobalSettings globalSettings, Index2<LevelSet> levelIndex)
		{
			if (DeveloperHelper.IsLoadFromAssetBundle())
			{
				var levelTable = dataBase.GetLevelTableIfExist(levelIndex);
				if (levelTable != null)
				{
					return dataBase.GetLevelStartSettingsFromTable(globalSettings, levelIndex);
				}
				return StartSettingsGeneratorHelper.Generate(levelIndex, globalSettings.LevelPermutationSeed);
			}
			return StartSettingsGeneratorHelper.Generate(levelIndex, globalSettings.LevelPermutationSeed);
		}

		/// <summary>
		/// Expects the row to exist; GetLevelStartSettings checks this before calling.
		/// </summary>
		public static HogStartSettings GetLevelStartSettingsFromTable(this DataBaseLib.DataBase dataBase, DataBaseLib.GlobalSettings globalSettings, Index2<LevelSet> levelIndex)
		{
			var table = dataBase.GetLevelTableIfExist(levelIndex);
			// UsedAtlasList holds comma-separated integers, so "3,7,12" becomes [3, 7, 12]; a
			// non-numeric entry makes int.Parse throw.
			var usedAtlasIndexList = table.UsedAtlasList.Split(',').Select(int.Parse).ToList();

			return new HogStartSettings(
				levelIndex,
				table.ItemGroupCount,
				table.SetHogMode,
				table.SplitHogMode,
				table.ColorHogMode, table.SameColorRepeat.ToJust(),
				table.SizeHogMode, table.SameSizeRepeat.ToJust(),
				table.AlphaHogMode,
				table.RotationHogMode,
				table.PositionHogMode,
				table.RestrictionHogMode,
				table.ActionHogMode,
				table.BlockerHogMode,
				table.ShuffleHogMode,
				table.BonusHogMode,
				table.BubbleHogMode,
				table.TotalRepeat,
				table.MatchTime,
				table.RestrictionTimer,
				usedAtlasIndexList,
				table.BananaModeIndex,
				table.TotalObjectCount,
				table.SizeHogModeVariant,
				table.BubbleHogModeSpeed,
				table.ActionHogModeWasteCount,
				table.ItemScale, 
				table.MirrorHogMode, 
				table.DragHogMode,
				table.SnakeSpeed,
				table.SnakeDensity
			);
		}

		public static void LogBalance(this DataBaseLib.DataBase dataBase)
		{
		}
	}
}
