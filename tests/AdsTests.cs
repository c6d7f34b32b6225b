/*
 * Checks the ad manager through its printed ad messages and the saved prefs sessionNo and
 * ApplovinID, calling it by name with example commands after GameTest's own launch at the menu.
 * Relaunches and scene changes show that each launch requests its ads, that leaving the menu and
 * coming back neither requests them again nor adds a second manager, and that the AppLovin key
 * follows ApplovinID.
 */
using UnityEngine;
using Xunit;

public class AdsTests : GameTest
{
    [Fact]
    public void AdsStartRequestsAdsOnceAndCountsSessions()
    {
        // The constructor's launch leaves sessionNo at 0, so the count first reads 1 after this
        // second launch and 2 after the third.
        Assert.Equal(0, Pref("sessionNo"));
        var second = Launch();
        Assert.Contains("AdMob interstitial YOUR_ADMOB_INTERSTITIAL_ID loaded", second);
        Assert.Contains("AdMob banner hidden", second);
        Assert.Contains("Unity Ads initialised", second);
        Assert.Contains("AppLovin initialised with key YOUR_APPLOVIN_SDK_KEY_2", second);
        Assert.Equal(1, Pref("sessionNo"));

        var manager = AdsMobMangr.Instance;
        Assert.DoesNotContain("loaded", Run("scene 1", "frames 1", "scene 0", "frames 2"));
        Assert.Same(manager, AdsMobMangr.Instance);
        Assert.Single(Object.FindObjectsOfType(typeof(AdsMobMangr)));
        Assert.Equal(1, Pref("sessionNo"));

        // With ApplovinID at 1 the key ends in _1; at the default 0 it ends in _2, as the launch
        // above shows.
        Pref("ApplovinID", 1);
        Assert.Contains("AppLovin initialised with key YOUR_APPLOVIN_SDK_KEY_1", Launch());
        Assert.Equal(2, Pref("sessionNo"));
    }

    [Fact]
    public void InterstitialIsShownAndRequestedAgainAndAppLovinAlternatesItsKey()
    {
        var shown = Run("call AdsMobMangr ShowInterstitial");
        // The new load request comes after the show, so the interstitial is ready and the second
        // call prints "shown" too.
        Assert.True(shown.IndexOf("interstitial YOUR_ADMOB_INTERSTITIAL_ID shown") < shown.IndexOf("loaded"));
        Assert.Contains("shown", Run("call AdsMobMangr ShowInterstitial"));

        Assert.Contains("initialised with key YOUR_APPLOVIN_SDK_KEY_1", Run("call AdsMobMangr showApplovininterstitial"));
        Assert.Equal(1, Pref("ApplovinID"));
        // The first call printed initialisation with key _1 and left ApplovinID at 1; this call
        // shows with _1, then initialises with _2 and sets ApplovinID to 0, so the key alternates.
        var again = Run("call AdsMobMangr showApplovininterstitial");
        Assert.Contains("AppLovin interstitial shown with key YOUR_APPLOVIN_SDK_KEY_1", again);
        Assert.Contains("initialised with key YOUR_APPLOVIN_SDK_KEY_2", again);
        Assert.Equal(0, Pref("ApplovinID"));
    }

    [Fact]
    public void BannerShowsHidesAndMoves()
    {
        Assert.Contains("AdMob banner shown at Bottom", Run("call AdsMobMangr ShowBanner"));
        Assert.Contains("moved to TopRight", Run("call AdsMobMangr SetBannerPosition TopRight"));
        // The names OnTop and Botom are passed as they stand and move the banner to Top and
        // Bottom.
        Assert.Contains("moved to Top", Run("call AdsMobMangr SetBannerPosition OnTop"));
        Assert.Contains("moved to Bottom", Run("call AdsMobMangr SetBannerPosition Botom"));
        Assert.Contains("AdMob banner hidden", Run("call AdsMobMangr HideBanner"));
    }

    [Fact]
    public void RewardedVideoIsAvailableOnceUnityAdsIsInitialised()
    {
        // Launch(false) skips the first frame, in which Unity Ads is initialised, so no rewarded
        // video is available until a frame runs.
        Launch(false);
        Assert.Contains("returned False", Run("call AdsMobMangr isrewardedVideoAvailable"));
        Run("frames 1");
        Assert.Contains("returned True", Run("call AdsMobMangr isrewardedVideoAvailable"));
    }
}
