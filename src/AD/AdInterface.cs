/*
 * Declares an ad-network contract, a static holder for the active implementation, and a component
 * that maps each AdInfo's adType to the matching banner or interstitial call on that holder; types
 * other than the two handled cases do nothing.
 */
using UnityEngine;
using AD;

namespace AD {
	/// <summary>
	/// An ad network: caches, shows and hides its banner and interstitial.
	/// </summary>
	public interface AdInterface {
		void CacheBanner ();
		void CacheInterstitial ();
		void ShowBanner ();
		void ShowInterstitial ();
		void HideBanner ();
		void HideInterstitial ();
	}

	public class Singleton {
		/// <summary>
		/// Holds the active ad network; Cache, Show and Hide call through it without a null check,
		/// so it must be assigned before they run.
		/// </summary>
		public static AdInterface instance;
	}

	public class AdBehaviour : MonoBehaviour {
		public AdInfo[] ads;
		
		void Start () {
			Destroy(this.gameObject);
		}

		void Cache (AdInfo ad) {
			switch(ad.adType) {
				case AdInfo.AdType.BANNER:
					Singleton.instance.CacheBanner();
				break;
				case AdInfo.AdType.INTERSTITIAL:
					Singleton.instance.CacheInterstitial();
				break;
			}
		}

		void Show (AdInfo ad) {
			switch(ad.adType) {
				case AdInfo.AdType.BANNER:
					Singleton.instance.ShowBanner();
				break;
				case AdInfo.AdType.INTERSTITIAL:
					Singleton.instance.ShowInterstitial();
				break;
			}
		}

		void Hide (AdInfo ad) {
			switch(ad.adType) {
				case AdInfo.AdType.BANNER:
					Singleton.instance.HideBanner();
				break;
				case AdInfo.AdType.INTERSTITIAL:
					Singleton.instance.HideInterstitial();
				break;
			}
		}
	}
}
