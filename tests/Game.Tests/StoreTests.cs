/*
 * Prize-room tests through a full game session. Prizes are granted either by editing the profile
 * text or by calling the profile manager and store state directly. The store scene, the saved
 * profile flags and the character dialogues that follow are then checked in the dump. The ordering
 * test completes every level through GUI commands shown after pressing F1.
 */
using System.Linq;
using GameLogic;
using Xunit;

namespace Game.Tests
{
	public class StoreTests
	{
		const string Message = "Canvas/MessagePanelGui(Clone)/MainPanel";
		const string Text = "DialogTextPanelGui/Text text=\"";

		/// <summary>
		/// Dump text expected when character pers speaks: the character panel with its sprite and
		/// animator, then the dialogue text line; pers is appended to the sprite name after a 0.
		/// </summary>
		static string Says(int pers, string text) => "PersPanel sprite=00_character_dialog_0" + pers + " animator=show\nDialogTextPanelGui\n" + Text + text + "\"";

		static void SolvePuzzle(int episode)
		{
			// Skips playing the puzzle. It marks the episode's prize unlocked, queues the final
			// dialogue for the last episode or the next episode's start dialogue otherwise, and
			// switches straight to the store state.
			var profile = MainMono._stateMachine.StateMachineData.ProfileManager;
			// Episode numbers count from 1, so episode 1 is MinIndex plus 0.
			var index = SetInfoHelper.EpisodeSet.MinIndex.Plus(episode - 1);
			profile.SetEpisodeItemStatus(index, EpisodeItemStatus.Unlocked);
			if (index == SetInfoHelper.EpisodeSet.MaxIndex)
				profile.SetNeedShowFinalDialog();
			else
				profile.SetEpisodeNeedShowStartDialog(index.Plus(1));
			MainMono._stateMachine.SetStoreState(true);
		}

		[Fact]
		public void StoreButtonShowsWonPrizesAndTheGreetingOnceThenClosesToMainMenu()
		{
			using var game = new GameSession("Alice");
			const string Prize3 = "\"episodeIndex\":3,\"lockStatus\":{\"logic\":1,\"visual\":1},\"episodeItemStatus\":{\"logic\":";
			// Episode 3's prize is marked won in the saved profile before the store opens, so
			// Prize03 is listed while Prize01 is not.
			var store = game.EditProfile(p => p.Replace(Prize3 + "0,\"visual\":0}", Prize3 + "1,\"visual\":1}"), "click MainPanelGui/StoreButton", "frames 60", "dump");
			Assert.StartsWith("scene storeState + mosaicBackground_prizes", store);
			Assert.Contains("\nPrize03\n", store);
			Assert.DoesNotContain("\nPrize01\n", store);
			Assert.Contains(Message + "/Caption text=\"This is the prize room. Every prize you win is kept here.\"", store);
			// storeTextShowed is saved once the message appears, so after Restart the store opens
			// without it.
			Assert.Contains("\"storeTextShowed\":true", game.Profile);
			game.Run("click " + Message + "/OkButton", "frames 30", "click StoreTopRightPanelGui/CloseButton", "frames 60");
			Assert.StartsWith("scene mainMenuState", game.Dump());
			game.Restart();
			store = game.Run(GameSession.ToMainMenu, "click MainPanelGui/StoreButton", "frames 60", "dump");
			Assert.Contains("\nPrize03\n", store);
			Assert.DoesNotContain("MessagePanelGui", store);
		}

		[Fact]
		public void NewPrizeAppearsAndIsSavedThenTheEpisodeDialoguePlaysInTheCurrentLanguage()
		{
			using var game = new GameSession("Alice");
			const string Languages = "SettingsPanelGui/LanguageWindowPanelGui";
			game.Run("click MainPanelGui/SettingsButton", "frames 30", "click SettingsPanelGui/SettingsWindowPanelGui/LanguageButton", "frames 30", "click " + Languages + "/ScrollArea/ScrollPanel/LanguageButtonGui(Clone)#2",
				"click " + Languages + "/OkButton", "frames 30", "click SettingsPanelGui/SettingsWindowPanelGui/OkButton", "frames 30");
			// The language is switched to Russian before FirstPlay, so the first dialogue is
			// already in Russian.
			Assert.Contains(Says(1, "Добро пожаловать: Лесная поляна! Здесь спрятано много вещей."), game.FirstPlay());
			Assert.StartsWith("scene levelMenuState", game.Dump());
			SolvePuzzle(1);
			// 150 frames let the store show the new prize and start episode 2's opening dialogue.
			var store = game.Run("frames 150", "dump");
			Assert.Contains("\nPrize01\n", store);
			Assert.Contains("\"episodeIndex\":1,\"lockStatus\":{\"logic\":1,\"visual\":1},\"episodeItemStatus\":{\"logic\":1,\"visual\":1}", game.Profile);
			Assert.Contains(Says(2, "Добро пожаловать: Старая мельница! Здесь спрятано много вещей."), store);
			// Each tap on the text advances one line; after the second line the level menu
			// returns.
			Assert.Contains(Says(1, "Давайте найдём их все, и модель мельницы будет нашим призом!"), game.Run("tap DialogTextPanelGui/Text", "frames 60", "dump"));
			Assert.StartsWith("scene levelMenuState", game.Run("tap DialogTextPanelGui/Text", "frames 60", "dump"));
		}

		[Fact]
		public void LastPrizeBringsFireworksAndTheFinalDialogue()
		{
			using var game = new GameSession("Alice");
			game.FirstPlay();
			SolvePuzzle(20);
			var store = game.Run("frames 150", "dump");
			Assert.Contains("\nPrize20\n", store);
			// Fireworks show with the final dialogue's first line and are gone by its second.
			Assert.Contains("SceneCanvas/Fireworks", store);
			Assert.Contains(Says(1, "All twenty prizes are collected. What a journey!"), store);
			Assert.Contains("\"finalDialogShowed\":{\"logic\":1,\"visual\":1}", game.Profile);
			store = game.Run("tap DialogTextPanelGui/Text", "frames 90", "dump");
			Assert.Contains(Says(2, "Thank you for playing with us!"), store);
			Assert.DoesNotContain("Fireworks", store);
			Assert.StartsWith("scene levelMenuState", game.Run("tap DialogTextPanelGui/Text", "frames 60", "dump"));
		}

		[Fact]
		public void DialoguesFollowEpisodeStartThenEpisodeFinishThenFinal()
		{
			using var game = new GameSession("Alice", "developers.txt", _ => "");
			var seen = game.FirstPlay();
			game.Run("click LevelTopRightPanelGui/CloseButton", "frames 60", "key F1", "gui Complete all levels", "click MainPanelGui/PlayButton", "frames 60", "click LevelPanelGui/DotPanel/PageDot_20", "frames 60",
				"click Container20/LevelBoxGui(Clone)", "frames 60", "key F1", "gui Complete", "frames 60", "tap MainMono", "frames 60", "click AchievementPanelGui/OkButton", "frames 60");
			// Four more dumps, one per tap and 150 frames apart, add the later dialogues to what
			// FirstPlay already showed.
			seen += string.Concat(Enumerable.Range(0, 4).Select(i => game.Run("dump", "tap MainMono", "frames 150")));
			// Position of each expected line in the collected text; none may be missing, and they
			// must appear in this order.
			var order = new[] { "Hello! I am the Green Hedgehog", "Welcome to the Forest Clearing!", "You found everything in the Royal Palace.", "All twenty prizes are collected." }.Select(t => seen.IndexOf(Text + t)).ToList();
			Assert.DoesNotContain(-1, order);
			Assert.Equal(order.OrderBy(i => i), order);
		}
	}
}
