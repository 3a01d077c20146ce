/*
 * Hosts the word search play screen: it starts the game on entry, keeps the hint counter in step
 * with the wallet and saves progress whenever the component is disabled before the puzzle is
 * cleared. The saved package, level, question, timer and found-word indices are the fields
 * WordSearchManager.LoadSavedGame reads back. Entering subscribes to wallet changes and leaving
 * unsubscribes, so the two calls must stay paired.
 */
using UnityEngine;
using PriveLio;
using Context = PriveLio.Context;
using PriveLio.Flux;
using SeltaVex;
using Data;
using Stopwatch = System.Diagnostics.Stopwatch;

public class PlaySceneHandler : MonoBehaviour, IGameScene, IHandlerBase

{
    
    public WordSearch wordSearch;
    public tk2dTextMesh hintCount;
	public tk2dSprite board;
	public tk2dSprite trick;
	private bool isEnterScene = false;

    private void Awake()
    {
        if(Director.ratio > 1.6 ){
			board.spriteName = "board";
			trick.spriteName = "board";
            wordSearch.transform.localPosition = new Vector3(0, -190f , 0);
		}else{
			board.spriteName = "board_640x960";
			trick.spriteName = "board_640x960";
            wordSearch.transform.localPosition = new Vector3(0, -172f, 0);
		}
    }

    private void Update()
    {
    }

    public void DoDataExchange ()  
	{
	}
	
	public void OnEnterScene (object param)
	{
		// Lets OnApplicationPause act only between entering and leaving the scene.
		isEnterScene = true;

		wordSearch.RegisterEvent();
        wordSearch.StartGame();
        
        hintCount.text = Wallet.GetItemCount("hint").ToString();
        hintCount.Commit();
        Wallet.itemChangedCallback += OnItemChanged;
    }

	void OnDisable()
	{
		// A cleared puzzle is not written back, so the save record keeps its earlier contents.
		if (wordSearch.isGameClear == false)
		{
			SetSaveData();
		}
	}
	
	public void OnLeaveScene ()
	{
		if(wordSearch.isStartDwatt)
		{
				wordSearch.isStartDwatt = false;
				DWATTHelper.endStageEvent(false ,-1);
		}
		isEnterScene = false;

		wordSearch.UnRegisterEvent();
        Wallet.itemChangedCallback -= OnItemChanged;
		
		// Each check re-reads the current popup, so after one popup closes, the next check tests
		// whichever is current then.
		if ( Scene.IsPopupOpen() && Scene.CurrentPopup().name == "ScorePopup" ) {
            Scene.ClosePopup("ScorePopup", POPUP_STATUS.BACK);
        }
		if ( Scene.IsPopupOpen() && Scene.CurrentPopup().name == "QuizPopup" ) {
            Scene.ClosePopup("QuizPopup", POPUP_STATUS.BACK);
        }
        if (Scene.IsPopupOpen() && Scene.CurrentPopup().name == "QuizPopup2")
        {
            Scene.ClosePopup("QuizPopup2", POPUP_STATUS.BACK);
        }
		if ( Scene.IsPopupOpen() && Scene.CurrentPopup().name == "PausePopup" ) {
            Scene.ClosePopup("PausePopup", POPUP_STATUS.BACK);
        }
	}

	private void SetSaveData ()
	{
		DataContainer<Root>.Data.saveData.record.lastPackageNum = DataContainer<Root>.Data.currentPackage.num;
		DataContainer<Root>.Data.saveData.record.lastLevelNum = DataContainer<Root>.Data.currentLevel.num;
		DataContainer<Root>.Data.saveData.record.lastQuestion = DataContainer<Root>.Data.currentLevel.currentQuestion;
		DataContainer<Root>.Data.saveData.record.timer = wordSearch.Timer();
		DataContainer<Root>.Data.saveData.record.searchedKeywordIndexs = wordSearch.GetSearchedKeywordIndexs();
		DataContainer<Root>.Data.saveData.SaveContext();
	}

	/// <summary>
	/// Resets the saved package, level and question indices to -1 and persists them; the timer and
	/// found words are left as they are.
	/// </summary>
	private void SetDefaultSaveData ()
	{
		DataContainer<Root>.Data.saveData.record.lastPackageNum = -1;
		DataContainer<Root>.Data.saveData.record.lastLevelNum = -1;
		DataContainer<Root>.Data.saveData.record.lastQuestion = -1;
		DataContainer<Root>.Data.saveData.SaveContext();
	}
	
	public void OnApplicationPause ( bool pause ) {
		if ( isEnterScene && pause ) {
			// With a popup already open, the game is not paused again.
			if (Scene.CurrentPopup() != null) return;
			wordSearch.PauseWordSearch();
		}
	}
	
    private void OnEscape ()
    {
		Sound.Play("page");
        Scene.Back("PlayScene");
    }

	private void OnclickPause ()
	{
		Sound.Play("page");
		wordSearch.PauseWordSearch();
	}

	private void OnClickHint ()
	{
		Sound.Play("next");
        
        if (Wallet.GetItemCount("hint") > 0)
        {
            // Wallet is charged only when wordSearch.OnClickHint returns true.
            if (wordSearch.OnClickHint())
            {
					// This is checked before spending: if the count equals HintTimer.MAX_HINT,
					// ChangeHintCountTime is reset to 0 and saved, since the count is about to
					// drop below it.
					if (Wallet.GetItemCount("hint") == HintTimer.MAX_HINT)
					{
					PlayerPrefs.SetInt("ChangeHintCountTime" , 0);
					PlayerPrefs.Save();
			    }
                Wallet.Use("hint" , 1 , null);
			}
        }
    }

    private void OnItemChanged(InventoryItem item, int count)
    {
        if (item.id == "hint")
        {
            hintCount.text = Wallet.GetItemCount("hint").ToString();
            hintCount.Commit();
        }
    }

    private void OnRemainedHintTime(string time)
    {
    }

    private void OnFullHint()
    {
    }
}
