// Stand-in for the GDPR consent dialog: the player counts as in the EU when the environment
// variable WORDSEARCH_EU is 1; the dialog is printed and the player agrees.
using System;
using UnityEngine;

public static class BMGDPR
{
	public static bool IsEU()
	{
		return Environment.GetEnvironmentVariable("WORDSEARCH_EU") == "1";
	}

	/// <summary>
	/// Stores the player's consent where PriveLio.Platform.IsGDPRAgreed reads it, then calls back
	/// with it.
	/// </summary>
	public static void ShowGDPR(object target, Callback<bool> callback)
	{
		Debug.Log("[gdpr] consent dialog shows; the player agrees");
		PriveLio.Platform.IsGDPRAgreed = true;
		if (callback != null)
		{
			callback(true);
		}
	}
}
