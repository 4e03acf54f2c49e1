/*
 * Tests the loaded game data without running frames. The constructor points EngineHost at the data
 * folder and a fresh temp persistent folder, pumps the AssetBundleManager until loading ends, then
 * builds the data; Dispose deletes the folder. The tests cover texts per language, episode
 * content, level settings, and JSON and XML round trips.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DataBaseLib;
using GameLogic;
using MiniJSON;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class DataTests : IDisposable
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so each test gets its own folder.
		/// </summary>
		readonly string PersistentPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		readonly StateMachineData StateMachineData;

		public DataTests()
		{
			EngineHost.Reset(GameSession.DataPath(), PersistentPath);
			StateMachineData = new StateMachineData();
			StateMachineData.AssetBundleManager.Init();
			// Init only starts loading, so OnUpdate is called in a loop until InProcess is false,
			// and InitData runs only after loading ends.
			while (StateMachineData.AssetBundleManager.InProcess)
			{
				StateMachineData.AssetBundleManager.OnUpdate();
			}
			StateMachineData.InitData();
		}

		public void Dispose()
		{
			Directory.Delete(PersistentPath, true);
		}

		DataBase DataBase
		{
			get { return StateMachineData.DataBase; }
		}

		/// <summary>
		/// Both rows expect 12345 to be formatted as 12.345, in English too.
		/// </summary>
		[Theory]
		[InlineData("en", "Welcome, {name}!", "Hello!", "Alice", "12.345")]
		[InlineData("ru", "Добро пожаловать, {name}!", "Привет!", "Алиса", "12.345")]
		public void TextsOfEachLanguageLoad(string languageId, string greeting, string introStart, string fakePlayer, string number)
		{
			StateMachineData.Data.SwitchLanguage(languageId);

			Assert.Equal(languageId, StateMachineData.SettingsManager.LanguageId.Value);
			Assert.Equal(greeting, StateMachineData.GetLocalizedText(LocalizedTextType.MainMenuGreeting));
			Assert.Equal(number, StateMachineData.GetLocalizedNumber(12345));
			Assert.StartsWith(introStart, DataBase.GetDialog(DialogType.Intro).DialogPhraseList.First().TranslateText);
			Assert.Equal(fakePlayer, StateMachineData.ProfileManager.FakeProfileRecord.First().PlayerName);
			foreach (var table in DataBase.LocalizedTextTable.Values)
			{
				// Each localized text row is named after its LocalizedTextType, and every text is
				// filled in the switched language.
				Assert.Equal(table.Name, table.LocalizedTextType.ToString());
				Assert.NotNull(table.TranslateText);
			}
			foreach (var dialog in DataBase.DialogTable.Values)
			{
				Assert.NotEmpty(dialog.DialogPhraseList);
				Assert.All(dialog.DialogPhraseList, phrase => Assert.False(string.IsNullOrEmpty(phrase.TranslateText)));
			}
		}

		[Fact]
		public void EveryEpisodeHasAPuzzleDialoguesAndAPrize()
		{
			var memory = DataBase.GetPuzzle(2);
			Assert.Equal(PuzzleType.Puzzle2Memory, memory.PuzzleType);
			// Every grid cell takes one card: images times cards per match fill Row by Column
			// exactly.
			Assert.Equal(memory.Row * memory.Column, memory.Puzzle2ImageCount * memory.Puzzle2MatchCount);
			// Across all episodes, the puzzles use every PuzzleType at least once.
			Assert.Equal(Enum.GetValues(typeof(PuzzleType)).Length, SetInfoHelper.EpisodeSet.Select(e => DataBase.GetPuzzle(e.Value).PuzzleType).Distinct().Count());
			foreach (var episodeIndex in SetInfoHelper.EpisodeSet)
			{
				var levelIndex = SetInfoHelper.LevelSet.GetIndex(episodeIndex, GameplayHelper.PuzzleIndex);
				// The puzzle sublevel of an episode starts with LevelIndex.Value1 equal to the
				// episode number.
				Assert.Equal(episodeIndex.Value, PuzzleHelper.GetPuzzleStartSetting(DataBase, levelIndex).LevelIndex.Value1);
				var episode = DataBase.GetEpisodeTable(episodeIndex);
				Assert.NotEmpty(episode.GetStartDialogTable().DialogPhraseList);
				Assert.NotEmpty(episode.GetFinishDialogTable().DialogPhraseList);
				// Prize names use the episode value with two digits, so episode 7 expects Prize07.
				Assert.Equal(string.Format("Prize{0:00}", episodeIndex.Value), episode.ItemGameObject);
			}
			Assert.Equal(DialogType.Final, DataBase.GetDialog(DialogType.Final).DialogType);
		}

		[Fact]
		public void LevelSettingsComeFromTheTableOrTheGenerator()
		{
			var data = StateMachineData.Data;
			var tableLevel = SetInfoHelper.LevelSet.GetIndex(SetInfoHelper.EpisodeSet.MinIndex, SetInfoHelper.SublevelSet.MinIndex);
			var fromTable = data.GetLevelStartSettings(tableLevel);
			// The first sublevel of the first episode comes from the level table, with 10 item
			// groups and Pair mode.
			Assert.Equal(10, fromTable.ItemGroupCount);
			Assert.Equal(ParamVariant.Pair, fromTable.SetHogMode);

			var generatedLevel = new Index2<LevelSet>(5, 3);
			Assert.Null(DataBase.GetLevelTableIfExist(generatedLevel));
			// Level 5.3 has no table row, so its settings must match what the generator makes from
			// LevelPermutationSeed.
			var generated = data.GetLevelStartSettings(generatedLevel);
			var expected = StartSettingsGeneratorHelper.Generate(generatedLevel, data.GlobalSettings.LevelPermutationSeed);
			Assert.Equal(17, generated.ItemGroupCount);
			Assert.Equal(expected.SetHogMode, generated.SetHogMode);
			Assert.Equal(expected.MatchTimeS, generated.MatchTimeS);
			Assert.Equal(expected.UsedAtlasList, generated.UsedAtlasList);

			Assert.NotNull(data.ItemDatabase.GetItemTemplateCollection(fromTable));
			Assert.NotNull(data.ItemDatabase.GetItemTemplateCollection(generated));
		}

		[Fact]
		public void ProfileRecordSurvivesSerializeAndDeserialize()
		{
			var profileManager = StateMachineData.ProfileManager;
			profileManager.Create("Anna");
			var profile = profileManager.CurrentProfile;
			profile.Money = 42;
			profile.LevelStateList[3].Score.Logic = 1230;
			// Save stores the edited profile, and Load below reads it back.
			profileManager.CurrentProfileRecord.Save();

			var text = MiniJsonHelper.Serialize(profile);
			var copy = ProfileHelper.Deserialize(text);
			Assert.Equal("Anna", copy.PlayerName);
			Assert.Equal(42, copy.Money);
			Assert.Equal(profile.LevelStateList.Count, copy.LevelStateList.Count);
			Assert.Equal(1230, copy.LevelStateList[3].Score.Logic);
			Assert.Equal(profile.LevelStateList[3].LevelIndex, copy.LevelStateList[3].LevelIndex);
			Assert.Equal(profile.EpisodeStateList[0].LockStatus.Logic, copy.EpisodeStateList[0].LockStatus.Logic);
			// Serializing the copy gives the same text, so a JSON round trip loses or reorders no
			// field.
			Assert.Equal(text, MiniJsonHelper.Serialize(copy));

			profileManager.CurrentProfileRecord.Load();
			// After Load, the current profile serializes to the saved text.
			Assert.Equal(text, MiniJsonHelper.Serialize(profileManager.CurrentProfile));
			// Every fake profile holds one level state per level in LevelSet.
			Assert.All(profileManager.FakeProfileRecord, fake => Assert.Equal(SetInfoHelper.LevelSet.Count, fake.LevelStateList.Count));
		}

		[Fact]
		public void LevelTableSurvivesSaveAndLoad()
		{
			var tables = new Dictionary<int, LevelTable> { { 1, StartSettingsGeneratorHelper.Generate(new Index2<LevelSet>(3, 2), 0).ToLevelTable(new Index2<LevelSet>(3, 2)) } };
			tables[1].Id = 1;
			// The loader is rooted at the test folder, so the file is read back from
			// PersistentPath with plain File I/O.
			tables.SaveToXml("LevelTable", "LevelTable", new SystemResourceLoader(PersistentPath), "level_table.xml");

			var loaded = new Dictionary<int, LevelTable>();
			loaded.LoadFromXmlAdd(File.ReadAllText(Path.Combine(PersistentPath, "level_table.xml")));
			var table = loaded[1];
			// ToLevelTable names the table after its index, so 3 and 2 give Level 3.2.
			Assert.Equal("Level 3.2", table.Name);
			Assert.Equal(tables[1].ItemGroupCount, table.ItemGroupCount);
			Assert.Equal(tables[1].UsedAtlasList, table.UsedAtlasList);
			Assert.Equal(tables[1].BubbleHogModeSpeed, table.BubbleHogModeSpeed);
			Assert.Equal(tables[1].DragHogMode, table.DragHogMode);
		}
	}
}
