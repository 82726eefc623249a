/*
 * Exercises how MainManager picks interstitial ads. On first launch an AdMob interstitial is
 * requested only after a short wait. ShowAd prefers a preloaded AppLovin ad and falls back to
 * AdMob once a preload reports no fill. Setting DisableAds silences every ad call. A second test
 * checks that the offer wall and the rewarded video each credit gold.
 */
using UnityEngine;
using Xunit;

public class AdsTests
{
    [Fact]
    public void ShowAdTakesAppLovinElseAdMobAndNothingOnceAdsAreOff()
    {
        Play.FirstLaunch();
        Assert.False(Play.Said("ad: AdMob interstitial YOUR_ADMOB_INTERSTITIAL_UNIT_ID"));
        Play.Lines("wait 0.2");
        Assert.True(Play.Said("ad: AdMob interstitial YOUR_ADMOB_INTERSTITIAL_UNIT_ID"));

        MainManager main = Singleton<MainManager>.Instance;
        main.ShowAd();
        Assert.True(Play.Said("ad: AppLovin interstitial shown"));
        Assert.True(AppLovin.HasPreloadedInterstitial());

        Engine.Printed.Clear();
        // With HasFill false the preload prints a failure and an AdMob request follows, so the
        // next ShowAd must take AdMob and print no AppLovin line.
        AppLovin.HasFill = false;
        AppLovin.PreloadInterstitial();
        Assert.True(Play.Said("failed!"));
        Assert.True(Play.Said("ad: AdMob interstitial ca-app-pub-"));
        Engine.Printed.Clear();
        main.ShowAd();
        Assert.True(Play.Said("ad: AdMob interstitial ca-app-pub-"));
        Assert.False(Play.Said("AppLovin interstitial shown"));

        // Ads are disabled before the preload with fill, so neither ShowAd nor ShowAdMobAd may
        // print any interstitial line.
        Singleton<SaveScore>.Instance.DisableAds = true;
        Engine.Printed.Clear();
        AppLovin.HasFill = true;
        AppLovin.PreloadInterstitial();
        main.ShowAd();
        main.ShowAdMobAd();
        Assert.False(Play.Said("interstitial"));
    }

    [Fact]
    public void TheOfferWallAndTheRewardedVideoCreditGold()
    {
        Play.FirstLaunch();
        Play.GoTo(Constants.SHOP_SCENE_NUMBER);
        Play.Lines("click OfferWall_btn");
        // A fresh save holds no money, so 500 is the offer wall credit alone and the rewarded
        // video adds 100 more.
        Assert.Equal(500, Singleton<SaveScore>.Instance.Money);
        Singleton<MainManager>.Instance.TheSuperSonicBehaviour.ShowRewardedVideo();
        Assert.Equal(600, Singleton<SaveScore>.Instance.Money);
    }
}
