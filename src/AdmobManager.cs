using UnityEngine;

using GoogleMobileAds;
using GoogleMobileAds.Api;

public class AdmobManager : MonoBehaviour {

	private static AdmobManager instance;
	private InterstitialAd interstitial;
	private BannerView banner;

	private string andAdUnitBanner = "YOUR_ANDROID_BANNER_AD_UNIT_ID";
	private string andAdUnitInters = "YOUR_ANDROID_INTERSTITIAL_AD_UNIT_ID";
	private string iosAdUnitBanner = "YOUR_IOS_BANNER_AD_UNIT_ID";
	private string iosAdUnitInters = "YOUR_IOS_INTERSTITIAL_AD_UNIT_ID";

	public static AdmobManager Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject("AdmobManager");
                instance = go.AddComponent<AdmobManager>();
                DontDestroyOnLoad(go);
			}

			return instance;
		}
	}

	// Use this for initialization
	void Start ()
	{
        PrepareInterstitial(false);
    }

	public void ShowTopBanner() {
		PrepareBanner (AdSize.Banner, AdPosition.Top);
	}

	public void ShowBottomLeftBanner() {
		PrepareBanner (AdSize.Banner, AdPosition.BottomLeft);
	}

	public void HideBanner() {
		if (banner != null) {
			banner.Hide ();
		}
	}

	public void ShowInterstitial(bool showWhenReady) {
		if (interstitial != null && interstitial.IsLoaded ()) {
			interstitial.Show();
			PrepareInterstitial (false);
		} else {
			PrepareInterstitial (showWhenReady);
		}
	}

	private void PrepareInterstitial(bool showWhenReady) {
		string adUnitId = string.Empty;

	#if UNITY_ANDROID
		adUnitId = andAdUnitInters;
	#elif UNITY_IPHONE
    	adUnitId = iosAdUnitInters;
	#else
    	adUnitId = "unexpected_platform";
	#endif


		interstitial = new InterstitialAd(adUnitId);
		interstitial.LoadAd(createAdRequest());

		if (showWhenReady) {
			interstitial.AdLoaded += InterstitialReady;
		}
		interstitial.AdFailedToLoad += HandleAdFailedToLoad;
	}

	private void PrepareBanner(AdSize size, AdPosition position) {
		string adUnitBanner = string.Empty;

	#if UNITY_ANDROID
		adUnitBanner = andAdUnitBanner;
	#elif UNITY_IPHONE
    	adUnitBanner = iosAdUnitBanner;
	#else
    	adUnitBanner = "unexpected_platform";
	#endif

		banner = new BannerView(adUnitBanner, size, position);
		banner.AdLoaded += BannerReady;
		banner.AdFailedToLoad += HandleAdFailedToLoad;
		banner.LoadAd(createAdRequest());
	}

	private void BannerReady(object sender, System.EventArgs args) {
		banner.Show ();
	}

	private void InterstitialReady(object sender, System.EventArgs args) {
		interstitial.Show();
	}

	public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		MonoBehaviour.print("HandleFailedToReceiveAd event received with message: " + args.Message);
	}

	private static AdRequest createAdRequest()
	{
		return new AdRequest.Builder()
				.AddKeyword("game")
                .AddTestDevice("SIMULATOR")
                .AddTestDevice(SystemInfo.deviceUniqueIdentifier)
                .SetGender(Gender.Male)
                .SetBirthday(new System.DateTime(1990, 1, 1))
                .TagForChildDirectedTreatment(false)
                .AddExtra("color_bg", "9B30FF")
                .Build();
	}
}
