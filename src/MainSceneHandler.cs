/*
 * Drives the title screen: it picks board art for the screen ratio, opens the daily reward popup
 * when due and lets the player choose a difficulty. Choosing a mode replaces the shared current
 * package and saves its number. The first choice of each mode shows a tutorial panel instead of
 * leaving. Later choices turn the page and change to PackageScene with "MainScene" as the
 * parameter, which that scene uses to pick its page-in effect. Daily reward timing is shared with
 * DailyRewardPopupHandler through PlayerPrefs keys.
 */
using System;
using UnityEngine;
using PriveLio;
using PriveLio.Flux;
using SeltaVex;
using Data;

public class MainSceneHandler : MonoBehaviour, IGameScene, IHandlerBase

{
	public tk2dSprite board;
	public tk2dSprite trick;
	public GameObject tutorial;
	public PageEffect pageEffect;
    public tk2dTextMesh trickTitle;
	
	private tk2dTextMesh tutorialLevel;
	private tk2dTextMesh tutorialDescription;
	private tk2dSprite tutorialImage;

	private bool isFirstMain = true;

	public void DoDataExchange()
	{
	}

	private void Awake ()
	{

		if(Director.ratio > 1.6 ){
			board.spriteName = "board";
			trick.spriteName = "board";

		}else{
			board.spriteName = "board_640x960";
			trick.spriteName = "board_640x960";
		}
		
		// Looks up the tutorial panel's children once, so the mode handlers only fill them.
		tutorialLevel = tutorial.transform.Find("Level").GetComponent<tk2dTextMesh>();
		tutorialDescription = tutorial.transform.Find("Description").GetComponent<tk2dTextMesh>();
		tutorialImage = tutorial.transform.Find("Image").GetComponent<tk2dSprite>();
	}

	public void OnEnterScene (object param)
	{
		// The first entry plays no page-in effect; every later entry does.
		if(isFirstMain == false){
			pageEffect.ShowPageInEffect(null);
		}
		isFirstMain = false;

		ShowDailyReward();
		// Re-selects the package for the stored current package's mode, so it and the saved
		// package number are refreshed on each entry.
		SetMode(PackageHelper.ConvertStringToPuzzleMode(DataContainer<Root>.Data.currentPackage.mode));
		tutorial.SetActive(false);
	}
    private void OnEscape()
    {
		Sound.Play("back");
        Application.Quit();
    }

	public void OnLeaveScene ()
	{
	}

	private void OnClickEasyMode(tk2dUIItem item)
	{
        trickTitle.text = "EASY";
		SetMode(PUZZLE_MODE.EASY);
		// The first Easy choice shows the tutorial and clears the flag at once, so the player
		// picks the mode again and that next choice goes straight to the page turn.
		if (DataContainer<Data.Root>.Data.options.record.isFirstEasyMode == true)
		{
			tutorial.SetActive(true);
			tutorialLevel.text = "Easy Level";
			tutorialDescription.text = "Words can appear across or down in the puzzle board.";
			tutorialImage.spriteName = "tutorial_easy";
			tutorialLevel.Commit();
			tutorialDescription.Commit();
			
			DataContainer<Data.Root>.Data.options.record.isFirstEasyMode = false;
			DataContainer<Data.Root>.Data.options.SaveContext();
		}
		else
		{
			Sound.Play("page");
			pageEffect.ShowPageOutEffect(() => {
				Scene.ChangeTo("PackageScene" , "MainScene");
			});
		}
	}

	private void OnClickNormalMode(tk2dUIItem item)
	{
        trickTitle.text = "NORMAL";
		SetMode(PUZZLE_MODE.NORMAL);
		if (DataContainer<Data.Root>.Data.options.record.isFirstNormalMode == true)
		{
			tutorial.SetActive(true);
			tutorialLevel.text = "Normal Level";
			tutorialDescription.text = "Words can appear across, down or diagonal in the puzzle board.";
			tutorialImage.spriteName = "tutorial_normal";
			tutorialLevel.Commit();
			tutorialDescription.Commit();
			
			DataContainer<Data.Root>.Data.options.record.isFirstNormalMode = false;
			DataContainer<Data.Root>.Data.options.SaveContext();
		}
		else
		{
			Sound.Play("page");
			pageEffect.ShowPageOutEffect(() => {
				Scene.ChangeTo("PackageScene" , "MainScene");
			});
		}
	}

	private void OnClickHardMode(tk2dUIItem item)
	{
        trickTitle.text = "HARD";
		SetMode(PUZZLE_MODE.HARD);
		if (DataContainer<Data.Root>.Data.options.record.isFirstHardMode == true)
		{
			tutorial.SetActive(true);
			tutorialLevel.text = "Hard Level";
			tutorialDescription.text = "Words can appear across, down or diagonal in the puzzle board and can also backward in any of those patterns.";
			tutorialLevel.Commit();
			tutorialDescription.Commit();
			tutorialImage.spriteName = "tutorial_hard";
			
			DataContainer<Data.Root>.Data.options.record.isFirstHardMode = false;
			DataContainer<Data.Root>.Data.options.SaveContext();
		}
		else
		{
			Sound.Play("page");
			pageEffect.ShowPageOutEffect(() => {
				Scene.ChangeTo("PackageScene" , "MainScene");
			});
		}
	}

	private void OnClickTutorial()
	{
		Sound.Play("page");
		pageEffect.ShowPageOutEffect(() => {
				Scene.ChangeTo("PackageScene" , "MainScene");
			});
	}

	private void OnClickSetting()
	{
		Sound.Play("page");
        trickTitle.text = "Settings";
		pageEffect.ShowPageOutEffect(() => {
            // The popup's close callback turns the page back in, restoring the main view after
            // settings.
            Scene.ShowPopup("SettingPopup", null, (close) => {
                pageEffect.ShowPageInEffect(null);
            });
		});
	}

	private void SetMode (PUZZLE_MODE puzzleMode)
	{
		// A mode other than the three cases leaves currentPackage unchanged; its number is still
		// copied into the options record and saved.
		switch (puzzleMode)
		{					
			case PUZZLE_MODE.EASY:
				DataContainer<Data.Root>.Data.currentPackage = PackageHelper.GetEasyPackage();
				break;
			case PUZZLE_MODE.NORMAL:
				DataContainer<Data.Root>.Data.currentPackage = PackageHelper.GetNormalPackage();
				break;
			case PUZZLE_MODE.HARD:
				DataContainer<Data.Root>.Data.currentPackage = PackageHelper.GetHardPackage();
				break;
		}
		DataContainer<Data.Root>.Data.options.record.currentPackageNum = DataContainer<Data.Root>.Data.currentPackage.num;
		DataContainer<Data.Root>.Data.options.SaveContext();
	}

	private void ShowDailyReward ()
	{
		System.DateTime dt;
		
		string startDate = PlayerPrefs.GetString("dailyRewardStartDate" , "none");
		string historyDate = PlayerPrefs.GetString("dailyRewardDate" , "none");
		int lastday = PlayerPrefs.GetInt("lastReceive" , 0);
		
		// No start date yet: record now as the start and show the popup.
		if(startDate.Equals("none"))
		{
			PlayerPrefs.SetString("dailyRewardStartDate" , System.DateTime.UtcNow.ToString("yyyy/MM/dd HH:mm:ss"));
			Scene.ShowPopup("DailyRewardPopup" , null , null);
		}
		else
		{
			// A start date with no claim time recorded by the popup yet also opens the popup.
			if(historyDate.Equals("none"))
			{
				Scene.ShowPopup("DailyRewardPopup" , null , null);
			}
			else{
				dt = new System.DateTime();
				System.DateTime currentDate = System.DateTime.UtcNow;
				System.TimeSpan span_history ;
				System.TimeSpan span ;
				
				
				if(System.DateTime.TryParse(startDate, out dt)){
					span = currentDate - dt;
				}else{
					span = currentDate - currentDate.AddDays(-1);
				}
				

				// Within Days 0 to 6 of the start, the popup opens only when the last claimed day
				// index is below today's. For example, a start 3 days ago with lastReceive 2 opens
				// it; once the popup saves 3, it stays closed for the rest of that day.
				if(span.Days <= 6){
					//인터넷이 연결되어 있지 않아 리워드를 못 받았을 경우
					if(System.DateTime.TryParse(historyDate, out dt)){
						span_history = currentDate - dt;
					}else{
						span_history = currentDate - currentDate.AddDays(-1);
					}
					
					if(lastday < span.Days)
					{ 
						Notification.UnRegister();
						Scene.ShowPopup("DailyRewardPopup" , null , null);
					}
				}else{
					// After day 6 the reward run is over, so notifications are removed.
					Notification.UnRegister();
				}
			}
		}
	}
}
