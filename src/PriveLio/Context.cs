/*
 * Static registry of shared platform helpers, such as the AdManager that Director runs, plus the
 * item, price, multiplayer packet and quest state enums.
 */
namespace PriveLio
{
	public static class Context
	{
		public static PlatformContext			BMPlatform;
		public static UncleBillContext			UncleBill;
		public static SocialPlatformContext		SocialPlatformBase;
		public static FlurryHelper				Flurry;
		public static DWATTHelper				DWATT;
		public static AdManager					AdManager;
		public static AppsFlyerManager			AppsFlyerHelper;
	}

	public enum ItemType
	{
		Cash2Item,
		Action2Item,
	}

	public enum PriceType
	{
		Cash,
		Action,
	}
}

namespace PriveLio.MultiPlayer
{
	public enum PACKET
	{
		/// <summary>
		/// Starts at 1, so a zero packet code matches no member.
		/// </summary>
		READY = 1,
		PLAY,
		FIN,
		REQFIN,
		REMATCH,
	}
}

namespace PriveLio.Quest
{
	public enum STATE
	{
		TRACKING,
		ACHIEVED,
		REWARDED,
	}
}
