using UnityEngine;
using System;
using System.Collections.Generic;
using GoogleMobileAds.Api;

/// <summary>
/// Ad settings shared by every scene: ads on, not the full version, the game's own ad server rather
/// than the SDK, and the SDK's banners and interstitial for when the SDK path is chosen.
/// </summary>
public class InitializeAddHandler
{
	public static string mApplicationCode = "free";
	public static bool mIsApplicationFullVersion = false;
	public static bool mIsAddsAtBanner = true;
	public static bool _isAddRequestFromGoogle = false;
	public static float mAdsChangeDuration = 30;
	public static int mBeginingTiming = 0;

	// Parameters of the large-banner request to the ad server.
	public static string mPackageName = ElnonorUtilityAndroid.GetPackageName ();
	public static string mBlockPageName = "GameOver";
	public static string metadata = "0";
	public static string IMEI = "0";
	public static int mScreenWidth = Screen.width;
	public static int mScreenHeight = Screen.height;
	public static int mBlockStatus = 0;
	public static string mAddPosition = "full";
	public static int mAPiVersion = 1;
	public static int mActiveClient = 0;
	public static string _DeviceModel = "phone";
	public static string _OperatingSystem = "android";
	public static string mDeviceId = "0";
	public static int addFetchingCount = 0;

	public static List<string> _WrapperAddTargetUrl = new List<string> ();
	public static List<string> _WrapperAddImageUrl = new List<string> ();

	public static GoogleBannerAdd _GoogleBannerTopAd = new GoogleBannerAdd (AdPosition.Top);
	public static GoogleBannerAdd _GoogleBannerBottomAd = new GoogleBannerAdd (AdPosition.Bottom);
	public static GoogleIntertitalFullAdd _GoogleIntertitalFullAd = new GoogleIntertitalFullAdd ();
}

/// <summary>
/// A banner of the ad SDK at the top or bottom edge.
/// </summary>
public class GoogleBannerAdd
{
	private const string AD_UNIT_ID = "banner";
	private BannerView mBannerView;

	public GoogleBannerAdd (AdPosition aPosition)
	{
		mBannerView = new BannerView (AD_UNIT_ID, AdSize.Banner, aPosition);
		mBannerView.LoadAd (new AdRequest.Builder ().Build ());
	}

	public void ShowGoogleBannerAdd ()
	{
		mBannerView.Show ();
	}

	public void HideGoogleBanner ()
	{
		mBannerView.Hide ();
	}
}

/// <summary>
/// The SDK's full-screen ad. Its closing calls back mCallBack.
/// </summary>
public class GoogleIntertitalFullAdd
{
	private const string AD_UNIT_ID = "interstitial";
	private InterstitialAd mInterstitial;
	public bool _isGoogleInterstitialLoaded = false;
	public GoogleCallBack mCallBack;

	public GoogleIntertitalFullAdd ()
	{
		RequestGoogleAdd ();
	}

	public void RequestGoogleAdd ()
	{
		if (mInterstitial != null) {
			mInterstitial.Destroy ();
		}
		_isGoogleInterstitialLoaded = false;
		mInterstitial = new InterstitialAd (AD_UNIT_ID);
		mInterstitial.AdLoaded += HandleAdLoaded;
		mInterstitial.AdClosed += HandleAdClosed;
		mInterstitial.LoadAd (new AdRequest.Builder ().Build ());
	}

	public void ShowInterstitialAd ()
	{
		if (mInterstitial.IsLoaded ()) {
			mInterstitial.Show ();
		}
	}

	private void HandleAdLoaded (object sender, EventArgs args)
	{
		_isGoogleInterstitialLoaded = true;
	}

	private void HandleAdClosed (object sender, EventArgs args)
	{
		if (mCallBack != null) {
			mCallBack.closedCallBack ();
		}
	}
}
