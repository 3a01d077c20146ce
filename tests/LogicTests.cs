using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;
using System.Xml;
using Data;
using Holoville.HOTween;
using PriveLio;
using PriveLio.Flux;
using UnityEngine;
using Xunit;

/// <summary>
/// The game's parts and the rules under them, run in this process on the engine stand-in, with a
/// PlayerPrefs folder of each test's own.
/// </summary>
public class LogicTests : IDisposable
{
	private const float Frame = 0.02f;

	/// <summary>
	/// A fresh GUID in the folder name gives each test instance its own PlayerPrefs store, with no
	/// leftovers from earlier tests.
	/// </summary>
	private readonly string folder = Path.Combine(Path.GetTempPath(), "wordsearch-logic-" + Guid.NewGuid().ToString("N"));

	public LogicTests()
	{
		Directory.CreateDirectory(folder);
		// The folder is set before PlayerPrefs.DeleteAll and Engine.Reset run, so the clearing
		// acts on this instance's empty folder; tests then read PlayerPrefs.json back from it.
		Environment.SetEnvironmentVariable("WORDSEARCH_DATA", folder);
		PlayerPrefs.DeleteAll();
		Engine.Reset();
	}

	public void Dispose()
	{
		Directory.Delete(folder, true);
	}

	/// <summary>
	/// Runs frames for that long; returns the highest value the probe gave after each frame.
	/// </summary>
	private static float Run(float seconds, Func<float> probe = null)
	{
		// With no probe the peak is never raised, so Run then returns float.MinValue, which
		// callers ignore.
		float peak = float.MinValue;
		// The 1e-4 margin absorbs float drift in the summed frame times, so the number of steps is
		// seconds divided by Frame, rounded up: Run(0.25f) steps at 0, 0.02 … 0.24, thirteen
		// frames, and Run(0.2f) steps exactly ten.
		for (float time = 0f; time < seconds - 1e-4f; time += Frame)
		{
			Engine.Step(Frame);
			if (probe != null)
				peak = Math.Max(peak, probe());
		}
		return peak;
	}

	/// <summary>
	/// What the action logged to the console.
	/// </summary>
	private static string Capture(Action action)
	{
		// The current writer is kept so the finally block can put it back; if the action throws,
		// later tests still log to the real console.
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(console);
		}
		return log.ToString();
	}

	/// <summary>
	/// Starts the host for a player who took today's reward.
	/// </summary>
	private static Host Start(TextWriter screen)
	{
		// Both reward keys get the current UTC time in the format the notification test also
		// writes.
		string today = DateTime.UtcNow.ToString("yyyy/MM/dd HH:mm:ss");
		PlayerPrefs.SetString("dailyRewardStartDate", today);
		PlayerPrefs.SetString("dailyRewardDate", today);
		return new Host(screen);
	}

	private static GameObject Node(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		// With worldPositionStays false the new child keeps its default local position, rotation
		// and scale under the parent.
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	private static T Child<T>(GameObject parent, string name) where T : Component
	{
		return Node(parent, name).AddComponent<T>();
	}

	/// <summary>
	/// Taps the named button on the top popup at once, as the host does but with no time after it.
	/// </summary>
	private static void Tap(string name)
	{
		// Single throws unless exactly one button on the top popup has that name. A button whose
		// collider is disabled is skipped, as for a tap that would not land.
		tk2dUIItem button = Scene.CurrentPopup().GetComponentsInChildren<tk2dUIItem>().Single(item => item.name == name);
		if (button.GetComponent<Collider>().enabled)
			button.SimulateClick();
	}

	private static byte[] Write(object value)
	{
		using (MemoryStream stream = new MemoryStream())
		{
			new DataBuilder().Serialize(stream, value);
			return stream.ToArray();
		}
	}

	private static T Read<T>(byte[] bytes, T into = null) where T : class
	{
		// Passing an existing object as into makes DataBuilder fill it in place instead of
		// building a new one (see the merge test).
		using (MemoryStream stream = new MemoryStream(bytes))
			return (T)new DataBuilder().Deserialize(stream, into, typeof(T));
	}

	private static Question Board(string board, params string[] words)
	{
		// A null entry stays null in the words array, which the DataBuilder test uses to check
		// that null elements are skipped; each phrase is the lower-case word.
		return new Question { board = Encoding.ASCII.GetBytes(board), words = words.Select(w => w == null ? null : new Word { word = w, phrase = w.ToLower() }).ToArray() };
	}

	[Fact]
	public void QuizResultPopupShowsTheResultAndItsStarsAndEachButtonClosesItAndTheQuizzesTakeAnswersInAnyCase()
	{
		StringWriter screen = new StringWriter();
		List<object> closed = new List<object>();
		List<string> shows = new List<string>();
		string log = Capture(() =>
		{
			Host host = Start(screen);
			Root data = DataContainer<Root>.Data;
			data.currentPackage = data.packages.Last();
			data.currentLevel = data.currentPackage.levels.Last();
			// Each round pairs a result and clear count with the button that closes it; the
			// expected close types follow the same order.
			foreach ((string result, int count, string button) in new[] { ("failed", 0, "Back"), ("clear", 1, "NextQuiz"), ("failed", 1, "TryAgain"), ("clear", 2, "NextCategory") })
			{
				Scene.ShowPopup("QuizResultPopup", new Dictionary<string, string> { { "result", result }, { "clearCount", count.ToString() } }, close => closed.Add(close));
				// Clearing the writer leaves only this round's wait and show in the text saved to
				// shows.
				screen.GetStringBuilder().Clear();
				// The four-second wait lets the popup finish appearing before it is shown and
				// tapped.
				host.Execute("wait 4");
				host.Execute("show");
				shows.Add(screen.ToString());
				host.Execute("tap " + button);
				Assert.Null(Scene.CurrentPopup());
			}

			// The answers are lowered to check that the quiz takes them in any case; the originals
			// are kept so the finally block can restore the shared data for other tests.
			Quiz quiz = data.packages[0].quizs[0];
			string[] answers = quiz.questions.Select(question => question.answer).ToArray();
			foreach (QuizQuestion question in quiz.questions)
				question.answer = question.answer.ToLower();
			data.options.record.isFirstQuiz = false;
			quiz.CurrentQuestion = 0;
			data.currentPackage = data.packages[0];
			data.currentLevel = data.packages[0].levels[0];
			try
			{
				Scene.ShowPopup("QuizPopup", 30f, null);
				screen.GetStringBuilder().Clear();
				// A second choice and submit while the result shows count for nothing.
				foreach (string[] taps in new[] { new[] { "Example1", "Submit", "Example2", "Submit" }, new[] { "Example3", "Submit", "Example1", "Submit" } })
				{
					// Each round taps one choice and submits, then taps another choice and submits
					// again while the result shows; the five-second wait lets the quiz move to its
					// next question.
					foreach (string name in taps)
						Tap(name);
					host.Execute("wait 5");
				}
				host.Execute("show");
				shows.Add(screen.ToString());
			}
			finally
			{
				// DataContainer<Root>.Data is shared, so the original answers go back even if the
				// quiz fails.
				for (int i = 0; i < answers.Length; i++)
					quiz.questions[i].answer = answers[i];
			}
		});
		Assert.DoesNotContain("[error]", log);
		// Splitting on the marker gives one piece more than its count, so two pieces less one
		// means the QUIZ line was logged exactly twice.
		Assert.Equal(2, log.Split("[garlator] QUIZ").Length - 1);
		// Only the first four shows come from result popups; from each, the lines starting with "
		// [" are trimmed and joined into one string.
		string[] marks = shows.Take(4).Select(shown => string.Join(" ", shown.Split('\n').Where(line => line.StartsWith("  [")).Select(line => line.Trim()))).ToArray();
		// The marks show one star more than the clear count: failed with 0 gives one star, a count
		// of 1 gives two, and clear with 2 gives three.
		Assert.Equal(new[] { "[Failed] [Star1]", "[Clear] [Star1] [Star2]", "[Failed] [Star1] [Star2]", "[Clear] [Star1] [Star2] [Star3]" }, marks);
		Assert.Contains("popups: QuizResultPopup\n", shows[0]);
		Assert.Contains("buttons: TryAgain, NextQuiz, Close", shows[1]);
		Assert.Contains("buttons: TryAgain, NextCategory, Back, Close", shows[2]);
		Assert.Contains("Title: Perfect!", shows[4]);
		Assert.Equal(new object[] { QUIZ_CLOSE_TYPE.GO_BACK, QUIZ_CLOSE_TYPE.NEXT_QUIZ, QUIZ_CLOSE_TYPE.TRY_AGAIN, QUIZ_CLOSE_TYPE.NEXT_LEVEL }, closed);
	}

	[Fact]
	public void SettingsOpenedFromThePauseReportItOnCloseAndOnEscape()
	{
		List<object> closed = new List<object>();
		string log = Capture(() =>
		{
			Host host = Start(new StringWriter());
			foreach (string command in new[] { "tap Close", "escape" })
			{
				// The popup is opened with "pause" each time; both the Close tap and the escape
				// command must report POPUP_STATUS.PAUSE to the callback.
				Scene.ShowPopup("SettingPopup", "pause", close => closed.Add(close));
				host.Execute(command);
			}
		});
		Assert.DoesNotContain("[error]", log);
		Assert.Equal(new object[] { POPUP_STATUS.PAUSE, POPUP_STATUS.PAUSE }, closed);
	}

	[Fact]
	public void BuyingFailsForAnUnpaidPlayerAndCreditsAndSavesTheItemOncePaid()
	{
		// Platform.Init runs before the shop component is added.
		Platform.Init();
		ItemIAP iap = new GameObject("Shop").AddComponent<ItemIAP>();
		iap.itemID = "hint";
		List<bool> results = new List<bool>();
		// With paid still false the purchase fails, logs "Purchase Fail" and credits nothing.
		string log = Capture(() => iap.Buy(success => results.Add(success)));
		Assert.Contains("Purchase Fail", log);
		Assert.Equal(0, Wallet.GetItemCount("hint"));
		// paid is static, so it is set back to false in the finally block and other tests start
		// unpaid.
		PriveLio.Store.UncleBill.paid = true;
		try
		{
			// The callback checks the hint count when it runs, so true means five hints had
			// already been credited by the time success was reported.
			iap.Buy(success => results.Add(success && Wallet.GetItemCount("hint") == 5));
		}
		finally
		{
			PriveLio.Store.UncleBill.paid = false;
		}
		Assert.Equal(new[] { false, true }, results);
		JsonNode saved = JsonNode.Parse(File.ReadAllText(Path.Combine(folder, "PlayerPrefs.json")));
		// The credit is written through to the folder's PlayerPrefs.json under "ints", key
		// "Wallet.hint".
		Assert.Equal(5, (int)saved["ints"]["Wallet.hint"]);
	}

	[Fact]
	public void GameDataIsWrittenAndReadWholeTheShippedFileLoadsAndStateIsKeptByKey()
	{
		Root root = new Root
		{
			options = new Options { key = "o" },
			saveData = new SaveData { key = "s" },
			packages = new[] { new Package { num = 2, mode = "hard", key = "p",
				levels = new[] { new Level { num = 1, display = "Exodus", color = new byte[] { 1, 2, 3 }, key = "l", questions = new[] { Board("MOSESX", "MOSES") } } },
				quizs = new[] { new Quiz { num = 1, key = "q", questions = new[] { new QuizQuestion { question = "Who?", examples = new[] { "Aaron", "Moses" }, answer = "Moses" } } } } } },
		};
		// Board sets no answer, so the word's answer (start cell 0, end cell 4) is added after the
		// initializer.
		root.packages[0].levels[0].questions[0].answer = new[] { new byte[] { 0, 4 } };
		Root copy = Read<Root>(Write(root));
		Package package = copy.packages.Single();
		Level level = package.levels.Single();
		Question question = level.questions.Single();
		QuizQuestion quizQuestion = package.quizs.Single().questions.Single();
		Assert.Equal(("o", "s", 2, "hard", "p"), (copy.options.key, copy.saveData.key, package.num, package.mode, package.key));
		Assert.Equal((1, "Exodus", "l", "1,2,3"), (level.num, level.display, level.key, string.Join(",", level.color)));
		Assert.Equal(("MOSESX", "MOSES", "moses", "0,4"), (Encoding.ASCII.GetString(question.board), question.words[0].word, question.words[0].phrase, string.Join(",", question.answer.Single())));
		Assert.Equal((1, "q", "Who?", "Aaron,Moses", "Moses"), (package.quizs[0].num, package.quizs[0].key, quizQuestion.question, string.Join(",", quizQuestion.examples), quizQuestion.answer));

		// The shipped data has three packages, easy, normal and hard, numbered 0 to 2. Each level
		// has a key and at least two boards of 64 cells with one answer per word. Each quiz
		// question has four examples, one of them the answer.
		Root shipped = DataContainer<Root>.Data;
		Assert.Equal(new[] { "easy:0", "normal:1", "hard:2" }, shipped.packages.Select(p => p.mode + ":" + p.num));
		Assert.NotNull(shipped.options.key);
		Assert.NotNull(shipped.saveData.key);
		Assert.All(shipped.packages.SelectMany(p => p.levels), l => Assert.True(l.key != null && l.questions.Length >= 2 && l.questions.All(q => q.board.Length == 64 && q.words.Length == q.answer.Length)));
		Assert.All(shipped.packages.SelectMany(p => p.quizs), q => Assert.True(q.key != null && q.questions.Length >= 2 && q.questions.All(qq => qq.examples.Length == 4 && qq.examples.Contains(qq.answer))));

		// Saved progress is keyed by the level's key: SaveContext stores the record and current
		// question, and a new Level with the same key reads them back.
		Level played = new Level { key = "test.level", questions = new Question[2] };
		played.record.BestTime = 42.5f;
		played.record.IsClear = true;
		played.record.starCount = 3;
		played.currentQuestion = 1;
		played.SaveContext();
		Level again = new Level { key = "test.level", questions = new Question[2] };
		Level other = new Level { key = "test.other", questions = new Question[2] };
		Assert.Equal((42.5f, true, 3, 1), (again.record.BestTime, again.record.IsClear, again.record.starCount, again.currentQuestion));
		// A key with nothing stored gives the defaults, including -1 for a level whose first
		// question has not been played.
		Assert.Equal((0f, false, 0, -1), (other.record.BestTime, other.record.IsClear, other.record.starCount, other.currentQuestion));
		Assert.Contains("test.level", File.ReadAllText(Path.Combine(folder, "PlayerPrefs.json")));
	}

	[Fact]
	public void WordBankFillsTheBoardAroundWordsThatKeepTheirOwnCells()
	{
		Dictionary<int, string> words = new Dictionary<int, string> { { 0, "LIGHT" }, { 1, "HEAVEN" }, { 2, "EARTH" }, { 3, "WATERS" } };
		// With true the bank fills the free cells: all 64 are letters A to Z, and the byte board
		// spells the same string as the char grid.
		WordBank bank = new WordBank(words, WordBank.DIFFICULTY.HARD, true);
		bank.grid = bank.Generate();
		byte[] board = bank.Changeascii();
		Assert.Equal(64, board.Length);
		Assert.All(board, cell => Assert.InRange(cell, (byte)'A', (byte)'Z'));
		Assert.Equal(new string(bank.grid), Encoding.ASCII.GetString(board));
		Assert.Equal(4, bank.GetAnswer().Length);
		WordBank layout = new WordBank(words, WordBank.DIFFICULTY.NORMAL, false);
		layout.grid = layout.Generate();
		// Without filling, free cells stay '.', and 42 dots means the 22 letters of the four words
		// (5 + 6 + 5 + 6) each take a cell of their own, with no crossing.
		Assert.Equal(64 - 22, layout.grid.Count(cell => cell == '.'));
	}

	[Fact]
	public void PageEffectTurnsThePageOutAndInAndCallsBack()
	{
		GameObject page = new GameObject("Page");
		page.transform.localPosition = new Vector3(100f, 50f, 0f);
		PageEffect effect = page.AddComponent<PageEffect>();
		int calls = 0;
		// The callback runs once, only when the turn-out ends: after about 0.26 s the page is
		// mid-turn with nothing called, and after a further 0.36 s it is called.
		effect.ShowPageOutEffect(() => calls++);
		Run(0.25f);
		Assert.InRange(page.transform.localScale.x, 0.01f, 0.99f);
		Assert.Equal(0, calls);
		Run(0.35f);
		Assert.Equal(1, calls);
		Assert.Equal(new Vector3(0f, 1f, 1f), page.transform.localScale);
		// The page ends squeezed to zero width and moved half a screen width left, keeping its y.
		Assert.Equal(new Vector3(Director.screenWidth * -0.5f, 50f, 0f), page.transform.localPosition);
		// ShowNextPageInEffect puts back full scale and the position the page had before the turn.
		effect.ShowNextPageInEffect();
		Assert.Equal((Vector3.one, new Vector3(100f, 50f, 0f)), (page.transform.localScale, page.transform.localPosition));
		effect.ShowPageInEffect(() => calls++);
		// The turn-in starts from zero width at once and, after 0.6 s, ends at full scale and the
		// starting position, with the callback called a second time.
		Assert.Equal(0f, page.transform.localScale.x);
		Run(0.6f);
		Assert.Equal(2, calls);
		Assert.Equal((Vector3.one, new Vector3(100f, 50f, 0f)), (page.transform.localScale, page.transform.localPosition));
	}

	[Fact]
	public void ShowButtonFadesInThenTakesTaps()
	{
		GameObject button = new GameObject("Button");
		// The object is inactive while its parts are added; AddComponent wakes a script only on an
		// active object, so ShowButton's start-up runs at SetActive(true), after text and icon are
		// set.
		button.SetActive(false);
		BoxCollider collider = button.AddComponent<BoxCollider>();
		ShowButton show = button.AddComponent<ShowButton>();
		show.text = Child<tk2dTextMesh>(button, "Text");
		show.icon = Child<tk2dSprite>(button, "Icon");
		show.text.color = new Color(1f, 0f, 0f, 1f);
		button.SetActive(true);
		// Right after activation the collider is off and both alphas are 0, so the button takes no
		// taps while hidden.
		Assert.False(collider.enabled);
		Assert.Equal((0f, 0f), (show.text.color.a, show.icon.color.a));
		Run(0.75f);
		Assert.False(collider.enabled);
		Assert.InRange(show.text.color.a, 0.01f, 0.99f);
		Run(0.4f);
		Assert.True(collider.enabled);
		// After about 1.16 s in all, the fade is done and the collider is on; the text keeps its
		// red color and only its alpha changed.
		Assert.Equal((1f, 0f, 1f, 1f), (show.text.color.r, show.text.color.g, show.text.color.a, show.icon.color.a));
	}

	[Fact]
	public void LettersAndBouncingObjectsBounceAndComeBackToRest()
	{
		GameObject letterObject = new GameObject("Letter");
		letterObject.SetActive(false);
		Letter letter = letterObject.AddComponent<Letter>();
		letter.letterText = Child<tk2dTextMesh>(letterObject, "Text");
		letterObject.SetActive(true);
		Transform text = letter.letterText.transform;
		letter.BounceLetter();
		// A first bounce sampled for 0.1 s must reach above 0.5 but not past about 4 units up.
		Assert.InRange(Run(0.1f, () => text.localPosition.y), 0.5f, 4.01f);
		// Bouncing again runs a full bounce: the peak is near 4 units, and the text rests back at
		// zero.
		letter.BounceLetter();
		Assert.InRange(Run(1f, () => text.localPosition.y), 3.5f, 4.01f);
		Assert.Equal(Vector3.zero, text.localPosition);

		GameObject auto = new GameObject("Auto");
		auto.transform.localPosition = new Vector3(5f, 7f, 0f);
		auto.AddComponent<AutoBounceEffect>();
		// The auto bounce starts without a call: from y 7 it peaks between 12 and 13 and, after
		// 3.6 s, rests exactly where it began.
		Assert.InRange(Run(3.6f, () => auto.transform.localPosition.y), 12f, 13.01f);
		Assert.Equal(new Vector3(5f, 7f, 0f), auto.transform.localPosition);

		GameObject chain = new GameObject("Chain");
		chain.transform.localPosition = new Vector3(0f, -3f, 0f);
		chain.AddComponent<ChainEffect>().StartEffect();
		Assert.InRange(Run(1.2f, () => chain.transform.localPosition.y), 2f, 3.01f);
		// Deactivating the chain object puts it straight back at its start position, mid-bounce or
		// not.
		chain.SetActive(false);
		Assert.Equal(new Vector3(0f, -3f, 0f), chain.transform.localPosition);
	}

	[Fact]
	public void PagerSnapsTheScrollAreaToWholePagesAndMarksThePageIcon()
	{
		GameObject scroll = new GameObject("Scroll");
		// Both scroll objects stay inactive during setup so the pagers start only after size,
		// lengths and icons are set.
		scroll.SetActive(false);
		scroll.AddComponent<BoxCollider>().size = new Vector3(600f, 800f, 1f);
		tk2dUIScrollableAreaPager pager = scroll.AddComponent<tk2dUIScrollableAreaPager>();
		// The tk2dUIScrollableArea the pager runs is found on the same object through
		// GetComponent.
		tk2dUIScrollableArea area = scroll.GetComponent<tk2dUIScrollableArea>();
		// Content of 4000 in a visible length of 1000 makes four pages, so the page values are 0,
		// 1/3, 2/3 and 1.
		area.ContentLength = 4000f;
		area.VisibleAreaLength = 1000f;
		pager.pageIconPosition = PAGE_ICON_POSITION.BOTTOM;
		pager.activePageIcon = Child<tk2dSprite>(scroll, "On");
		pager.activePageIcon.spriteName = "page_on";
		pager.deactivePageIcon = Child<tk2dSprite>(scroll, "Off");
		pager.deactivePageIcon.spriteName = "page_off";
		GameObject single = new GameObject("Single");
		single.SetActive(false);
		tk2dUIScrollableArea one = single.AddComponent<tk2dUIScrollableAreaPager>().GetComponent<tk2dUIScrollableArea>();
		// The second area fits its content exactly: one page, so any release snaps back to 0.
		one.ContentLength = one.VisibleAreaLength = 1000f;
		scroll.SetActive(true);
		single.SetActive(true);
		// One frame lets the pager build its PageIcons row; the first page is marked.
		Engine.Step(Frame);
		Transform icons = scroll.transform.Find("PageIcons");
		Assert.Equal(-425f, icons.localPosition.y);
		Func<string> marked = () => string.Concat(Enumerable.Range(0, icons.childCount).Select(i => icons.GetChild(i).GetComponent<tk2dSprite>().spriteName == "page_on" ? "*" : "-"));
		Assert.Equal("*---", marked());
		List<string> pages = new List<string>();
		foreach (float released in new[] { 0.3f, 0.4f, 0.9f, 0.3f })
		{
			// Each release presses the mouse for one frame, releases it and waits 0.3 s. The snap
			// moves at most one page from where the area was: 0.3 from 0 lands on 0.33, 0.4 stays
			// on 0.33, 0.9 from 0.33 lands on 0.67 rather than 1, and 0.3 goes back to 0.33.
			area.Value = one.Value = released;
			Input.SetMouse(Vector3.zero, true);
			Engine.Step(Frame);
			Input.SetMouse(Vector3.zero, false);
			Run(0.3f);
			pages.Add(area.Value.ToString("0.00") + " " + marked());
		}
		Assert.Equal(new[] { "0.33 -*--", "0.33 -*--", "0.67 --*-", "0.33 -*--" }, pages);
		Assert.Equal(0f, one.Value);
	}

	[Fact]
	public void MessengerCombinesTheListenersOfANameInOrder()
	{
		MessageEventCallbacks callbacks = new MessageEventCallbacks();
		string heard = "";
		Callback first = () => heard += "1";
		callbacks.OnListenerAdding("go", first);
		// A null listener is skipped, and adding first again keeps one copy, so the first call
		// appends "12".
		callbacks.OnListenerAdding("go", null);
		callbacks.OnListenerAdding("go", (Callback)(() => heard += "2"));
		callbacks.OnListenerAdding("go", first);
		callbacks.OnListenerAdding("count", (Callback<int>)(n => heard += "+" + n));
		callbacks.OnGetCallback("go", MessengerMode.REQUIRE_LISTENER)();
		// Removing first leaves only the second listener, so the next call appends "2"; the int
		// callback then appends "+3".
		callbacks.OnRemoveListener("go", first);
		callbacks.OnGetCallback("go", MessengerMode.REQUIRE_LISTENER)();
		callbacks.CreateCallback<int>("count", MessengerMode.REQUIRE_LISTENER)(3);
		Assert.Equal("122+3", heard);
		// For an unknown name, DONT_REQUIRE_LISTENER gives null with no log, while
		// REQUIRE_LISTENER also gives null but logs an error.
		Assert.Null(callbacks.OnGetCallback("quiet", MessengerMode.DONT_REQUIRE_LISTENER));
		string log = Capture(() => Assert.Null(callbacks.CreateCallback<int>("unknown", MessengerMode.REQUIRE_LISTENER)));
		Assert.Contains("[error] name 'unknown' is missing a listener.", log);
	}

	[Fact]
	public void ExtensionsConvertFindPlaceDestroyInsetSetFontsAndMove()
	{
		// ToDays gives whole days for a day or more and hh:mm below that (125 minutes is 02:05).
		// The Age and Exp strings use the largest whole unit: 90 minutes is 1h, 30 hours is 1d, 90
		// s is 1m, and under a minute gives "now" for Age and seconds for Exp.
		Assert.Equal(new[] { "1d", "02:05", "Age:1h", "Age: now", "Exp:1d", "Exp:1m", "Exp:45s" }, new[] {
			new TimeSpan(1, 3, 0, 0).ToDays(), TimeSpan.FromMinutes(125).ToDays(), TimeSpan.FromMinutes(90).ToTimeString(), TimeSpan.FromSeconds(30).ToTimeString(),
			TimeSpan.FromHours(30).ToExpireString(), TimeSpan.FromSeconds(90).ToExpireString(), TimeSpan.FromSeconds(45).ToExpireString() });
		Assert.Equal((new Vector2(4f, 5f), new Vector3(2f, 3f, 9f)), (new Vector2(1f, 2f).AddX(3f).SetY(5f), new Vector3(1f, 3f, 4f).SetX(2f).AddZ(5f)));
		XmlDocument xml = new XmlDocument();
		xml.LoadXml("<item count=\"3\" name=\"hint\" scale=\"1.5\"/>");
		XmlNode node = xml.DocumentElement;
		string name;
		node.GetAttribute(out name, "name");
		Assert.Equal((3, "hint"), (node.GetAttribute<int>("count"), name));
		CultureInfo culture = CultureInfo.CurrentCulture;
		// With a comma as the decimal separator, "1.5" must still read as 1.5, so the attribute is
		// parsed without regard to the current culture; the culture is restored in finally.
		CultureInfo.CurrentCulture = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator = ",";
		CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator = ".";
		try
		{
			Assert.Equal(1.5f, node.GetAttribute<float>("scale"));
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}

		GameObject parent = new GameObject("Parent");
		parent.transform.localPosition = new Vector3(10f, 0f, 0f);
		parent.layer = 8;
		Transform b = Node(Node(parent, "a"), "b").transform;
		// Find with several names walks them as a path; a name with no match logs "cannot find
		// Transform.name = c" and gives null.
		Assert.Same(b, parent.transform.Find("a", "b"));
		string log = Capture(() => Assert.Null(parent.transform.Find("a", "c")));
		Assert.Contains("cannot find Transform.name = c", log);
		GameObject prefab = new GameObject("Prefab");
		prefab.transform.localPosition = new Vector3(5f, 5f, 5f);
		prefab.transform.localScale = new Vector3(2f, 2f, 2f);
		prefab.transform.Rotate(0f, 0f, 30f);
		// Both overloads make a child whose local transform is reset, so the prefab's position,
		// scale of 2 and 30-degree turn are all dropped. Its world position is the parent's (10,
		// 0, 0), and its layer comes from the parent.
		foreach (GameObject child in new[] { parent.transform.AddChildFromPrefab(prefab), ((Component)parent.transform).AddChildFromPrefab(prefab) })
		{
			Assert.Same(parent.transform, child.transform.parent);
			Assert.Equal((Vector3.zero, Vector3.one, new Vector3(10f, 0f, 0f)), (child.transform.localPosition, child.transform.localScale, child.transform.position));
			Assert.Equal((0f, 1f), (child.transform.localRotation.z, child.transform.localRotation.w));
		}
		Assert.Equal(8, parent.transform.GetChild(1).gameObject.layer);
		parent.DestroyChildren();
		Assert.Equal(0, parent.transform.childCount);
		Assert.True(b == null);

		tk2dSprite sprite = new GameObject("Sprite").AddComponent<tk2dSprite>();
		sprite.GetComponent<Renderer>().localBounds = new Bounds(Vector3.zero, new Vector3(100f, 40f, 0f));
		// Inset shrinks each side by the amount: 100 × 40 becomes 90 × 30.
		sprite.Inset(5f);
		Assert.Equal(new Vector3(90f, 30f, 0f), sprite.GetComponent<Renderer>().localBounds.size);
		GameObject font = new GameObject("Font");
		tk2dFontData fontData = font.AddComponent<tk2dFontData>();
		Resources.Register("GillSans", font);
		tk2dTextMesh textMesh = new GameObject("Text").AddComponent<tk2dTextMesh>();
		// The font is looked up by the name registered with Resources, and the tk2dFontData on
		// that object becomes the text mesh's font.
		textMesh.SetFontName("GillSans");
		Assert.Same(fontData, textMesh.font);

		bool moved = false;
		Util.MoveTo(new Vector3(0f, 0f, 0f), new Vector3(10f, 20f, 0f), 0.4f, EaseType.Linear, () => moved = true);
		Transform mover = Resources.FindObjectsOfTypeAll<Transform>().Single(t => t.name == "New Game Object");
		Run(0.2f);
		Assert.InRange(mover.position.y, 1f, 19f);
		// After 0.5 s in all, the 0.4 s linear move is over; the callback has run and the object
		// sits exactly on the target.
		Run(0.3f);
		Assert.True(moved);
		Assert.Equal(new Vector3(10f, 20f, 0f), mover.position);
	}

	[Fact]
	public void NotificationRemindsADayAfterTheLastRewardAndUnRegisterCancelsIt()
	{
		// UnRegister first clears any alarm left over; with no reward date stored, Register
		// schedules nothing.
		Notification.UnRegister();
		Notification.Register();
		Assert.Empty(Alarm.scheduled);
		PlayerPrefs.SetString("dailyRewardDate", DateTime.UtcNow.AddHours(-10).ToString("yyyy/MM/dd HH:mm:ss"));
		Notification.Register();
		Alarm alarm = Alarm.scheduled.Single();
		Assert.Equal("DAILY_REWARD_KEY", alarm.key);
		// A reward taken 10 hours ago schedules one alarm 14 hours ahead (24 less 10), within a
		// minute either way.
		Assert.InRange((alarm.date - DateTime.Now).TotalMinutes, 14 * 60 - 1, 14 * 60 + 1);
		Notification.UnRegister();
		Assert.Empty(Alarm.scheduled);
	}

	[Fact]
	public void CheckLetterSolutionFindsEachWordOnceEitherWayAndSkipsLinesAlreadyFound()
	{
		// Cells 0 to 10 hold C A T A G O D X C A T; the solution words are keyed 0 CAT, 1 DOG, 2
		// TAG.
		WordSearchManager.letters = "CATAGODXCAT".Select((c, i) => new LetterData(c.ToString(), i)).ToList();
		WordSearchManager.solution = Board("", "CAT", "DOG", "TAG").words.Select((w, i) => (w, i)).ToDictionary(p => p.i, p => p.w);
		WordSearchManager.checkedKeyword = new Dictionary<int, string>();
		Action<int> oldSolved = WordSearchManager.onSolutionKeywordChecked;
		Action<int[], string> oldChanged = WordSearchManager.onChangeChecked;
		List<string> found = new List<string>();
		// The callbacks are static, so the old ones are kept and restored in finally.
		WordSearchManager.onSolutionKeywordChecked = index => found.Add(index.ToString());
		WordSearchManager.onChangeChecked = (cells, word) => found.Add(word + ":" + string.Join(",", cells));
		try
		{
			// Cells 0–2 find CAT; the same cells again, and CAT read backwards over 10–8, report
			// nothing because CAT is already found. Cells 3–5 spell AGO, no word. Cells 2–4 give
			// TAG, and cells 4–6 read GOD, which matches DOG backwards.
			foreach (int[] line in new[] { new[] { 0, 1, 2 }, new[] { 0, 1, 2 }, new[] { 10, 9, 8 }, new[] { 3, 4, 5 }, new[] { 2, 3, 4 }, new[] { 4, 5, 6 } })
				WordSearchManager.CheckLetterSolution(line);
		}
		finally
		{
			WordSearchManager.onSolutionKeywordChecked = oldSolved;
			WordSearchManager.onChangeChecked = oldChanged;
		}
		Assert.Equal(new[] { "0", "CAT:0,1,2", "2", "TAG:2,3,4", "1", "DOG:4,5,6" }, found);
		Assert.Equal(new[] { "CAT", "TAG", "DOG" }, WordSearchManager.checkedKeyword.Values);
		// Only cells 0 to 6 are checked; the second CAT at 8 to 10 stays unchecked.
		Assert.Equal("1111111000", string.Concat(WordSearchManager.letters.Take(10).Select(l => l.IsChecked ? "1" : "0")));
	}

	[Fact]
	public void QuestionIndexesComeBackToTheFirstAfterTheLast()
	{
		Root data = DataContainer<Root>.Data;
		Level level = data.packages[0].levels[0];
		data.currentLevel = level;
		// Starting at -1, each NewGame moves to the next question and lays out its board; a "?"
		// marks a board that differs from the stored one.
		level.currentQuestion = -1;
		List<string> played = new List<string>();
		for (int i = 0; i <= level.questions.Length; i++)
		{
			WordSearchManager.NewGame();
			string board = string.Concat(WordSearchManager.letters.Select(l => l.Text));
			played.Add(level.currentQuestion + (board == Encoding.ASCII.GetString(level.questions[level.currentQuestion].board) ? "" : "?"));
		}
		// One game more than there are questions shows the index going back to 0 after the last.
		Assert.Equal(Enumerable.Range(0, level.questions.Length).Select(i => i.ToString()).Append("0"), played);

		Quiz quiz = new Quiz { key = "test.quiz", questions = new QuizQuestion[2] };
		List<int> asked = new List<int> { quiz.CurrentQuestion };
		for (int i = 0; i < 2; i++)
		{
			quiz.CurrentQuestion++;
			asked.Add(quiz.CurrentQuestion);
		}
		// A quiz of two questions counts 0, 1, then back to 0.
		Assert.Equal(new[] { 0, 1, 0 }, asked);
	}

	[Fact]
	public void DataBuilderOmitsZeroNumbersSkipsNullElementsAndAppendsWhenMerging()
	{
		byte[] zero = Write(new Level { num = 0, key = "k" });
		// A zero num is left out of the bytes, so the record is two bytes shorter than with num 3,
		// and it reads back as 0.
		Assert.Equal(Write(new Level { num = 3, key = "k" }).Length - 2, zero.Length);
		Assert.Equal(0, Read<Level>(zero).num);

		// The null word between ONE and TWO is dropped on writing or reading, leaving two words.
		Question read = Read<Question>(Write(Board("AB", "ONE", null, "TWO")));
		Assert.Equal(new[] { "ONE", "TWO" }, read.words.Select(w => w.word));

		Question kept = Board("X", "OLD");
		Level into = new Level { color = new byte[] { 1 }, questions = new[] { kept } };
		// Reading into an existing level returns that same object. Scalar fields such as display
		// are overwritten, while arrays are appended to: color becomes 1,2 and the kept question
		// stays first, with the new one second.
		Level merged = Read(Write(new Level { display = "New", color = new byte[] { 2 }, questions = new[] { Board("Y", "NEW") } }), into);
		Assert.Same(into, merged);
		Assert.Same(kept, merged.questions[0]);
		Assert.Equal(("New", "1,2", "NEW"), (merged.display, string.Join(",", merged.color), merged.questions[1].words[0].word));
	}

	[Fact]
	public void WordBankLaysEachWordAlongADirectionItsDifficultyAllowsWhereTheAnswerSays()
	{
		string[] words = { "LIGHT", "HEAVEN", "EARTH", "WATERS" };
		Dictionary<int, string> keyed = words.Select((w, i) => (w, i)).ToDictionary(p => p.i, p => p.w);
		string[] allowed = { "1,0 0,1", "1,0 0,1 1,1 1,-1", "1,0 0,1 1,1 1,-1 -1,0 0,-1 -1,-1 -1,1" };
		foreach (WordBank.DIFFICULTY difficulty in new[] { WordBank.DIFFICULTY.EASY, WordBank.DIFFICULTY.NORMAL, WordBank.DIFFICULTY.HARD })
		{
			HashSet<string> seen = new HashSet<string>();
			// Sixty boards per difficulty give every allowed direction a chance to appear in seen.
			for (int board = 0; board < 60; board++)
			{
				WordBank bank = new WordBank(keyed, difficulty, true);
				bank.grid = bank.Generate();
				byte[] cells = bank.Changeascii();
				byte[][] answers = bank.GetAnswer();
				for (int w = 0; w < words.Length; w++)
				{
					int first = answers[w][0], last = answers[w][1];
					int width = WordSearchManager.GRID_WIDTH;
					// The step comes from the signs of the column and row differences between the
					// first and last cells; a word from cell 0 to cell 4 in one row gives dx 1, dy
					// 0 and a step of 1.
					int dx = Math.Sign(last % width - first % width), dy = Math.Sign(last / width - first / width);
					string spelled = string.Concat(Enumerable.Range(0, words[w].Length).Select(i => (char)cells[first + (dy * width + dx) * i]));
					Assert.Equal(words[w], spelled);
					Assert.Equal(last, first + (dy * width + dx) * (words[w].Length - 1));
					seen.Add(dx + "," + dy);
				}
			}
			// EASY allows right and down only, NORMAL adds the two forward diagonals, and HARD
			// allows all eight directions.
			Assert.Equal(allowed[(int)difficulty].Split(' ').OrderBy(d => d), seen.OrderBy(d => d));
		}
	}

	[Fact]
	public void PoolHandsBackAbandonedLettersBeforeMakingNewOnes()
	{
		// The scene gets a camera tagged MainCamera and registered Letter and LevelItem prefabs
		// before Director is added.
		GameObject cameraObject = new GameObject("Main Camera", typeof(Camera), typeof(tk2dCamera));
		cameraObject.tag = "MainCamera";
		GameObject letter = new GameObject("Letter");
		letter.SetActive(false);
		letter.AddComponent<Letter>().letterText = Child<tk2dTextMesh>(letter, "Text");
		Resources.Register("Letter", letter);
		GameObject levelItem = new GameObject("LevelItem");
		levelItem.SetActive(false);
		levelItem.AddComponent<LevelItem>();
		Child<BoxCollider>(levelItem, "Bg");
		Resources.Register("LevelItem", levelItem);
		GameObject director = new GameObject("Director");
		director.AddComponent<Director>();
		Letter[] made = Resources.FindObjectsOfTypeAll<Letter>();
		// Adding Director makes 64 letters, none of them in use yet.
		Assert.Equal(64, made.Length);
		Assert.Empty(BMPool.GetUsingItems("Letter"));

		Transform board = new GameObject("Board").transform;
		// Taking 64 letters hands out exactly those made, each active and parented under the
		// board.
		List<Letter> taken = Enumerable.Range(0, 64).Select(i => BMPool.GetItem<Letter>("Letter", board)).ToList();
		Assert.True(new HashSet<Letter>(made).SetEquals(taken));
		Assert.All(taken, l => Assert.True(l.gameObject.activeSelf && l.transform.parent == board));
		GameObject[] inUse = BMPool.GetUsingItems("Letter");
		foreach (GameObject item in inUse)
			BMPool.Abandon(item);
		Assert.Equal(64, inUse.Length);
		Assert.Empty(BMPool.GetUsingItems("Letter"));
		Assert.False(taken[5].gameObject.activeSelf);
		Assert.True(new HashSet<Letter>(made).SetEquals(Enumerable.Range(0, 64).Select(i => BMPool.GetItem<Letter>("Letter", board))));
		BMPool.Abandon(taken[5].gameObject);
		// A freed letter is handed out first; with none free, the pool makes a new one, the 65th.
		Assert.Same(taken[5], BMPool.GetItem<Letter>("Letter", board));
		Assert.DoesNotContain(BMPool.GetItem<Letter>("Letter", board), made);
		Assert.Equal(65, Resources.FindObjectsOfTypeAll<Letter>().Length);
	}

	[Fact]
	public void WalletGainsFromTheHintTimerAndSpendsOnlyWhatIsHeld()
	{
		// The hint timer's stored time is 1000 s in the past.
		PlayerPrefs.SetInt("ChangeHintCountTime", (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 1000);
		Callback<InventoryItem, int> old = Wallet.itemChangedCallback;
		List<string> events = new List<string>();
		// The item-changed callback is static, so the old one is kept and restored in finally.
		Wallet.itemChangedCallback = (item, count) => events.Add(item.id + "=" + count);
		List<bool> spent = new List<bool>();
		try
		{
			new GameObject("Timer").AddComponent<HintTimer>();
			Run(1.1f);
			Wallet.Use("hint", 2, ok => spent.Add(ok));
			Wallet.Use("hint", 1, ok => spent.Add(ok));
		}
		finally
		{
			Wallet.itemChangedCallback = old;
		}
		// After about 1.1 s of HintTimer the player holds one hint (event hint=1). Spending 2
		// fails and sends no event, and spending 1 succeeds and brings the count to 0.
		Assert.Equal(new[] { false, true }, spent);
		Assert.Equal(new[] { "hint=1", "hint=0" }, events);
		Assert.Equal(0, Wallet.GetItemCount("hint"));
	}
}
