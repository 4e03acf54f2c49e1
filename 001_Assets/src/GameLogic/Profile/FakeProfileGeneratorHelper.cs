/*
 * Writes one profile record file per fake profile index into the working directory, as hand-built
 * JSON-style text. Every episode and every level of every episode gets an entry, the levels with a
 * score computed from the level's start settings, the profile's position among all fake profiles
 * and a random offset. One Random instance is shared across all profiles, so the scores depend on
 * the order in which files are generated.
 */
using System;
using System.IO;
using Utils;


namespace GameLogic
{
	public static class FakeProfileGeneratorHelper
	{
		public static void GenerateAll(Data data, System.Random random)
		{
			foreach (var fakeProfileIndex in SetInfoHelper.FakeProfileSet)
			{
				GenerateFakeProfile(fakeProfileIndex, data, random);
			}
		}

		public static string GetFakeProfileFileName(Index1<FakeProfileSet> fakeProfileIndex)
		{
			return string.Format("FakeProfileRecord_{0}.txt", fakeProfileIndex);
		}

		static void GenerateFakeProfile(Index1<FakeProfileSet> fakeProfileIndex, Data data, System.Random random)
		{
			var fileName = FakeProfileGeneratorHelper.GetFakeProfileFileName(fakeProfileIndex);
			// The relative file name places the file in the current working directory, and an
			// existing file of that name is overwritten.
			using (StreamWriter file = new StreamWriter(fileName))
			{
				file.WriteLine("{");
				file.WriteLine("	\"currentEpisodeIndex\": 1, ");
				file.WriteLine("	\"playerName\": \"FakePlayer\",");
				file.WriteLine("	\"deviceId\": \"\",");
				file.WriteLine("	\"episodeStateList\": [");
				WriteEpisodeList(file);
				file.WriteLine("	],");
				file.WriteLine("	\"levelStateList\": [");
				WriteSublevelList(file, fakeProfileIndex, data, random);
				file.WriteLine("	],");
				file.WriteLine("	\"money\": 0,");
				file.WriteLine("	\"mainLevelCompleteShowed\": false,");
				file.WriteLine("	\"storeTextShowed\": false,");
				file.WriteLine("	\"finalDialogShowed\": {");
				file.WriteLine("		\"logic\": 1,");
				file.WriteLine("		\"visual\": 1");
				file.WriteLine("	}");
				file.WriteLine("}");
			}
		}

		static void WriteEpisodeList(StreamWriter file)
		{
			foreach (var episodeIndex in SetInfoHelper.EpisodeSet)
			{
				file.WriteLine("	{");
				// Only calls with an argument treat the text as a format string, so a literal
				// brace added to these lines would need doubling.
				file.WriteLine("		\"episodeIndex\": {0},", episodeIndex);
				file.WriteLine("		\"lockStatus\": {");
				file.WriteLine("			\"logic\": 0,");
				file.WriteLine("			\"visual\": 0");
				file.WriteLine("		},");
				file.WriteLine("		\"episodeItemStatus\": {");
				file.WriteLine("			\"logic\": 1,");
				file.WriteLine("			\"visual\": 1");
				file.WriteLine("		},");
				file.WriteLine("		\"startDialogShowed\": {");
				file.WriteLine("			\"logic\": 0,");
				file.WriteLine("			\"visual\": 0");
				file.WriteLine("		}");
				file.WriteLine("	},");
			}
		}

		static void WriteSublevelList(StreamWriter file, Index1<FakeProfileSet> fakeProfileIndex, Data data, System.Random random)
		{
			foreach (var episodeIndex in SetInfoHelper.EpisodeSet)
			{
				foreach (var sublevelIndex in SetInfoHelper.SublevelSet)
				{
					// Puzzle sublevels are written too, with a score of zero.
					var playerScore = FakeProfileGeneratorHelper.GetPlayerScore(SetInfoHelper.LevelSet.GetIndex(episodeIndex, sublevelIndex), fakeProfileIndex, data, random);

					file.WriteLine("	{");
					file.WriteLine("		\"levelIndex\": {");
					file.WriteLine("			\"Value1\": {0},", episodeIndex);
					file.WriteLine("			\"Value2\": {0}", sublevelIndex);
					file.WriteLine("		},");
					file.WriteLine("		\"stateType\": {");
					file.WriteLine("			\"logic\": 2,");
					file.WriteLine("			\"visual\": 2");
					file.WriteLine("		},");
					file.WriteLine("		\"score\": {");
					file.WriteLine("			\"logic\": {0},", playerScore);
					file.WriteLine("			\"visual\": {0}", playerScore);
					file.WriteLine("		}");
					file.WriteLine("	},");
				}
			}
		}

		static int GetPlayerScore(Index2<LevelSet> levelIndex, Index1<FakeProfileSet> fakeProfileIndex, Data data, Random random)
		{
			if (SetInfoHelper.GetSublevelIndex(levelIndex) == GameplayHelper.PuzzleIndex)
			{
				return 0;
			}

			var levelStartSettings = data.GetLevelStartSettings(levelIndex);
			// With ItemGroupCount 4, min is 4*100+500 = 900 and max is 4*100*2.5+1000 = 2000.
			var min = levelStartSettings.ItemGroupCount * 100 + 500;
			var max = levelStartSettings.ItemGroupCount * 100 * 2.5f + 1000;

			// The interpolated value gets a random 0 to 499 added, since Next's upper bound is
			// exclusive, and the cast drops the fraction.
			var value = (int)(Helper.Interpolate(fakeProfileIndex.Value, SetInfoHelper.FakeProfileSet.Count, min, max) + random.Next(0, 500));
			return FakeProfileGeneratorHelper.Quantize(value, 10);
		}

		static int Quantize(int value, int step)
		{
			// Integer division rounds down to a multiple of step for positive values: 1234 with
			// step 10 gives 1230.
			return (value / step) * step;
		}
	}
}
