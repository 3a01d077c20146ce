/*
 * Settings popup. It shows and toggles a sound check mark backed by the SOUND PlayerPrefs key
 * (default 1, meaning on), opens the store review page or the feedback share, and closes reporting
 * PAUSE when it was opened with a param.
 */
using UnityEngine;

using PriveLio;

public class SettingPopupHandler : MonoBehaviour, IPopupWnd {

	public GameObject			checkIcon;
	
	public tk2dSprite			board;

	public PageEffect			pageEffect;

	/// <summary>
	/// Set whenever OnEnterPopup receives any non-null param; closing, by Close or Escape, then
	/// reports POPUP_STATUS.PAUSE.
	/// </summary>
	private bool isFromPause = false;

	void Awake ()
	{
		if (Director.ratio>1.6f) {
			board.spriteName = "board";
		} else {
			board.spriteName = "board_640x960";
		}
	}
	public void DoDataExchange()
	{

	}

	public void OnEnterPopup(object param)
	{
		if(param != null)
			isFromPause = true;
		else
			isFromPause = false;

		SetInit();
	}

	public void OnLeavePopup()
	{
		
	}

	private void OnEscape()
	{
		Sound.Play("page");
		
		Scene.ClosePopup("SettingPopup", isFromPause ? (object)POPUP_STATUS.PAUSE : null);
	}
	
	private void SetInit()
	{
		// A missing key counts as on, matching the default that OnClickSound uses.
		if(PlayerPrefs.GetInt("SOUND", 1) > 0)
		{
			checkIcon.SetActive(true);
		}
		else
		{
			checkIcon.SetActive(false);
		}
	}
	
	public void OnClickClose()
	{
		Sound.Play("page");
		if(isFromPause)
		{
			Scene.ClosePopup("SettingPopup", POPUP_STATUS.PAUSE);
		}
		else
		{
			Scene.ClosePopup("SettingPopup");
		}
	}


	public void OnClickSound()
	{
		Sound.Play("next");
		
		if(PlayerPrefs.GetInt("SOUND", 1) > 0)
		{
			checkIcon.SetActive(false);
			PlayerPrefs.SetInt("SOUND", 0);
		}
		else
		{
			checkIcon.SetActive(true);
			PlayerPrefs.SetInt("SOUND", 1);
		}
		
		PlayerPrefs.Save();

		// The volume becomes exactly 0 or 1, muting or restoring all audio.
		AudioListener.volume = PlayerPrefs.GetInt("SOUND", 1);
	}
	
	public void OnClickReview()
	{
		Sound.Play("page");
		PriveLio.Store.UncleBill.OpenStore(null, true);
		
	}
	
	public void OnClickSendFeedback()
	{
		Sound.Play("page");
		SeltaVex.Share.SendFeedback();
	}


	/// <summary>
	/// Shows the button's over child on release, and OnUpButton hides it; both throw if the button
	/// has no over child.
	/// </summary>
	void OnReleaseButton(tk2dUIItem button)
	{
		button.transform.Find("over").gameObject.SetActive(true);
	}

	void OnUpButton(tk2dUIItem button)
	{
		button.transform.Find("over").gameObject.SetActive(false);
	}
}
