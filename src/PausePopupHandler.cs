/*
 * Pause popup: on entry it writes the current level's display name in upper case into the title
 * text, and its buttons close the popup with a RESUME or PLAY_AGAIN status, go back to PlayScene,
 * or open the settings popup between page effects. Each action plays the "page" sound first.
 */
using UnityEngine;

public class PausePopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase {
	public tk2dTextMesh display;
	public tk2dSprite board;
	public tk2dSprite board2;
	public PageEffect pageEffect;

	public void DoDataExchange() {
	}
	void Awake() {
		// A ratio of exactly 1.6 falls to the else branch and gets the "board_640x960" sprite.
		if (Director.ratio > 1.6f)  {	
			board.spriteName = "board";
			board2.spriteName = "board";
		} else {
			board.spriteName = "board_640x960";
			board2.spriteName = "board_640x960";
		}
	}
	public void OnEnterPopup(object param) {
		SetClearGameData();
	}

	public void OnLeavePopup() {

	}

	void OnEscape() {
		Sound.Play("page");
		Scene.ClosePopup("PausePopup", POPUP_STATUS.RESUME);
	}

	void SetClearGameData() {
		display.text = DataContainer<Data.Root>.Data.currentLevel.display.ToUpper();
		display.Commit();
	}
	
	public void OnClicResume() {
		Sound.Play("page");
		Scene.ClosePopup("PausePopup", POPUP_STATUS.RESUME);
	}
	
	public void OnClickPlayAgain() {
		Sound.Play("page");
		Scene.ClosePopup("PausePopup", POPUP_STATUS.PLAY_AGAIN);
	}
	
	public void OnClickSetting() {
		Sound.Play("page");
		// The settings popup opens in the callback given to the page-out effect, and the page-in
		// effect is run again only when that popup closes.
		pageEffect.ShowPageOutEffect(delegate() {
			Scene.ShowPopup("SettingPopup", null, delegate(object close) {
				pageEffect.ShowPageInEffect(null);
			});
		});
	}
	
	public void OnClickLobby() {
		Sound.Play("page");
		Scene.Back("PlayScene");
	}

	public void OnClickClose() {
		Sound.Play("page");
		Scene.ClosePopup("PausePopup", POPUP_STATUS.RESUME);
	}
	void OnReleaseButton(tk2dUIItem button) {
		// Find returns null when the button has no child named "over", which would throw here.
		button.transform.Find("over").gameObject.SetActive(true);
	}
	void OnUpButton(tk2dUIItem button) {
		button.transform.Find("over").gameObject.SetActive(false);
	}
}
