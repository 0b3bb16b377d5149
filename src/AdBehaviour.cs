/*
 * Routes an AdInfo to AdmobManager: interstitials show once loaded, banners by position; Start
 * destroys the object immediately.
 */
using UnityEngine;

public class AdBehaviour : MonoBehaviour {

	public AdInfo[] ads;
	AdmobManager admob;

	void Start () {
		Destroy (gameObject);
	}

	void ShowAd(AdInfo ad) {
		if (ad.adType == AdInfo.AdType.INTERSTITIAL) {
			admob.ShowInterstitial (true);
			return;
		}

		if (ad.adType == AdInfo.AdType.BANNER) {
			// Positions other than Top and BottomLeft show nothing.
			switch (ad.position) {
			case GoogleMobileAds.Api.AdPosition.BottomLeft:
				admob.ShowBottomLeftBanner ();
				break;
			case GoogleMobileAds.Api.AdPosition.Top:
				admob.ShowTopBanner ();
				break;
			}
			return;
		}
	}
}
