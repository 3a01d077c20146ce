/*
 * Drives the level-clear popup. OnEnterPopup reads the clearCount and playTime strings from its
 * param, fills in the title, time and level name, hides the stars, and half a second later tweens
 * in one star per clear. When the sequence completes, the menu appears and a timer counts how long
 * the player waits before pressing a button; each exit button logs that wait to DWATT. The buttons
 * replay, advance to the next level or package, go back, or open settings behind a page-out
 * effect.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using PriveLio;

///////////////////////////////////////////////////////////
// 게임 종료 후 표시되는 게임결과 팝업화면을 핸들링하는 클래스
///////////////////////////////////////////////////////////
public class ScorePopupHandler : MonoBehaviour, IPopupWnd
{
	public tk2dTextMesh		display;
	public tk2dTextMesh		timeText;
	public tk2dTextMesh		title;
	public tk2dSprite		board;

	public tk2dSprite		trick;
	public tk2dTextMesh		trickTitle;
	public tk2dTextMesh		trickCategoryTitle;

	public PageEffect		pageEffect;

	public GameObject		menu;

	/// <summary>
	/// Must hold at least starCount entries, because AnimateStar indexes stars[0] through
	/// stars[starCount-1].
	/// </summary>
	public GameObject[]		stars;
	private int				starCount;
	private float			time;

	private float userTouchTime = 0f;
	private bool isRunUserTouchTime = false;

	private void Awake()
	{
		// Taller screens (height/width above 1.6) get the regular board sprite; all others get the
		// 640x960 one.
		if (Director.ratio>1.6f) {
			board.spriteName = "board";
			trick.spriteName 	= "board";
		} else {
			board.spriteName = "board_640x960";
			trick.spriteName 	= "board_640x960";
		}


	}

	void Update()
	{
		if(isRunUserTouchTime)
			userTouchTime += Time.deltaTime;
	}

	////////////////////////////////////////////////
	// Interface Handler Implementation.
	////////////////////////////////////////////////
	
	public void DoDataExchange()
	{}

	public void OnEnterPopup(object _param)
	{
		// The param must be a Dictionary<string,string> with clearCount and playTime; a missing
		// key throws KeyNotFoundException.
		Dictionary<string, string> param = (Dictionary<string, string>)_param;

		isRunUserTouchTime = false;  //터치가 일어나는 시간을 리셋한다.
		userTouchTime = 0;

		menu.SetActive(false);
		pageEffect.ShowNextPageInEffect();
		
		starCount = System.Convert.ToInt32(param["clearCount"]);
		time = System.Convert.ToSingle(param["playTime"]);
		
		SetClearGameData();
		Sound.Play("popup_clear");
		Invoke("AnimateStar", 0.5f);
	}

	public void OnLeavePopup()
	{
	}

	private void OnEscape()
	{
		Sound.Play("page");
		
		Scene.Back("PlayScene");
	}

	void SetClearGameData()
	{
		float best = DataContainer<Data.Root>.Data.currentLevel.record.BestTime;
		// Minutes and seconds, two digits each; for example, a time of 125.7 gives 02:05.
		string playTime = string.Format("{0}:{1}", ((int)time/60).ToString("00"), ((int)time%60).ToString("00"));

		// Fewer than 2 stars shows Good, exactly 2 shows Great, and 3 or more shows Perfect.
		if(starCount < 2)
		{
			title.text = "Good!";
		}
		else if(starCount < 3)
		{
			title.text = "Great!";
		}
		else
		{
			title.text = "Perfect!";
		}

		// A tie counts as best, so a time equal to the stored best shows Best Time.
		if(best >= time)
		{
			timeText.text = "Best Time : " + playTime;
		}
		else
		{
			timeText.text = "Time : " + playTime;
		}

		title.Commit();
		timeText.Commit();

		display.text = DataContainer<Data.Root>.Data.currentLevel.display.ToUpper();
		display.Commit();

		// Hidden here; PlayStarParticle re-enables each star's renderer as its tween starts.
		foreach(GameObject star in stars)
		{
			star.GetComponent<Renderer>().enabled = false;
		}
	}

	void ShowAd()
	{
	}

	void AnimateStar()
	{
		Sound.Play("clear");
		
		// OnComplete fires once the whole sequence ends, so the menu and touch timer wait for the
		// last star.
		Sequence sequence = new Sequence(new SequenceParms()
										 .OnComplete(delegate(TweenEvent data){
			menu.SetActive(true);

			userTouchTime = 0;
			isRunUserTouchTime = true;

			Invoke("ShowAd", 1f);
		})
			);
		
		for (int i=0; i<starCount; i++)
		{
			// Stagger: star i starts 0.4*i seconds in (the third at 0.8s) and scales up from zero
			// over 0.3s.
			float delay = i * 0.4f;
			sequence.Append (
				Holoville.HOTween.HOTween.From(
					stars[i].transform,
					0.3f,
					new TweenParms().Prop("localScale", new Vector3(0f, 0f, 0f)).Ease(
						EaseType.EaseOutBack, 5f, 0.1f
					).Delay(delay).OnStart(PlayStarParticle, stars[i])
				)
				);
		}
		
		sequence.Play();
	}
	
	void PlayStarParticle(TweenEvent data)
	{
		// The extra OnStart argument, stars[i], arrives as the first element of parms.
		object[] array = (object[])data.parms;
		GameObject star = array[0] as GameObject;

		star.GetComponent<Renderer>().enabled = true;
	}
	
	// 게임을 다시 플레이하기.
	private void OnClickPlayAgain()
	{
		Sound.Play("page");
		
		// 현재 패키지 설정 후 저장.
		DataContainer<Data.Root>.Data.currentPackage = DataContainer<Data.Root>.Data.packages[DataContainer<Data.Root>.Data.currentPackage.num];
		DataContainer<Data.Root>.Data.currentPackage.SaveContext();
		
		// 현재 레벨 설정 후 저장.
		DataContainer<Data.Root>.Data.currentLevel = DataContainer<Data.Root>.Data.packages[DataContainer<Data.Root>.Data.currentPackage.num].levels[DataContainer<Data.Root>.Data.currentLevel.num];
		DataContainer<Data.Root>.Data.currentLevel.SaveContext();
		
		//DWATT Log 남기기.
		WriteDwattLog();
		
		Scene.ClosePopup("ScorePopup", POPUP_STATUS.PLAY_AGAIN);
	}
	
	// 새로운 단어찾기 퍼즐을 플레이 하기.
	private void OnClickNextLevel()
	{
		Sound.Play("page");
		
		int packageNum = DataContainer<Data.Root>.Data.currentPackage.num;
		int levelNum = DataContainer<Data.Root>.Data.currentLevel.num;
		
		// On a package's last level, move to level 0 of the next package; for example, level 9 of
		// 10 in package 2 goes to package 3, level 0.
		if( levelNum == DataContainer<Data.Root>.Data.currentPackage.levels.Length-1 )
		{
			packageNum = DataContainer<Data.Root>.Data.currentPackage.num+1;
			levelNum = 0;
		}
		else
		{
			levelNum = levelNum + 1;
		}

		//DWATT 로그 적용
		WriteDwattLog();
		
		// Past the last package there is no next level, so this goes back from PlayScene instead
		// of closing with NEXT_LEVEL.
		if(packageNum == DataContainer<Data.Root>.Data.packages.Length)
		{
			trickCategoryTitle.gameObject.SetActive(false);
			trickTitle.gameObject.SetActive(true);
			trickTitle.text = DataContainer<Data.Root>.Data.currentPackage.mode.ToUpper();
			trickTitle.Commit();
			
			trickCategoryTitle.gameObject.SetActive(false);
			
			Scene.Back("PlayScene");
			return;
		}
		
		trickTitle.gameObject.SetActive(false);
		trickCategoryTitle.gameObject.SetActive(true);
		trickCategoryTitle.text = DataContainer<Data.Root>.Data.packages[packageNum].levels[levelNum].display.ToUpper();
		trickCategoryTitle.Commit();
		
		// ClosePopup runs only after the page-out effect finishes.
		pageEffect.ShowPageOutEffect(delegate() {
			Scene.ClosePopup("ScorePopup", POPUP_STATUS.NEXT_LEVEL);
		});
	}
	
	// 메인 화면으로 가기 - 패키지 선택 화면으로 돌아가기
	private void OnClickLobby()
	{
		Sound.Play("page");
		
		//DWATT 로그 적용
		WriteDwattLog();
		
		Scene.Back("PlayScene");
	}


	/// <summary>
	/// Settings opens only after the page-out effect; when it closes, the page-in effect plays to
	/// bring this popup back.
	/// </summary>
	private void OnClickSetting()
	{
		Sound.Play("page");
		trickTitle.gameObject.SetActive(true);
		trickTitle.text = "Settings";
		trickTitle.Commit();
		
		trickCategoryTitle.gameObject.SetActive(false);
		
		pageEffect.ShowPageOutEffect(delegate() {
			Scene.ShowPopup ("SettingPopup", null, 
			                 delegate(object close) {
				pageEffect.ShowPageInEffect();
			});
		});
	}
	
	public void OnClickClose()
	{
		Sound.Play("page");
		Scene.Back("PlayScene");
	}
	
	private void WriteDwattLog()
	{
		DWATTHelper.logEvent("CustomTime", "ButtonClickTime", userTouchTime.ToString());
	}
}
