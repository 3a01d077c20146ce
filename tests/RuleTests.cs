/*
 * Drives the game through HostRun with scripted commands such as "show", "drag x1 y1 x2 y2" and
 * "tap Name", after seeding preferences with SetPrefs. Each test then checks the printed pages,
 * the sound and alarm lines and the stored records. Shows splits a run's output into the pages
 * that each "show" printed, in command order, and LastShow takes the final one. When a test calls
 * Play twice without seeding again, the second Play continues from what the first one stored.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static PlayTests;

/// <summary>
/// The rules of play, played through the host.
/// </summary>
public class RuleTests
{
	/// <summary>
	/// Reads count board letters starting at (column, row), stepping by (dx, dy), and joins them
	/// with spaces the way the Selection line prints them. Each row has a five-character prefix and
	/// then one letter every two characters, so column c sits at index 5 + 2c; column 3 is index
	/// 11.
	/// </summary>
	private static string Letters(string[] rows, int column, int row, int dx, int dy, int count)
	{
		return string.Join(" ", Enumerable.Range(0, count).Select(i => rows[row + dy * i][5 + 2 * (column + dx * i)]));
	}

	[Fact]
	public void DragSnapsToAStraightRunInOneOfEightDirectionsAndOneFromOffTheBoardSelectsNothing()
	{
		using (HostRun run = new HostRun())
		{
			run.SetPrefs(Returning(Saved(0, 0)));
			// Each of the first three drags starts at the top-left cell and ends off every
			// straight line, so the selection has to snap. The end (3,1) gives the row, (3,2) the
			// diagonal and (1,3) the column, four cells each. The last drag starts at column -1,
			// off the board.
			string[] shows = Shows(run.Play("show", "drag 0 0 3 1", "show", "drag 0 0 3 2", "show", "drag 0 0 1 3", "show", "drag -1 5 4 5", "show"));
			// Takes the eight lines that follow the line after "board:" on the first page as the
			// letter rows that Letters reads.
			string[] rows = shows[0].Split("board:\n")[1].Split('\n').Skip(1).Take(8).ToArray();
			// The solver's drag for the first word runs along row 5 from column 0 to 4. The
			// off-board drag below spans those same cells.
			Assert.Equal("drag 0 5 4 5", HostRun.Solve(shows[0])[0]);
			Assert.Contains("Selection: " + Letters(rows, 0, 0, 1, 0, 4) + " \n", shows[1]);
			Assert.Contains("Selection: " + Letters(rows, 0, 0, 1, 1, 4) + " \n", shows[2]);
			Assert.Contains("Selection: " + Letters(rows, 0, 0, 0, 1, 4) + " \n", shows[3]);
			Assert.DoesNotContain("Selection:", shows[4]);
			// Word 0 is still unchecked, so the drag that started off the board found nothing even
			// though its run covers the first word.
			Assert.Contains("  0 [ ] LIGHT", shows[4]);
		}
	}

	[Fact]
	public void AWordIsFoundBackwardsAndCountsOnlyOnceAlsoAfterAResume()
	{
		string[] drags = Drags(0, 0);
		string[] ends = drags[0].Split(' ');
		using (HostRun run = new HostRun())
		{
			run.SetPrefs(Returning(Saved(0, 0)));
			// Drags the first word from its last cell back to its first. The next drag repeats it
			// forwards and must not count again.
			string output = run.Play(string.Join(" ", "drag", ends[3], ends[4], ends[1], ends[2]), "show", drags[0]);
			Assert.Contains("  0 [x] LIGHT", HostRun.LastShow(output));
			// This second Play gets no new prefs, so it resumes from the stored state. Repeating
			// the first word adds no solve sound, so three sounds and three stored indexes mean
			// three distinct words.
			output += run.Play(drags[0], drags[1], drags[2], "show");
			Assert.Equal(3, Regex.Matches(output, @"\[sound\] solve").Count);
			Assert.DoesNotContain("popups:", HostRun.LastShow(output));
			Assert.Equal(3, Record(run, "data.saveData")["searchedKeywordIndexs"].AsArray().Count);
		}
	}

	[Fact]
	public void AClearStoresTheTimeAndAStarThatTheLevelListShowsAndASlowerClearKeepsTheBestTime()
	{
		string[] drags = Drags(0, 0);
		using (HostRun run = new HostRun())
		{
			// The checks below expect this clear's time to read two minutes (02:).
			run.SetPrefs(Returning(Saved(0, 0, 0, 120)));
			string shown = HostRun.LastShow(run.Play(drags.Concat(new[] { "tap Close", "tap Lobby", "show" }).ToArray()));
			Assert.Contains("page: PackageScene", shown);
			Assert.Contains("ClearCount: 1/2", shown);
			Assert.Contains("LevelName: CREATION\n  BestTime: Best Time 02:", shown);
			Assert.Contains("[Star1]", shown);
			Assert.DoesNotContain("[Star2]", shown);
			Assert.Equal(1, (int)Record(run, "data.easy.level0")["starCount"]);

			// Seeding again with a stored one-star clear and a best time of 50 makes this second
			// clear the slower one. Its own page shows 02:, while the list and the record keep
			// 00:50.
			run.SetPrefs(Returning(Saved(0, 0, 0, 120), ("data.easy.level0", "{\"IsClear\":true,\"starCount\":1,\"BestTime\":50}")));
			string[] shows = Shows(run.Play(drags.Concat(new[] { "tap Close", "show", "tap Lobby", "show" }).ToArray()));
			Assert.Contains("Time: Time : 02:", shows[0]);
			Assert.Contains("LevelName: CREATION\n  BestTime: Best Time 00:50", shows[1]);
			Assert.Equal(50, (float)Record(run, "data.easy.level0")["BestTime"]);
		}
	}

	[Fact]
	public void AHintIsSpentOnlyWhenItMarksANewWord()
	{
		string[] drags = Drags(0, 0);
		string[] first = drags[0].Split(' '), second = drags[1].Split(' ');
		using (HostRun run = new HostRun())
		{
			// Starts with three hints, and ChangeHintCountTime is set to the current Unix time in
			// seconds.
			run.SetPrefs(Returning(Saved(0, 0), ("Wallet.hint", 3), ("ChangeHintCountTime", (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds())));
			// The second tap lands on the word the first tap already marked, so the count stays at
			// 2. After the first word is solved, the third tap marks the second word and spends
			// one more hint, leaving 1.
			string[] shows = Shows(run.Play("tap Hint", "show", "tap Hint", "show", drags[0], "tap Hint", "show"));
			Assert.Contains("HintCount: 2", shows[0]);
			// A hint names the first cell of the word's drag, which is the column and row right
			// after "drag".
			Assert.Contains(string.Format("hint: the letter at column {0}, row {1}", first[1], first[2]), shows[0]);
			Assert.Contains("HintCount: 2", shows[1]);
			Assert.Contains("HintCount: 1", shows[2]);
			Assert.Contains(string.Format("hint: the letter at column {0}, row {1}", second[1], second[2]), shows[2]);
			Assert.Equal(1, Hints(run));
		}
	}

	[Fact]
	public void DailyRewardGivesTheDaysRewardAndAfterTheSixthDayNoneShowsAndTheReminderIsCancelled()
	{
		using (HostRun run = new HostRun())
		{
			run.SetPrefs(Today(3, 2));
			string output = run.Play("show");
			Assert.Contains("TodayReward: x2", output);
			// Lists the upcoming days with their counts (Day 4 x2, Day 5 x3), while today's x2 is
			// granted as two hints and lastReceive is stored as 3.
			Assert.Contains("Day: Day 4\n  Count: x2\n  Day: Day 5\n  Count: x3\n  [Fg]", output);
			Assert.Contains("[alarm] DAILY_REWARD_KEY", output);
			Assert.Equal(2, Hints(run));
			Assert.Equal(3, (int)run.Prefs["ints"]["lastReceive"]);
			// With this second seeding no reward popup opens, and every alarm is cancelled instead
			// of the daily reminder being set.
			run.SetPrefs(Today(7, 6));
			output = run.Play("show");
			Assert.DoesNotContain("popups:", output);
			Assert.Contains("[alarm] all cancelled", output);
			Assert.DoesNotContain("[alarm] DAILY_REWARD_KEY", output);
		}
	}

	[Fact]
	public void NeitherQuizLowersTheStoredStars()
	{
		string[] drags = Drags(0, 0);
		(string, object) threeStars = ("data.easy.level0", "{\"IsClear\":true,\"starCount\":3,\"BestTime\":50}");
		using (HostRun run = new HostRun())
		{
			// Three stars are stored before each quiz, so any lower quiz result must leave the
			// record at 3.
			run.SetPrefs(Returning(Saved(0, 0), threeStars));
			// A single answer and submit ends in Good! with one star. The two rounds further down
			// end in Great! with two stars.
			string shown = HostRun.LastShow(run.Play(drags.Concat(new[] { "tap Example2", "tap Submit", "show" }).ToArray()));
			Assert.Contains("Title: Good!", shown);
			Assert.Contains("[Star1]", shown);
			Assert.DoesNotContain("[Star2]", shown);
			Assert.Equal(3, (int)Record(run, "data.easy.level0")["starCount"]);

			run.SetPrefs(Returning(Saved(0, 0), threeStars));
			shown = HostRun.LastShow(run.Play(drags.Concat(new[] { "tap Example1", "tap Submit", "tap Example1", "tap Submit", "show" }).ToArray()));
			Assert.Contains("Title: Great!", shown);
			Assert.Contains("[Star2]", shown);
			Assert.DoesNotContain("[Star3]", shown);
			Assert.Equal(3, (int)Record(run, "data.easy.level0")["starCount"]);
		}
	}

	[Fact]
	public void NextLevelGoesOnToTheNextPackageAndAfterTheLastLevelBackToTheList()
	{
		using (HostRun run = new HostRun())
		{
			// Clearing level 1 of package 0 makes NextLevel open the first level of the next
			// package.
			run.SetPrefs(Returning(Saved(0, 1)));
			string shown = HostRun.LastShow(run.Play(Drags(0, 1).Concat(new[] { "tap Close", "tap NextLevel", "show" }).ToArray()));
			Assert.Contains("page: PlayScene\n  Title: Exodus", shown);
			Assert.Contains("  0 [ ] MOSES", shown);

			// After the last level of the last package, NextLevel returns to the level list in
			// HARD mode with no popup open.
			run.SetPrefs(Returning(Saved(2, 1)));
			shown = HostRun.LastShow(run.Play(Drags(2, 1).Concat(new[] { "tap Close", "tap NextLevel", "show" }).ToArray()));
			Assert.Contains("page: PackageScene", shown);
			Assert.Contains("Mode: HARD", shown);
			Assert.DoesNotContain("popups:", shown);
		}
	}

	[Fact]
	public void PlayingAgainAfterALevelsLastQuestionGivesItsFirstBoard()
	{
		using (HostRun run = new HostRun())
		{
			run.SetPrefs(Returning(Saved(0, 0)));
			// Each page's board text lies between "board:" and "buttons:". The first PlayAgain
			// moves to another board, and the second, played from the level's last question,
			// brings back the first board.
			string[] boards = Shows(run.Play("show", "tap Pause", "tap PlayAgain", "show", "tap Pause", "tap PlayAgain", "show"))
				.Select(shown => shown.Split("board:")[1].Split("buttons:")[0]).ToArray();
			Assert.NotEqual(boards[0], boards[1]);
			Assert.Equal(boards[0], boards[2]);
		}
	}
}
