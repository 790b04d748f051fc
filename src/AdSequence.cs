/// <summary>
/// One ad rotation of ZalrefenSdk: the networks shown in turn, and the fail-overs tried when one
/// can't show.
/// </summary>
[System.Serializable]
public class AdSequence {

    public AdNetwork[] adSequence;
    public AdNetwork failOver;
    public AdNetwork failOver2;
    public bool skipFirst;

    // The slot shown next.
    public int Count { get; set; }

    bool first = true;

    // True on its first read only.
    public bool IsFirst
    {
        get
        {
            bool result = first;
            first = false;
            return result;
        }
    }
}

public enum AdNetwork { EMPTY, ADMOBINTERSTITIAL, ADMOBHOUSEINTERSTITIAL, ADMOBREWARDEDVIDEO, SABLOINTERSTITIAL, UnityVideo, UnityRewardedVideo }

public enum BannerSize { Banner, IABBanner, Leaderboard, MediumRectangle, SmartBanner }

public enum AndroidStore { GooglePlay, Amazon }
