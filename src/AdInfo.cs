/*
 * Serializable ad setting pairing an ad type with a banner position and two start and end flags.
 */
using UnityEngine;
using GoogleMobileAds.Api;

[System.Serializable]
public struct AdInfo {
    public enum AdType
    {
        INTERSTITIAL, BANNER
    }
    public AdType adType;
    public AdPosition position;
    public bool showAtStart;
    public bool closeAtSceneEnd;
}
