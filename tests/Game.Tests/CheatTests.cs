/*
 * Runs the game through GameSession commands to check the F1 cheat panel. With no developers.txt
 * given, no gui button shows. With one, pressing Complete all levels closes the panel and writes
 * finished states into the saved profile, which the store then reflects.
 */
using Xunit;

namespace Game.Tests
{
	public class CheatTests
	{
		[Fact]
		public void WithoutDevelopersFileF1ShowsNoCheats()
		{
			using var game = new GameSession("Alice");
			Assert.DoesNotContain("gui button:", game.Run("key F1", "frames 1", "dump"));
		}

		[Fact]
		public void CompleteAllLevelsIsSavedInTheProfile()
		{
			using var game = new GameSession("Alice", "developers.txt", _ => "");
			Assert.Contains("gui button: Complete all levels", game.Run("key F1", "frames 1", "dump"));
			Assert.DoesNotContain("gui button:", game.Run("gui Complete all levels", "frames 1", "dump"));
			var profile = game.Profile;
			Assert.Contains("{\"levelIndex\":{\"Value1\":20,\"Value2\":7},\"stateType\":{\"logic\":2,\"visual\":2},\"score\":{\"logic\":3000,\"visual\":3000}}", profile);
			Assert.Contains("\"episodeIndex\":19,\"lockStatus\":{\"logic\":0,\"visual\":0},\"episodeItemStatus\":{\"logic\":1,\"visual\":1}", profile);
			var store = game.Run("click MainPanelGui/StoreButton", "frames 60", "dump");
			Assert.Contains("\nPrize19\n", store);
			Assert.DoesNotContain("\nPrize20\n", store);
		}
	}
}
