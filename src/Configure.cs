///////////////////////////////////////////////////////////
// 게임에서 사용하는 Configure 데이터.
//	부가 데이터에 대해서만 가지고 있음.
///////////////////////////////////////////////////////////
using UnityEngine;

public class Configure
{
}

/// <summary>
/// Compile-time constants, so every assembly that reads one must be rebuilt after it changes. The
/// Support flags are plain on/off switches, and Market and ServiceType take the codes listed beside
/// them.
/// </summary>
public static class PufferConfig
{
	// Native 기능.
	public const bool SupportVibration = true;
	public const bool SupportOrientation = true;
	public const bool SupportRichpush = false;
	
	// TW/FB 기능
	public const bool SupportSNSFBAutoLogin = true;
	public const bool SupportSNSFBusePublishFeed = true;
	public const bool SupportSNSFbUseFriendGift = true;
	public const bool SupportSNSFbUsePushGift = true;
	public const bool SupportCheckVauleGift = true;
	public const bool SupportSNSTWAutoLogin = false;
	public const bool SupportGameCenterIcon = false;
	public const bool SupportSocialTopMenu = false;
	
	// BM 기능
	public const bool SupportBMEvent = false;
	public const bool SupportBMQuest = false;
	
	// 추가기능
	public const string MarketOsInfo = "IAB";				//IAB, THIRDPARTY. ==> GOOGLE에서 THIRDPARTY 사용하자고 함.
	public const bool SupportCalSSOUnread = true;
	public const bool SupportMulitpleCountryDownload = false;
	public const bool SupportGaeaSDK = false;				// 해외에서는 GAEA SDK를 쓰지 않고 기본 마켓 결제를 호출시킴.
	public const bool SupportPublishMode = true;			// 게임 광고 & 푸시 표시 여부.
	public const bool SupportPromoTion = false;
	public const bool SupportCrossPromotion = false;
	public const int ServiceType = 0;						// ServiceType 0 : SERVICE_ALL / 1 : SERVICE_GP_ONLY / 2 : SERVICE_AMAZON_ONLY
	public const string Market = "GOOGLE";					// 마켓코드 BM : default / GOOGLE : GP / AMAZON : Kindle / SAMSUNG : Samsung Market
	public const bool SupportInforce = true;
	
	// GDPR 기능
	public static readonly ExtraFlag GDPR_Flag =
		ExtraFlag.GDPR_FULL_SUPPORT |
			ExtraFlag.GDPR_EU_COUNTRY_SUPPORT;
}
