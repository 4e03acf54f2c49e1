using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class CheatTests
	{
		static string MainMenu(GameSession game) => game.NamePlayer("Alice", "key F1", "frames 1", "dump");

		[Fact]
		public void WithoutDevelopersFileF1ShowsNoCheats()
		{
			using var game = new GameSession();
			Assert.DoesNotContain("gui button:", MainMenu(game));
		}

		[Fact]
		public void CompleteAllLevelsIsSavedInTheProfile()
		{
			var data = GameSession.DataCopy("developers.txt", _ => "");
			try
			{
				using var game = new GameSession(data);
				Assert.Contains("gui button: Complete all levels", MainMenu(game));
				Assert.DoesNotContain("gui button:", game.Run("gui Complete all levels", "frames 1", "dump"));
				var profile = File.ReadAllText(Path.Combine(game.Persistent, "ProfileRecord_0.txt"));
				Assert.Contains("{\"levelIndex\":{\"Value1\":20,\"Value2\":7},\"stateType\":{\"logic\":2,\"visual\":2},\"score\":{\"logic\":3000,\"visual\":3000}}", profile);
				Assert.Contains("\"episodeIndex\":19,\"lockStatus\":{\"logic\":0,\"visual\":0},\"episodeItemStatus\":{\"logic\":1,\"visual\":1}", profile);
				var store = game.Run("click MainPanelGui/StoreButton", "frames 60", "dump");
				Assert.Contains("\nPrize19\n", store);
				Assert.DoesNotContain("\nPrize20\n", store);
				Assert.Empty(EngineHost.Exceptions);
			}
			finally
			{
				Directory.Delete(data, true);
			}
		}
	}
}
