/*
 * Runs one word-search board: each frame it reads the mouse, raycasts for Letter or Keyword
 * components, snaps a drag from the pressed letter to one of eight directions, and highlights that
 * straight run with a stretched sprite. On release the picked letters' grid indices are captured
 * in checkLettersIndex and passed to WordSearchManager.CheckLetterSolution, followed by
 * WordSearchManager.GameClear. The class reacts to the manager's static events (timer, checked
 * word, solution keyword, game clear), which RegisterEvent subscribes. StartGame builds pooled
 * letters and keywords from the manager's state and restores found keywords from save data. After
 * a clear, page effects lead to quiz and pause popups, whose close result chooses next level,
 * replay, resume or quiz.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class WordSearch : MonoBehaviour
{
	// Setting
	public Camera viewCamera;
	public tk2dTextMesh title;
	public tk2dTextMesh displayText;
	public tk2dTextMesh timer;
	public tk2dTextMesh pickText;
	public tk2dTextMesh trickTitle;
	public tk2dTextMesh trickQuizTitle;
	public GameObject solutionKeywordDisplay;
	public GameObject tutorial;
	public GameObject trickQuiz;
	public tk2dSlicedSprite pick;
	public tk2dSlicedSprite hintPick;
	public tk2dTextMesh phraseText;
	public tk2dSlicedSprite phrase;
	public tk2dSlicedSprite phraseArrow;
	public PageEffect pageEffect;
	public GameObject clearText;
	[HideInInspector] public bool isStartDwatt;
	[HideInInspector] public bool isGameClear;

	/// <summary>
	/// Letters in the current drag. They are rebuilt from the start letter on every redraw, and
	/// EraseLetters turns them into indices and clears the list.
	/// </summary>
	private List<Letter> pickLetters = new List<Letter>();
	/// <summary>
	/// Letter under the pointer at press. It stays null when the press missed a letter, which makes
	/// OnMouseDrag do nothing.
	/// </summary>
	private Letter startPickLetter;
	private Letter endPickLetter;
	/// <summary>
	/// Snapped end letter of the last drawn run. It starts as the start letter, so hovering over
	/// the start cell does not trigger a redraw.
	/// </summary>
	private Letter beforeEndPickLetter;
	/// <summary>
	/// Board letters; list position equals the letter's grid index (row * GRID_WIDTH + column).
	/// </summary>
	private List<Letter> letters = new List<Letter>();
	private List<Keyword> keywords = new List<Keyword>();
	private Color color;
	// Option Setting
	private int letterHeight = 30;
	private int keywordHeight = 47;
	/// <summary>
	/// Set by AlignLetter while the board is built, then used as part of the float distance in
	/// ShowPickAnimation.
	/// </summary>
	private int letterGap;
	/// <summary>
	/// Seconds with no press before OnChangeTimer bounces the first letters of an unfound keyword.
	/// </summary>
	private float showKeyLetterTime = 60.0f;
	/// <summary>
	/// Grows in TimeUpdate only while the clock runs; reset on each press and after each idle hint.
	/// </summary>
	private float notInputTime = 0;
	/// <summary>
	/// Ensures drag and release handling only run after a press has been seen.
	/// </summary>
	private bool buttonDown;
	/// <summary>
	/// Stops both the game clock and the idle counter; set by the tutorial, pause and clear.
	/// </summary>
	private bool isStopTime;
	private bool isDraging;
	/// <summary>
	/// Solution index hinted last, so a repeated hint for the same keyword is refused; StartGame
	/// resets it to -1.
	/// </summary>
	private int preHintIndex;

	private Direction preDirection;
	private Sequence pickAnimationSeq;
	/// <summary>
	/// Keyword whose phrase bubble was opened last; tapping it again closes the bubble.
	/// </summary>
	private Keyword prevClickedKeyword;
	/// <summary>
	/// Keyword under the pointer at press; a phrase opens only if the release lands on the same
	/// one.
	/// </summary>
	private Keyword downKeyword;

	private void Awake()
	{
		// Cell count used to bound every index computed from grid points.
		letterCount = WordSearchManager.GRID_WIDTH * WordSearchManager.GRID_HEIGHT;
	}

	void OnDisable()
	{
		// Returns pooled board objects whenever the component is disabled.
		SetAllLettersRecyclerable();
	}

	void InitTopbarSetting()
	{
		// The package colour tints the drag pill at alpha 0.2, and the floating word and hint
		// marker at alpha 0.5.
		color = PackageHelper.GetCurrentPackageColor();

		pick.color = new Color(color.r, color.g, color.b, 0.2f);
		pickText.color = new Color(color.r, color.g, color.b, 0.5f);
		hintPick.color = new Color(color.r, color.g, color.b, 0.5f);
		title.text = DataContainer<Data.Root>.Data.currentLevel.display;
		title.Commit();
	}

	public void RegisterEvent()
	{
		// Static events hold delegates bound to this instance, so each RegisterEvent must be
		// matched by UnRegisterEvent.
		WordSearchManager.onChangeTimer += OnChangeTimer;
		WordSearchManager.onGameClear += OnGameClear;
		WordSearchManager.onChangeChecked += OnChangeChecked;
		WordSearchManager.onSolutionKeywordChecked += OnSolutionKeywordChecked;
	}

	public void UnRegisterEvent()
	{
		WordSearchManager.onChangeTimer -= OnChangeTimer;
		WordSearchManager.onGameClear -= OnGameClear;
		WordSearchManager.onChangeChecked -= OnChangeChecked;
		WordSearchManager.onSolutionKeywordChecked -= OnSolutionKeywordChecked;
	}

	void Update()
	{
		if (!isStopTime)
		{
			TimeUpdate();
		}

		// The else-if chain handles at most one phase per frame. The release branch is reached
		// because GetMouseButton is false on the frame the button goes up.
		if (!buttonDown && Input.GetMouseButtonDown(0))
		{
			buttonDown = true;
			OnMouseDown();
		}
		else if (buttonDown && Input.GetMouseButton(0))
		{
			OnMouseDrag();
		}
		else if (buttonDown && Input.GetMouseButtonUp(0))
		{
			buttonDown = false;
			OnMouseUp();
		}
	}

	void TimeUpdate()
	{
		WordSearchManager.Timer += Time.deltaTime;
		notInputTime += Time.deltaTime;
	}

	void OnMouseDown()
	{
		// Each press clears the spelled-out letters left by the previous pick or found word.
		displayText.text = string.Empty;
		displayText.Commit();
		notInputTime = 0;
		RaycastHit hit;
		Ray ray = viewCamera.ScreenPointToRay(Input.mousePosition);
		// A hit on a Letter starts a pick, a hit on anything else records a possible keyword tap,
		// and a miss only hides the phrase bubble.
		if (Physics.Raycast(ray, out hit))
		{
			startPickLetter = hit.transform.GetComponent<Letter>();

			if (startPickLetter != null)
			{
				if (phrase.gameObject.activeSelf)
				{
					phrase.gameObject.SetActive(false);
				}
				// Parenting the pill to the start letter makes the offsets set in
				// SetPickStartPosition relative to that letter.
				pick.transform.parent = startPickLetter.transform;
				pick.transform.localPosition = Vector3.zero;
				pickLetters.Add(startPickLetter);
				beforeEndPickLetter = startPickLetter;
				DisplayPickLetter();
				// A zero direction gives angle 0 and length 94, which is a one-cell pill.
				DrawPick(pick, startPickLetter, null, Vector2.zero);
			}
			else
			{
				downKeyword = hit.transform.GetComponent<Keyword>();
			}
		}
		else
		{
			if (phrase.gameObject.activeSelf)
			{
				phrase.gameObject.SetActive(false);
			}
		}
	}

	void OnMouseDrag()
	{
		if (startPickLetter == null)
		{
			return;
		}

		RaycastHit hit;
		Ray ray = viewCamera.ScreenPointToRay(Input.mousePosition);
		if (Physics.Raycast(ray, out hit))
		{
			// DrawLetters replaces this raycast result with the letter at the snapped cell.
			endPickLetter = hit.transform.GetComponent<Letter>();

			if (endPickLetter != null)
			{
				DrawLetters(endPickLetter);
				if (isDraging == false)
				{
					Sound.Play("drag");
					isDraging = true;
				}
			}
		}
	}

	void OnMouseUp()
	{
		// Start and end are cleared before EraseLetters, which captures the final run's indices
		// for the check below.
		isDraging = false;
		startPickLetter = null;
		endPickLetter = null;

		EraseLetters();
		RaycastHit hit;
		Ray ray = viewCamera.ScreenPointToRay(Input.mousePosition);
		// When the ray hits anything, the check always runs. When it hits nothing, the check runs
		// only if the drag captured at least one letter.
		if (Physics.Raycast(ray, out hit))
		{
			Keyword keyword = hit.transform.GetComponent<Keyword>();

			if (keyword != null)
			{
				// Tapping a keyword while the tutorial is up closes the tutorial and restarts the
				// clock.
				if (tutorial.activeSelf)
				{
					tutorial.SetActive(false);
					isStopTime = false;
				}

				OnMouseUpKeyword(keyword);
			}
		}
		else
		{
			downKeyword = null;
			if (checkLettersIndex.Length > 0)
			{
				CheckSolutionKeyword();
				WordSearchManager.GameClear();
			}
			return;
		}
		// Every release clears downKeyword, so only a press and release on the same keyword opens
		// its phrase.
		downKeyword = null;
		CheckSolutionKeyword();
		WordSearchManager.GameClear();
	}

	void OnMouseUpKeyword(Keyword keyword)
	{
		// Ignores a release on a keyword unless the press began on that same keyword.
		if (downKeyword != keyword)
		{
			return;
		}
		// A second tap on the same keyword toggles its bubble off; a tap on another keyword moves
		// the bubble to it.
		if (phrase.gameObject.activeSelf && prevClickedKeyword == keyword)
		{
			phrase.gameObject.SetActive(false);
		}
		else
		{
			prevClickedKeyword = keyword;
			phrase.gameObject.SetActive(true);
			phraseText.text = keyword.GetPhrase();
			phraseText.Commit();
			Vector3 keywordPosition = keyword.transform.localPosition;
			// The bubble is placed 3 units nearer in z than the keyword, and one letterHeight
			// above it.
			keywordPosition.z += -3;

			keywordPosition.y += letterHeight;

			// The bubble is centred horizontally on the board, and only its arrow follows the
			// keyword's x.
			phrase.transform.localPosition = new Vector3(0, keywordPosition.y, keywordPosition.z);
			
			// The width is fixed at 520, matching AlignLetter's board size. The height is the
			// rendered text height plus letterHeight of padding.
			Vector2 phraseDimensions = new Vector2(520, phraseText.GetComponent<Renderer>().bounds.size.y + letterHeight);
			phrase.dimensions = phraseDimensions;
			
			phraseArrow.transform.localPosition = new Vector3(keywordPosition.x, phraseArrow.transform.localPosition.y, keywordPosition.z);

			Vector3 phraseTextPosition = phraseText.transform.localPosition;
			// The text sits at half the bubble height plus 3.
			phraseTextPosition.y = phraseDimensions.y / 2 + 3;
			phraseText.transform.localPosition = phraseTextPosition;
		}
	}

	/// <summary>
	/// Snaps the pointer to a straight line from the start letter. For example, start (2,3) and
	/// pointer (5,4) give a delta of (3,1) and slope 0.33, which is E; the move is (1,0)*max(3,1),
	/// so the end is (5,3). A delta of (3,2) has slope 0.67, which is Se, so the end is (5,6).
	/// </summary>
	void DrawLetters(Letter endPicker)
	{
		Vector2 startPointVector = startPickLetter.GetPoint();
		Vector2 endPointVector = endPicker.GetPoint();
		Vector2 directionVector = new Vector2(endPointVector.x - startPointVector.x, endPointVector.y - startPointVector.y);
		Direction currentDirection = CheckForwardDirection(directionVector);
		Vector2 forwardDirectionVector = GetDirectionVector(currentDirection);
		Vector2 movedPoint = GetMovePoint(directionVector);
		endPointVector = startPointVector + movedPoint;
		// If the snapped end is off the board, the drawn run is left unchanged.
		if (IsValidLetterPoint(endPointVector) == false)
		{
			return;
		}

		// Row-major index: row times GRID_WIDTH plus column.
		int targetIndex = (int)(endPointVector.y) * WordSearchManager.GRID_WIDTH + (int)(endPointVector.x);
		if (0 <= targetIndex && targetIndex < letterCount)
		{
			endPickLetter = letters[targetIndex];

			// A redraw happens only when the snapped end changes. EraseLetters empties
			// pickLetters, and DrawlineLetters refills it from the start letter.
			if (beforeEndPickLetter != endPickLetter)
			{
				EraseLetters();
				beforeEndPickLetter = endPickLetter;
				endPickLetter.BounceLetter();
				DrawlineLetters(forwardDirectionVector, endPointVector, startPointVector);
			}
		}
	}

	/// <summary>
	/// Valid columns and rows run from 0 up to, but not including, GRID_WIDTH and GRID_HEIGHT.
	/// </summary>
	bool IsValidLetterPoint(Vector2 point)
	{
		if (point.x < 0 || point.x >= WordSearchManager.GRID_WIDTH)
		{
			return false;
		}

		if (point.y < 0 || point.y >= WordSearchManager.GRID_HEIGHT)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Offsets the pill from its parent letter according to the drag angle: 47 units on one axis
	/// for straight angles, or 34 on both axes for diagonals (about the same 47 distance), scaled
	/// by the sprite's local scale. Unit vectors that match no case, and the zero vector, give
	/// angle 0, which means (0,47).
	/// </summary>
	void SetPickStartPosition(tk2dSlicedSprite pick, Vector2 movePosition, bool isChecked = false)
	{
		float angle = GetAngleByDirection(movePosition, false);
		float offsetX = 0;
		float offsetY = 0;

		if (angle == 0)
		{
			offsetX = 0;
			offsetY = 47;
		}
		else if (angle == 180)
		{
			offsetX = 0;
			offsetY = -47;
		}
		else if (angle == 90)
		{
			offsetX = -47;
			offsetY = 0;
		}
		else if (angle == -90)
		{
			offsetX = 47;
			offsetY = 0;
		}
		else if (angle == 45)
		{
			offsetX = -34;
			offsetY = 34;
		}
		else if (angle == -45)
		{
			offsetX = 34;
			offsetY = 34;
		}
		else if (angle == 135)
		{
			offsetX = -34;
			offsetY = -34;
		}
		else if (angle == -135)
		{
			offsetX = 34;
			offsetY = -34;
		}
		offsetX = pick.transform.localScale.x * offsetX;
		offsetY = pick.transform.localScale.y * offsetY;
		
		pick.transform.localPosition = new Vector3(offsetX, offsetY, 0);
		
		// The hint marker keeps its own alpha; any other pill is reset to alpha 0.2.
		if (hintPick != pick)
		{
			pick.color = new Color(color.r, color.g, color.b, 0.2f);
		}
	}

	Vector2 GetMovePoint(Vector2 _direction)
	{
		Direction dir = CheckForwardDirection(_direction);
		Vector2 dirVec = this.GetDirectionVector(dir);
		float absX = Mathf.Abs(_direction.x);
		float absY = Mathf.Abs(_direction.y);
		// Chebyshev length along the snapped direction: a delta of (-4,1) snaps to W, giving
		// (-1,0)*4 = (-4,0).
		return dirVec * Mathf.Max(absX, absY);
	}

	void DrawlineLetters(Vector2 directionVector, Vector2 endPoint, Vector2 startPoint)
	{
		// The loop stops one step past the end point so the end cell is included; a drag back onto
		// the start cell has no direction, and still selects the start letter.
		do
		{
			int index = (int)(startPoint.y) * WordSearchManager.GRID_WIDTH + (int)(startPoint.x);
			// The bound check skips any step that falls outside the cell range.
			if (0 <= index && index < letterCount)
			{
				pickLetters.Add(letters[index]);
			}
			startPoint += directionVector;
		} while (startPoint != endPoint + directionVector);
		DisplayPickLetter();
		// Passes the unit step, not the full delta, so the pill's angle can be found by
		// GetAngleByDirection.
		DrawPick(pick, startPickLetter, endPickLetter, directionVector);
	}

	/// <summary>
	/// Grid indices of the last captured run. EraseLetters writes them on every redraw and release,
	/// and CheckSolutionKeyword reads them.
	/// </summary>
	private int[] checkLettersIndex = new int[1];
	/// <summary>
	/// Shared by the live drag pill and by the pooled pills that mark found words. It positions,
	/// rotates and stretches the sprite.
	/// </summary>
	void DrawPick(tk2dSlicedSprite pick, Letter startPickLetter, Letter endPickLetter, Vector2 movePosition, bool isChecked = false)
	{
		SetPickStartPosition(pick, movePosition, isChecked);
		float angle = GetAngleByDirection(movePosition, false);
		pick.transform.localRotation = new Quaternion(0, 0, 0, 0);
		// The rotation around z comes from the unit step through GetAngleByDirection.
		pick.transform.Rotate(0, 0, angle);

		if (endPickLetter == null)
		{
			endPickLetter = startPickLetter;
		}
		
		float distance = Vector3.Distance(startPickLetter.transform.position, endPickLetter.transform.position);
		// The length is the centre-to-centre distance plus 94, so both end letters are covered; a
		// single letter gets exactly 94.
		distance = distance > 0 ? distance + 94 : 94;
		pick.dimensions = new Vector2(pick.dimensions.x, distance);

		pick.gameObject.SetActive(true);
	}

	void EraseLetters()
	{
		int count = pickLetters.Count;
		// Snapshots the run before clearing, so a release with no letters picked leaves an empty
		// array.
		checkLettersIndex = new int[count];
		for (int i = 0; i < count; i++)
		{
			checkLettersIndex[i] = pickLetters[i].Data.Index;
		}

		pickLetters.Clear();
		pick.gameObject.SetActive(false);
	}

	/// <summary>
	/// Reduces a delta to the sign of each component, e.g. (-3,3) to (-1,1). It is used for stored
	/// answers whose ends already lie on a line.
	/// </summary>
	Vector2 GetDirectionVector(Vector2 direction)
	{
		float x = 0, y = 0;
		if (direction.x != 0)
		{
			if (direction.x > 0)
			{
				x = 1;
			}
			else
			{
				x = -1;
			}
		}
		if (direction.y != 0)
		{
			if (direction.y > 0)
			{
				y = 1;
			}
			else
			{
				y = -1;
			}
		}

		return new Vector2(x, y);
	}

	/// <summary>
	/// N maps to y -1 and S to y +1, matching rows that grow with y. None yields (0,0).
	/// </summary>
	Vector2 GetDirectionVector(Direction dir)
	{
		float x = 0f, y = 0f;
		switch (dir)
		{
			case Direction.E:
				x = 1f;
				break;
			case Direction.N:
				y = -1f;
				break;
			case Direction.Ne:
				y = -1f;
				x = 1;
				break;
			case Direction.Nw:
				y = -1f;
				x = -1;
				break;
			case Direction.S:
				y = 1f;
				break;
			case Direction.Se:
				y = 1f;
				x = 1;
				break;
			case Direction.Sw:
				y = 1f;
				x = -1;
				break;
			case Direction.W:
				x = -1f;
				break;
		}

		return new Vector2(x, y);
	}

	/// <summary>
	/// Handles only the eight unit steps; any other vector, including zero, gives 0. isEnd selects
	/// the angle 180 degrees opposite, and every call in this class passes false.
	/// </summary>
	float GetAngleByDirection(Vector2 direction, bool isEnd)
	{
		float angle = 0;
		if (direction.x == 0 && direction.y == -1)
		{
			angle = isEnd ? 0 : 180;
		}
		else if (direction.x == 0 && direction.y == 1)
		{
			angle = isEnd ? 180 : 0;
		}
		else if (direction.x == 1 && direction.y == 1)
		{
			angle = isEnd ? -135 : 45;
		}
		else if (direction.x == -1 && direction.y == -1)
		{
			angle = isEnd ? 45 : -135;
		}
		else if (direction.x == 1 && direction.y == 0)
		{
			angle = isEnd ? -90 : 90;
		}
		else if (direction.x == -1 && direction.y == 0)
		{
			angle = isEnd ? 90 : -90;
		}
		else if (direction.x == -1 && direction.y == 1)
		{
			angle = isEnd ? 135 : -45;
		}
		else if (direction.x == 1 && direction.y == -1)
		{
			angle = isEnd ? -45 : 135;
		}

		return angle;
	}

	public enum Direction { S, Se, Sw, N, Ne, Nw, E, W, None };
	/// <summary>
	/// Uses the slope y/x with thresholds 0.5 and 2 to split the plane into eight sectors. For
	/// negative x the same slope bands map to S, Sw, W, Nw, N; for example, (-2,3) has slope -1.5,
	/// which gives Sw. Zero x is handled first to avoid dividing by zero, and (0,0) gives None.
	/// </summary>
	Direction CheckForwardDirection(Vector2 direction)
	{
		if (direction.x == 0)
		{
			if (direction.y < 0)
			{
				return Direction.N;
			}
			else if (direction.y > 0)
			{
				return Direction.S;
			}
			else
			{
				return Direction.None;
			}
		}

		float stage;
		if (direction.x > 0)
		{
			stage = direction.y / direction.x;
			if (stage < -2.0f)
			{
				return Direction.N;
			}
			else if (-2.0f <= stage && stage < -0.5f)
			{
				return Direction.Ne;
			}
			else if (-0.5f <= stage && stage < 0.5f)
			{
				return Direction.E;
			}
			else if (0.5f <= stage && stage < 2.0f)
			{
				return Direction.Se;
			}
			else
			{
				return Direction.S;
			}
		}
		else
		{
			stage = direction.y / direction.x;
			if (stage < -2.0f)
			{
				return Direction.S;
			}
			else if (-2.0f <= stage && stage < -0.5f)
			{
				return Direction.Sw;
			}
			else if (-0.5f <= stage && stage < 0.5f)
			{
				return Direction.W;
			}
			else if (0.5f <= stage && stage < 2.0f)
			{
				return Direction.Nw;
			}
			else
			{
				return Direction.N;
			}
		}
	}

	/// <summary>
	/// 정답 처리에 관한 부분
	/// </summary>

	private void CheckSolutionKeyword()
	{
		WordSearchManager.CheckLetterSolution(checkLettersIndex, false);
	}

	/// <summary>
	/// Set in Awake from the grid size.
	/// </summary>
	private int letterCount;
	/// <summary>
	/// Resets the UI and timer state, lets the manager load the save or start a new game, then
	/// builds the board from the manager's data. InitWriteLetter must run before
	/// InitSolutionKeyword, because restoring found keywords reads letters.
	/// </summary>
	public void StartGame()
	{
		pageEffect.ShowNextPageInEffect();
		isStartDwatt = true;
		// The stage event name is the mode and the 1-based level joined by an underscore; level
		// num 0 gives "_1".
		DWATTHelper.startStageEvent(string.Format("{0}_{1}", DataContainer<Data.Root>.Data.currentPackage.mode, DataContainer<Data.Root>.Data.currentLevel.num + 1));
		clearText.SetActive(false);

		displayText.text = string.Empty;
		displayText.Commit();
		timer.text = "00:00";
		timer.Commit();
		isStopTime = false;
		isGameClear = false;
		preHintIndex = -1;

		phrase.gameObject.SetActive(false);
		hintPick.gameObject.SetActive(false);
		prevClickedKeyword = null;

		if (HasSavedGame())
		{
			WordSearchManager.LoadSavedGame();
		}
		else
		{
			WordSearchManager.NewGame();
		}

		// Initialize Game
		InitTopbarSetting();
		InitWriteLetter();
		InitSolutionKeyword();
		ShowTutorial();
	}

	/// <summary>
	/// A save counts only if all three record fields are other than -1.
	/// </summary>
	bool HasSavedGame()
	{
		if (DataContainer<Data.Root>.Data.saveData.record.lastPackageNum == -1)
		{
			return false;
		}

		if (DataContainer<Data.Root>.Data.saveData.record.lastLevelNum == -1)
		{
			return false;
		}

		if (DataContainer<Data.Root>.Data.saveData.record.lastQuestion == -1)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Hands every in-use pooled Letter, Keyword and Pick back to the pool and empties the local
	/// lists. It runs on disable, after a clear, and before any rebuild.
	/// </summary>
	void SetAllLettersRecyclerable()
	{
		foreach (GameObject item in BMPool.GetUsingItems("Letter"))
		{
			BMPool.Abandon(item);
		}
		foreach (GameObject item in BMPool.GetUsingItems("Keyword"))
		{
			BMPool.Abandon(item);
		}
		foreach (GameObject item in BMPool.GetUsingItems("Pick"))
		{
			BMPool.Abandon(item);
		}
		letters.Clear();
		keywords.Clear();
	}

	void InitWriteLetter()
	{
		for (int i = 0; i < WordSearchManager.letters.Count; i++)
		{
			Letter item = BMPool.GetItem<Letter>("Letter", this.transform);
			item.Reset(WordSearchManager.letters[i]);
			// Inserting at Data.Index makes list position equal the grid index. List.Insert
			// requires each Index to be at most the current count, for example when letters arrive
			// in ascending order.
			letters.Insert(item.Data.Index, item);
			// Every call returns the same gap for the same inputs, so overwriting letterGap each
			// time is harmless.
			letterGap = AlignLetter(item.Data.Index, item.gameObject, WordSearchManager.GRID_WIDTH, letterHeight);
		}
	}

	void InitSolutionKeyword()
	{
		float lastLetterPositionY = letters[letters.Count - 1].transform.position.y;
		for (int i = 0; i < WordSearchManager.solution.Count; i++)
		{
			Keyword item = BMPool.GetItem<Keyword>("Keyword", solutionKeywordDisplay.transform);
			item.Reset(WordSearchManager.solution[i]);
			keywords.Add(item);
			// Keywords go in 4 columns of 150-wide slots, with rows stepping down by
			// keywordHeight. Index 5 lands in column 1, row 1, at y = -47 - 47 = -94.
			AlignLetter(i, item.gameObject, 4, 150, -keywordHeight);
		}

		// With a save present, keywords found earlier are marked and get their pills redrawn.
		if (HasSavedGame())
		{
			int[] searchedKeywordIndexs = GetSearchedKeywordIndexs();
			for (int i = 0, size = searchedKeywordIndexs.Length; i < size; i++)
			{
				keywords[searchedKeywordIndexs[i]].CheckedSolutionKeyword();
			}

			DrawSearchedKeyword(searchedKeywordIndexs);
		}
	}

	void ShowTutorial()
	{
		// Runs only on the first play: it stops the clock, and brings the keyword display one unit
		// in front of the tutorial so a keyword tap can dismiss it. The flag is saved immediately.
		if (DataContainer<Data.Root>.Data.options.record.isFirstPlay)
		{
			isStopTime = true;
			tutorial.SetActive(true);
			Vector3 keywordPosition = solutionKeywordDisplay.transform.localPosition;
			keywordPosition.z = tutorial.transform.localPosition.z - 1;
			solutionKeywordDisplay.transform.localPosition = keywordPosition;
			DataContainer<Data.Root>.Data.options.record.isFirstPlay = false;
			DataContainer<Data.Root>.Data.options.SaveContext();
		}
		else
		{
			tutorial.SetActive(false);
		}
	}

	/// <summary>
	/// Lays an item out in a grid of gridCount columns across a 520 board, or 494 when
	/// Director.ratio is above 1.6. With 4 columns and size 150, the gap is (520 - 600) / 4 = -20,
	/// the cell is 130, and column 0 sits at x = -260 + 65 = -195. A negative height stacks rows by
	/// that height; otherwise rows step down by the cell size. The method returns the gap.
	/// </summary>
	int AlignLetter(int letterindex, GameObject letterObject, int gridCount, int letterSize, float height = 0.0f)
	{
		int horizontalIndex = letterindex % gridCount;
		int verticalIndex = letterindex / gridCount;

		int boardSize = 520;
		if (Director.ratio > 1.6)
		{
			boardSize = (int)(boardSize*0.95);
		}
		int gap = (boardSize - (gridCount * letterSize)) / gridCount;
		int boardLetterSize = letterSize + gap;

		int boardStartOffset = boardLetterSize / 2;
		float yOffset = height < 0 ? verticalIndex * height + height : -(verticalIndex * boardLetterSize + letterSize);
		float x = horizontalIndex * boardLetterSize - boardSize * 0.5f + boardStartOffset;

		letterObject.transform.localPosition = new Vector3(x, yOffset, -0.1f);

		Letter letter = letterObject.GetComponent<Letter>();
		if (letter != null)
		{
			// Letter colliders are sized to the full cell, so raycasts hit between glyphs too.
			letter.SetBoxColliderSize(boardLetterSize);
		}

		return gap;
	}

	/// <summary>
	/// Spells the current run in upper case with trailing spaces, e.g. "C A T ".
	/// </summary>
	void DisplayPickLetter()
	{
		string writeString = string.Empty;
		for (int i = 0; i < pickLetters.Count; i++)
		{
			writeString += string.Format("{0} ", pickLetters[i].Data.Text.ToUpper());
		}

		displayText.text = writeString;
		displayText.Commit();
	}

	/// <summary>
	/// Spells a found word as it was given, without upper-casing it.
	/// </summary>
	void DisplayPickLetter(string word)
	{
		string writeString = string.Empty;
		for (int i = 0; i < word.Length; i++)
		{
			writeString += string.Format("{0} ", word[i]);
		}

		displayText.text = writeString;
		displayText.Commit();
	}

	void OnChangeTimer(float time)
	{
		if (notInputTime > showKeyLetterTime)
		{
			ShowKeyLetter();
		}

		// Formats whole seconds as minutes:seconds, so 125.7 becomes "02:05"; minutes above 99
		// show more digits.
		timer.text = string.Format("{0}:{1}", ((int)time / 60).ToString("00"), ((int)time % 60).ToString("00"));
		timer.Commit();
	}

	/// <summary>
	/// Takes the first solution word, in solution order, that is not yet among the checked values.
	/// It bounces every board letter equal to that word's first character, then resets the idle
	/// counter.
	/// </summary>
	void ShowKeyLetter()
	{
		for (int i = 0; i < WordSearchManager.solution.Count; i++)
		{
			if (!WordSearchManager.checkedKeyword.ContainsValue(WordSearchManager.solution[i].word))
			{
				string firstLetter = WordSearchManager.solution[i].word[0].ToString();
				for (int j = 0; j < letters.Count; j++)
				{
					if (letters[j].Data.Text == firstLetter)
					{
						letters[j].CoroutineBounceLetter();
					}
				}
				break;
			}
		}
		notInputTime = 0;
	}

	/// <summary>
	/// Returns false when every keyword is found, or when the first unfound one is the one already
	/// hinted. Otherwise it marks that keyword's first answer letter with the hint marker and
	/// returns true.
	/// </summary>
	public bool OnClickHint()
	{
		if (phrase.gameObject.activeSelf)
		{
			phrase.gameObject.SetActive(false);
		}

		Dictionary<int, byte[]> answer = WordSearchManager.answer;

		for (int index = 0, maxCount = WordSearchManager.solution.Count; index < maxCount; index++)
		{
			if (!WordSearchManager.checkedKeyword.ContainsValue(WordSearchManager.solution[index].word))
			{
				if (preHintIndex == index)
				{
					return false;
				}
				else
				{
					preHintIndex = index;
				}
				Letter firstLetterItem = letters[answer[index][0]];

				hintPick.transform.parent = firstLetterItem.transform;
				hintPick.gameObject.SetActive(true);
				hintPick.transform.localPosition = Vector3.zero;

				return true;
			}
		}
		return false;
	}

	void DrawSearchedKeyword(int[] indexs)
	{
		// Each answer entry holds the start letter index at [0] and the end letter index at [1].
		Dictionary<int, byte[]> answer = WordSearchManager.answer;

		int size = indexs.Length;
		for (int i = 0; i < size; i++)
		{
			Letter firstLetter = letters[answer[indexs[i]][0]];
			Letter endLetter = letters[answer[indexs[i]][1]];
			Pick pickItem = BMPool.GetItem<Pick>("Pick", firstLetter.transform);
			pickItem.transform.localPosition = Vector3.zero;

			Vector2 startPointVector = firstLetter.GetPoint();
			Vector2 endPointVector = endLetter.GetPoint();
			Vector2 directionVector = new Vector2(endPointVector.x - startPointVector.x, endPointVector.y - startPointVector.y);
			Vector2 forwardDirectionVector = GetDirectionVector(directionVector);
			
			DrawPick(pickItem.GetComponent<tk2dSlicedSprite>(), firstLetter, endLetter, forwardDirectionVector, true);
		}
	}

	/// <summary>
	/// Negative indices are ignored. A keyword is marked checked on every call, but it is recorded
	/// and saved only the first time.
	/// </summary>
	void OnSolutionKeywordChecked(int solutionIndex)
	{
		if (solutionIndex < 0)
		{
			return;
		}
		keywords[solutionIndex].CheckedSolutionKeyword();

		if (WordSearchManager.searchedKeywordIndexs.Contains(solutionIndex))
		{
			return;
		}

		WordSearchManager.searchedKeywordIndexs.Add(solutionIndex);
		Scene.SendMessage<PlaySceneHandler>("SetSaveData");
	}
	
	void OnGameClear(float time)
	{
		// isGameClear 상태일 경우에는 아무 처리하지 않는다.
		if (isGameClear == true)
		{
			return;
		}

		// GameClear is invoked after every release, so the flag above keeps this from running more
		// than once. The clock stops, and the save is reset to defaults.
		isStopTime = true;
		isGameClear = true;
		Scene.SendMessage<PlaySceneHandler>("SetDefaultSaveData");

		if (isStartDwatt)
		{
			isStartDwatt = false;
			// The analytics stage is ended only if StartGame opened it and it has not been closed
			// yet.
			DWATTHelper.endStageEvent(true);
		}

		string game_mode = string.Format("{0}.{1}", DataContainer<Data.Root>.Data.currentPackage.mode, DataContainer<Data.Root>.Data.currentLevel.num + 1);
		FlurryLogSender.LogRecord("BMLog." + game_mode, false);

		clearText.SetActive(true);
		// Started by name, with the elapsed time as its argument.
		StartCoroutine("ShowQuizPopup", time);
	}

	IEnumerator ShowQuizPopup(float time)
	{
		// Waits 1.5 seconds so the clear text stays visible before the board is recycled.
		yield return new WaitForSeconds(1.5f);
		SetAllLettersRecyclerable();
		trickQuizTitle.text = DataContainer<Data.Root>.Data.currentLevel.display.ToUpper();
		trickQuizTitle.Commit();
		trickQuiz.SetActive(true);
		trickTitle.gameObject.SetActive(false);
		pageEffect.ShowPageOutEffect(delegate ()
		{
			clearText.SetActive(false);
			// After QUIZ the result goes straight to OnClosePopup. NEXT_LEVEL first starts the
			// next-page effect, and any other result waits for the page-in effect before handling.
			Scene.ShowPopup("QuizPopup", time, delegate (object closeType) {
				if ((POPUP_STATUS)closeType == POPUP_STATUS.QUIZ)
				{
					if (closeType != null)
					{
						OnClosePopup(closeType);
					}
				}
				else if ((POPUP_STATUS)closeType == POPUP_STATUS.NEXT_LEVEL)
				{
					pageEffect.ShowNextPageInEffect();
					if (closeType != null)
					{
						OnClosePopup(closeType);
					}
				}
				else
				{
					pageEffect.ShowPageInEffect(delegate ()
					{
						if (closeType != null)
						{
							OnClosePopup(closeType);
						}
					});
				}
			});
		});
	}

	/// <summary>
	/// Dispatches a popup result. PLAY_AGAIN resets the save, closes any open stage event and
	/// rebuilds the board; RESUME only restarts the clock.
	/// </summary>
	void OnClosePopup(object param)
	{
		switch ((POPUP_STATUS)param)
		{
			case POPUP_STATUS.NEXT_LEVEL:
				NextLevel();
				break;
			case POPUP_STATUS.PLAY_AGAIN:
				Scene.SendMessage<PlaySceneHandler>("SetDefaultSaveData");
				if (isStartDwatt)
				{
					isStartDwatt = false;
					DWATTHelper.endStageEvent(true);
				}
				SetAllLettersRecyclerable();
				StartGame();
				break;
			case POPUP_STATUS.RESUME:
				isStopTime = false;
				break;
			case POPUP_STATUS.PAUSE:
				PauseWordSearch();
				break;
			case POPUP_STATUS.QUIZ:
				// Opens QuizPopup a second time with "play" instead of the elapsed time, and sends
				// its result to OnCloseQuizPopup.
				trickQuizTitle.text = DataContainer<Data.Root>.Data.currentLevel.display.ToUpper();
				trickQuizTitle.Commit();
				trickQuiz.SetActive(true);
				trickTitle.gameObject.SetActive(false);
				pageEffect.ShowPageOutEffect(delegate ()
				{
					Scene.ShowPopup("QuizPopup", "play", delegate (object close) {
						if ((QUIZ_CLOSE_TYPE)close == QUIZ_CLOSE_TYPE.NEXT_LEVEL)
						{
							pageEffect.ShowNextPageInEffect();
							if (close != null)
							{
								OnCloseQuizPopup((QUIZ_CLOSE_TYPE)close);
							}
						}
						else
						{
							pageEffect.ShowPageInEffect(delegate ()
							{
								if (close != null)
								{
									OnCloseQuizPopup((QUIZ_CLOSE_TYPE)close);
								}
							});
						}
					});
				});
				break;
		}
	}

	void OnCloseQuizPopup(QUIZ_CLOSE_TYPE type)
	{
		switch (type)
		{
			case QUIZ_CLOSE_TYPE.CLOSE: 
				break;
			case QUIZ_CLOSE_TYPE.NEXT_LEVEL:
				// The current popup is closed before advancing the level.
				Scene.ClosePopup(Scene.CurrentPopup().name, null);
				NextLevel();
				break;
		}
	}

	/// <summary>
	/// After the last level of a package, play moves to level 0 of the next package; beyond the
	/// last package it returns via Scene.Back. For example, level 9 of a 10-level package 2 becomes
	/// package 3, level 0.
	/// </summary>
	void NextLevel()
	{
		int packageIndex = DataContainer<Data.Root>.Data.currentPackage.num;
		int levelIndex = DataContainer<Data.Root>.Data.currentLevel.num;
		if (DataContainer<Data.Root>.Data.currentLevel.num == DataContainer<Data.Root>.Data.currentPackage.levels.Length - 1)
		{
			packageIndex = DataContainer<Data.Root>.Data.currentPackage.num + 1;
			levelIndex = 0;
		}
		else
		{
			levelIndex++;
		}

		if (packageIndex > DataContainer<Data.Root>.Data.packages.Length - 1)
		{
			Scene.Back("PlayScene");
			return;
		}

		DataContainer<Data.Root>.Data.currentPackage = DataContainer<Data.Root>.Data.packages[packageIndex];
		DataContainer<Data.Root>.Data.currentPackage.SaveContext();

		DataContainer<Data.Root>.Data.currentLevel = DataContainer<Data.Root>.Data.packages[packageIndex].levels[levelIndex];
		DataContainer<Data.Root>.Data.currentLevel.SaveContext();

		// Both selections are saved before the board is rebuilt for the new level.
		SetAllLettersRecyclerable();
		StartGame();
	}

	/// <summary>
	/// Does nothing while the clock is stopped (tutorial or already paused) or after a clear.
	/// Otherwise it shows "Paused", then opens the pause popup after the page-out effect.
	/// </summary>
	public void PauseWordSearch()
	{
		if (isStopTime)
		{
			return;
		}

		if (isGameClear)
		{
			return;
		}

		if (phrase.gameObject.activeSelf)
		{
			phrase.gameObject.SetActive(false);
		}

		isStopTime = true;
		trickQuiz.SetActive(false);

		trickTitle.gameObject.SetActive(true);
		trickTitle.text = "Paused";
		trickTitle.Commit();

		pageEffect.ShowPageOutEffect(delegate ()
		{
			Scene.ShowPopup("PausePopup", null, delegate (object close) {
				pageEffect.ShowPageInEffect(delegate ()
				{
					// A null popup result leaves the game stopped.
					if (close != null)
					{
						OnClosePopup(close);
					}
				});
			});
		});
	}

	public int[] GetSearchedKeywordIndexs()
	{
		return WordSearchManager.searchedKeywordIndexs.ToArray();
	}

	public float Timer()
	{
		return WordSearchManager.Timer;
	}

	/// <summary>
	/// Handles a newly found word: it spells the word, hides the hint, and draws a permanent pooled
	/// pill from the first to the last letter index, with a floating-text animation.
	/// </summary>
	void OnChangeChecked(int[] letterIndex, string word)
	{
		DisplayPickLetter(word);

		if(hintPick.gameObject.activeSelf)
		{
			hintPick.gameObject.SetActive(false);
		}

		Letter firstLetter = letters[letterIndex[0]];
		Letter endLetter = letters[letterIndex[letterIndex.Length- 1]];
		Pick pickItem = BMPool.GetItem<Pick>("Pick", firstLetter.transform);
		pickItem.transform.localPosition = Vector3.zero;

		ShowPickAnimation(word, endLetter);

		Vector2 startPointVector = firstLetter.GetPoint();
		Vector2 endPointVector = endLetter.GetPoint();
		Vector2 directionVector = new Vector2(endPointVector.x - startPointVector.x, endPointVector.y - startPointVector.y);
		Vector2 forwardDirectionVector = GetDirectionVector(directionVector);
		Sound.Play("solve");
		DrawPick(pickItem.GetComponent<tk2dSlicedSprite>(), firstLetter, endLetter, forwardDirectionVector, true);
	}

	void ShowPickAnimation(string word, Letter endPickLetter)
	{
		if (pickAnimationSeq != null)
		{
			// Clears the previous sequence so a quick second find does not leave two tweens
			// running on the text.
			pickAnimationSeq.Clear();
		}
		
		pickAnimationSeq = new Sequence(new SequenceParms().OnComplete(delegate()
		{
			pickText.gameObject.SetActive(false);
		}));
		pickText.gameObject.SetActive(true);

		// A local copy of the text colour, separate from the package colour field.
		Color color = pickText.color;
		color.a = 1f;
		pickText.color = color;

		char letter = word[0];
		pickText.text = letter.ToString();
		pickText.Commit();

		Vector3 targetPosition = endPickLetter.transform.localPosition;
		targetPosition.y += 6;
		targetPosition.z += -3;
		Vector2 letterPosition = endPickLetter.GetPoint();

		// Measures the first letter alone, then the full word, so the word can be aligned on the
		// end letter.
		float width = pickText.GetComponent<Renderer>().bounds.size.x;

		pickText.text = word;
		pickText.Commit();

		float widthFull = pickText.GetComponent<Renderer>().bounds.size.x;

		// In the last 4 columns the text is right-anchored, so it grows leftward and stays on the
		// board; elsewhere it is left-anchored. Either way it is shifted by half the first
		// letter's width plus 2.
		if (letterPosition.x >= WordSearchManager.GRID_WIDTH - 4)
		{
			pickText.anchor = TextAnchor.MiddleRight;
			targetPosition.x = targetPosition.x + width / 2 + 2;
		}
		else
		{
			pickText.anchor = TextAnchor.MiddleLeft;
			targetPosition.x = targetPosition.x - width / 2 - 2;
		}
		
		pickText.transform.localPosition = targetPosition;
		// Over 1.217 seconds the text rises by four letter cells while its alpha fades from 1 to
		// 0.4; both tweens start at time 0, and the text hides on completion.
		targetPosition.y += (letterHeight + letterGap) * 4;
		color.a = 0.4f;
		pickAnimationSeq.Append(HOTween.To(pickText.transform, 1.217f, "localPosition", targetPosition));
		pickAnimationSeq.Insert(0, HOTween.To(pickText, 1.217f, "color", color));

		pickAnimationSeq.Play();
	}
}
