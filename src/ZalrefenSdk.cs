/*
 * Persistent singleton that chooses store-specific ad IDs and URLs, preloads the ad networks named
 * in the configured sequences, and shows ads from each sequence in rotation with up to two
 * fallbacks. Awake keeps the first instance, initializes it and destroys later duplicates; the
 * Instance getter can also find and initialize one on demand. initialize runs once: it copies
 * Google Play or Amazon settings into the generic fields, spawns the cross promotion prefab,
 * requests the banner and requests every network any sequence references. ShowSequence picks the
 * next network, and showAdNetwork reports whether it could show, triggering ShowFailover when it
 * could not.
 */
using UnityEngine;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using UnityEngine.Analytics;
using UnityEngine.Advertisements;

public class ZalrefenSdk : MonoBehaviour
{

    [Space(30)]
    [Header("ZalrefenSDK Version 2.81 ")]
    [Header("Uninstall SDK,   xml Ads Settings,    Zalrefen Interstitial,    Googel Mobile Ads 16-Feb-18,    Unity Ads v2.0 (17-Mar-18),    ")]
    public AdSequence[] adSequences;
    //admob
    public bool admobBanner;
    public GoogleMobileAds.Api.AdPosition admobBannerPosition;
    public BannerSize admobBannerSize = BannerSize.SmartBanner;
    /// <summary>
    /// Set at the end of initialize; the Instance getter calls initialize on every access, so this
    /// flag limits the work to one run.
    /// </summary>
    bool initialized;
    [Tooltip("The application identifier. Example value: com.company.app.")]
    string bundleIdentifier;
    [Tooltip("Android Store")]
    private AndroidStore androidStore;

    //Google Play
    [Header("Google Play")]
    [Tooltip("Google Play: More Fun URL")]
    public string gpMoreFunURL;
    /// <summary>
    /// initialize appends the bundle identifier to this prefix to build rateUsURL.
    /// </summary>
    [Tooltip("Google Play: Rate Us URL")]
    private string gpRateUsURL = "https://play.google.com/store/apps/details?id=";
    [Tooltip("Google Play: Admob Banner ID")]
    public string gpAdmobBannerID;
    [Tooltip("Google Play: Admob Interstitial ID")]
    public string gpAdmobInterstitialID;
    [Tooltip("Google Play: Admob House Interstitial ID")]
    public string gpAdmobHouseInterstitialID;
    [Tooltip("Google Play: Admob House Interstitial ID")]
    public string gpAdmobRewardedID;
    [Tooltip("Google Play: Unity Ads ID")]
    public string gpUnityAdsID;
    //Amazon
    [Header("Amazon Store"), HideInInspector]
    public string amAdmobBannerID;
    /// <summary>
    /// initialize appends the bundle identifier here, and moreFunURL adds a show-all parameter to
    /// the result.
    /// </summary>
    private string amRateUsURL = "http://www.amazon.com/gp/mas/dl/android?p=";
    [Tooltip("Amazon Store: Admob Interstitial ID"), HideInInspector]
    public string amAdmobInterstitialID;
    [HideInInspector]
    public string amAdmobHouseInterstitialID;
    [HideInInspector]
    public string amAdmobRewardedID;
    //Apple
    [Header("Apple Store")]
    public string aSMoreFunURL;
    [Tooltip("Apple Store: Rate Us URL")]
    public string aSRateUsURL;
    [Tooltip("Apple IOS: Admob Banner ID")]
    public string aSAdmobBannerID;
    [Tooltip("Apple IOS: Admob Interstitial ID")]
    public string aSAdmobInterstitialID;
    [Tooltip("Apple IOS: Admob House Interstitial ID")]
    public string aSAdmobHouseInterstitialID;
    [Tooltip("Apple IOS: Admob House Interstitial ID")]
    public string aSAdmobRewardedID;
    [Tooltip("Apple IOS: Unity Ads ID")]
    public string aSUnityAdsID;

    //Generic Ads
    public AdMob adMob = new AdMob();
    /// <summary>
    /// Active values copied from the store-specific fields in initialize; the request and show
    /// methods read only these.
    /// </summary>
    string moreFunURL;
    string rateUsURL;
    string admobBannerID;
    string admobInterstitialID;
    string admobHouseInterstitialID;
    string admobRewardedID;
    string unityAdsID;
    /// <summary>
    /// Per-network guards, so each AdMob request through an initializer happens once even when
    /// several sequences list the same network.
    /// </summary>
    bool initAdmobBanner;
    bool initAdmobInterstitial;
    bool initAdmobHouseInterstitial;
    bool initAdmobRewarded;

    public Dictionary<string, string> revmobIds;
    string store;

    //Singleton
    private static ZalrefenSdk _instance;
    /// <summary>
    /// Prefab instantiated once in initialize; its hierarchy needs a CrossPromo component, which
    /// showZalrefenInterstitial uses.
    /// </summary>
    public GameObject ZalrefenCrossPromo;
    private CrossPromo crossPromo;

    public ZalrefenSdk()
    {
    }


    public void Start()
    {

    }

    void Awake()
    {
        bundleIdentifier = Application.identifier;
        // The first instance to wake becomes the singleton and persists across scene loads; copies
        // in later scenes destroy their whole GameObject.
        if (_instance == null)
        {

            _instance = this;
            initialize();
            DontDestroyOnLoad(this);
        }
        else if (this != _instance)
            Destroy(gameObject);


    }

    /// <summary>
    /// Falls back to a scene search when accessed before any Awake has run, and returns null if no
    /// instance exists. The initialize call here returns at once after its first run.
    /// </summary>
    public static ZalrefenSdk Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<ZalrefenSdk>();
                if (_instance && _instance.gameObject)
                {
                    DontDestroyOnLoad(_instance.gameObject);
                }
            }
            if (_instance != null)
            {
                _instance.initialize();
            }
            return _instance;
        }
    }
    //Log Screen for Unity Analytics
    public void LogScreen(string title)
    {
        Analytics.CustomEvent(title);
    }


    //Set user gender and birth year for Unity Analytics
    public void SetGenderAge(Gender gender, int age)
    {
        Analytics.SetUserGender(gender);
        Analytics.SetUserBirthYear(System.DateTime.Today.Year - age);
        Debug.Log("Gender set : " + gender.ToString() + " Birth year: " + (System.DateTime.Today.Year - age).ToString());
    }

    //More Fun URL provided by user
    public string MoreFunURL()
    {
        return moreFunURL;
    }

    public string RateUsURL()
    {
        return rateUsURL;
    }

    //initialize all ads on start
    void initialize()
    {
        if (!initialized)
        {
            bundleIdentifier = Application.identifier;
            // The Amazon branch builds its links from the Amazon prefix; otherwise the Google Play
            // settings, including the Unity Ads ID, are used.
            if (androidStore == AndroidStore.Amazon)
            {
                store = "amazon";
                rateUsURL = amRateUsURL + bundleIdentifier;
                moreFunURL = rateUsURL + "&showAll=1";
                admobBannerID = amAdmobBannerID;
                admobInterstitialID = amAdmobInterstitialID;
                admobHouseInterstitialID = amAdmobHouseInterstitialID;
                admobRewardedID = amAdmobRewardedID;
            }
            else
            {
                store = "google";
                moreFunURL= gpMoreFunURL;
                rateUsURL = gpRateUsURL + bundleIdentifier;
                admobBannerID = gpAdmobBannerID;
                admobInterstitialID = gpAdmobInterstitialID;
                admobHouseInterstitialID = gpAdmobHouseInterstitialID;
                admobRewardedID = gpAdmobRewardedID;
                unityAdsID = gpUnityAdsID;
            }

            //initializing zalrefen cross promo within prefab
            GameObject go = Instantiate(ZalrefenCrossPromo, Vector3.zero, Quaternion.identity);
            go.transform.SetParent(transform);
            crossPromo = go.GetComponentInChildren<CrossPromo>();

            //Initialize Banners
            if (admobBanner)
            {
                initializeAdmobBanner();
            }
           
            //Initializating Interstitials

            foreach(AdSequence adSequence in adSequences)
            {
                foreach (AdNetwork adNetwork in adSequence.adSequence)
                {
                    initAdNetwork(adNetwork);
                }
                initAdNetwork(adSequence.failOver);
                initAdNetwork(adSequence.failOver2);
            }
            
            initialized = true;
        }
    }

    //Initialize Ad Networks
    void initAdNetwork(AdNetwork adNetwork)
    {

        switch (adNetwork)
        {
            case AdNetwork.EMPTY:
                break;
            case AdNetwork.ADMOBINTERSTITIAL:
                initializeAdmobInterstitial();
                break;
            case AdNetwork.ADMOBHOUSEINTERSTITIAL:
                initializeAdmobHouseInterstitial();
                break;
            case AdNetwork.ADMOBREWARDEDVIDEO:
                initializeAdmobRewardedVideo();
                break;
            case AdNetwork.SABLOINTERSTITIAL:
                break;
            case AdNetwork.UnityVideo:
                initializeUnityAds();
                break;
            case AdNetwork.UnityRewardedVideo:
                initializeUnityAds();
                break;
        }
    }
    
    //Show Ad according to AdSequence ID, Failover
    public void ShowSequence(int sequenceId)
    {
        if (adSequences.Length - 1 >= sequenceId)
        {
            var adSequence = adSequences[sequenceId];

            var currNetwork = adSequence.adSequence[adSequence.Count];

            // When skipFirst is set and IsFirst reports true, nothing is shown and Count is not
            // advanced.
            if (adSequence.skipFirst && adSequence.IsFirst)
            {
                return;
            }

            // Advances the cursor with wraparound, e.g. with three networks Count goes 0, 1, 2, 0;
            // the network already read is the one shown now.
            adSequence.Count = (adSequence.Count + 1) % adSequence.adSequence.Length;
            Debug.Log(adSequence.Count);
            Debug.Log(currNetwork);

            //Loading Failover
            if (!showAdNetwork(currNetwork))
            {
                ShowFailover(currNetwork, adSequence.failOver, adSequence.failOver2);
            }
        }
    }
    
    //Show Custom Ad according to ID
    public bool showAdNetwork(AdNetwork currNetwork)
    {
        var result = true;
        switch (currNetwork)
        {
            case AdNetwork.EMPTY:
                break;
            case AdNetwork.ADMOBINTERSTITIAL:
                result = ShowAdmobInterstitial();
                break;
            case AdNetwork.ADMOBHOUSEINTERSTITIAL:
                result = ShowAdmobHouseInterstitial();
                break;
            case AdNetwork.ADMOBREWARDEDVIDEO:
                result = ShowAdmobRewardedVideo();
                break;
            case AdNetwork.SABLOINTERSTITIAL:
                result = showZalrefenInterstitial();
                break;
            case AdNetwork.UnityVideo:
                result = ShowUnityAd();
                break;
            case AdNetwork.UnityRewardedVideo:
                result = ShowUnityRewardedAd();
                break;
        }
        return result;
    }
    
    //Ad Network Initializers

    //Admob Banner Initializer
    public void initializeAdmobBanner()
    {
        //Admob
        if (!initAdmobBanner)
        {

            switch (admobBannerSize)
            {
                case BannerSize.Banner:
                    adMob.RequestBanner(admobBannerID, AdSize.Banner, admobBannerPosition);
                    break;
                case BannerSize.IABBanner:
                    adMob.RequestBanner(admobBannerID, AdSize.IABBanner, admobBannerPosition);
                    break;
                case BannerSize.Leaderboard:
                    adMob.RequestBanner(admobBannerID, AdSize.Leaderboard, admobBannerPosition);
                    break;
                case BannerSize.MediumRectangle:
                    adMob.RequestBanner(admobBannerID, AdSize.MediumRectangle, admobBannerPosition);
                    break;
                case BannerSize.SmartBanner:
                    adMob.RequestBanner(admobBannerID, AdSize.SmartBanner, admobBannerPosition);
                    break;
            }
            initAdmobBanner = true;
        }
    }

    

    //Zalrefen Interstitial handler
    bool showZalrefenInterstitial()
    {
        var result = true;

        crossPromo.showZalrefenAds();

        return result;
    }

    //Admob Interstitial Initializer
    void initializeAdmobInterstitial()
    {
        if (!initAdmobInterstitial)
        {
            adMob.RequestInterstitial(admobInterstitialID);
            initAdmobInterstitial = true;
        }
    }
    //Admob House Interstitial Initializer
    void initializeAdmobHouseInterstitial()
    {
        if (!initAdmobHouseInterstitial)
        {
            adMob.RequestHouseInterstitial(admobHouseInterstitialID);
            initAdmobHouseInterstitial = true;
        }
    }
    //Admob Rewarded Initializer
    void initializeAdmobRewardedVideo()
    {
        if (!initAdmobRewarded)
        {
            adMob.RequestRewardBasedVideo(admobRewardedID);
            initAdmobRewarded = true;
        }
    }

    //Unity Ads Initializer
    void initializeUnityAds()
    {
        if (Advertisement.isSupported && !Advertisement.isInitialized)
        {
            Advertisement.Initialize(unityAdsID);
        }

    }

    //Ad Handlers

    //Admob Interstitial handlers

    bool ShowAdmobInterstitial()
    {
        var result = true;
        
        result = adMob.ShowInterstitial();
        adMob.RequestInterstitial(admobInterstitialID);
        
        return result;
    }
    //Admob House Interstitial handlers

    bool ShowAdmobHouseInterstitial()
    {
        var result = true;

            result = adMob.ShowHouseInterstitial();
            adMob.RequestHouseInterstitial(admobHouseInterstitialID);
       

        return result;
    }
    //Admob Rewarded handlers

    public bool ShowAdmobRewardedVideo()
    {
        var result = true;
        if (adMob.rewardBasedVideo.IsLoaded())
        {
            adMob.rewardBasedVideo.Show();
        }
        else
        {
            result = false;
        }

        adMob.RequestRewardBasedVideo(admobRewardedID);

        return result;
    }

    //Banner handlers

    public void HideBanner()
    {
        if (adMob != null && adMob.bannerView != null)
        {
            adMob.HideAdmobBanner();
        }
    }
    /// <summary>
    /// Does nothing until adMob has a bannerView; the initializer call is a no-op once the banner
    /// has been requested.
    /// </summary>
    public void ShowBanner()
    {
        if (adMob != null && adMob.bannerView != null)
        {
            initializeAdmobBanner();
            adMob.ShowAdmobBanner();
        }
    }

    //Unity Ads Handlers

    public bool ShowUnityAd()
    {
        var result = true;

        if (Advertisement.IsReady("video"))
        {
            Advertisement.Show("video");
        }
        else
        {
            result = false;
        }

        Debug.Log("Unity ID: " + unityAdsID);

        return result;
    }

    //Unity Rewarded handlers


    public bool isUnityRewardedAvailable()
    {
        var result = true;

        if (Advertisement.IsReady("rewardedVideo"))
        {
            result = true;
        }
        else
        {
            result = false;

        }
        return result;
    }

    /// <summary>
    /// The return value only says the show started; HandleShowResult receives the outcome later.
    /// </summary>
    public bool ShowUnityRewardedAd()
    {
        var result = true;
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            result = false;
        }

        Debug.Log("Unity ID: " + unityAdsID);

        return result;
    }

    /// <summary>
    /// Only logs the outcome; nothing here grants a reward.
    /// </summary>
    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }

    /// <summary>
    /// Tries failOver unless it equals the network that just failed, then tries failOver2 only when
    /// failOver also failed and differs from it. E.g. current A, failOver B, failOver2 C: B is
    /// shown, and C is shown only if B fails. If failOver equals current, neither fallback runs.
    /// </summary>
    void ShowFailover(AdNetwork current, AdNetwork failOver, AdNetwork failOver2)
    {
        Debug.Log("Failed: " + current);
        if (current != failOver)
        {
            var result = showAdNetwork(failOver);
            Debug.Log("fail over result " + result);
            if (failOver != failOver2)
            {
                if (!result)
                {
                    showAdNetwork(failOver2);
                }
            }
        }
    }



}
