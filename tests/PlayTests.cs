/*
 * Drives the game end to end through HostRun. Each test seeds stored player preferences with
 * SetPrefs, feeds Play a script of commands such as taps, drags, waits and shows, and checks the
 * printed output and the preferences left behind. The static helpers build the seeded key/value
 * pairs: a reward already taken, tutorials already seen and a saved puzzle. They also split output
 * into what each show printed and read back JSON records, timers and hint counts. Drags solves a
 * board in its own throwaway run, so its drags only work when replayed in a run that shows the
 * same board. A run may call Play several times, and later calls see what earlier ones stored.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

/// <summary>
/// The game, played through the host as a player would.
/// </summary>
public class PlayTests
{
	/// <summary>
	/// The daily reward dates of a player who took today's reward.
	/// </summary>
	public static (string, object)[] Today(int daysBack = 0, int lastReceive = 0)
	{
		// Both dates share one UTC timestamp, daysBack days before now, with slashes and a 24-hour
		// clock; with the defaults it is now and lastReceive is 0.
		string start = DateTime.UtcNow.AddDays(-daysBack).ToString("yyyy/MM/dd HH:mm:ss");
		return new (string, object)[] { ("dailyRewardStartDate", start), ("dailyRewardDate", start), ("lastReceive", lastReceive) };
	}

	/// <summary>
	/// Today's reward taken and every tutorial seen, then the given values.
	/// </summary>
	public static (string, object)[] Returning(params (string, object)[] more)
	{
		// Every first-time flag is false, so the tutorials keyed by these flags count as seen; the
		// options are stored as one JSON string.
		string options = "{\"isFirstEasyMode\":false,\"isFirstNormalMode\":false,\"isFirstHardMode\":false,\"isFirstQuiz\":false,\"isFirstPlay\":false}";
		// The caller's pairs come last, so a caller that passes data.options again, as the quiz
		// test does, lists its value after this one.
		return Today().Append(("data.options", options)).Concat(more).ToArray();
	}

	/// <summary>
	/// An unfinished puzzle saved at that package, level and question.
	/// </summary>
	public static (string, object) Saved(int package, int level, int question = 0, int timer = 0)
	{
		// Doubled braces are literal braces in string.Format; Saved(0, 0, 0, 60) gives
		// {"lastPackageNum":0,"lastLevelNum":0,"lastQuestion":0,"timer":60}.
		return ("data.saveData", string.Format("{{\"lastPackageNum\":{0},\"lastLevelNum\":{1},\"lastQuestion\":{2},\"timer\":{3}}}", package, level, question, timer));
	}

	/// <summary>
	/// The drags that find each word of that board, read from the board shown.
	/// </summary>
	public static string[] Drags(int package, int level, int question = 0)
	{
		// The run is seeded to resume straight into that board, so a single show prints it; the
		// run is disposed before the caller replays the drags.
		using (HostRun run = new HostRun())
		{
			run.SetPrefs(Returning(Saved(package, level, question)));
			return HostRun.Solve(HostRun.LastShow(run.Play("show")));
		}
	}

	/// <summary>
	/// What each show printed, in order.
	/// </summary>
	public static string[] Shows(string output)
	{
		// Splitting on the echoed "> show" leaves the text before the first show at index 0, which
		// Skip drops. Each remaining piece is cut at the next echoed prompt, so "> show\nX\n> tap
		// B\n> show\nY" gives ["\nX", "\nY"].
		return output.Split("> show").Skip(1).Select(shown => shown.Split("\n> ")[0]).ToArray();
	}

	/// <summary>
	/// The stored player state kept as JSON under that key.
	/// </summary>
	public static JsonNode Record(HostRun run, string key)
	{
		// The record is a string preference holding JSON, and callers read fields such as IsClear
		// or starCount from the parsed node.
		return JsonNode.Parse((string)run.Prefs["strings"][key]);
	}

	/// <summary>
	/// The timer a show printed, in seconds.
	/// </summary>
	public static int Timer(string shown)
	{
		// Takes the five characters after "Timer: " as mm:ss, so "Timer: 02:05" gives 2*60+5 =
		// 125; a show with no timer makes the index throw.
		string[] time = shown.Split("Timer: ")[1].Substring(0, 5).Split(':');
		return int.Parse(time[0]) * 60 + int.Parse(time[1]);
	}

	/// <summary>
	/// The hint count in the wallet, read from the integer preferences.
	/// </summary>
	public static int Hints(HostRun run)
	{
		return (int)run.Prefs["ints"]["Wallet.hint"];
	}

	/// <summary>
	/// With nothing seeded this is a first start: ads run, no EU setting means no consent prompt,
	/// and the last show is the menu.
	/// </summary>
	[Fact]
	public void StartShowsTheMenuWithAdsForAPlayerWhoHasNotPaid()
	{
		using (HostRun run = new HostRun())
		{
			string output = run.Play("show");
			Assert.Contains("[ads] run", output);
			Assert.DoesNotContain("[gdpr]", output);
			Assert.Contains("page: MainScene", HostRun.LastShow(output));
		}
	}

	[Fact]
	public void StartInTheEuAsksForConsentOnceBeforeTheMenu()
	{
		using (HostRun run = new HostRun())
		{
			run.Environment["WORDSEARCH_EU"] = "1";
			string output = run.Play("show");
			// IndexOf gives -1 when absent, so this range passes only if [gdpr] is printed and
			// comes before [alarm]; the second Play checks that consent is not asked again.
			Assert.InRange(output.IndexOf("[gdpr]"), 0, output.IndexOf("[alarm]"));
			Assert.Contains("page: MainScene", HostRun.LastShow(output));
			Assert.DoesNotContain("[gdpr]", run.Play());
		}
	}

	[Fact]
	public void StartWithASavedPuzzleOpensItOverTheLevelListAndTheMenu()
	{
		using (HostRun run = new HostRun())
		{
			run.SetPrefs(Returning(Saved(1, 0)));
			// Each escape steps back one page: the puzzle for package 1, then its NORMAL level
			// list, then the menu.
			string[] shows = Shows(run.Play("show", "escape", "show", "escape", "show"));
			Assert.Contains("Title: Exodus", shows[0]);
			Assert.Contains("page: PackageScene", shows[1]);
			Assert.Contains("Mode: NORMAL", shows[1]);
			Assert.Contains("page: MainScene", shows[2]);
		}
	}

	[Fact]
	public void DailyRewardOnTheFirstStartGivesHintsAndSchedulesTheReminder()
	{
		using (HostRun run = new HostRun())
		{
			// Nothing is seeded, so the reward popup appears; a later Play on the same run shows
			// no popup and adds no hint, because the taken reward is stored.
			string output = run.Play("show", "tap Receive", "show");
			string[] shows = Shows(output);
			Assert.Contains("popups: DailyRewardPopup", shows[0]);
			Assert.Contains("TodayReward: x1", shows[0]);
			Assert.Contains("[alarm] DAILY_REWARD_KEY", output);
			Assert.DoesNotContain("popups:", shows[1]);
			Assert.Equal(1, Hints(run));
			Assert.NotNull(run.Prefs["strings"]["dailyRewardDate"]);
			Assert.DoesNotContain("popups:", HostRun.LastShow(run.Play("show")));
			Assert.Equal(1, Hints(run));
		}
	}

	[Fact]
	public void MenuShowsAModesTutorialOnceThenItsLevelsOpensSettingsAndEscapeQuits()
	{
		using (HostRun run = new HostRun())
		{
			run.SetPrefs(Today());
			// Today() alone leaves the tutorial flags unset, so the first Normal tap opens the
			// tutorial and the second goes straight to the level list. The last show never prints
			// because the preceding escape from the menu quits, which leaves four shows.
			string output = run.Play("tap Normal", "show", "tap Tutorial", "show", "escape", "tap Normal", "show", "escape",
				"tap Setting", "show", "tap Close", "escape", "show");
			string[] shows = Shows(output);
			Assert.Contains("Level: Normal Level", shows[0]);
			Assert.Contains("Mode: NORMAL", shows[1]);
			Assert.Contains("page: PackageScene", shows[2]);
			Assert.Contains("popups: SettingPopup", shows[3]);
			Assert.Equal(4, shows.Length);
			Assert.EndsWith("the game has quit", output.TrimEnd());
			Assert.Equal(1, (int)Record(run, "data.options")["currentPackageNum"]);
		}
	}

	[Fact]
	public void LevelListShowsEachLevelWithItsBestTimeAndStarsAndGoesBack()
	{
		using (HostRun run = new HostRun())
		{
			// A best time of 125.7 seconds prints as 02:05, dropping the fraction, and starCount 2
			// prints Star1 and Star2 only; one cleared level of two gives 1/2.
			run.SetPrefs(Returning(("data.hard.level1", "{\"BestTime\":125.7,\"IsClear\":true,\"starCount\":2}")));
			// Both Back and escape lead from the level list to the menu.
			string[] shows = Shows(run.Play("tap Hard", "show", "tap Back", "show", "tap Hard", "escape", "show"));
			Assert.Contains("Mode: HARD", shows[0]);
			Assert.Contains("ClearCount: 1/2", shows[0]);
			Assert.Contains("LevelNum: 1\n  LevelName: LIFE OF JESUS\n  LevelNum: 2\n  LevelName: THE APOSTLES\n  BestTime: Best Time 02:05\n  [Star1]\n  [Star2]\n", shows[0]);
			Assert.DoesNotContain("[Star3]", shows[0]);
			Assert.Contains("page: MainScene", shows[1]);
			Assert.Contains("page: MainScene", shows[2]);
		}
	}

	[Fact]
	public void PlayingALevelFindsItsWordsAndClearsItIntoTheQuiz()
	{
		// The drags come from a separate run at package 0, level 0. This first-start run reaches
		// the same board through Receive, Easy, the tutorial and the first level item; drags[0]
		// finds LIGHT and the rest finish the level.
		string[] drags = Drags(0, 0);
		using (HostRun run = new HostRun())
		{
			string output = run.Play(new[] { "tap Receive", "tap Easy", "tap Tutorial", "tap LevelItem", "show", "keyword 0", drags[0], "show" }
				.Concat(drags.Skip(1)).Append("show").ToArray());
			string[] shows = Shows(output);
			Assert.Contains("[Tutorial]", shows[0]);
			Assert.Contains("  0 [ ] LIGHT", shows[0]);
			Assert.DoesNotContain("[Tutorial]", shows[1]);
			Assert.Contains("  0 [x] LIGHT", shows[1]);
			Assert.Contains("Selection: L I G H T", shows[1]);
			Assert.Contains("l i g h t", shows[1]);
			Assert.DoesNotContain("Timer: 00:00", shows[1]);
			Assert.Contains("popups: QuizPopup", shows[2]);
			Assert.True((bool)Record(run, "data.easy.level0")["IsClear"]);
		}
	}

	[Fact]
	public void TappingAKeywordShowsItsVerseAndTappingAgainHidesIt()
	{
		using (HostRun run = new HostRun())
		{
			run.SetPrefs(Returning(Saved(0, 0)));
			// Tapping the same keyword twice hides its verse again.
			string[] shows = Shows(run.Play("keyword 1", "show", "keyword 1", "show"));
			Assert.Contains("Phrase: In the beginning God created the heaven and the earth. (Genesis 1:1)", shows[0]);
			Assert.DoesNotContain("Phrase:", shows[1]);
		}
	}

	[Fact]
	public void HintWithNoneHeldSpendsAndMarksNothingAndAMinuteIdleBouncesTheFirstLetters()
	{
		using (HostRun run = new HostRun())
		{
			// The refill time is set to now so the hint timer adds nothing during the run, and
			// Hint with 0 held leaves HintCount at 0.
			run.SetPrefs(Returning(Saved(0, 0), ("Wallet.hint", 0), ("ChangeHintCountTime", (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds())));
			string[] shows = Shows(run.Play("tap Hint", "show", "wait 51", "show"));
			Assert.Contains("HintCount: 0", shows[0]);
			Assert.DoesNotContain("hint: the letter", shows[0]);
			Assert.DoesNotContain("bouncing", shows[0]);
			Assert.Contains("bouncing: the letters at ", shows[1]);
		}
	}

	[Fact]
	public void HintTimerAddsOneHintAfterThreeMinutesOnlyWhileTwoOrFewerAreHeld()
	{
		// A refill time 1000 seconds back is well past three minutes, yet only one hint is added
		// to 0 held, and with 3 held the count stays 3.
		int longAgo = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 1000;
		using (HostRun run = new HostRun())
		{
			run.SetPrefs(Returning(("Wallet.hint", 0), ("ChangeHintCountTime", longAgo)));
			run.Play();
			Assert.Equal(1, Hints(run));
			run.SetPrefs(Returning(("Wallet.hint", 3), ("ChangeHintCountTime", longAgo)));
			run.Play();
			Assert.Equal(3, Hints(run));
		}
	}

	[Fact]
	public void PauseStopsTheTimerAndItsButtonsResumeOpenSettingsAndGoToTheLobby()
	{
		using (HostRun run = new HostRun())
		{
			run.SetPrefs(Returning(Saved(0, 0)));
			// In order the shows are: play, pause popup, resumed after waiting 30 while paused,
			// app pause, escape closing it, settings over pause, back on pause, lobby. The
			// 30-second wait adds at most 20 seconds to the timer.
			string[] shows = Shows(run.Play("show", "tap Pause", "show", "wait 30", "tap Resume", "show",
				"pause", "resume", "show", "escape", "show", "tap Pause", "tap Setting", "show", "tap Close", "show", "tap Lobby", "show"));
			Assert.Contains("popups: PausePopup", shows[1]);
			Assert.Contains("Level: CREATION", shows[1]);
			Assert.DoesNotContain("popups:", shows[2]);
			Assert.InRange(Timer(shows[2]) - Timer(shows[0]), 1, 20);
			Assert.Contains("popups: PausePopup", shows[3]);
			Assert.DoesNotContain("popups:", shows[4]);
			Assert.Contains("popups: PausePopup, SettingPopup", shows[5]);
			Assert.Contains("buttons: Resume", shows[6]);
			Assert.Contains("page: PackageScene", shows[7]);
			Assert.DoesNotContain("popups:", shows[7]);
		}
	}

	[Fact]
	public void SettingsTurnSoundOffAndOpenTheReviewAndFeedback()
	{
		using (HostRun run = new HostRun())
		{
			run.SetPrefs(Today());
			// The slice from the first show after tap Sound to the end must hold no [sound] line,
			// so later taps make no sound; SOUND is stored as 0.
			string output = run.Play("tap Setting", "show", "tap Sound", "show", "tap Review", "tap SendFeedback", "tap Close", "show");
			string[] shows = Shows(output);
			Assert.Contains("[SoundOn]", shows[0]);
			Assert.DoesNotContain("[SoundOn]", shows[1]);
			Assert.Contains("[billing] store page opens for a review", output);
			Assert.Contains("[share] feedback mail opens", output);
			Assert.DoesNotContain("[sound]", output.Substring(output.IndexOf("> show", output.IndexOf("tap Sound"))));
			Assert.Contains("page: MainScene\nbuttons: Easy", shows[2]);
			Assert.Equal(0, (int)run.Prefs["ints"]["SOUND"]);
		}
	}

	[Fact]
	public void QuizAfterAClearShowsItsTutorialOnceAndTwoRightAnswersGiveThreeStars()
	{
		string[] drags = Drags(0, 0);
		using (HostRun run = new HostRun())
		{
			// This data.options comes after the one from Returning and leaves out isFirstQuiz, so
			// the quiz tutorial shows after this clear.
			run.SetPrefs(Returning(Saved(0, 0), ("data.options", "{\"isFirstPlay\":false}")));
			// Example1 answers the first question and Example3 the second; two right answers give
			// Perfect! and three stars.
			string[] shows = Shows(run.Play(drags.Concat(new[] { "show", "tap Tutorial", "tap Example1", "tap Submit", "show", "tap Example3", "tap Submit", "show", "tap PlayAgain" }).ToArray()));
			Assert.Contains("[Tutorial]", shows[0]);
			Assert.Contains("Question: Who was the first man?", shows[1]);
			Assert.Contains("popups: QuizPopup, QuizPopup2\n", shows[1]);
			Assert.Contains("Title: Perfect!", shows[2]);
			Assert.Contains("[Star3]", shows[2]);
			Assert.Equal(3, (int)Record(run, "data.easy.level0")["starCount"]);
			Assert.True((bool)Record(run, "data.easy.quiz0")["IsClear"]);

			// The next question's drags, replayed on the same run, open the quiz again without its
			// tutorial.
			string shown = HostRun.LastShow(run.Play(Drags(0, 0, 1).Append("show").ToArray()));
			Assert.Contains("popups: QuizPopup\n", shown);
			Assert.DoesNotContain("[Tutorial]", shown);
		}
	}

	[Fact]
	public void ScorePopupShowsTheBestTimeOpensSettingsAndPlaysTheLevelsNextQuestionAgain()
	{
		string[] drags = Drags(0, 0);
		using (HostRun run = new HostRun())
		{
			// The saved timer starts at 60 seconds, so the finish reads 01: and gives only Good!
			// and one star; Close on the quiz leads to the score popup.
			run.SetPrefs(Returning(Saved(0, 0, 0, 60)));
			string[] shows = Shows(run.Play(drags.Concat(new[] { "tap Close", "show", "tap Setting", "tap Close", "show", "tap PlayAgain", "show" }).ToArray()));
			Assert.Contains("Title: Good!", shows[0]);
			Assert.Contains("Time: Best Time : 01:", shows[0]);
			Assert.Contains("[Star1]", shows[0]);
			Assert.DoesNotContain("[Star2]", shows[0]);
			Assert.Contains("popups: QuizPopup, ScorePopup\n", shows[1]);
			Assert.Contains("buttons: PlayAgain, NextLevel, Lobby, Setting, Close", shows[1]);
			Assert.DoesNotContain("popups:", shows[2]);
			Assert.Contains("  0 [ ] GARDEN", shows[2]);
		}
	}

	[Fact]
	public void LeavingAPuzzleHalfDoneResumesItWithTheWordFoundAndTheTime()
	{
		string[] drags = Drags(0, 1);
		using (HostRun run = new HostRun())
		{
			run.SetPrefs(Returning());
			// FLOOD is found, 60 seconds pass, and the game quits half done. The next Play resumes
			// that puzzle with the same board and a timer 1 to 10 seconds past the one shown
			// before quitting.
			string before = HostRun.LastShow(run.Play("tap Easy", "tap LevelItem 1", drags[2], "wait 60", "show", "quit"));
			string after = HostRun.LastShow(run.Play("show"));
			Assert.Contains("page: PlayScene", after);
			Assert.Contains("  2 [x] FLOOD", after);
			// A row index followed by a lower-case letter shows a found word is marked, so the
			// board comparison also covers found letters.
			Assert.Matches("  [0-7]  .*[a-z]", Board(before));
			Assert.Equal(Board(before), Board(after));
			Assert.InRange(Timer(after), Timer(before) + 1, Timer(before) + 10);
		}
	}

	/// <summary>
	/// The shown board, found letters in lower case.
	/// </summary>
	private static string Board(string show)
	{
		// Cuts from "board:" up to, but not including, "keywords"; it throws if either label is
		// missing or "keywords" comes first.
		return show.Substring(show.IndexOf("board:"), show.IndexOf("keywords") - show.IndexOf("board:"));
	}
}
