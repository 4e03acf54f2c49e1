/*
 * Tests the hidden-object levels in two ways. Some drive the running game with clicks, taps and
 * drags and read the results back from dumps with regexes. Others build a HogProgress straight on
 * the session's state machine data and call its methods to check matching, timers and scoring. The
 * class itself is the IHogState handed to HogProgress. Helpers such as Pick and Match poll the
 * dump after every step, because a tap takes effect only after some frames.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using DataBaseLib;
using GameLogic;
using Xunit;
using static GameLogic.StartSettingsGeneratorHelper;
using ItemType = GameLogic.ItemType;

namespace Game.Tests
{
	/// <summary>
	/// Implements IHogState only so the model tests can pass this to HogProgress; SyncScore does
	/// nothing.
	/// </summary>
	public class HogTests : IHogState
	{
		const string Pause = "SettingsPanelGui/SettingsWindowPanelGui/";

		public void SyncScore() { }

		/// <summary>
		/// Picture joins the texture name with its uv rectangle, so two items count as the same
		/// picture only when they use the same region of the same atlas.
		/// </summary>
		record Item(string Path, int Layer, string Picture, float Glow);

		/// <summary>
		/// With no difficulty, only the main menu is reached, which is all the model tests need.
		/// For a later sublevel, its profile state is changed from logic 0/visual 0 to 1/1 before
		/// the level menu is opened. Level boxes are numbered in reverse: sublevel 1 is #8 and
		/// sublevel 4 is #5.
		/// </summary>
		static GameSession Level(string difficulty = null, int sublevel = 1)
		{
			var game = new GameSession("Alice");
			if (difficulty == null)
				return game;
			game.FirstPlay(difficulty);
			if (sublevel > 1)
				game.EditProfile(p => p.Replace(Sublevel(sublevel, 0, 0, 0), Sublevel(sublevel, 1, 1, 0)), "click MainPanelGui/PlayButton", "frames 60");
			game.Run($"click Container1/LevelBoxGui(Clone)#{9 - sublevel}", "frames 60");
			Assert.Contains("InstructionWindowPanelGui/Panel/MessageText text=\"• Find pairs of matching items.", game.Dump("InstructionWindowPanelGui"));
			game.Run("click InstructionWindowPanelGui/OkButton", "frames 30");
			return game;
		}

		/// <summary>
		/// Returns an empty string when the dump has no text attribute for that exact path.
		/// </summary>
		static string Text(GameSession game, string path) => Regex.Match(game.Dump(path), Regex.Escape(path) + " text=\"(.*)\"").Groups[1].Value;
		static int Counter(GameSession game) => int.Parse(Text(game, "CounterPanelGui/Text"));
		/// <summary>
		/// Dots are removed as thousands separators and "0" is put in front, so an empty score
		/// reads as 0. Example: "1.500" becomes "01500", which is 1500.
		/// </summary>
		static int Score(GameSession game) => int.Parse("0" + Text(game, "ScorePanelGui/Text").Replace(".", ""));
		/// <summary>
		/// Formats like the game's counters, with dots between thousands: 1500 gives "1,500" and
		/// then "1.500".
		/// </summary>
		static string Number(int value) => value.ToString("#,0", CultureInfo.InvariantCulture).Replace(',', '.');
		/// <summary>
		/// Builds the start of one sublevel entry in the profile JSON, up to the score's logic
		/// value. The trailing comma keeps a score of 1 from also matching 10.
		/// </summary>
		static string Sublevel(int sublevel, int logic, int visual, int score) => $"{{\"levelIndex\":{{\"Value1\":1,\"Value2\":{sublevel}}},\"stateType\":{{\"logic\":{logic},\"visual\":{visual}}},\"score\":{{\"logic\":{score},";
		/// <summary>
		/// Groups: 1 is the item path, 2 its layer, 3 the atlas texture, 4 the optional glow, 5 the
		/// uv. An item without glow gets 0.
		/// </summary>
		static List<Item> Items(GameSession game) => Regex.Matches(game.Dump("HogCenter"), @"(HogCenter/HogItem_(\d+)_\d+) texture=(atlas\S+) at=\S+(?: turn=\S+)?(?: glow=(\S+))? uv=(.*)").Select(m => new Item(m.Groups[1].Value, int.Parse(m.Groups[2].Value), m.Groups[3].Value + " " + m.Groups[5].Value, m.Groups[4].Success ? float.Parse(m.Groups[4].Value, CultureInfo.InvariantCulture) : 0)).ToList();
		/// <summary>
		/// Returns the x and y of the first at= in the dump, or an empty array when there is none.
		/// </summary>
		static int[] At(GameSession game, string path) => Regex.Match(game.Dump(path), @"at=(\d+),(\d+)").Groups.Values.Skip(1).Select(g => int.Parse(g.Value)).ToArray();
		/// <summary>
		/// Only glow of 0.5 or more counts as selected; the hint flash is found with any glow above
		/// 0.
		/// </summary>
		static HashSet<string> Selected(GameSession game) => Items(game).Where(i => i.Glow >= 0.5f).Select(i => i.Path).ToHashSet();
		/// <summary>
		/// Keeps pictures that appear exactly twice and puts first the pairs whose lower item lies
		/// highest, so the pairs least likely to be covered come first.
		/// </summary>
		static IEnumerable<string[]> Pairs(GameSession game) => Items(game).GroupBy(i => i.Picture).Where(g => g.Count() == 2).OrderByDescending(g => g.Min(i => i.Layer)).Select(g => g.Select(i => i.Path).ToArray());

		/// <summary>
		/// Repeats until the counter changes (a match was made), every path in the set is selected,
		/// or 30 tries pass. Each try taps the first unselected path. If the tap neither selected
		/// it nor matched, the item is dragged 2000 pixels toward the other side of the screen's
		/// middle (x 960), then tried again.
		/// </summary>
		static void Pick(GameSession game, string[] set)
		{
			var counter = Counter(game);
			for (var i = 0; i < 30 && Counter(game) == counter && !set.All(Selected(game).Contains); i++)
			{
				var path = set.First(p => !Selected(game).Contains(p));
				game.Run("tap " + path, "frames 10");
				if (Counter(game) == counter && !Selected(game).Contains(path))
					game.Run($"drag {path} {(At(game, path)[0] > 960 ? -2000 : 2000)} 0", "frames 40");
			}
			game.Run("frames 40");
		}

		/// <summary>
		/// Pairs is worked out again before each pick, because picked items leave the scene and
		/// items under them come up.
		/// </summary>
		static void Match(GameSession game, int count) => Enumerable.Range(0, count).ToList().ForEach(_ => Pick(game, Pairs(game).First()));

		/// <summary>
		/// An Easy level starts with a counter of 10, so ten matches win it.
		/// </summary>
		static int Win(GameSession game)
		{
			Match(game, 10);
			game.Run("frames 120");
			// Expected score is 1000 plus 500 for each hint left. One unused hint gives 1500,
			// shown as "1.500".
			var score = 1000 + 500 * int.Parse(Text(game, "HintButtonGui/Text"));
			Assert.Equal(Number(score), Text(game, "WinWindowPanelGui/ScoreText"));
			return score;
		}

		[Fact]
		public void LevelTakesTapsDragsAndSetsAndShowsInstructionFromItsButton()
		{
			using var game = Level("Easy");
			Assert.DoesNotContain("InstructionWindowPanelGui", game.Dump());
			game.Run("click HogFrame/InstructionButton", "frames 30");
			Assert.Contains("MessageText text=\"• Find pairs of matching items.", game.Dump("InstructionWindowPanelGui"));
			game.Run("click InstructionWindowPanelGui/OkButton", "frames 30");
			// The two items on the highest layers, found again on each call.
			List<Item> Top() => Items(game).OrderByDescending(i => i.Layer).Take(2).ToList();
			// Matches the top two items away while they share a picture, so the two tapped next
			// are sure not to match.
			while (Top()[0].Picture == Top()[1].Picture)
				Pick(game, Top().Select(i => i.Path).ToArray());
			// Tapping top[1] and then top[0] one at a time must only move the selection to top[0],
			// without a match or any score.
			var (counter, score, top) = (Counter(game), Score(game), Top());
			Pick(game, new[] { top[1].Path });
			Pick(game, new[] { top[0].Path });
			Assert.Equal((counter, score), (Counter(game), Score(game)));
			Assert.Equal(new[] { top[0].Path }, Selected(game));
			var at = At(game, top[0].Path);
			// Drags toward the middle of the screen, so the target stays on screen: 200
			// horizontally and 100 vertically.
			var (dx, dy) = (at[0] > 960 ? -200 : 200, at[1] > 540 ? -100 : 100);
			// Up to three drags, stopping once the item reports the new position.
			for (var i = 0; i < 3 && !game.Dump(top[0].Path).Contains($" at={at[0] + dx},{at[1] + dy} "); i++)
				game.Run($"drag {top[0].Path} {dx} {dy}", "frames 40");
			Assert.Contains($" at={at[0] + dx},{at[1] + dy} ", game.Dump(top[0].Path));
			Match(game, 1);
			// One match takes 1 from the counter and adds 100 to the score.
			Assert.Equal((counter - 1, score + 100), (Counter(game), Score(game)));
		}

		// Level 1.1 as a single-set level whose items don't come round again: it runs out of items before its total and opens with those it has.
		[Fact]
		public void ASingleSetLevelThatRunsOutOfItemsOpens()
		{
			// Rewrites only the first SetHogMode="2" … ActionHogMode="1" in the level table to
			// modes 1 and 5. The lazy .*? keeps the capture inside that one entry.
			using var game = new GameSession("Alice", "bundles/level_table.xml", t => new Regex("SetHogMode=\"2\"(.*?)ActionHogMode=\"1\"").Replace(t, "SetHogMode=\"1\"$1ActionHogMode=\"5\"", 1));
			game.FirstPlay();
			// Runs the click on another task with a 60-second limit, so a level that never opens
			// fails the test instead of hanging it.
			Assert.True(System.Threading.Tasks.Task.Run(() => game.Run("click Container1/LevelBoxGui(Clone)#8", "frames 60")).Wait(TimeSpan.FromSeconds(60)));
			Assert.Contains("MessageText text=\"Find all the items of the set", game.Dump("InstructionWindowPanelGui"));
		}

		[Fact]
		public void ShuffleLevelMovesItemsAfterTheShuffleTimeAndStaysPlayable()
		{
			using var game = Level("Easy", 4);
			Dictionary<string, string> Places() => Regex.Matches(game.Dump("HogCenter"), @"(HogCenter/HogItem_\S+) texture=\S+ at=(\S+)").ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value);
			var before = Places();
			// The shuffle timer times 30 frames, less 60, stops short of the shuffle, so no item
			// may have moved yet. The next 90 frames pass it.
			game.Run($"frames {GameplayHelper.GetShuffleTimer(GameplayMode.Easy) * 30 - 60}");
			Assert.Equal(before, Places());
			game.Run("frames 90");
			var after = Places();
			// More than three quarters of the items must have moved. With 20 items, at least 16
			// must have moved.
			Assert.True(before.Count(p => after[p.Key] != p.Value) > before.Count * 3 / 4);
			Match(game, 1);
			Assert.Equal(11, Counter(game));
		}

		[Fact]
		public void HintSpendsAHintAndFlashesAMatchingSet()
		{
			using var game = Level("Easy");
			game.Run("click HintButtonGui/Button", "frames 20");
			// Easy starts with one hint (see Win's scoring), so one use leaves "0".
			Assert.Equal("0", Text(game, "HintButtonGui/Text"));
			Assert.Contains("audio=help_loop", game.Dump("SoundManager"));
			var flash = Items(game).Where(i => i.Glow > 0).ToList();
			// The flash must be exactly two items showing one picture.
			Assert.Equal((2, 1), (flash.Count, flash.Select(i => i.Picture).Distinct().Count()));
			Pick(game, flash.Select(f => f.Path).ToArray());
			Assert.Equal(9, Counter(game));
		}

		[Fact]
		public void WinShowsScoreKeepsBestUnlocksNextReplaysAndReturnsToLevelMenu()
		{
			using var game = Level("Easy");
			var first = Win(game);
			// After the win, sublevel 1.1 is saved as logic 2/visual 1 with the score, and the
			// next entry, sublevel 1.2, is open as logic 1/visual 0.
			Assert.Contains(Sublevel(1, 2, 1, first) + "\"visual\":0}}," + Sublevel(2, 1, 0, 0), game.Profile);
			game.Run("click WinWindowPanelGui/ReplayButton", "frames 60");
			Assert.DoesNotContain("WinWindowPanelGui", game.Dump());
			Assert.Equal(10, Counter(game));
			// Spends the hint before the second win, so the second score is 1000 against the first
			// 1500, and the saved best must stay the first.
			game.Run("click HintButtonGui/Button", "frames 20");
			var second = Win(game);
			game.Run("click WinWindowPanelGui/OkButton", "frames 90");
			Assert.StartsWith("scene levelMenuState", game.Dump());
			Assert.Contains(Sublevel(1, 2, 2, Math.Max(first, second)), game.Profile);
			Assert.Contains($"ScorePanel/ScoreText text=\"{Number(Math.Max(first, second))}\"", game.Dump("Container1/LevelBoxGui(Clone)#8"));
			// Newlines are flattened so the negative lookahead can check that no "Lock" follows
			// the 1.2 label anywhere in the box.
			Assert.Matches("IconSimpleCurrent/SublevelIndex text=\"1.2\"(?!.*Lock)", game.Dump("Container1/LevelBoxGui(Clone)#7").Replace("\n", " "));
		}

		[Fact]
		public void ExpertLevelIsLostWhenTimeRunsOutAndOkRestartsIt()
		{
			using var game = Level("Expert");
			// Expert 1.1 has 240 seconds, and the frames spent closing the instruction have
			// already used two of them.
			Assert.Equal("3:58", Text(game, "TimerPanelGui/Text"));
			game.Run("frames 7230");
			Assert.Equal("0:00", Text(game, "TimerPanelGui/Text"));
			Assert.Contains("LoseWindowPanelGui/MessageText text=\"Time is up! Try again.\"", game.Dump("LoseWindowPanelGui"));
			game.Run("click LoseWindowPanelGui/OkButton", "frames 60");
			Assert.DoesNotContain("LoseWindowPanelGui", game.Dump());
			// Only "3:5" is compared, because the timer runs during the 60 frames after the
			// restart.
			Assert.Equal((10, "3:5"), (Counter(game), Text(game, "TimerPanelGui/Text")[..3]));
		}

		[Fact]
		public void PauseContinuesRestartsSkipsAndLeavesToLevelMenu()
		{
			using var game = Level("Expert");
			var timer = Text(game, "TimerPanelGui/Text");
			// The timer must not change during the 120 frames the pause window is open.
			game.Run("click HogFrame/CloseButton", "frames 120");
			foreach (var text in new[] { "Caption text=\"Pause\"", "BackButton/Text text=\"Continue\"", "RestartButton/Text text=\"Restart\"", "SkipButton/Text text=\"Skip level\"", "LevelMenuButton/Text text=\"Levels\"" })
				Assert.Contains(text, game.Dump("SettingsPanelGui"));
			Assert.Equal(timer, Text(game, "TimerPanelGui/Text"));
			game.Run($"click {Pause}BackButton", "frames 60");
			Assert.DoesNotContain("SettingsWindowPanelGui", game.Dump());
			Assert.NotEqual(timer, Text(game, "TimerPanelGui/Text"));
			Match(game, 1);
			game.Run("click HogFrame/CloseButton", "frames 30", $"click {Pause}RestartButton", "frames 60");
			// Restart puts back the counter of 10 and a score of "0", even after the match made
			// before.
			Assert.Equal((10, "0", "3:5"), (Counter(game), Text(game, "ScorePanelGui/Text"), Text(game, "TimerPanelGui/Text")[..3]));
			game.Run("click HogFrame/CloseButton", "frames 30", $"click {Pause}SkipButton", "frames 90");
			Assert.StartsWith("scene levelMenuState", game.Dump());
			// Skipping saves sublevel 1.1 as logic 3/visual 3 with score 0 and opens 1.2 as 1/1.
			Assert.Contains(Sublevel(1, 3, 3, 0) + "\"visual\":0}}," + Sublevel(2, 1, 1, 0), game.Profile);
			game.Run("click Container1/LevelBoxGui(Clone)#7", "frames 60", "click HogFrame/CloseButton", "frames 30", $"click {Pause}LevelMenuButton", "frames 60");
			Assert.StartsWith("scene levelMenuState", game.Dump());
		}

		/// <summary>
		/// Needs a running session, because it uses the data, profile manager and state machine of
		/// MainMono._stateMachine. The instruction is hidden so the level's timers run.
		/// </summary>
		HogProgress Progress(HogStartSettings settings, GameplayMode gameplayMode)
		{
			var data = MainMono._stateMachine.StateMachineData;
			var progress = new HogProgress(settings, gameplayMode, data.Data.ItemDatabase, data.ProfileManager, MainMono._stateMachine, this);
			progress.Start();
			progress.HideInstruction();
			return progress;
		}

		/// <summary>
		/// Generated settings for level 2.1 with the first two modes set to mode and no third mode.
		/// </summary>
		static HogStartSettings Modes(Mode mode) => Generate(new ModeStruct { LevelIndex = new Index2<LevelSet>(2, 1), Mode1 = mode, Mode2 = mode, Mode3 = Mode.None });
		/// <summary>
		/// Lists every subset of the given size among unpicked main items of one template, using
		/// bit masks 1 to 2^n−1. Example: three items with size 2 give masks 3, 5 and 6.
		/// </summary>
		static IEnumerable<List<ItemProgress>> Sets(HogProgress progress, int size) => progress.ItemProgressList.Where(i => i.ItemType == ItemType.Main && !i.Picked).GroupBy(i => i.ItemInfo.ItemTemplate).SelectMany(g => Enumerable.Range(1, (1 << g.Count()) - 1).Select(mask => g.Where((_, i) => (mask >> i & 1) == 1).ToList()).Where(s => s.Count == size));
		static void Tap(HogProgress progress, IEnumerable<ItemProgress> items) => items.ToList().ForEach(i => progress.OnClick(i, i.Position));

		[Theory]
		[InlineData(Mode.SeveralHeap, 2, null, false)]
		[InlineData(Mode.Triple, 3, null, false)]
		[InlineData(Mode.BananaMode, 1, null, false)]
		[InlineData(Mode.ColorPickSame, 2, "Color", true)]
		[InlineData(Mode.ColorPickDifferent, 2, "Color", false)]
		[InlineData(Mode.SizePickSame2, 2, "Size", true)]
		[InlineData(Mode.SizePickDifferent2, 2, "Size", false)]
		[InlineData(Mode.SplitHorizontal, 2, "Split", false)]
		[InlineData(Mode.SplitCross, 4, "Split", false)]
		public void SetsMatchByTheLevelModes(Mode mode, int size, string attribute, bool same)
		{
			using var game = Level();
			var progress = Progress(Modes(mode), GameplayMode.Easy);
			// A set is valid if the mode has no attribute. For "same" its values must all be
			// equal; otherwise there must be size different values.
			bool Valid(List<ItemProgress> set) => attribute == null || set.Select(i => attribute == "Color" ? i.ItemInfo.ColorValue : attribute == "Size" ? i.ItemInfo.SizeValue : i.ItemInfo.SplitValue).Distinct().Count() == (same ? 1 : size);
			var good = Sets(progress, size).First(Valid);
			// other comes from another template. It is a Waste item in the single-item mode, where
			// any main item alone would already be a set.
			var other = progress.ItemProgressList.First(i => i.ItemType == (size == 1 ? ItemType.Waste : ItemType.Main) && i.ItemInfo.ItemTemplate != good[0].ItemInfo.ItemTemplate);
			// Every invalid set, plus the good set with its last item swapped for other, is tapped
			// after other, and none of them may count as a match.
			foreach (var set in Sets(progress, size).Where(s => !Valid(s) && s[0].ItemInfo.ItemTemplate != other.ItemInfo.ItemTemplate).Append(good.Take(size - 1).Append(other).ToList()))
				Tap(progress, set.Prepend(other));
			// The generated level starts at a match count of 16, so nothing was matched yet.
			Assert.Equal(16, progress.MatchCount);
			Tap(progress, good);
			Assert.Equal((15, true), (progress.MatchCount, good.All(i => i.Picked)));
		}

		[Theory]
		[InlineData(GameplayMode.Expert, 1, 1, 240, 0)]
		[InlineData(GameplayMode.Expert, 2, 4, 30, 5)]
		[InlineData(GameplayMode.Easy, 2, 4, 30, 0)]
		public void TableOrGeneratedLevelsGiveExpertATimeLimitAndTimeBonus(GameplayMode gameplayMode, int episode, int sublevel, int time, int bonus)
		{
			using var game = Level();
			var progress = Progress(MainMono._stateMachine.StateMachineData.Data.GetLevelStartSettings(new Index2<LevelSet>(episode, sublevel)), gameplayMode);
			// Table level 1.1 gives 240 seconds. Generated 2.4 gives 30 seconds, plus 5 per match
			// in Expert only.
			Assert.Equal(time, progress.GetTimeLeft());
			Tap(progress, Sets(progress, 2).First());
			Assert.Equal(time + bonus, progress.GetTimeLeft());
			// Half a second before the limit the level is still running. One more second ends it
			// only in Expert; Easy has no time limit.
			progress.OnUpdate(time + bonus - 0.5f);
			Assert.False(progress.IsGameplayCompleted());
			progress.OnUpdate(1);
			Assert.Equal(gameplayMode == GameplayMode.Expert, progress.IsGameplayCompleted());
		}

		// Expert restriction level: a change that finds no new item stops the changes, and a restart of the level starts them again.
		[Fact]
		public void RestrictionChangesStartAgainWhenTheLevelRestarts()
		{
			using var game = Level();
			var progress = Progress(Modes(Mode.RestrictionShape), GameplayMode.Expert);
			// Marks every item outside the restriction templates as picked, so the next
			// restriction change finds no new item.
			progress.ItemProgressList.Where(i => progress.RestrictionArray.All(r => r.ItemTemplate != i.ItemInfo.ItemTemplate)).ToList().ForEach(i => i.Picked = true);
			progress.OnUpdate(progress.StartSettings.RestrictionTimerS);
			progress.ChangeRestriction();
			progress.OnUpdate(progress.StartSettings.RestrictionTimerS);
			Assert.False(progress.CheckRestrictionTimer());
			progress.Restart();
			progress.OnUpdate(progress.StartSettings.RestrictionTimerS);
			Assert.True(progress.CheckRestrictionTimer());
		}

		/// <summary>
		/// Easy: 16 sets at 100 each, plus 500 when the one hint is unused. Expert pays 100 times
		/// the ordinal of each set (100·16·17/2 = 13600) and adds 1800 for time left.
		/// </summary>
		[Theory]
		[InlineData(GameplayMode.Easy, false, 16 * 100 + 500)]
		[InlineData(GameplayMode.Easy, true, 16 * 100)]
		[InlineData(GameplayMode.Expert, false, 100 * 16 * 17 / 2 + 500 + 1800)]
		[InlineData(GameplayMode.Expert, true, 100 * 16 * 17 / 2 + 1800)]
		public void ScoreCountsSetsUnusedHintsAndExpertTimeLeft(GameplayMode gameplayMode, bool useHint, int score)
		{
			using var game = Level();
			var progress = Progress(Modes(Mode.SeveralHeap), gameplayMode);
			if (useHint)
				progress.UseHint();
			while (!progress.IsWin())
				Tap(progress, Sets(progress, 2).First());
			// Ends the level so the score is final and saved to the profile.
			progress.ForceGameplayCompleted();
			Assert.Equal(score, progress.Score);
			Assert.Contains($"\"Value2\":1}},\"stateType\":{{\"logic\":2,\"visual\":0}},\"score\":{{\"logic\":{score},", game.Profile);
		}
	}
}
