/*
 * First quiz page, opened with the play time as a boxed float. On entry it shows the tutorial
 * once, resets clearCount to 0, and SetData loads the level's current question, fills the example
 * texts and resizes their hit boxes. Tapping an example moves the check icon and shows the submit
 * button. Submitting checks the answer, saves quiz progress on a correct answer, raises the
 * level's star count and starts ShowPopup. After a one-second banner, ShowPopup opens "ScorePopup"
 * after a wrong answer or "QuizPopup2" after a correct one; either way, closing that popup closes
 * "QuizPopup".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class QuizPopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase {
	public GameObject checkIcon;
	public tk2dUIItem[] examples;
	public tk2dTextMesh question;
	public tk2dTextMesh title;
	public tk2dSprite board;
	public tk2dSprite trickBoard;
	public GameObject trickQuiz;
	public GameObject trickScoreTitle;
	public tk2dTextMesh trickQuizTitle;

	public BoxCollider submitObj;
	public PageEffect pageEffect;
	public GameObject tutorial;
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

	private int itemCount;
	private int clearCount;
	private float time;
	private Data.QuizQuestion quiz;
	private tk2dUIItem selectExampleItem;

	/// <summary>
	/// Awake caches, per example, its BoxCollider and its "Text" and "CheckBox" children; these
	/// arrays must line up by index with examples.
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

	public void OnEnterPopup(object param) {
		// The tutorial shows only once.
		if(DataContainer<Data.Root>.Data.options.record.isFirstQuiz) {
			tutorial.SetActive(true);
			DataContainer<Data.Root>.Data.options.record.isFirstQuiz = false;
			// The flag is saved at once, so the tutorial stays off even if this popup is left
			// without answering.
			DataContainer<Data.Root>.Data.options.SaveContext();
		} else {
			tutorial.SetActive(false);
		}

		// Unboxing needs an exact boxed float; a boxed int or double throws InvalidCastException.
		time = (float)param;
		// clearCount is reset here rather than in SetData, which only loads the question.
		clearCount = 0;
		SetData();
	}
	
	void SetData() {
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

		for (int i=0; i<itemCount; i++) {
			// quiz.examples needs at least itemCount entries, or this indexing throws.
			exTexts[i].text = quiz.examples[i];
			exTexts[i].Commit();
		}

		for (int i=0; i<itemCount; i++) {
			// Example: text width 200 gives a 320-wide box centred at x 130, spanning -30 to 290.
			float size = exTexts[i].GetComponent<Renderer>().bounds.size.x + (extraSize * 2);
			exBoxColliders[i].size = new Vector3(size, 50, 1); // 버튼 크기
			exBoxColliders[i].center = new Vector3((size * 0.5f) - 30, 0, 0); // 버튼 위치 
			examples[i].UpdateDefaultColliderSize();
		}
	}

	public void OnLeavePopup() {

	}

	void OnEscape() {
		Sound.Play("page");
		Scene.Back("PlayScene");
	}

	void OnClickTutorial() {
		tutorial.SetActive(false);
	}

	void OnClickBack() {
		Sound.Play("page");
		Scene.Back("PlayScene");
	}	

	void OnClickClose() {
		Sound.Play("page");
		// Switches the trick board to its score title before the page-out effect, matching the
		// wrong-answer path in ShowPopup.
		trickQuiz.SetActive(false);
		trickScoreTitle.SetActive(true);

		Dictionary<string, string> param = new Dictionary<string, string>();
		param["playTime"] = time.ToString();
		// Closing before answering sends clearCount 0 + 1 = "1".
		param["clearCount"] = string.Format("{0}", clearCount+1);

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
		// Disabling the collider blocks repeat submits; ShowPopup turns clear on synchronously,
		// which also locks the example choice.
		submitObj.enabled = false;

		Dictionary<string, string> param = new Dictionary<string, string>();
		param["playTime"] = time.ToString();

		if (exTexts[selectExampleIndex].text.ToUpper() == quiz.answer.ToUpper()) {
			result = "C";
			clearCount++;
			clearText.text = "CORRECT";
			clearText.Commit();
			// IsClear is set on a correct answer to the last question, checked before the
			// increment below.
			int currentQuestion = DataContainer<Data.Root>.Data.currentPackage.quizs[levelNum].CurrentQuestion;
			int lastQuestion = DataContainer<Data.Root>.Data.currentPackage.quizs[levelNum].questions.Length -1;
			if(currentQuestion == lastQuestion) {
				DataContainer<Data.Root>.Data.currentPackage.quizs[levelNum].IsClear = true;
			}

			DataContainer<Data.Root>.Data.currentPackage.quizs[levelNum].CurrentQuestion++;
			DataContainer<Data.Root>.Data.currentPackage.quizs[levelNum].SaveContext();
		} else {
			clearText.text = "WRONG";
			clearText.Commit();
		}
		GARLATORHelper.logEvent("QUIZ", DataContainer<Data.Root>.Data.currentPackage.mode, string.Format("{0}_{1}", DataContainer<Data.Root>.Data.currentLevel.num + 1, result));
		// After a correct answer the star count is raised to 2, after a wrong one to 1; it is
		// never lowered.
		if (DataContainer<Data.Root>.Data.currentLevel.record.starCount < (clearCount + 1)) {
			DataContainer<Data.Root>.Data.currentLevel.record.starCount = (clearCount+1);
			DataContainer<Data.Root>.Data.currentLevel.SaveContext();
		}
		// "2" after a correct answer, "1" after a wrong one; ShowPopup branches on this string.
		param["clearCount"] = string.Format("{0}", clearCount+1);
	
		// Started by name; the string must stay equal to the coroutine method's name.
		StartCoroutine("ShowPopup", param);
	}

	IEnumerator ShowPopup(Dictionary<string, string> param) {
		clear.SetActive(true);
		yield return new WaitForSeconds(1f);

		// A wrong answer ("1") goes straight to the score popup; any other value shows the trick
		// quiz board with the level title and moves on to QuizPopup2.
		if (param["clearCount"] == "1") {
			trickQuiz.SetActive(false);
			trickScoreTitle.SetActive(true);
			pageEffect.ShowPageOutEffect(delegate() {
				clear.SetActive(false);
				Scene.ShowPopup("ScorePopup", param, delegate(object close) {
					Scene.ClosePopup("QuizPopup", close);
				});
			});
		} else {
			trickQuiz.SetActive(true);
			trickScoreTitle.SetActive(false);

			trickQuizTitle.text = DataContainer<Data.Root>.Data.currentLevel.display.ToUpper();
			trickQuizTitle.Commit();

			pageEffect.ShowPageOutEffect(delegate() {
				clear.SetActive(false);

				// QuizPopup2 reads only "playTime" from this dictionary and computes its own
				// clearCount.
				Scene.ShowPopup("QuizPopup2", param, delegate(object close) {
					Scene.ClosePopup("QuizPopup", close);
				});
			});
			
		}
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
		
		// Only the iteration where i equals exampleIndex acts, placing the check icon on that
		// example's CheckBox.
		for (int i=0; i<itemCount; i++) {
			if (i == exampleIndex) {
				checkIcon.transform.position = exCheckBoxs[i].transform.position;
			}
		}
		Sound.Play("next");
	}

	int GetExampleIndex(tk2dUIItem item) {
		for (int i=0; i<examples.Length; i++) {
			// Matches by GameObject name, so names must be unique; -1 means the item is not one of
			// the examples.
			if (examples[i].name == item.name) {
				return i;
			}
		}
		return -1;
	}
}
