/*
 * Drives the game headlessly from text commands. The constructor builds the scene with
 * SceneBuilder and runs SettleTime of frames. Each Execute call parses one line, checks its word
 * count and numbers, and turns it into simulated input: button clicks, mouse drags over the
 * word-search board, keyword taps, key presses and pause. It then steps the engine in fixed
 * FrameTime frames. Show prints what is visible. The button list and the text dump share one
 * Visible test, which relies on the scene's occluders. Once Application.quitRequested is set, no
 * more frames run and Execute returns false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// The engine's part of a run: builds the scene, runs frames and plays typed commands in place of
/// touches, and prints what the screen would show.
/// </summary>
public class Host
{
	/// <summary>
	/// Every Engine.Step here uses this fixed step, so SettleTime of 5 seconds is about 150 frames.
	/// </summary>
	public const float FrameTime = 1f / 30f;

	/// <summary>
	/// Game time run after each command, long enough for the longest chain of effects a command
	/// starts (a quiz answer, its page turn and the score stars).
	/// </summary>
	public const float SettleTime = 5f;

	private SceneBuilder scene = new SceneBuilder();
	private TextWriter output;

	public Host(TextWriter output)
	{
		this.output = output;
		scene.Build();
		// Start-up gets the same settling as a command, so the first command meets a scene at
		// rest.
		Run(SettleTime);
	}

	/// <summary>
	/// Plays one command; false once the game has quit.
	/// </summary>
	public bool Execute(string line)
	{
		// Runs of spaces or tabs give no empty words, so a blank line does nothing.
		string[] words = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return true;
		// Each entry is a command and the least number of words it needs after it; commands not
		// listed take any count.
		string[] needs = { "drag 4", "keyword 1", "wait 1", "tap 1" };
		// The appended space makes the match whole-word, so "ta" does not pick up "tap 1".
		string need = needs.FirstOrDefault(n => n.StartsWith(words[0] + " "));
		// For tap the word after the command is a button name, so numbers start one word later. An
		// unparsable word becomes NaN, so a stray word after any command is rejected. For example
		// "tap LevelItem 2" gives [2].
		float[] numbers = words.Skip(words[0] == "tap" ? 2 : 1).Select(w => { float n; return float.TryParse(w, out n) ? n : float.NaN; }).ToArray();
		// For example "drag 1 2 3" has three words where four are needed, so it is refused and no
		// frames run.
		if ((need != null && words.Length - 1 < int.Parse(need.Split(' ')[1])) || numbers.Any(float.IsNaN))
		{
			output.WriteLine("incomplete command: " + line);
			return true;
		}
		switch (words[0])
		{
			case "show":
				// Returns before Run, so looking never advances game time.
				Show();
				return true;
			case "tap":
				// The index defaults to 0, the first button of that name; the cast truncates, so
				// 1.7 taps index 1.
				Tap(words[1], numbers.Length > 0 ? (int)numbers[0] : 0);
				break;
			case "drag":
				Drag((int)numbers[0], (int)numbers[1], (int)numbers[2], (int)numbers[3]);
				break;
			case "keyword":
				TapKeyword((int)numbers[0]);
				break;
			case "escape":
				Input.PressKey(KeyCode.Escape);
				break;
			case "wait":
				// wait runs only the given seconds, not SettleTime.
				Run(numbers[0]);
				return Continue();
			case "pause":
				Engine.Pause(true);
				break;
			case "resume":
				Engine.Pause(false);
				break;
			case "quit":
				// This only requests the quit. The Run below then steps no frames, because its
				// loop checks quitRequested, and Continue shuts down.
				Application.Quit();
				break;
			default:
				output.WriteLine("unknown command: " + line);
				return true;
		}
		Run(SettleTime);
		return Continue();
	}

	private bool Continue()
	{
		if (!Application.quitRequested)
			return true;
		Engine.Shutdown();
		output.WriteLine("the game has quit");
		return false;
	}

	private void Run(float seconds)
	{
		// The 1e-4 slack absorbs rounding in the summed FrameTime, so Run(1) stops after 30 frames
		// even when the sum lands just under 1.
		for (float time = 0f; time < seconds - 1e-4f && !Application.quitRequested; time += FrameTime)
			Engine.Step(FrameTime);
	}

	private GameObject CurrentPage()
	{
		// The first active page in build order, or null when none is active.
		return scene.pages.FirstOrDefault(page => page.activeSelf);
	}

	/// <summary>
	/// Open popups from back to front.
	/// </summary>
	private List<GameObject> OpenPopups()
	{
		// The camera looks toward +z, so higher z lies further back. A popup at -100 is listed
		// before one at -400.
		return scene.popups.Where(popup => popup.activeSelf).OrderByDescending(popup => popup.transform.position.z).ToList();
	}

	private void Tap(string name, int index)
	{
		// Only buttons under this one root are searched, so nothing behind the top popup can be
		// tapped.
		GameObject top = Scene.CurrentPopup() ?? CurrentPage();
		// The index chooses among buttons sharing a name. Pooled level items are all called
		// LevelItem, so "tap LevelItem 2" taps the third in hierarchy order.
		tk2dUIItem[] buttons = Buttons(top).Where(button => button.name == name).ToArray();
		if (index < 0 || index >= buttons.Length)
		{
			output.WriteLine("no button " + name + (index > 0 ? " " + index : "") + " to tap");
			return;
		}
		buttons[index].SimulateClick();
	}

	private IEnumerable<tk2dUIItem> Buttons(GameObject root)
	{
		if (root == null)
			return new tk2dUIItem[0];
		// Lists only items with a message target that are visible and whose collider is absent or
		// enabled.
		return root.GetComponentsInChildren<tk2dUIItem>().Where(button =>
			button.sendMessageTarget != null && Visible(button.gameObject) &&
			(button.GetComponent<Collider>() == null || button.GetComponent<Collider>().enabled));
	}

	/// <summary>
	/// Presses on the letter at column, row (counted from the top left; a point off the board lies
	/// on the same grid), moves across to the other over several frames and releases there.
	/// </summary>
	private void Drag(int column1, int row1, int column2, int row2)
	{
		Dictionary<int, Letter> letters = Letters();
		// A full grid is required, because the step vectors below read cells 0, 1 and GRID_WIDTH.
		if (letters.Count < WordSearchManager.GRID_WIDTH * WordSearchManager.GRID_HEIGHT)
		{
			output.WriteLine("there is no board to drag on");
			return;
		}
		Vector3 origin = letters[0].transform.position;
		// across is one column step and down is one row step. Any point is origin + across*column
		// + down*row, so negative or too-large coordinates extend the same grid beyond the board.
		Vector3 across = letters[1].transform.position - origin;
		Vector3 down = letters[WordSearchManager.GRID_WIDTH].transform.position - origin;
		Vector3 from = scene.camera.WorldToScreenPoint(origin + across * column1 + down * row1);
		Vector3 to = scene.camera.WorldToScreenPoint(origin + across * column2 + down * row2);
		const int moves = 8;
		// Eight moves give nine pressed frames at evenly spaced points, both ends included, then a
		// release at the end in its own frame.
		for (int i = 0; i <= moves; i++)
		{
			Input.SetMouse(Vector3.Lerp(from, to, (float)i / moves), true);
			Engine.Step(FrameTime);
		}
		Input.SetMouse(to, false);
		Engine.Step(FrameTime);
	}

	private void TapKeyword(int index)
	{
		// Uses the same order that Show numbers, so an index read from show picks the same
		// keyword.
		Keyword[] keywords = Keywords();
		if (index < 0 || index >= keywords.Length)
		{
			output.WriteLine("no keyword " + index + " to tap");
			return;
		}
		Vector3 point = scene.camera.WorldToScreenPoint(keywords[index].transform.position);
		Input.SetMouse(point, true);
		Engine.Step(FrameTime);
		Input.SetMouse(point, false);
		Engine.Step(FrameTime);
	}

	private Dictionary<int, Letter> Letters()
	{
		Dictionary<int, Letter> letters = new Dictionary<int, Letter>();
		GameObject page = CurrentPage();
		if (page != null)
		{
			foreach (Letter letter in page.GetComponentsInChildren<Letter>())
				letters[letter.Data.Index] = letter;
		}
		return letters;
	}

	/// <summary>
	/// The keywords under the board, from the top left.
	/// </summary>
	private Keyword[] Keywords()
	{
		GameObject page = CurrentPage();
		if (page == null)
			return new Keyword[0];
		return page.GetComponentsInChildren<Keyword>()
			.OrderByDescending(keyword => Mathf.RoundToInt(keyword.transform.position.y))
			.ThenBy(keyword => keyword.transform.position.x).ToArray();
	}

	private void Show()
	{
		GameObject page = CurrentPage();
		List<GameObject> popups = OpenPopups();
		output.WriteLine("page: " + (page == null ? "none" : page.name));
		if (popups.Count > 0)
			output.WriteLine("popups: " + string.Join(", ", popups.Select(popup => popup.name)));
		// The page's texts come first, then each popup's from back to front; a null page is
		// skipped.
		foreach (GameObject root in new GameObject[] { page }.Concat(popups).Where(root => root != null))
			ShowTexts(root.transform);

		Dictionary<int, Letter> letters = Letters();
		if (letters.Count > 0)
		{
			HashSet<int> found = FoundCells();
			output.WriteLine("board:");
			output.WriteLine("     " + string.Join(" ", Enumerable.Range(0, WordSearchManager.GRID_WIDTH)));
			for (int row = 0; row < WordSearchManager.GRID_HEIGHT; row++)
			{
				StringBuilder line = new StringBuilder(string.Format("  {0}  ", row));
				for (int column = 0; column < WordSearchManager.GRID_WIDTH; column++)
				{
					// Cells are row-major: with a width of 8, row 2, column 3 is index 19.
					Letter letter = letters[row * WordSearchManager.GRID_WIDTH + column];
					string text = letter.letterText.text;
					line.Append(found.Contains(letter.Data.Index) ? text.ToLower() : text).Append(' ');
				}
				output.WriteLine(line.ToString().TrimEnd());
			}
			// The hinted letter is any letter with a child sprite named HintPick.
			Letter hinted = letters.Values.FirstOrDefault(letter => letter.GetComponentsInChildren<tk2dSlicedSprite>().Any(sprite => sprite.name == "HintPick"));
			if (hinted != null)
				output.WriteLine(string.Format("hint: the letter at column {0}, row {1}", hinted.Data.Index % WordSearchManager.GRID_WIDTH, hinted.Data.Index / WordSearchManager.GRID_WIDTH));
			// A letter counts as bouncing while its text is moved off its local origin.
			string[] bouncing = letters.Values.Where(letter => letter.letterText.transform.localPosition != Vector3.zero)
				.OrderBy(letter => letter.Data.Index).Select(letter => letter.Data.Index % WordSearchManager.GRID_WIDTH + " " + letter.Data.Index / WordSearchManager.GRID_WIDTH).ToArray();
			if (bouncing.Length > 0)
				output.WriteLine("bouncing: the letters at " + string.Join(", ", bouncing));
			output.WriteLine("keywords (found in lower case on the board):");
			Keyword[] keywords = Keywords();
			for (int i = 0; i < keywords.Length; i++)
				output.WriteLine(string.Format("  {0} [{1}] {2}", i, keywords[i].background.gameObject.activeSelf ? "x" : " ", keywords[i].textValue.text));
		}

		// Same root as Tap, so the list names exactly what tap can reach.
		GameObject top = Scene.CurrentPopup() ?? page;
		output.WriteLine("buttons: " + string.Join(", ", Buttons(top).Select(button => button.name)));
	}

	/// <summary>
	/// The cells under the bars drawn over the found words, from the first letter to the last.
	/// </summary>
	private static HashSet<int> FoundCells()
	{
		HashSet<int> cells = new HashSet<int>();
		int width = WordSearchManager.GRID_WIDTH;
		foreach (int keywordIndex in WordSearchManager.searchedKeywordIndexs)
		{
			byte[] answer = WordSearchManager.answer[keywordIndex];
			// answer holds the first and last cell of a word as row-major indexes.
			int column = answer[0] % width, row = answer[0] / width;
			int lastColumn = answer[1] % width, lastRow = answer[1] / width;
			// The step count is the larger of the column and row distances. With each step moving
			// by the sign of its delta, rows, columns and diagonals are all covered. For example,
			// with a width of 10, a word from 12 to 45 gives 12, 23, 34, 45.
			int length = Math.Max(Math.Abs(lastColumn - column), Math.Abs(lastRow - row));
			for (int i = 0; i <= length; i++)
				cells.Add((row + i * Math.Sign(lastRow - row)) * width + column + i * Math.Sign(lastColumn - column));
		}
		return cells;
	}

	/// <summary>
	/// Every visible text as "name: text" and every visible mark as [name], in the order of the
	/// hierarchy; the board's letters and keywords are shown on their own.
	/// </summary>
	private void ShowTexts(Transform node)
	{
		// An inactive node is skipped along with all its children, and so are letters and
		// keywords, which Show prints separately.
		if (!node.gameObject.activeInHierarchy || node.GetComponent<Letter>() != null || node.GetComponent<Keyword>() != null)
			return;
		tk2dTextMesh text = node.GetComponent<tk2dTextMesh>();
		if (text != null && text.text.Length > 0 && Visible(node.gameObject))
			output.WriteLine(string.Format("  {0}: {1}", node.name, text.text.Replace("\n", " / ")));
		if (node.gameObject.tag == "Mark" && Visible(node.gameObject))
			output.WriteLine(string.Format("  [{0}]", node.name));
		foreach (Transform child in node)
			ShowTexts(child);
	}

	/// <summary>
	/// Active, drawn, not squeezed to nothing or faded out, on the screen, and not behind a board
	/// or overlay in front of it.
	/// </summary>
	private bool Visible(GameObject go, bool checkOcclusion = true)
	{
		if (!go.activeInHierarchy)
			return false;
		Renderer renderer = go.GetComponent<Renderer>();
		if (renderer != null && !renderer.enabled)
			return false;
		Vector3 scale = go.transform.lossyScale;
		// A zero x or y scale counts as hidden, so a page squeezed flat is not shown.
		if (scale.x == 0f || scale.y == 0f)
			return false;
		tk2dTextMesh text = go.GetComponent<tk2dTextMesh>();
		tk2dSprite sprite = go.GetComponent<tk2dSprite>();
		if ((text != null && text.color.a < 0.01f) || (sprite != null && sprite.color.a < 0.01f))
			return false;
		Vector3 position = go.transform.position;
		// Only the object's position is tested against the screen. This keeps prefabs parked off
		// the screen out of view, and an object whose centre lies off the screen counts as hidden.
		Rect screen = scene.camera.GetComponent<tk2dCamera>().ScreenExtents;
		if (position.x < screen.xMin || position.x > screen.xMax || position.y < screen.yMin || position.y > screen.yMax)
			return false;
		if (!checkOcclusion)
			return true;
		foreach (Renderer occluder in scene.occluders)
		{
			Bounds bounds = occluder.bounds;
			// An occluder hides the object only if it is not the object itself and lies nearer the
			// camera (lower z). It must also be visible itself and cover the object's x, y
			// position within its bounds.
			if (occluder.gameObject != go && bounds.center.z < position.z && Visible(occluder.gameObject, false) &&
				position.x >= bounds.min.x && position.x <= bounds.max.x && position.y >= bounds.min.y && position.y <= bounds.max.y)
				return false;
		}
		return true;
	}
}
