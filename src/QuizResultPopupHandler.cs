/*
 * Quiz result page: it reads "result" and "clearCount" from a string dictionary, plays a clear or
 * fail sound, and SetUI picks the banner, the buttons and a star count of 1 to 3. The stars are
 * hidden at once, and half a second later AnimateStar scales them in from zero, showing each
 * renderer as its tween starts. Every button closes the popup with a QUIZ_CLOSE_TYPE. The
 * next-category button first writes the next level's title onto the trick board behind the page
 * effect.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;


public class QuizResultPopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase {
	public GameObject clear;
	public GameObject failed;
	public GameObject btnRestart;
	public GameObject menu;
	
	public tk2dSprite board;
	public tk2dSprite trick;
	public PageEffect pageEffect;
	public tk2dTextMesh trickTitle;
	public GameObject[] stars;
	public GameObject btnNextQuiz;
	public GameObject btnNextLevel;
	public GameObject btnLobby;
	
	int starCount;
	int clearCount;
	static System.Action aft;

	void Awake() {
		if (Director.ratio > 1.6f)  {		 
			board.spriteName = "board";
			trick.spriteName = "board";
		} else {
			board.spriteName = "board_640x960";
			trick.spriteName = "board_640x960";
		}
		
	}
	public void DoDataExchange() {
	}
	
	public void OnEnterPopup(object _param) {
		pageEffect.ShowNextPageInEffect();
		Dictionary<string, string> param = (Dictionary<string, string>)_param;
		
		// Only "clear" plays the clear sound; any other value plays the fail sound.
		if (param["result"] == "clear") {
			Sound.Play("popup_clear");
		} else {
			Sound.Play("popup_fail");
		}

		// Throws FormatException if the value is not an integer string.
		clearCount = System.Convert.ToInt32(param["clearCount"]);
		Debug.Log("clearCount : " + clearCount);
		
		SetUI(param["result"]);
		// The star animation is delayed by half a second after the page-in effect starts.
		Invoke("AnimateStar", 0.5f);
		Invoke("ShowAd", 1.5f);
	}
	
	public void OnLeavePopup() {
		
	}
	/// <summary>
	/// Example: clearCount 1 with result "failed" shows the failed banner and the next-level and
	/// lobby buttons; with any other result it shows clear and only the next-quiz button. Both
	/// cases give 2 stars.
	/// </summary>
	void SetUI(string result) {
		if (clearCount == 0) {
			btnNextQuiz.SetActive(false);
			btnNextLevel.SetActive(true);
			btnLobby.SetActive(true);
			clear.SetActive(false);
			failed.SetActive(true);
			starCount = 1;
		} else if (clearCount == 1) {
			if (result == "failed") {
				clear.SetActive(false);
				failed.SetActive(true);
				btnNextQuiz.SetActive(false);
				btnNextLevel.SetActive(true);
				btnLobby.SetActive(true);
			} else {
				clear.SetActive(true);
				failed.SetActive(false);
				btnNextQuiz.SetActive(true);
				btnNextLevel.SetActive(false);
				btnLobby.SetActive(false);
			}
			starCount = 2;
		} else {
			btnNextQuiz.SetActive(false);
			btnNextLevel.SetActive(true);
			btnLobby.SetActive(true);
			clear.SetActive(true);
			failed.SetActive(false);
			starCount = 3;
		}
		
		// Every star starts hidden; PlayStarParticle reveals each one as its tween begins.
		foreach (GameObject obj in stars) {
			obj.GetComponent<Renderer>().enabled = false;
		}
	}

	private void ShowAd() {

	}
	
	void AnimateStar() {
		Sound.Play("clear");
		// The sequence ID is the first star's name, so stars must hold at least one element.
		Sequence mySequence = new Sequence(new SequenceParms().Id(stars[0].name));
		
		// stars needs at least starCount entries; the tween delays come out as 0, 0.5 and 1.0
		// seconds.
		for (int i=0; i<starCount; i++) {
			float delay = i * 0.5f;
			// From tweens each star's scale up from zero to its current scale, with an EaseOutBack
			// overshoot.
			mySequence.Append(HOTween.From(stars[i].transform, 0.4f, new TweenParms()
			                               .Prop("localScale", new Vector3(0f,0f,0f))
			                               .Ease(EaseType.EaseOutBack, 5, 0.1f)
			                               .Delay(delay).OnStart(PlayStarParticle, stars[i])
			                               ));
		}
		mySequence.Play();
	}
	
	void PlayStarParticle(TweenEvent data) {
		// The OnStart parameters arrive as an object array whose first element is the star passed
		// in AnimateStar.
		GameObject go = (data.parms as object[])[0] as GameObject;
		go.GetComponent<Renderer>().enabled = true;
	}
	
	void OnEscape() {
		Sound.Play("page");
		Scene.ClosePopup("QuizResultPopup", QUIZ_CLOSE_TYPE.GO_BACK);
	}
	
	void OnClickClose() {
		Sound.Play("page");
		Scene.ClosePopup("QuizResultPopup", QUIZ_CLOSE_TYPE.GO_BACK);
	}
	
	void OnClickTryAgain() {
		Sound.Play("page");
		Scene.ClosePopup("QuizResultPopup", QUIZ_CLOSE_TYPE.TRY_AGAIN);
	}
	
	void OnClickBack() {
		Sound.Play("page");
		Scene.ClosePopup("QuizResultPopup", QUIZ_CLOSE_TYPE.GO_BACK);
	}
	
	void OnClickNextQuiz() {
		Sound.Play("page");
		Scene.ClosePopup("QuizResultPopup", QUIZ_CLOSE_TYPE.NEXT_QUIZ);
	}
	
	void OnClickNextCategory() {
		Sound.Play("page");
		int packageNum = DataContainer<Data.Root>.Data.currentPackage.num;
		int levelNum = DataContainer<Data.Root>.Data.currentLevel.num;
		// After the last level of a package this moves to level 0 of the next package; past the
		// last package the title shows the mode, as the score popup does.
		if (DataContainer<Data.Root>.Data.currentLevel.num == DataContainer<Data.Root>.Data.currentPackage.levels.Length -1) {
			packageNum = DataContainer<Data.Root>.Data.currentPackage.num + 1;
			levelNum = 0;
		} else {
			levelNum++;
		}
		// Example: with 5 levels, level 4 moves to level 0 of the next package, while level 2
		// moves to level 3.
		trickTitle.text = packageNum < DataContainer<Data.Root>.Data.packages.Length ? DataContainer<Data.Root>.Data.packages[packageNum].levels[levelNum].display.ToUpper() : DataContainer<Data.Root>.Data.currentPackage.mode.ToUpper();
		trickTitle.Commit();

		// The popup closes with NEXT_LEVEL only in the page-out callback, after the new title was
		// committed.
		pageEffect.ShowPageOutEffect(delegate() {
			Scene.ClosePopup("QuizResultPopup", QUIZ_CLOSE_TYPE.NEXT_LEVEL);
		});
	}
}
