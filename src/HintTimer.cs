/*
 * Refills hints over time. Each second, while the wallet holds two or fewer hints, it grants one
 * hint once more than GAIN_HINT_TIME seconds have passed since the saved stamp. It then reports
 * the wait as mm:ss and fires onFullHint when the count equals MAX_HINT.
 */
using System.Collections;
using System;
using UnityEngine;
using Wallet = PriveLio.Wallet;

public class HintTimer : MonoBehaviour
{
	public static int GAIN_HINT_TIME = 3 * 60; // 단위 초
	public static int MAX_HINT = 3;

	public static Action<string> onRemainedHintTime = null;
	public static Action onFullHint = null;
	
	void Start ()
	{
		StartCoroutine("Timer");
	}

	IEnumerator Timer()
	{
		while (true)
		{
			yield return new WaitForSeconds(1f);

			if (Wallet.GetItemCount("hint") > 2)
				continue;

			DateTime now = DateTime.Now.ToLocalTime ();
			TimeSpan span = now - new DateTime (1970, 1, 1, 0, 0, 0, 0).ToLocalTime ();
			int timestamp = (int)span.TotalSeconds;
			int changeHintCountTime = PlayerPrefs.GetInt("ChangeHintCountTime", 0);

			if (changeHintCountTime == 0) {
				PlayerPrefs.SetInt ("ChangeHintCountTime", timestamp);
				PlayerPrefs.Save ();
				continue;
			}

			if (timestamp - changeHintCountTime > GAIN_HINT_TIME) {
				Wallet.Gain ("hint", 1);
				PlayerPrefs.SetInt ("ChangeHintCountTime", timestamp);
				PlayerPrefs.Save ();
			}

			// Example: 100 s after the stamp this gives 80, shown as "01:20". On a tick that
			// grants a hint the old stamp is still used here, so it shows "00:00".
			int time = Mathf.Max (GAIN_HINT_TIME - (timestamp - changeHintCountTime), 0);

			string remainTime = string.Format ("{0:D2}:{1:D2}", (time / 60) % 60, time % 60);
			if(onRemainedHintTime != null)
				onRemainedHintTime(remainTime);

			if(Wallet.GetItemCount("hint") == MAX_HINT)
			{
				if(onFullHint != null)
					onFullHint();
			}
		}
	}

}
