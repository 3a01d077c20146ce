// Stand-in for the ad service (banner, interstitial and video ads): it shows no ads and prints
// which ones it was asked to run.
using UnityEngine;

public class AdManager
{
	/// <summary>
	/// Height of the standard 320x50 banner.
	/// </summary>
	private const int BANNER_HEIGHT = 50;

	public bool Running { get; private set; }

	/// <summary>
	/// mode: AdManagerMode flags combined with |.
	/// </summary>
	public void Run(int mode)
	{
		Running = true;
		Debug.Log(string.Format("[ads] run{0}{1}{2}",
			(mode & AdManagerMode.Banner) != 0 ? " banner" : "",
			(mode & AdManagerMode.Interstitial) != 0 ? " interstitial" : "",
			(mode & AdManagerMode.Video) != 0 ? " video" : ""));
	}

	public static int GetBannerHeightInPixel()
	{
		return BANNER_HEIGHT;
	}
}
