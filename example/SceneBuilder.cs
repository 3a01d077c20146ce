/*
 * Builds the whole scene in code. It resets the engine, makes the camera, registers zero-length
 * audio clips and the pooled prefabs, then builds each page and popup as an inactive root with its
 * handler. Handler fields are wired to nodes the helpers create. The Director comes last and is
 * the only root activated here. Each Button gets a 200×60 collider at z -2 and sends a named
 * method to its target. Boards and overlays join occluders with render bounds equal to their
 * colliders, and Mark tags what Host prints by name. Host reads camera, pages, popups and
 * occluders.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Does what the engine's scene file and prefabs would: creates the camera, the Director, the
/// pages and popups with their handlers, wires the fields the scripts read and the buttons to the
/// handler methods they name, and registers the pooled prefabs.
/// </summary>
public class SceneBuilder
{
	/// <summary>
	/// Pooled prefabs and the Director sit here, off the screen, until the game places them.
	/// </summary>
	private static readonly Vector3 OffScreen = new Vector3(10000f, 10000f, 0f);

	public Camera camera;
	public GameObject director;
	/// <summary>
	/// Filled in build order; Host picks the first active page from this list.
	/// </summary>
	public List<GameObject> pages = new List<GameObject>();
	public List<GameObject> popups = new List<GameObject>();

	/// <summary>
	/// Full-size boards and overlays: what lies behind one of them is not seen.
	/// </summary>
	public List<Renderer> occluders = new List<Renderer>();

	public void Build()
	{
		Engine.Reset();
		GameObject cameraObject = new GameObject("Main Camera", typeof(Camera), typeof(tk2dCamera));
		cameraObject.tag = "MainCamera";
		// At z -1000 the camera is in front of every page and popup, so lower z means nearer.
		// Host's popup order and occlusion test rely on this.
		cameraObject.transform.localPosition = new Vector3(0f, 0f, -1000f);
		camera = cameraObject.GetComponent<Camera>();

		foreach (string clip in new string[] { "back", "clear", "drag", "next", "page", "popup_clear", "popup_fail", "solve" })
			Resources.Register(clip, AudioClip.Create(clip, 0, 1, 44100, false));
		// Prefabs are registered under the names BMPool.GetItem passes to Resources.Load.
		BuildPrefabs();

		BuildMainScene();
		BuildPackageScene();
		BuildPlayScene();
		BuildDailyRewardPopup();
		BuildSettingPopup();
		BuildPausePopup();
		BuildQuizPopup(false);
		BuildQuizPopup(true);
		BuildScorePopup();
		BuildQuizResultPopup();

		// Parked at OffScreen, so Host's screen test never counts it.
		director = Root("Director", OffScreen.x, OffScreen.y, 0f);
		director.AddComponent<Director>();
		director.AddComponent<HintTimer>();
		// Activated only after every page and popup is wired, so its scripts find all their fields
		// set.
		director.SetActive(true);
	}

	private void BuildPrefabs()
	{
		GameObject letter = Root("Letter", OffScreen.x, OffScreen.y, 0f);
		letter.AddComponent<BoxCollider>();
		// The text child sits at z -1, in front of the letter's collider.
		letter.AddComponent<Letter>().letterText = Text("Text", letter, 0f, 0f, -1f);
		Resources.Register("Letter", letter);

		GameObject keyword = Root("Keyword", OffScreen.x, OffScreen.y, 0f);
		keyword.AddComponent<BoxCollider>();
		keyword.AddComponent<tk2dUIItem>();
		Keyword keywordScript = keyword.AddComponent<Keyword>();
		keywordScript.textValue = Text("Text", keyword, 0f, 0f, -1f);
		// At z +1 behind the text; Host reads whether it is active as the keyword's found mark.
		keywordScript.background = Node("Background", keyword, 0f, 0f, 1f).AddComponent<tk2dSlicedSprite>();
		Resources.Register("Keyword", keyword);

		GameObject pick = Root("Pick", OffScreen.x, OffScreen.y, 0f);
		pick.AddComponent<Pick>();
		pick.AddComponent<tk2dSlicedSprite>();
		Resources.Register("Pick", pick);

		GameObject levelItem = Root("LevelItem", OffScreen.x, OffScreen.y, 0f);
		LevelItem item = levelItem.AddComponent<LevelItem>();
		// The 560×90 collider is on the Bg child rather than on the root.
		Node("Bg", levelItem, 0f, 0f, 1f).AddComponent<BoxCollider>().size = new Vector3(560f, 90f, 1f);
		item.levelNum = Text("LevelNum", levelItem, -240f, 0f, -1f);
		item.levelName = Text("LevelName", levelItem, -40f, 15f, -1f);
		item.bestTime = Text("BestTime", levelItem, -40f, -20f, -1f);
		item.star = Node("Stars", levelItem, 200f, 0f, -1f);
		item.stars = Stars(item.star);
		// Makes a child button named LevelItem that sends OnClick_Self to the item root itself.
		// Host taps it by that name.
		Button("LevelItem", levelItem, levelItem, "OnClick_Self");
		Resources.Register("LevelItem", levelItem);
	}

	private void BuildMainScene()
	{
		GameObject root = Page("MainScene", 0f);
		MainSceneHandler handler = root.AddComponent<MainSceneHandler>();
		GameObject page = PageNode(root, out handler.pageEffect, out handler.board);
		handler.trick = Trick(root, out handler.trickTitle);
		// Mode buttons are 100 units apart, with Setting set lower.
		Button("Easy", page, root, "OnClickEasyMode", 0f, 150f);
		Button("Normal", page, root, "OnClickNormalMode", 0f, 50f);
		Button("Hard", page, root, "OnClickHardMode", 0f, -50f);
		Button("Setting", page, root, "OnClickSetting", 0f, -250f);
		// Sends OnClickTutorial to the page's handler and starts hidden; its children are printed
		// while it shows.
		handler.tutorial = Overlay("Tutorial", page, root, "OnClickTutorial");
		Text("Level", handler.tutorial, 0f, 300f, -1f);
		Text("Description", handler.tutorial, 0f, 200f, -1f);
		Sprite("Image", handler.tutorial, 0f, 0f, -1f);
	}

	private void BuildPackageScene()
	{
		GameObject root = Page("PackageScene", 0f);
		PackageSceneHandler handler = root.AddComponent<PackageSceneHandler>();
		GameObject page = PageNode(root, out handler.pageEffect, out handler.board);
		handler.trick = Trick(root, out handler.trickTitle);
		handler.mask = Sprite("Mask", page, 0f, 0f, 0.5f);
		handler.mode = Text("Mode", page, 0f, 480f, -1f);
		handler.clearCountText = Text("ClearCount", page, 220f, 480f, -1f);
		GameObject scroll = Node("ScrollView", page, 0f, 400f, -1f);
		handler.scrollView = scroll.AddComponent<tk2dUIScrollableArea>();
		handler.scrollView.contentContainer = Node("Container", scroll, 0f, 0f, 0f);
		// The handler's container is the same transform as the scroll view's content.
		handler.container = handler.scrollView.contentContainer.transform;
		Button("Back", page, root, "OnClickBack", -240f, 480f);
	}

	private void BuildPlayScene()
	{
		GameObject root = Page("PlayScene", 0f);
		PlaySceneHandler handler = root.AddComponent<PlaySceneHandler>();
		GameObject page = Node("Page", root, 0f, 330f, 0f);
		GameObject wordSearchNode = Node("WordSearch", page, 0f, -190f, 0f);
		WordSearch wordSearch = handler.wordSearch = wordSearchNode.AddComponent<WordSearch>();
		wordSearch.pageEffect = page.AddComponent<PageEffect>();
		// With the page at y 330 and the board at -330 local, the board's centre lands at world y
		// 0.
		handler.board = Board(page, 0f, -330f);
		// The trick's title goes to the WordSearch, not to the handler.
		handler.trick = Trick(root, out wordSearch.trickTitle);
		wordSearch.trickQuiz = Node("TrickQuiz", handler.trick.gameObject, 0f, 0f, -1f);
		wordSearch.trickQuizTitle = Text("TrickQuizTitle", wordSearch.trickQuiz, 0f, 400f, -1f);
		wordSearch.viewCamera = camera;
		wordSearch.title = Text("Title", page, 0f, 150f, -1f);
		wordSearch.timer = Text("Timer", page, 220f, 100f, -1f);
		handler.hintCount = Text("HintCount", page, 250f, 50f, -1f);
		Button("Pause", page, root, "OnclickPause", -240f, 100f);
		Button("Hint", page, root, "OnClickHint", 160f, 50f);
		wordSearch.displayText = Text("Selection", page, 0f, -100f, -1f);
		wordSearch.pickText = Text("PickText", wordSearchNode, 0f, 0f, -5f);
		wordSearch.pickText.gameObject.SetActive(false);
		// At z -20 it lies in front of the letters and the board; it starts hidden.
		wordSearch.clearText = Text("Clear", page, 0f, -330f, -20f, "CLEAR!").gameObject;
		wordSearch.clearText.SetActive(false);
		wordSearch.pick = SlicedSprite("Pick", wordSearchNode, -2f);
		// Host finds the hinted letter by this name.
		wordSearch.hintPick = SlicedSprite("HintPick", wordSearchNode, -2f);
		wordSearch.solutionKeywordDisplay = Node("Keywords", page, 0f, -700f, -1f);
		wordSearch.phrase = SlicedSprite("PhraseBox", wordSearch.solutionKeywordDisplay, -3f);
		wordSearch.phraseText = Text("Phrase", wordSearch.phrase.gameObject, 0f, 0f, -1f);
		wordSearch.phraseArrow = SlicedSprite("PhraseArrow", wordSearch.phrase.gameObject, -1f);
		wordSearch.tutorial = Overlay("Tutorial", page, null, null);
		// With no target it is a plain node. It is moved down to the board's centre, so it covers
		// the board rather than the page.
		wordSearch.tutorial.transform.localPosition = new Vector3(0f, -330f, -10f);
	}

	private void BuildDailyRewardPopup()
	{
		GameObject root = Popup("DailyRewardPopup", -100f);
		DailyRewardPopupHandler handler = root.AddComponent<DailyRewardPopupHandler>();
		GameObject page = Node("Page", root, 0f, 0f, 0f);
		Board(page, 0f, 0f);
		handler.items = new DailyRewardItem[7];
		int[] counts = { 1, 1, 2, 2, 3, 3, 5 };
		for (int i = 0; i < 7; i++)
		{
			// Four days per row. With x = -210 + (i % 4) * 140 and y = 250 - (i / 4) * 160, day 6
			// (i = 5) sits at -70, 90.
			GameObject node = Node("Day" + (i + 1), page, -210f + (i % 4) * 140f, 250f - (i / 4) * 160f, -1f);
			DailyRewardItem item = handler.items[i] = node.AddComponent<DailyRewardItem>();
			item.day = i + 1;
			item.count = counts[i];
			item.dayText = Text("Day", node, 0f, 40f, -1f);
			item.upCountText = Text("Count", node, 0f, 0f, -1f);
			// Marked so Host lists each day's Fg by name while it is visible.
			Mark(Sprite("Fg", node, 0f, 0f, -2f).gameObject);
		}
		handler.todayRewardCount = Text("TodayReward", page, 0f, -150f, -1f);
		handler.message = Text("Message", page, 0f, -220f, -1f);
		Button("Receive", page, root, "OnClickReceive", 0f, -350f);
	}

	private void BuildSettingPopup()
	{
		// At z -400 it is the nearest popup, so it covers a pause or score popup opened before it.
		GameObject root = Popup("SettingPopup", -400f);
		SettingPopupHandler handler = root.AddComponent<SettingPopupHandler>();
		GameObject page = PageNode(root, out handler.pageEffect, out handler.board);
		handler.checkIcon = Mark(Sprite("SoundOn", page, 150f, 200f, -3f).gameObject);
		string[] buttons = { "Sound", "Review", "SendFeedback", "Close" };
		for (int i = 0; i < buttons.Length; i++)
			Highlighted(Button(buttons[i], page, root, "OnClick" + buttons[i], 0f, 200f - i * 120f));
	}

	private void BuildPausePopup()
	{
		GameObject root = Popup("PausePopup", -100f);
		PausePopupHandler handler = root.AddComponent<PausePopupHandler>();
		GameObject page = PageNode(root, out handler.pageEffect, out handler.board);
		// The trick title is discarded here.
		handler.board2 = Trick(root, out _);
		handler.display = Text("Level", page, 0f, 350f, -1f);
		Highlighted(Button("Resume", page, root, "OnClicResume", 0f, 200f));
		string[] buttons = { "PlayAgain", "Setting", "Lobby", "Close" };
		// The loop's buttons sit at y 80, -40, -160 and -280, below Resume at 200.
		for (int i = 0; i < buttons.Length; i++)
			Highlighted(Button(buttons[i], page, root, "OnClick" + buttons[i], 0f, 80f - i * 120f));
	}

	/// <summary>
	/// QuizPopup, or with bonus true QuizPopup2, which has no tutorial and no trick titles.
	/// </summary>
	private void BuildQuizPopup(bool bonus)
	{
		// The bonus popup at z -200 lies in front of the plain one at -100.
		GameObject root = Popup(bonus ? "QuizPopup2" : "QuizPopup", bonus ? -200f : -100f);
		PageEffect pageEffect;
		tk2dSprite board;
		GameObject page = PageNode(root, out pageEffect, out board);
		tk2dTextMesh trickTitle;
		tk2dSprite trickBoard = Trick(root, out trickTitle);
		tk2dUIItem[] examples = new tk2dUIItem[4];
		for (int i = 0; i < 4; i++)
		{
			// All four answers send the same method, at y 150, 60, -30 and -120.
			examples[i] = Button("Example" + (i + 1), page, root, "OnClickExampleItem", -150f, 150f - i * 90f);
			Text("Text", examples[i].gameObject, 0f, 0f, -1f).anchor = TextAnchor.MiddleLeft;
			Sprite("CheckBox", examples[i].gameObject, -30f, 0f, -1f);
		}
		GameObject checkIcon = Mark(Sprite("Selected", page, 0f, 0f, -3f).gameObject);
		// The handler receives the Submit button's collider, not its tk2dUIItem.
		BoxCollider submit = Button("Submit", page, root, "OnClickSubmit", 0f, -250f).GetComponent<BoxCollider>();
		GameObject clear = Node("Result", page, 0f, -330f, -4f);
		tk2dTextMesh clearText = Text("Result", clear, 0f, 0f, -1f);
		tk2dTextMesh question = Text("Question", page, 0f, 300f, -1f);
		tk2dTextMesh title = Text("Title", page, 0f, 420f, -1f);
		Button("Back", page, root, "OnClickBack", -240f, 480f);
		Button("Close", page, root, "OnClickClose", 240f, 480f);
		// Returns early, so QuizPopup2 gets no TrickQuiz node, no SCORE title and no tutorial.
		if (bonus)
		{
			QuizPopup2Handler handler = root.AddComponent<QuizPopup2Handler>();
			handler.checkIcon = checkIcon;
			handler.examples = examples;
			handler.question = question;
			handler.title = title;
			handler.board = board;
			handler.trickBoard = trickBoard;
			handler.submitObj = submit;
			handler.pageEffect = pageEffect;
			handler.clear = clear;
			handler.clearText = clearText;
			return;
		}
		QuizPopupHandler quizHandler = root.AddComponent<QuizPopupHandler>();
		quizHandler.checkIcon = checkIcon;
		quizHandler.examples = examples;
		quizHandler.question = question;
		quizHandler.title = title;
		quizHandler.board = board;
		quizHandler.trickBoard = trickBoard;
		quizHandler.trickQuiz = Node("TrickQuiz", trickBoard.gameObject, 0f, 0f, -1f);
		quizHandler.trickQuizTitle = trickTitle;
		// With false the title keeps its local position, now relative to TrickQuiz.
		trickTitle.transform.SetParent(quizHandler.trickQuiz.transform, false);
		quizHandler.trickScoreTitle = Text("TrickScoreTitle", trickBoard.gameObject, 0f, 400f, -1f, "SCORE").gameObject;
		quizHandler.submitObj = submit;
		quizHandler.pageEffect = pageEffect;
		quizHandler.tutorial = Overlay("Tutorial", page, root, "OnClickTutorial");
		quizHandler.clear = clear;
		quizHandler.clearText = clearText;
	}

	private void BuildScorePopup()
	{
		GameObject root = Popup("ScorePopup", -300f);
		ScorePopupHandler handler = root.AddComponent<ScorePopupHandler>();
		GameObject page = PageNode(root, out handler.pageEffect, out handler.board);
		handler.trick = Trick(root, out handler.trickTitle);
		handler.trickCategoryTitle = Text("TrickCategoryTitle", handler.trick.gameObject, 0f, 350f, -1f);
		handler.title = Text("Title", page, 0f, 420f, -1f);
		handler.display = Text("Level", page, 0f, 340f, -1f);
		handler.timeText = Text("Time", page, 0f, 280f, -1f);
		handler.stars = Stars(Node("Stars", page, -40f, 180f, -1f));
		handler.menu = Node("Menu", page, 0f, 0f, -1f);
		string[] buttons = { "PlayAgain", "NextLevel", "Lobby", "Setting" };
		for (int i = 0; i < buttons.Length; i++)
			Button(buttons[i], handler.menu, root, "OnClick" + buttons[i], 0f, 50f - i * 110f);
		Button("Close", page, root, "OnClickClose", 240f, 480f);
	}

	private void BuildQuizResultPopup()
	{
		GameObject root = Popup("QuizResultPopup", -300f);
		QuizResultPopupHandler handler = root.AddComponent<QuizResultPopupHandler>();
		GameObject page = PageNode(root, out handler.pageEffect, out handler.board);
		handler.trick = Trick(root, out handler.trickTitle);
		handler.clear = Mark(Sprite("Clear", page, 0f, 400f, -1f).gameObject);
		// Clear and Failed share one spot; Host prints whichever mark is visible.
		handler.failed = Mark(Sprite("Failed", page, 0f, 400f, -1f).gameObject);
		handler.stars = Stars(Node("Stars", page, -40f, 250f, -1f));
		handler.menu = Node("Menu", page, 0f, 0f, -1f);
		// Host taps these by their node names, for example NextCategory for btnNextLevel.
		handler.btnRestart = Button("TryAgain", handler.menu, root, "OnClickTryAgain", 0f, 100f).gameObject;
		handler.btnNextQuiz = Button("NextQuiz", handler.menu, root, "OnClickNextQuiz", 0f, -10f).gameObject;
		handler.btnNextLevel = Button("NextCategory", handler.menu, root, "OnClickNextCategory", 0f, -120f).gameObject;
		handler.btnLobby = Button("Back", handler.menu, root, "OnClickBack", 0f, -230f).gameObject;
		Button("Close", page, root, "OnClickClose", 240f, 480f);
	}

	private static GameObject Node(string name, GameObject parent, float x, float y, float z)
	{
		GameObject go = new GameObject(name);
		// With false the local transform is kept, and the next line sets the local position.
		go.transform.SetParent(parent.transform, false);
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>
	/// Roots are built inactive, so no script wakes before its fields are wired.
	/// </summary>
	private static GameObject Root(string name, float x, float y, float z)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		// A root has no parent, so its local position is its world position.
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	private GameObject Page(string name, float z)
	{
		GameObject root = Root(name, 0f, 0f, z);
		// Pages all sit at the origin; Host treats the first active one as the current page.
		pages.Add(root);
		return root;
	}

	/// <summary>
	/// A popup lies in front of what it covers, and its board stops touches reaching that.
	/// </summary>
	private GameObject Popup(string name, float z)
	{
		GameObject root = Root(name, 0f, 0f, z);
		popups.Add(root);
		return root;
	}

	/// <summary>
	/// The part of a page that its PageEffect squeezes in and out, with the board behind it.
	/// </summary>
	private GameObject PageNode(GameObject root, out PageEffect pageEffect, out tk2dSprite board)
	{
		// Sits at the root's origin; the board child at z +1 lies behind the page's contents.
		GameObject page = Node("Page", root, 0f, 0f, 0f);
		pageEffect = page.AddComponent<PageEffect>();
		board = Board(page, 0f, 0f);
		return page;
	}

	private tk2dSprite Board(GameObject parent, float x, float y)
	{
		tk2dSprite board = Sprite("Board", parent, x, y, 1f);
		// Occlude copies this collider size into the render bounds, so the area that catches
		// touches is also the area that hides.
		board.gameObject.AddComponent<BoxCollider>().size = new Vector3(620f, 1100f, 1f);
		Occlude(board.gameObject);
		return board;
	}

	/// <summary>
	/// The board behind a page, seen with its title while the page is squeezed.
	/// </summary>
	private static tk2dSprite Trick(GameObject root, out tk2dTextMesh title)
	{
		// A child of the root, not of the page, so squeezing the page leaves it whole. At z 5 it
		// lies behind the board.
		tk2dSprite trick = Sprite("Trick", root, 0f, 0f, 5f);
		title = Text("TrickTitle", trick.gameObject, 0f, 400f, -1f);
		return trick;
	}

	/// <summary>
	/// A full-screen overlay in front of its page, shown by the scripts; a tap on it goes to the
	/// handler method when one is given.
	/// </summary>
	private GameObject Overlay(string name, GameObject page, GameObject target, string method)
	{
		// With a target the overlay is a button, and its 200×60 collider is enlarged below;
		// without one it is a plain node given a new collider.
		GameObject overlay = target != null ? Button(name, page, target, method, 0f, 0f).gameObject : Node(name, page, 0f, 0f, 0f);
		// At z -10 it lies in front of the page's buttons at -2, so they are hidden while it
		// shows.
		overlay.transform.localPosition = new Vector3(0f, 0f, -10f);
		BoxCollider collider = overlay.GetComponent<BoxCollider>() ?? overlay.AddComponent<BoxCollider>();
		// 640×1136 covers the full screen.
		collider.size = new Vector3(640f, 1136f, 1f);
		Occlude(overlay);
		Mark(overlay);
		overlay.SetActive(false);
		return overlay;
	}

	private void Occlude(GameObject go)
	{
		Renderer renderer = go.GetComponent<Renderer>() ?? go.AddComponent<MeshRenderer>();
		// Requires a BoxCollider already on the object; Board and Overlay add one first. The
		// bounds are centred on the object.
		renderer.localBounds = new Bounds(Vector3.zero, go.GetComponent<BoxCollider>().size);
		occluders.Add(renderer);
	}

	/// <summary>
	/// Marks are shown by name when visible (overlays, icons, stars).
	/// </summary>
	private static GameObject Mark(GameObject go)
	{
		// Host.ShowTexts prints nodes with this tag as [name] while they are visible.
		go.tag = "Mark";
		return go;
	}

	private static GameObject[] Stars(GameObject parent)
	{
		GameObject[] stars = new GameObject[3];
		for (int i = 0; i < 3; i++)
			stars[i] = Mark(Sprite("Star" + (i + 1), parent, i * 40f, 0f, 0f).gameObject);
		return stars;
	}

	private static tk2dTextMesh Text(string name, GameObject parent, float x, float y, float z, string text = "")
	{
		tk2dTextMesh mesh = Node(name, parent, x, y, z).AddComponent<tk2dTextMesh>();
		mesh.text = text;
		// Commit applies the new text to the mesh.
		mesh.Commit();
		return mesh;
	}

	private static tk2dSprite Sprite(string name, GameObject parent, float x, float y, float z)
	{
		return Node(name, parent, x, y, z).AddComponent<tk2dSprite>();
	}

	private static tk2dSlicedSprite SlicedSprite(string name, GameObject parent, float z)
	{
		tk2dSlicedSprite sprite = Node(name, parent, 0f, 0f, z).AddComponent<tk2dSlicedSprite>();
		// Sliced sprites start hidden until the scripts show them.
		sprite.gameObject.SetActive(false);
		return sprite;
	}

	private static tk2dUIItem Button(string name, GameObject parent, GameObject target, string method, float x = 0f, float y = 0f)
	{
		// At z -2 a button lies in front of its page's texts at -1 and the board at +1.
		GameObject go = Node(name, parent, x, y, -2f);
		go.AddComponent<BoxCollider>().size = new Vector3(200f, 60f, 1f);
		tk2dUIItem item = go.AddComponent<tk2dUIItem>();
		item.sendMessageTarget = target;
		item.SendMessageOnClickMethodName = method;
		return item;
	}

	/// <summary>
	/// A button whose "over" child lights while it is pressed.
	/// </summary>
	private static void Highlighted(tk2dUIItem button)
	{
		// The over child starts hidden. Press and release send the two methods below to the same
		// target as the click.
		Sprite("over", button.gameObject, 0f, 0f, -1f).gameObject.SetActive(false);
		button.SendMessageOnDownMethodName = "OnReleaseButton";
		button.SendMessageOnUpMethodName = "OnUpButton";
	}
}
