/*
 * Checks the leaderboard and more-games windows on the main menu through the dumps of a running
 * session. Rows flattens the board's container dump into one line of its text values, so a whole
 * ranking can be compared as one string. The leaderboard test first edits the profile to give
 * level 1.1 a completed state with a score of 4500, so the local player is ranked. The more-games
 * test captures standard output to see the address a button opens.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
	public class LeaderboardTests
	{
		const string Board = "LeaderboardWindowPanelGui";

		static string Rows(GameSession game)
		{
			// Takes every text value in dump order, which gives name, rank and score for each row.
			return string.Join(" ", game.Dump(Board + "/LeaderboardContainerGui").Split('\n')
				.Select(line => Regex.Match(line, "text=\"(.*)\"")).Where(m => m.Success).Select(m => m.Groups[1].Value));
		}

		[Fact]
		public void LeaderboardShowsFakeAndLocalPlayersInTotalAndPerLevel()
		{
			using var game = new GameSession("Zed");
			// Only the first entry with state logic 1/visual 1 and score 0, level 1.1, becomes
			// completed with 4500.
			game.EditProfile(p => new Regex("\"stateType\":{\"logic\":1,\"visual\":1},\"score\":{\"logic\":0").Replace(p, "\"stateType\":{\"logic\":2,\"visual\":2},\"score\":{\"logic\":4500", 1), "click MainPanelGui/LeaderboardButton", "frames 30");
			Assert.Equal("Emma 1. 872.460 Daniel 2. 752.760 Clara 3. 631.140 Bob 4. 504.210 Alice 5. 381.440 Zed (you) 6. 4.500", Rows(game));
			Assert.Contains(Board + "/HeaderText text=\"Total\"", game.Dump(Board));
			// Total is the first page, so its right arrow is disabled.
			Assert.Contains(Board + "/HeaderText/RightButton button disabled", game.Dump(Board));

			game.Run("click " + Board + "/LocalButton", "frames 30");
			// The local view starts at level 1.1, where 4500 ranks the local player second.
			Assert.Equal("Emma 1. 4.880 Zed (you) 2. 4.500 Daniel 3. 4.120 Clara 4. 3.800 Bob 5. 3.060 Alice 6. 2.160", Rows(game));
			Assert.Contains(Board + "/HeaderText text=\"Level 1.1\"", game.Dump(Board));

			game.Run("click " + Board + "/HeaderText/RightButton", "frames 30");
			// Level 1.2 has no score from the local player, so only five rows are shown.
			Assert.Equal("Emma 1. 5.220 Daniel 2. 4.070 Clara 3. 3.620 Bob 4. 3.040 Alice 5. 2.480", Rows(game));
			Assert.Contains(Board + "/HeaderText text=\"Level 1.2\"", game.Dump(Board));

			game.Run("click " + Board + "/HeaderText/LeftButton", "frames 30");
			Assert.Contains(Board + "/HeaderText text=\"Level 1.1\"", game.Dump(Board));
			game.Run("click " + Board + "/OkButton", "frames 30");
			Assert.DoesNotContain(Board, game.Dump());
		}

		[Fact]
		public void MoreGamesOpensEachGamesAddress()
		{
			using var game = new GameSession("Zed");
			Assert.Contains("UiMenuLayoutGui/MoreGamesButton/Text text=\"More games\"", game.Dump());
			game.Run("click UiMenuLayoutGui/MoreGamesButton", "frames 30");
			var dump = game.Dump("UiMoreGamesGui");
			Assert.Contains("Grid/Button1 sprite=hidden_park button", dump);
			Assert.Contains("Grid/Button3 sprite=secret_manor button", dump);
			Assert.DoesNotContain("Button4", dump);

			var output = new StringWriter();
			var stdout = Console.Out;
			// The address is written to standard output, so it is captured here. The original
			// writer comes back in finally even when the click throws.
			Console.SetOut(output);
			try
			{
				game.Run("click UiMoreGamesGui/Panel/Grid/Button2");
			}
			finally
			{
				Console.SetOut(stdout);
			}
			Assert.Contains("OpenURL: https://example.com/games/mosaic_trip", output.ToString());

			game.Run("click UiMoreGamesGui/Panel/HideButton", "frames 30");
			Assert.DoesNotContain("UiMoreGamesGui", game.Dump());
		}
	}
}
