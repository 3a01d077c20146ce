/*
 * Second quiz page, reached after the first quiz: OnEnterPopup takes a string dictionary holding
 * "playTime", and SetData loads the current question of the current level's quiz, fills the
 * example texts and resizes their hit boxes. Tapping an example moves the check icon and shows the
 * submit button. Submitting compares the chosen text with the answer, advances and saves the quiz
 * progress on a correct answer, raises the level's star count, and then ShowScorePopup opens
 * "ScorePopup" with playTime and clearCount. Closing the score popup closes "QuizPopup" with the
 * same close value.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class QuizPopup2Handler : MonoBehaviour, IPopupWnd, IHandlerBase {
	public GameObject checkIcon;
	public tk2dUIItem[] examples;
	public tk2dTextMesh question;
	public tk2dTextMesh title;
	public tk2dSprite board;
	public tk2dSprite trickBoard;
	public BoxCollider submitObj;
	public PageEffect pageEffect;
	public GameObject clear;
	public tk2dTextMesh clearText;

	private int levelNum;
	private tk2dTextMesh[] exTexts;
	private GameObject[] exCheckBoxs;

	private BoxCollider[] exBoxColliders;
	/// <summary>
	/// Padding added to each side of an example text's measured width when its collider is sized.
	/// </summary>
	private int extraSize = 60;
	private string time;
	/// <summary>
	/// Starts at 1 in SetData, so the clearCount sent onward is 2 on a wrong answer or on closing,
	/// and 3 on a correct answer.
	/// </summary>
	private int clearCount;

	private int itemCount;
	private Data.QuizQuestion quiz;
	private tk2dUIItem selectExampleItem;

	/// <summary>
	/// Awake caches, per example, its BoxCollider and its "Text" and "CheckBox" children by index;
	/// SetData and GetExampleIndex rely on these arrays lining up with examples.
	/// </summary>
	void Awake() {
		if (Director.ratio > 1.6f)  {		 
			board.spriteName = "board";
			trickBoard.spriteName = "board";
		} else {
			board.spriteName = "board_640x960";
			trickBoard.spriteName = "board_640x960";
		}

		itemCount = examples.Length;
		exBoxColliders = new BoxCollider[itemCount];
		exTexts = new tk2dTextMesh[itemCount];
		exCheckBoxs = new GameObject[itemCount];
		for (int i=0; i<itemCount; i++) {
			exBoxColliders[i] = examples[i].GetComponent<BoxCollider>();
			exTexts[i] = examples[i].transform.Find("Text").GetComponent<tk2dTextMesh>();
			exCheckBoxs[i] = examples[i].transform.Find("CheckBox").gameObject;
		}
	}
	public void DoDataExchange() {
	}

	public void OnEnterPopup(object _param) {
		Dictionary<string, string> param = (Dictionary<string, string>)_param;
		// Throws KeyNotFoundException if the caller leaves out "playTime"; the value is kept as a
		// string and passed on unchanged.
		time = param["playTime"];
		SetData();
	}
	
	void SetData() {
		clearCount = 1;
		pageEffect.ShowNextPageInEffect();
		submitObj.gameObject.SetActive(false);
		selectExampleItem = null;
		levelNum = DataContainer<Data.Root>.Data.currentLevel.num;
		int currentQuestion = DataContainer<Data.Root>.Data.currentPackage.quizs[levelNum].CurrentQuestion;
		Debug.Log("Quiz : " + currentQuestion);
		quiz = DataContainer<Data.Root>.Data.currentPackage.quizs[levelNum].questions[currentQuestion];
		checkIcon.SetActive(false);
		clear.SetActive(false);
		title.text = DataContainer<Data.Root>.Data.currentLevel.display.ToUpper();
		title.Commit();
		question.text = quiz.question;
		question.Commit();

		// quiz.examples must have at least as many entries as there are example items, or this
		// indexing throws.
		for (int i=0; i<itemCount; i++) {
			exTexts[i].text = quiz.examples[i];
			exTexts[i].Commit();
		}

		for (int i=0; i<itemCount; i++) {
			// Worked case: a text 200 units wide gives size 320 and center x 130, so the box runs
			// from -30 to 290 around the item's origin.
			float size = exTexts[i].GetComponent<Renderer>().bounds.size.x + (extraSize * 2);
			exBoxColliders[i].size = new Vector3(size, 50, 1); // 버튼 크기
			exBoxColliders[i].center = new Vector3((size * 0.5f) - 30, 0, 0); // 버튼 위치 
			// Refreshes the UI item's stored default collider size after the box was changed.
			examples[i].UpdateDefaultColliderSize();
		}
	}

	public void OnLeavePopup() {

	}

	void OnEscape() {
		Sound.Play("page");
		Scene.Back("PlayScene");
	}

	void OnClickBack() {
		Sound.Play("page");
		Scene.Back("PlayScene");
	}	

	void OnClickClose() {
		Sound.Play("page");

		Dictionary<string, string> param = new Dictionary<string, string>();
		param["playTime"] = time;
		// Leaving without submitting reports clearCount 1 + 1 = 2.
		param["clearCount"] = string.Format("{0}", clearCount+1);

		// clear is hidden and the score popup opened only in the page-out callback.
		pageEffect.ShowPageOutEffect(delegate() {
			clear.SetActive(false);
			Scene.ShowPopup("ScorePopup", param, delegate(object close) {
				Scene.ClosePopup("QuizPopup", close);
			});
		});
	}

	void OnClickSubmit(tk2dUIItem item) {
		if (selectExampleItem == null) {
			return;
		}
		
		int selectExampleIndex = GetExampleIndex(selectExampleItem);
		if (selectExampleIndex == -1) {
			return;
		}
		
		Sound.Play("page");

		string result = "F";
		// Disabling the collider blocks a second submit; OnClickExampleItem cannot re-enable it,
		// because the coroutine turns clear on synchronously before its first yield.
		submitObj.enabled = false;

		Dictionary<string, string> param = new Dictionary<string, string>();
		param["playTime"] = time;

		// Case-insensitive match of the chosen example's text against the answer.
		if (exTexts[selectExampleIndex].text.ToUpper() == quiz.answer.ToUpper()) {
			clearCount++;
			result = "C";
			clearText.text = "CORRECT";
			clearText.Commit();

			int currentQuestion = DataContainer<Data.Root>.Data.currentPackage.quizs[levelNum].CurrentQuestion;
			int lastQuestion = DataContainer<Data.Root>.Data.currentPackage.quizs[levelNum].questions.Length -1;
			// IsClear is set only when the answer to the last question is correct, checked before
			// CurrentQuestion is incremented.
			if(currentQuestion == lastQuestion) {
				DataContainer<Data.Root>.Data.currentPackage.quizs[levelNum].IsClear = true;
			}

			DataContainer<Data.Root>.Data.currentPackage.quizs[levelNum].CurrentQuestion++;
			DataContainer<Data.Root>.Data.currentPackage.quizs[levelNum].SaveContext();
		} else {
			clearText.text = "WRONG";
			clearText.Commit();
		}

		// The label is the one-based level number and the result letter, e.g. level num 0 answered
		// correctly logs "1_C".
		GARLATORHelper.logEvent("QUIZ", DataContainer<Data.Root>.Data.currentPackage.mode, string.Format("{0}_{1}", DataContainer<Data.Root>.Data.currentLevel.num + 1, result));
		// The stored star count is only ever raised here: 3 after a correct answer, 2 after a
		// wrong one.
		if (DataContainer<Data.Root>.Data.currentLevel.record.starCount < (clearCount + 1)) {
			DataContainer<Data.Root>.Data.currentLevel.record.starCount = (clearCount+1);
			DataContainer<Data.Root>.Data.currentLevel.SaveContext();
		}
		param["clearCount"] = string.Format("{0}", clearCount+1);
		// Started by name, so the string must match the coroutine method's name.
		StartCoroutine("ShowScorePopup", param);
	}

	IEnumerator ShowScorePopup(Dictionary<string, string> param) {
		// The CORRECT or WRONG banner stays for one second before the page-out effect starts.
		clear.SetActive(true);
		yield return new WaitForSeconds(1f);
		pageEffect.ShowPageOutEffect(delegate() {
			clear.SetActive(false);
			Scene.ShowPopup("ScorePopup", param, delegate(object close) {
				Scene.ClosePopup("QuizPopup", close);
			});
		});
	}
	
	void OnClickExampleItem(tk2dUIItem item) {
		int exampleIndex = GetExampleIndex(item);
		// Once submitted, the choice stays until the result has shown.
		if (exampleIndex == -1 || clear.activeSelf) {
			return;
		}
		if (!checkIcon.activeSelf) {
			checkIcon.SetActive(true);
		}
		submitObj.gameObject.SetActive(true);
		submitObj.enabled = true;
		selectExampleItem = item;
		
		// Only the iteration where i equals exampleIndex does anything, moving the check icon onto
		// that example's CheckBox.
		for (int i=0; i<itemCount; i++) {
			if (i == exampleIndex) {
				checkIcon.transform.position = exCheckBoxs[i].transform.position;
			}
		}
		Sound.Play("next");
	}

	int GetExampleIndex(tk2dUIItem item) {
		for (int i=0; i<examples.Length; i++) {
			// Matches by GameObject name, so example names must be unique; the first match wins
			// and -1 means no match.
			if (examples[i].name == item.name) {
				return i;
			}
		}
		return -1;
	}
}
