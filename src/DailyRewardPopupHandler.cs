/*
 * Grants the daily reward when its popup opens. It counts whole days since the stored start date,
 * sets the reward strip's images, gives that day's hint count through Wallet, and writes the day
 * index and claim time back to PlayerPrefs. MainSceneHandler reads those same keys to decide
 * whether to open this popup again.
 */
using System;
using PriveLio.Flux;
using PriveLio;
using UnityEngine;

public class DailyRewardPopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase
{
	public DailyRewardItem[] items;
	public tk2dTextMesh todayRewardCount;
	public tk2dTextMesh message;

	private enum RewardState
	{
		NotReceive,
		Complete,
		AllReceived
	}
	private RewardState rewardState;

	private GameObject[] itemsFg;

    private void Awake()
    {
        int length = items.Length;
        
        itemsFg = new GameObject[length];

        for (int i = 0; i < length; i++)
        {
            // Caches each item's Fg child once, so SetItemImage can toggle it on every open
            // without searching again.
            itemsFg[i] = items[i].transform.Find("Fg").gameObject;
        }
    }

	public void OnEnterPopup(object param)
	{
	    SetData();
	}
	
	public void OnLeavePopup()
	{
	}

	public void DoDataExchange()
	{
	}

	private void SetData ()
	{
		string startDate = PlayerPrefs.GetString("dailyRewardStartDate" , "none");
		System.DateTime dt;

		dt = new System.DateTime();
		System.DateTime currentDate = System.DateTime.UtcNow;
		System.TimeSpan span ;
				
		if(System.DateTime.TryParse(startDate, out dt)){
			span = currentDate - dt;
		}else{
			span = currentDate - currentDate.AddDays(-1);
		}
		
		
		SetItemImage(span.Days);
		// The elapsed whole days index the items array: 0 days gives the first item's count.
		int hint = items[span.Days].count;
		
		if(span.Days >= 6)
		{
			rewardState = RewardState.AllReceived;
			message.text = "You received all bonus. Thank you.";
		}else{
			rewardState = RewardState.NotReceive;
			message.text = "Come every day to get all rewards.";
		}

		message.Commit();

		todayRewardCount.text = string.Format("x{0}", hint);
		todayRewardCount.Commit();
		
		Wallet.Gain("hint" , hint);
		// lastReceive is later compared by MainSceneHandler with the elapsed days, so the popup
		// does not reopen for a day index already claimed.
		PlayerPrefs.SetInt("dailyReward" + span.Days.ToString() , 1);
		PlayerPrefs.SetString("dailyRewardDate" , System.DateTime.UtcNow.ToString("yyyy/MM/dd HH:mm:ss"));
		PlayerPrefs.SetInt("lastReceive" , span.Days);

		if(span.Days < 6){
			Notification.Register(false);
		}else{
			Notification.UnRegister();
		}

		rewardState = RewardState.Complete;
	}

	private void SetItemImage (int day)
	{
		for(int i = 0; i < items.Length; i++)
		{
			
			// An item keeps its Fg shown when its day is at least two past the elapsed days; with
			// 0 days elapsed, items with day 2 and up show it.
			if(items[i].day >= (day + 2)){
				itemsFg[i].SetActive(true);
			}
			else{
				itemsFg[i].SetActive(false);
			}

		}
	}

	private void OnClickReceive ()
	{
		if ( rewardState == RewardState.NotReceive ) return;
		Sound.Play("next");

		Scene.ClosePopup("DailyRewardPopup");
	}
}
