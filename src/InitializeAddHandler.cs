/*
 * The app's ad settings and ad objects, read by every screen: the Google banners (top and bottom)
 * and interstitial, the values sent with each own-server ad request, the URLs of the ads shown
 * last, and the screen to load after the between-screens ad. The app is never the full version.
 */
using UnityEngine;
using System.Collections.Generic;
using GoogleMobileAds.Api;

public class InitializeAddHandler : MonoBehaviour {

	public enum AddPosition{Start};

	public static bool mIsApplicationFullVersion = false;
	public static bool mIsAddsAtBanner = true;
	public static bool _isAddRequestFromGoogle = false;
	public static float mBannerAdsChangeDuration = 20;
	public static float mAdsChangeDuration = 12;

	public static string _Screen = string.Empty;
	public static string mPackageName = ElnonorUtilityAndroid.GetPackageName();
	public static string mBlockPageName = "jumpinghillclimb";
	public static string metadata = string.Empty;
	public static int mScreenWidth = Screen.width;
	public static int mScreenHeight = Screen.height;
	public static string IMEI = string.Empty;
	public static int mBlockStatus = 0;
	public static int mActiveClient = 0;
	public static int mAPiVersion = 1;
	public static string _DeviceModel = string.Empty;
	public static string _OperatingSystem = "Android";
	public static string mDeviceId = string.Empty;
	public static int addFetchingCount = 0;
	public static AddPosition mAddPosition = AddPosition.Start;

	public static List<string> _BannerAddTargetUrl = new List<string>();
	public static List<string> _BannerAddImageUrl = new List<string>();
	public static List<string> _WrapperAddTargetUrl = new List<string>();
	public static List<string> _WrapperAddImageUrl = new List<string>();

	public static GoogleBannerAdd _GoogleBannerTopAd = new GoogleBannerAdd(AdPosition.Top);
	public static GoogleBannerAdd _GoogleBannerBottomAd = new GoogleBannerAdd(AdPosition.Bottom);
	public static GoogleInterstitialAdd _GoogleIntertitalFullAd = new GoogleInterstitialAdd();

	/// <summary>
	/// Shows the between-screens ad scene, which then loads the screen given here.
	/// </summary>
	public static void StartSkipFullAdd(AddPosition position, string screen){
		mAddPosition = position;
		_Screen = screen;
		if(_isAddRequestFromGoogle){
			// The ad scene shows no own-server ad then: its loader goes straight on to the screen.
			if(!_GoogleIntertitalFullAd._isGoogleInterstitialLoaded)
				_GoogleIntertitalFullAd.RequestGoogleAdd();
			LoadingScriptOnAdd._isLaodingScene = true;
		}
		Application.LoadLevel("WrapperAdd");
	}
}

/// <summary>
/// The banner at the top or bottom of the screen: Google's while ads come from Google, else the
/// current screen's own-server banner (BannerAddImp).
/// </summary>
public class GoogleBannerAdd {
	private const string AD_UNIT_ID = "ca-app-pub-0000000000000000/0000000000";
	private const float BANNER_WIDTH = 400f;
	private const float BANNER_HEIGHT = 80f;
	private AdPosition mPosition;
	private BannerView mBannerView;
	private BannerAddImp mShownBanner;

	public GoogleBannerAdd(AdPosition position){
		mPosition = position;
	}

	public void ShowGoogleBannerAdd(){
		if(InitializeAddHandler.mIsApplicationFullVersion || !InitializeAddHandler.mIsAddsAtBanner)
			return;
		if(InitializeAddHandler._isAddRequestFromGoogle){
			if(mBannerView == null){
				mBannerView = new BannerView(AD_UNIT_ID, AdSize.Banner, mPosition);
				mBannerView.LoadAd(new AdRequest.Builder().Build());
			}
			mBannerView.Show();
		}else if(mShownBanner == null){
			// The banner is looked up once a screen: a scene change destroys it, and then it is null.
			BannerAddImp banner = Object.FindObjectOfType<BannerAddImp>();
			if(banner != null){
				banner.SetXAndY(mPosition == AdPosition.Top, BANNER_WIDTH, BANNER_HEIGHT, true);
				mShownBanner = banner;
			}
		}
	}

	public void HideGoogleBanner(){
		if(mBannerView != null)
			mBannerView.Hide();
		if(mShownBanner != null){
			mShownBanner.SetXAndY(mPosition == AdPosition.Top, BANNER_WIDTH, BANNER_HEIGHT, false);
			mShownBanner = null;
		}
	}
}

/// <summary>
/// The Google interstitial shown by the frame ad; its close is handed to mCallBack.
/// </summary>
public class GoogleInterstitialAdd {
	private const string AD_UNIT_ID = "ca-app-pub-0000000000000000/0000000001";
	private InterstitialAd mInterstitial;
	public bool _isGoogleInterstitialLoaded;
	public GoogleCallBack mCallBack;

	public void RequestGoogleAdd(){
		_isGoogleInterstitialLoaded = false;
		if(mInterstitial != null)
			mInterstitial.Destroy();
		mInterstitial = new InterstitialAd(AD_UNIT_ID);
		mInterstitial.AdLoaded += HandleAdLoaded;
		mInterstitial.AdClosed += HandleAdClosed;
		mInterstitial.LoadAd(new AdRequest.Builder().Build());
	}

	private void HandleAdLoaded(object sender, System.EventArgs args){
		_isGoogleInterstitialLoaded = true;
	}

	private void HandleAdClosed(object sender, System.EventArgs args){
		if(mCallBack != null)
			mCallBack.closedCallBack();
	}

	public void ShowInterstitialAd(){
		if(mInterstitial != null && mInterstitial.IsLoaded())
			mInterstitial.Show();
	}
}
