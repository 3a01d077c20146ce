using UnityEngine;

namespace PriveLio
{
	public static class Platform
	{
		private const string GDPR_KEY = "GDPR_AGREED";

		/// <summary>
		/// Fills the Context slots with the services.
		/// </summary>
		public static void Init()
		{
			Context.BMPlatform = new PlatformContext();
			Context.UncleBill = new UncleBillContext();
			Context.SocialPlatformBase = new SocialPlatformContext();
			Context.Flurry = new FlurryHelper();
			Context.DWATT = new DWATTHelper();
			Context.AdManager = new AdManager();
			Context.AppsFlyerHelper = new AppsFlyerManager();
		}

		/// <summary>
		/// The player's stored answer to the consent dialog.
		/// </summary>
		public static bool IsGDPRAgreed
		{
			get { return PlayerPrefs.GetInt(GDPR_KEY, 0) == 1; }
			set
			{
				PlayerPrefs.SetInt(GDPR_KEY, value ? 1 : 0);
				PlayerPrefs.Save();
			}
		}
	}
}
