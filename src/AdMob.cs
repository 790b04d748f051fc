using GoogleMobileAds.Api;

/// <summary>
/// The Google Mobile Ads calls of ZalrefenSdk: one banner, an interstitial, a house interstitial
/// and the rewarded video.
/// </summary>
public class AdMob {

    public BannerView bannerView;
    InterstitialAd interstitial;
    InterstitialAd houseInterstitial;
    public RewardBasedVideoAd rewardBasedVideo = RewardBasedVideoAd.Instance;

    public void RequestBanner(string adUnitId, AdSize adSize, AdPosition position)
    {
        bannerView = new BannerView(adUnitId, adSize, position);
        bannerView.LoadAd(new AdRequest.Builder().Build());
    }

    public void ShowAdmobBanner()
    {
        bannerView.Show();
    }

    public void HideAdmobBanner()
    {
        bannerView.Hide();
    }

    public void RequestInterstitial(string adUnitId)
    {
        interstitial = LoadInterstitial(adUnitId);
    }

    public void RequestHouseInterstitial(string adUnitId)
    {
        houseInterstitial = LoadInterstitial(adUnitId);
    }

    public void RequestRewardBasedVideo(string adUnitId)
    {
        rewardBasedVideo.LoadAd(new AdRequest.Builder().Build(), adUnitId);
    }

    // False when the interstitial has not loaded, so the caller can fall back.
    public bool ShowInterstitial()
    {
        return ShowLoaded(interstitial);
    }

    public bool ShowHouseInterstitial()
    {
        return ShowLoaded(houseInterstitial);
    }

    InterstitialAd LoadInterstitial(string adUnitId)
    {
        InterstitialAd ad = new InterstitialAd(adUnitId);
        ad.LoadAd(new AdRequest.Builder().Build());
        return ad;
    }

    bool ShowLoaded(InterstitialAd ad)
    {
        if (ad == null || !ad.IsLoaded())
        {
            return false;
        }
        ad.Show();
        return true;
    }
}
