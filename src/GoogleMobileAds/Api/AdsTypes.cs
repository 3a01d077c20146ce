/*
 * Ad API types: gender and native-ad enums, and client interfaces that load custom-template native
 * ads, read their assets by key, record clicks and impressions, and pass GDPR consent to the
 * InMobi mediation client.
 */
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
	public enum Gender
	{
		Unknown,
		Male,
		Female,
	}

	public enum NativeAdType
	{
		CustomTemplate,
	}
}

namespace GoogleMobileAds.Common
{
	public interface IAdLoaderClient
	{
		event EventHandler<GoogleMobileAds.Api.AdFailedToLoadEventArgs> OnAdFailedToLoad;
		event EventHandler<GoogleMobileAds.Api.CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

		/// <summary>
		/// Results arrive through the two events above rather than as a return value.
		/// </summary>
		void LoadAd(GoogleMobileAds.Api.AdRequest request);
	}

	public interface ICustomNativeTemplateClient
	{
		string GetTemplateId();
		byte[] GetImageByteArray(string key);
		List<string> GetAvailableAssetNames();
		string GetText(string key);
		void PerformClick(string assetName);
		void RecordImpression();
	}
}

namespace GoogleMobileAds.Common.Mediation.InMobi
{
	public interface IInMobiClient
	{
		void UpdateGDPRConsent(Dictionary<string, string> consentObject);
	}
}
