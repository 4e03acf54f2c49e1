using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Utils;


namespace GameLogic
{
	public static class DeveloperHelper
	{
		public enum LevelModeType
		{
			UseGenerated,
			SaveGenerated,
			LoadFromAssetBundle,
			LoadFromAssetBundleAndSave,
		}

		public const bool ShowBananaModKitList = false;
		public const bool CheckSymbol = false;
		public const bool ImportRecords = false;
		public const LevelModeType LevelMode = LevelModeType.LoadFromAssetBundle;

		public static bool IsLoadFromAssetBundle()
		{
#if UNITY_EDITOR
			return DeveloperHelper.LevelMode == DeveloperHelper.LevelModeType.LoadFromAssetBundle ||
				   DeveloperHelper.LevelMode == DeveloperHelper.LevelModeType.LoadFromAssetBundleAndSave;
#else		//	UNITY_EDITOR
			return true;
#endif	//	UNITY_EDITOR
		}

		public static void OnInitData(StateMachineData stateMachineData)
		{
		}

		static void SaveProfileTable(StateMachineData stateMachineData)
		{
			var profileRecord = stateMachineData.ProfileManager.ProfileRecord[SetInfoHelper.ProfileSet.FromInternalIndex(0)];
			var profileRecord1 = stateMachineData.ProfileManager.ProfileRecord[SetInfoHelper.ProfileSet.FromInternalIndex(1)];

			using (var file = new StreamWriter("profile.csv"))
			{
				file.WriteLine("Level name; Episode; Sublevel; Score");

				foreach (var episodeIndex in SetInfoHelper.EpisodeSet)
				{
					foreach (var sublevelIndex in SetInfoHelper.SublevelSet)
					{
						if (sublevelIndex != GameplayHelper.PuzzleIndex)
						{
							var levelIndex = SetInfoHelper.LevelSet.GetIndex(episodeIndex, sublevelIndex);

							var levelState = profileRecord.Profile.LevelStateList.FirstOrDefault(origin => origin.LevelIndex.IsEqual(levelIndex));
							var logicScore = levelState == null ? 0 : levelState.Score.Logic;

							var levelState1 = profileRecord1.Profile.LevelStateList.FirstOrDefault(origin => origin.LevelIndex.IsEqual(levelIndex));
							var logicScore1 = levelState1 == null ? 0 : levelState1.Score.Logic;

							var score = Math.Max(logicScore, logicScore1);

							file.WriteLine(string.Format("Level {0}.{1};{0};{1};{2}", episodeIndex.ToString(), sublevelIndex.ToString(), score));
						}
					}
				}
			}
		}

		static void SaveAllLevelsWithCorrection(Data data)
		{
			Debug.Log("Permutation check result: " + StartSettingsGeneratorHelper.CheckPermutation());
			Debug.Log("Mode count: " + StartSettingsGeneratorHelper.UsedModeList.Count);
			Debug.Log("Mode count: needed " + StartSettingsGeneratorHelper.UsedModeList.Count.Pow(3) + ", used " + SetInfoHelper.LevelSet.Count);
			
			var correctionList = new List<LevelStartSettingsCorrection>();

			foreach (var levelIndex in SetInfoHelper.LevelSet)
			{
				if (SetInfoHelper.GetSublevelIndex(levelIndex) != GameplayHelper.PuzzleIndex)
				{
					var levelStartSettings = data.GetLevelStartSettings(levelIndex);
				
					var correction = StartSettingsCorrectionHelper.GetCorrection(levelStartSettings);
					correctionList.Add(correction);
				}
			}

			correctionList.Sort(new LevelStartSettingsCorrectionComparer());

			var dict = new Dictionary<int, DataBaseLib.LevelTable>();
			foreach (var indexAndLevelIndex in SetInfoHelper.LevelSet.Where(levelIndex => SetInfoHelper.GetSublevelIndex(levelIndex) != GameplayHelper.PuzzleIndex).TraverseWithIndex())
			{
				var levelIndex = indexAndLevelIndex.Object;
				var index = indexAndLevelIndex.Index;
				var count = index + 1;

				var hogStartSettings = correctionList[index].GetCorrected();
				var table = hogStartSettings.ToLevelTable(levelIndex);
				table.Id = count;
				dict.Add(count, table);
			}

			DataBaseLib.XmlHelper.SaveToXml<DataBaseLib.LevelTable>(dict, "LevelTable", "LevelTable", new DataBaseLib.SystemResourceLoader("./"), "level_table.xml");
			dict.SaveLevelsToCsv(new DataBaseLib.SystemResourceLoader("./"), "level_table.csv");
		}

		static void SaveAllLevels(Data data)
		{
			Debug.Log("Permutation check result: " + StartSettingsGeneratorHelper.CheckPermutation());
			Debug.Log("Mode count: " + StartSettingsGeneratorHelper.UsedModeList.Count);
			Debug.Log("Mode count: needed " + StartSettingsGeneratorHelper.UsedModeList.Count.Pow(3) + ", used " + SetInfoHelper.LevelSet.Count);

			var correctionList = new List<LevelStartSettingsCorrection>();
			
			correctionList.Sort(new LevelStartSettingsCorrectionComparer());

			var dict = new Dictionary<int, DataBaseLib.LevelTable>();
			foreach (var indexAndLevelIndex in SetInfoHelper.LevelSet.Where(levelIndex => SetInfoHelper.GetSublevelIndex(levelIndex) != GameplayHelper.PuzzleIndex).TraverseWithIndex())
			{
				var levelIndex = indexAndLevelIndex.Object;
				var index = indexAndLevelIndex.Index;
				var count = index + 1;

				var hogStartSettings = data.GetLevelStartSettings(levelIndex);
				var table = hogStartSettings.ToLevelTable(levelIndex);
				table.Id = count;
				dict.Add(count, table);
			}

			DataBaseLib.XmlHelper.SaveToXml<DataBaseLib.LevelTable>(dict, "LevelTable", "LevelTable", new DataBaseLib.SystemResourceLoader("./"), "level_table.xml");
			dict.SaveLevelsToCsv(new DataBaseLib.SystemResourceLoader("./"), "level_table.csv");
		}
		static void SaveLevelsToCsv(this Dictionary<int, DataBaseLib.LevelTable> dict, DataBaseLib.IResourceLoader resourceLoader, string fileName)
		{
			var stringBuilder = new StringBuilder();
			stringBuilder.Append(string.Format("Lot;Dificulty;id;name;{0};{1};{2};{3};{4};{5};{6};{7};{8};{9};{10};{11};{12};{13};{14};{15};{16};{17};{18};{19};{20};{21};{22};{23};{24};{25};{26};{27};{28};{29};{30};{31}\n",
				"EpisodeIndex",
				"SublevelIndex",
				"ItemGroupCount",
				"SetHogMode",
				"AlphaHogMode",
				"RotationHogMode",
				"PositionHogMode",
				"RestrictionHogMode",
				"ActionHogMode",
				"BlockerHogMode",
				"ShuffleHogMode",
				"BonusHogMode",
				"BubbleHogMode",
				"SplitHogMode",
				"SizeHogMode",
				"ColorHogMode",
				"SameSizeRepeat",
				"SameColorRepeat",
				"TotalRepeat",
				"MatchTime",
				"RestrictionTimer",
				"BananaModeIndex",
				"UsedAtlasList",
				"TotalObjectCount",
				"SizeHogModeVariant",
				"BubbleHogModeSpeed",
				"ActionHogModeWasteCount",
				"ItemScale",
				"MirrorHogMode",
				"DragHogMode",
				"SnakeSpeed",
				"SnakeDensity"
			));
			foreach (var level in dict)
			{
				var levelTable = level.Value;

				stringBuilder.Append(string.Format(" ; ;{0};{1};{2};{3};{4};{5};{6};{7};{8};{9};{10};{11};{12};{13};{14};{15};{16};{17};{18};{19};{20};{21};{22};{23};{24};{25};{26};{27};{28};{29};{30};{31};{32};{33}\n",
					levelTable.Id,
					levelTable.Name,
					levelTable.EpisodeIndex.ToString(),
					levelTable.SublevelIndex.ToString(),
					levelTable.ItemGroupCount,
					(int)levelTable.SetHogMode,
					(int)levelTable.AlphaHogMode,
					(int)levelTable.RotationHogMode,
					(int)levelTable.PositionHogMode,
					(int)levelTable.RestrictionHogMode,
					(int)levelTable.ActionHogMode,
					(int)levelTable.BlockerHogMode,
					(int)levelTable.ShuffleHogMode,
					(int)levelTable.BonusHogMode,
					(int)levelTable.BubbleHogMode,
					(int)levelTable.SplitHogMode,
					(int)levelTable.SizeHogMode,
					(int)levelTable.ColorHogMode,
					(int)levelTable.SameSizeRepeat,
					(int)levelTable.SameColorRepeat,
					levelTable.TotalRepeat,
					levelTable.MatchTime,
					levelTable.RestrictionTimer,
					levelTable.BananaModeIndex,
					levelTable.UsedAtlasList,
					levelTable.TotalObjectCount,
					levelTable.SizeHogModeVariant,
					levelTable.BubbleHogModeSpeed,
					levelTable.ActionHogModeWasteCount,
					levelTable.ItemScale,
					(int)levelTable.MirrorHogMode,
					(int)levelTable.DragHogMode,
					levelTable.SnakeSpeed.ToString(),
					levelTable.SnakeDensity.ToString()
				));
			}
			resourceLoader.WriteAllText(fileName, stringBuilder.ToString());
		}
		
		static void LoadRecordsFromCsv(ProfileManager profileManager)
		{
			var content = File.ReadAllText("records.csv");

			var lines = content.Split('\n');
			var file = lines.Select(l => l.Split(',')).ToList();

			Debug.Log(lines.Length);

			profileManager.RemoveAll();
			foreach (var profileIndex in SetInfoHelper.ProfileSet)
			{
				profileManager.Create("Fake profile " + (profileIndex.Value + 1).ToString());
				profileManager.CheatCompleteAll();
			}

			foreach (var profileIndex in SetInfoHelper.ProfileSet)
			{
				var profileRecord = profileManager.ProfileRecord[profileIndex];

				foreach (var episodeIndex in SetInfoHelper.EpisodeSet)
				{
					foreach (var sublevelIndex in SetInfoHelper.SublevelSet)
					{
						if (sublevelIndex != GameplayHelper.PuzzleIndex)
						{
							var score = GetScore(profileIndex, episodeIndex, sublevelIndex, file);

							var levelIndex = SetInfoHelper.LevelSet.GetIndex(episodeIndex, sublevelIndex);

							var levelState = profileRecord.Profile.LevelStateList.First(origin => origin.LevelIndex.IsEqual(levelIndex));
							levelState.Score.Logic = score;
							levelState.Score.Visual = score;
						}
					}
				}

				profileRecord.Save();
				Debug.Log(string.Format("Profile {0} saved", profileIndex.Value));
			}
		}

		static int GetScore(Index1<ProfileSet> profileIndex, Index1<EpisodeSet> episodeIndex, Index1<SublevelSet> sublevelIndex, List<string[]> cells)
		{
			var cell = cells.Find(c => c.Length > 6 && c[1] == episodeIndex.ToString() && c[2] == sublevelIndex.ToString());

			var min = int.Parse(cell[4]);
			var max = int.Parse(cell[6]);

			return (int)Helper.Interpolate(profileIndex.Value, SetInfoHelper.ProfileSet.Count, min, max) / 10 * 10;
		}
	}
}
