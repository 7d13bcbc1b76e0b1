/*
 * Checks AdsManager against the ad SDK classes in this program through GameTest's helpers. A test
 * calls ad methods and runs frames so that queued loads and callbacks fire. It then checks printed
 * lines, ad-view fields read by name, saved PlayerPrefs and the menu's texts.
 */
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class AdsTests : GameTest
{
    [Fact]
    public void TheFirstAdsManagerIsKeptAndALaterCopyDestroysItself()
    {
        AdsManager first = Ads;
        // Reloading Menu runs its builder again, which makes a second AdsManager object; the test
        // expects the first to survive and the new copy to be gone.
        Load("Level1");
        Load("Menu");

        Assert.True(first);
        Assert.Same(first, Ads);
        Assert.Single(Engine.Objects, o => o.name == "AdsManager");
    }

    [Fact]
    public void TheBannerLoadsHiddenAtItsSideAndShowsAndHides()
    {
        AdsManager.BannerAtLeft = true;
        Ads.initAdmobBanner("left-banner");
        Frames(1);
        BannerView banner = Field<BannerView>(Ads, "bannerView");
        Assert.True(banner.loaded);
        Assert.False(banner.shown);

        Ads.showBanner();
        // The line comes from AdView.Appear: kind, ID, AdSize.Banner's 320x50, and TopLeft because
        // BannerAtLeft was set before the banner was made.
        Assert.Contains("AdMob banner left-banner 320x50 at TopLeft", Printed());
        Ads.hideBanner();
        Assert.False(banner.shown);
    }

    [Fact]
    public void AnInterstitialAskedBeforeItsLoadIsShownOnceThenReloadedWhenClosed()
    {
        Ads.ShowInterstitail();
        // The load is only queued, so nothing can be shown before a frame has run.
        Assert.DoesNotContain("AdMob interstitial", Printed());
        Frames(1);
        Assert.Equal(1, Count(Printed(), "AdMob interstitial"));

        // Frame two delivers the close callback queued by Show and frame three the reload after
        // it, so the next call finds a loaded ad and prints at once.
        Frames(2);
        Assert.Contains("interstitial closed.", Printed());
        Ads.ShowInterstitail();
        Assert.Contains("AdMob interstitial", Printed());
    }

    [Fact]
    public void HidingTheInterstitialCancelsTheShowThatWaitsForItsLoad()
    {
        Ads.ShowInterstitail();
        Ads.HideAdmobInterstitial();
        // Three frames are enough for the queued load to finish and for any waiting show to have
        // printed.
        Frames(3);
        Assert.DoesNotContain("AdMob interstitial", Printed());
    }

    [Fact]
    public void ARewardedVideoSavesTheRewardOnceAndReloadsWhenClosed()
    {
        Ads.ShowRewardBasedVideo();
        Assert.Contains("Reward based video ad is not ready yet.", Printed());
        Frames(1);
        // Drops the lines printed by the load so that the counts below see only the show.
        Printed();

        Ads.ShowRewardBasedVideo();
        Assert.Equal(1, Count(Printed(), "HandleRewardBasedVideoRewarded event received"));
        Assert.Equal("true", PlayerPrefs.GetString("GetReward"));
        // The frame ends the reload started after the video closed, which must report loaded
        // exactly once.
        Frames(1);
        Assert.Equal(1, Count(Printed(), "HandleRewardBasedVideoLoaded event received."));
    }

    [Fact]
    public void AFailedRewardedLoadPrintsItsMessage()
    {
        Ads.RequestRewardBasedVideo("");
        Frames(1);
        Assert.Contains("HandleRewardBasedVideoFailedToLoad event received with message: No ad unit ID", Printed());
    }

    [Fact]
    public void NativeAdsLoadHiddenAndShowAndHideBySize()
    {
        Ads.initSmallNativeAd("small-ad", 320, 80, AdPosition.TopLeft);
        Ads.initMediumNativeAd("medium-ad", 320, 150, AdPosition.TopRight);
        Ads.initLargeNativeAd("large-ad", 320, 250, AdPosition.TopLeft);
        Frames(1);
        NativeExpressAdView[] views = new[] { "nativeExpressAdView", "nativeExpressAdViewMedium", "nativeExpressAdViewLarge" }
            .Select(name => Field<NativeExpressAdView>(Ads, name)).ToArray();
        // Each view is loaded after the frame, but none is shown until asked.
        Assert.All(views, view => Assert.True(view.loaded && !view.shown));

        Ads.showNativeAds("medium");
        Assert.Equal(new[] { false, true, false }, views.Select(view => view.shown));
        Assert.Contains("AdMob native ad medium-ad 320x150 at TopRight", Printed());

        Ads.showNativeAds("small");
        Ads.showNativeAds("large");
        Ads.hideSmallNativeAd();
        Ads.hideMediumNativeAd();
        Ads.hideLargeNativeAd();
        Assert.All(views, view => Assert.False(view.shown));
    }

    [Fact]
    public void AnEmptyOrNullNativeIdChangesNothing()
    {
        Ads.initSmallNativeAd("", 320, 80, AdPosition.TopLeft);
        Ads.initMediumNativeAd(null, 320, 150, AdPosition.TopLeft);
        // Hiding a view that was never made must not throw.
        Ads.hideSmallNativeAd();

        Assert.Null(Field<NativeExpressAdView>(Ads, "nativeExpressAdView"));
        Assert.Null(Field<NativeExpressAdView>(Ads, "nativeExpressAdViewMedium"));
    }

    [Fact]
    public void UnityAdsShowOnceInitialized()
    {
        Ads.ShowUnityADS();
        Ads.showUnity();
        // Unity Ads prints only once initialized, so two lines mean both calls found it ready.
        Assert.Equal(2, Count(Printed(), "Unity Ads video"));
    }

    [Theory]
    [InlineData(ShowResult.Finished, 170, "Congratulations You Got 50$")]
    [InlineData(ShowResult.Skipped, 120, "No Rewared Given")]
    public void ARewardedUnityVideoPays50OnlyWhenFinished(ShowResult result, int cash, string status)
    {
        // Finished gives 120 + 50 = 170, saved and shown; skipped leaves the cash at 120.
        StartMenu(menu => PlayerPrefs.SetInt("Cash", 120));
        Advertisement.viewerResult = result;
        Ads.showRewardedUnity();
        Frames(1);

        Assert.Equal(cash, PlayerPrefs.GetInt("Cash"));
        Assert.Equal(status, Text("loading_text"));
        Assert.Equal("Cash : " + cash + "$", Text("cashText"));
    }

    [Fact]
    public void NoUnityVideoSaysSo()
    {
        StartMenu(menu => menu.unityAdsID = "");
        Ads.ShowRewardedUnityADS();
        // An empty game ID leaves Unity Ads uninitialized, so IsReady is false and no video plays.
        Assert.Equal("Video Not Available this time", Text("loading_text"));
    }

    [Fact]
    public void HeyzapShowsAFetchedAdAndFetchesTheNext()
    {
        Ads.showHeyzap();
        Ads.heyzapShow();
        Ads.showTestSuite();

        string printed = Printed();
        // HZInterstitialAd.Show uses up the fetched ad, so two printed shows mean a fetch happened
        // between them.
        Assert.Equal(2, Count(printed, "Heyzap interstitial"));
        Assert.Contains("Heyzap mediation test suite", printed);
    }

    [Theory]
    [InlineData("showHeyzapUnity", "", "Heyzap interstitial")]
    [InlineData("showHeyzapUnity", "heyzap", "Unity Ads video")]
    [InlineData("showUnityHeyzap", "", "Unity Ads video")]
    [InlineData("showUnityHeyzap", "unity", "Heyzap interstitial")]
    [InlineData("showUnityAdmob", "", "Unity Ads video")]
    [InlineData("showUnityAdmob", "unity", "AdMob interstitial")]
    [InlineData("ShowAdmobHeyzap", "", "AdMob interstitial")]
    [InlineData("ShowAdmobHeyzap", "admob", "Heyzap interstitial")]
    public void EachFallbackTakesItsFirstNetworkAndTheSecondWhenTheFirstHasNothing(string method, string emptyNetwork, string shown)
    {
        StartMenu(menu =>
        {
            if (emptyNetwork == "heyzap") menu.heyzapID = "";
            if (emptyNetwork == "unity") menu.unityAdsID = "";
            if (emptyNetwork == "admob") menu.admobInterstitialID = "";
        });
        Frames(1);
        // Reading the output here discards what the menu's start and the frame printed, so only
        // the fallback's lines are checked.
        Printed();

        typeof(AdsManager).GetMethod(method).Invoke(Ads, null);
        string printed = Printed().Trim();
        Assert.StartsWith(shown, printed);
        // Exactly one line, so the second network is not shown as well when the first had an ad.
        Assert.Single(printed.Split('\n'));
    }
}
