// Stand-ins for the ad and analytics services: Google Mobile Ads (GoogleMobileAds.Api), Unity Ads
// (UnityEngine.Advertisements) and Unity Analytics (UnityEngine.Analytics). No network: a request
// loads at once unless its ad unit or game id is empty, which fails as the real service would;
// showing, and each analytics call, writes to the log.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Top, Bottom }

    public class AdSize
    {
        readonly string name;
        AdSize(string name) { this.name = name; }
        public override string ToString() { return name; }
        public static readonly AdSize Banner = new AdSize("Banner"), IABBanner = new AdSize("IABBanner"), Leaderboard = new AdSize("Leaderboard"),
            MediumRectangle = new AdSize("MediumRectangle"), SmartBanner = new AdSize("SmartBanner");
    }

    public class AdRequest
    {
        public class Builder { public AdRequest Build() { return new AdRequest(); } }
    }

    public class BannerView
    {
        readonly string adUnitId, description;
        bool loaded;
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { this.adUnitId = adUnitId; description = adSize + " banner at " + position; }
        public void LoadAd(AdRequest request) { loaded = !string.IsNullOrEmpty(adUnitId); Debug.Log((loaded ? "Loaded " : "Failed to load ") + description); }
        public void Show() { if (loaded) Debug.Log("Show " + description); }
        public void Hide() { if (loaded) Debug.Log("Hide " + description); }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;
        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }
        public void LoadAd(AdRequest request) { loaded = !string.IsNullOrEmpty(adUnitId); Debug.Log((loaded ? "Loaded" : "Failed to load") + " interstitial " + adUnitId); }
        public bool IsLoaded() { return loaded; }
        public void Show() { if (loaded) Debug.Log("Show interstitial " + adUnitId); loaded = false; }
    }

    public class RewardBasedVideoAd
    {
        static RewardBasedVideoAd instance;
        string adUnitId;
        static RewardBasedVideoAd() { Host.resets += () => instance = null; }
        public static RewardBasedVideoAd Instance { get { return instance ?? (instance = new RewardBasedVideoAd()); } }
        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId;
            Debug.Log((IsLoaded() ? "Loaded" : "Failed to load") + " rewarded video " + adUnitId);
        }
        public bool IsLoaded() { return !string.IsNullOrEmpty(adUnitId); }
        public void Show() { if (IsLoaded()) Debug.Log("Show rewarded video " + adUnitId); adUnitId = null; }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }
    public class ShowOptions { public Action<ShowResult> resultCallback { get; set; } }

    public static class Advertisement
    {
        static string gameId;
        static Advertisement() { Host.resets += () => gameId = null; }
        public static bool isSupported { get { return true; } }
        public static bool isInitialized { get { return gameId != null; } }
        public static void Initialize(string gameId) { Advertisement.gameId = gameId; Debug.Log("Unity Ads initialized with game id " + gameId); }
        public static bool IsReady(string placementId) { return !string.IsNullOrEmpty(gameId); }
        public static void Show(string placementId) { Show(placementId, null); }
        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("Show Unity Ads " + placementId);
            showOptions?.resultCallback?.Invoke(IsReady(placementId) ? ShowResult.Finished : ShowResult.Failed);
        }
    }
}

namespace UnityEngine.Analytics
{
    public enum Gender { Male, Female, Unknown }

    public static class Analytics
    {
        public static void CustomEvent(string customEventName) { Debug.Log("Analytics event " + customEventName); }
        public static void SetUserGender(Gender gender) { Debug.Log("Analytics gender " + gender); }
        public static void SetUserBirthYear(int birthYear) { Debug.Log("Analytics birth year " + birthYear); }
    }
}
