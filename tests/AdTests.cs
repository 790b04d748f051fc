/*
 * Tests for the ad SDK singleton and the server ad-settings download. Each test builds an SDK
 * through the base class's Sdk helper with one or more ad sequences, drives its show, banner,
 * rewarded and analytics calls, and checks the result by counting log lines with Logged and by
 * whether a Promo object turned up. PromoShown both reads and hides the promo, so a read only sees
 * promos raised since the last read. The server test answers the HTTP request itself through a
 * loopback proxy, then pumps frames until the download logs a match or an error.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using Xunit;
using static AdNetwork;

public class AdTests : SceneTest
{
    /// <summary>
    /// Packs the networks into an AdSequence that has its two fail-over networks.
    /// </summary>
    static AdSequence Seq(AdNetwork[] networks, AdNetwork failOver, AdNetwork failOver2)
    {
        return new AdSequence { adSequence = networks, failOver = failOver, failOver2 = failOver2 };
    }

    /// <summary>
    /// GameObject.Find only returns active objects, so deactivating the promo makes a later read
    /// false until another promo is shown.
    /// </summary>
    bool PromoShown { get { var promo = GameObject.Find("Promo"); if (promo) promo.SetActive(false); return promo; } }

    [Fact]
    public void OneKeptSdkChoosesGooglePlayAndRequestsEachNetworkOnce()
    {
        // Two sequences are given, and each network in them must log its load line exactly once,
        // including AdMob interstitial, which appears twice in the first sequence.
        var sdk = Sdk(Seq(new[] { ADMOBINTERSTITIAL, UnityVideo }, ADMOBINTERSTITIAL, ADMOBREWARDEDVIDEO), Seq(new[] { UnityRewardedVideo }, EMPTY, EMPTY));
        Assert.Equal((1, 1, 1), (Logged("Loaded interstitial inter"), Logged("Unity Ads initialized"), Logged("rewarded video")));
        Assert.Equal("https://play.google.com/store/apps/details?id=com.company.game", sdk.RateUsURL());
        Assert.Equal("https://more.example", sdk.MoreFunURL());
        Assert.NotNull(sdk.transform.GetChild(0).GetComponent<CrossPromo>());
        // A second ZalrefenSdk must be destroyed within one frame; a destroyed Unity object
        // compares equal to null, which is why the check is written as copy == null.
        var copy = new GameObject("Copy").AddComponent<ZalrefenSdk>();
        Host.Frame();
        Assert.True(copy == null);
        // The kept instance has to survive a scene load and stay the static Instance.
        SceneManager.LoadScene("LoadingScene");
        Assert.Same(sdk, ZalrefenSdk.Instance);
    }

    [Fact]
    public void AnSdkReadBeforeItsAwakeStillLinksToThisGame()
    {
        var gm = Add<GameManager>("GameManager");
        gm.pnPleaseWait = Make("PleaseWait");
        gm.pnPleaseWait.AddComponent<UnityEngine.UI.Image>();
        // The SDK is reparented under root inside the setup callback, before Play; the store URL
        // must still name this game's bundle.
        var sdk = Sdk(s => s.transform.SetParent(root.transform));
        Play();
        Assert.Equal("https://play.google.com/store/apps/details?id=com.company.game", sdk.RateUsURL());
    }

    [Theory]
    [InlineData(false, new[] { 0, 1, 1 })]
    [InlineData(true, new[] { 0, 0, 1 })]
    public void SequencesRotateAndSkipFirstSkipsTheVeryFirstCall(bool skipFirst, int[] interstitials)
    {
        var seq = Seq(SABLOINTERSTITIAL, ADMOBINTERSTITIAL);
        seq.skipFirst = skipFirst;
        var sdk = Sdk(seq);
        // This call must not raise a promo before the rotation on sequence 0 is checked.
        sdk.ShowSequence(1);
        Assert.False(PromoShown);
        // Each entry is the expected AdMob interstitial count after one more call on the [SABLO,
        // AdMob] sequence. Without skipFirst the calls give SABLO, AdMob, SABLO, so the count
        // reads 0, 1, 1. With skipFirst the first call shows nothing, so it reads 0, 0, 1. Either
        // way a SABLO promo appears.
        foreach (var shown in interstitials)
        {
            sdk.ShowSequence(0);
            Assert.Equal(shown, Logged("Show interstitial inter"));
        }
        Assert.True(PromoShown);
    }

    [Theory]
    [InlineData(ADMOBHOUSEINTERSTITIAL, ADMOBINTERSTITIAL, SABLOINTERSTITIAL, 1, false, 0)]
    [InlineData(ADMOBHOUSEINTERSTITIAL, UnityVideo, SABLOINTERSTITIAL, 0, true, 1)]
    [InlineData(ADMOBHOUSEINTERSTITIAL, UnityVideo, UnityVideo, 0, false, 1)]
    [InlineData(ADMOBREWARDEDVIDEO, ADMOBREWARDEDVIDEO, SABLOINTERSTITIAL, 0, false, 0)]
    public void ANetworkThatCannotShowFallsOver(AdNetwork network, AdNetwork failOver, AdNetwork failOver2, int interstitials, bool promo, int unityTries)
    {
        // Each row gives a primary network, then its two fail-overs, then the expected
        // interstitial count, promo, and number of Unity ID lines. In the third row Unity is tried
        // once even though it is both fail-overs. In the last row nothing is shown even though the
        // second fail-over is SABLO.
        Sdk(Seq(new[] { network }, failOver, failOver2)).ShowSequence(0);
        Assert.Equal((interstitials, promo, unityTries), (Logged("Show interstitial"), PromoShown, Logged("Unity ID")));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void BannerShowsAndHidesOnlyWhenOneWasMade(bool made)
    {
        var sdk = Sdk(s => s.admobBanner = made);
        sdk.ShowBanner();
        sdk.HideBanner();
        // Both the show and the hide must log only when admobBanner made a banner.
        Assert.Equal((made ? 1 : 0, made ? 1 : 0), (Logged("Show SmartBanner banner"), Logged("Hide SmartBanner banner")));
    }

    [Theory]
    [InlineData("", false)]
    [InlineData("reward", true)]
    public void RewardedVideosShowOnlyWhenLoaded(string id, bool loaded)
    {
        var sdk = Sdk(s => { s.gpAdmobRewardedID = id; s.gpUnityAdsID = id; }, Seq(ADMOBREWARDEDVIDEO, UnityRewardedVideo));
        Assert.Equal(loaded, sdk.ShowAdmobRewardedVideo());
        // In both rows, the lines that name this id, minus the lines that show a rewarded ad, must
        // come to two.
        Assert.Equal(2, Logged("rewarded video " + id) - Logged("Show rewarded"));
        Assert.Equal(loaded, sdk.isUnityRewardedAvailable());
        Assert.Equal(loaded, sdk.ShowUnityRewardedAd());
        Assert.Equal(loaded ? 1 : 0, Logged("The ad was successfully shown."));
    }

    [Fact]
    public void AnalyticsLogsTheScreenAndTheBirthYear()
    {
        var sdk = Sdk();
        sdk.LogScreen("Menu");
        sdk.SetGenderAge(Gender.Female, 30);
        Assert.Equal(1, Logged("Analytics event Menu"));
        // The birth year is today's year minus the age; for example, age 30 in a year Y logs Y −
        // 30.
        Assert.Equal(1, Logged("Analytics birth year " + (DateTime.Today.Year - 30)));
    }

    [Theory]
    [InlineData("200 OK", false)]
    [InlineData("404 Not Found", true)]
    public void ServerSettingsSetAdsForThisGameAndAFailedDownloadKeepsThem(string status, bool enabled)
    {
        // Only the second game has this app's bundle id, and its adsEnabled is false. A 200 reply
        // must therefore turn adsEnabling off, while a 404 must leave it at true.
        const string xml = "<games><count id='3'/><game id='1'><bundleId>com.other</bundleId><adsEnabled>true</adsEnabled></game>"
            + "<game id='2'><bundleId>com.company.game</bundleId><adsEnabled>false</adsEnabled></game></games>";
        // Port 0 lets the OS choose a free port, which is then read back to build the proxy
        // address.
        var proxy = new TcpListener(IPAddress.Loopback, 0);
        proxy.Start();
        // Sending HttpClient through this proxy makes the request line carry the absolute URL,
        // which is what the check on request.Result expects.
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)proxy.LocalEndpoint).Port);
        var request = Task.Run(() =>
        {
            using (var client = proxy.AcceptTcpClient())
            {
                var stream = client.GetStream();
                var reader = new StreamReader(stream);
                var line = reader.ReadLine();
                // Skips the request headers up to the blank line that ends them.
                while (reader.ReadLine() != "") { }
                var body = Encoding.UTF8.GetBytes(xml);
                // Content-Length and Connection: close let the client read exactly this body and
                // then stop.
                stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n"));
                stream.Write(body);
                return line;
            }
        });
        ZalrefenServerAds.pickGame = 0;
        var ads = Add<ZalrefenServerAds>("ServerAds");
        ads.adsEnabling = true;
        Play();
        // Polls for up to 500 frames, 10 ms apart, or about five seconds, until either outcome has
        // been logged.
        for (int i = 0; i < 500 && Logged("Bundle Identifier matched") + Logged("ERROR") == 0; i++) { Thread.Sleep(10); Host.Frame(); }
        // request.Result blocks until the listener task has answered and returned the first
        // request line.
        proxy.Stop();
        Assert.Equal("GET http://adsettings.example/ads/ios_ads_settings.xml HTTP/1.1", request.Result);
        Assert.Equal(enabled, ads.adsEnabling);
    }
}
