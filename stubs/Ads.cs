// Stand-ins for the ad and analytics SDKs (AppLovin, AdMob, Supersonic, the analytics plug-in)
// and for the house-ad server. No ad network can be had here: each keeps and prints what it was
// asked, AppLovin sends its event strings to its listener object, and Supersonic's video and offer
// wall run to their end and credit.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AppLovin
{
    private static string listener;
    private static bool preloaded;

    /// <summary>Whether the network has an ad to give; when false a preload fails (LOADINTERFAILED).</summary>
    public static bool HasFill = true;

    public static void InitializeSdk() { Engine.Say("ad: AppLovin initialised"); }
    public static void SetUnityAdListener(string gameObjectName) { listener = gameObjectName; }

    public static void PreloadInterstitial()
    {
        preloaded = HasFill;
        Send(HasFill ? "LOADEDINTER" : "LOADINTERFAILED");
    }

    public static bool HasPreloadedInterstitial() { return preloaded; }

    /// <summary>The interstitial is shown, then closed.</summary>
    public static void ShowInterstitial()
    {
        if (!preloaded) return;
        preloaded = false;
        Engine.Say("ad: AppLovin interstitial shown");
        Send("DISPLAYEDINTER");
        Send("HIDDENINTER");
    }

    private static void Send(string ev)
    {
        GameObject target = listener == null ? null : GameObject.Find(listener);
        if (target != null) target.SendMessage("onAppLovinEventReceived", ev, SendMessageOptions.DontRequireReceiver);
    }

    internal static void Clear() { listener = null; preloaded = false; }
}

public class AdmobAd
{
    private static readonly AdmobAd instance = new AdmobAd();
    private string unitId;

    public static AdmobAd Instance() { return instance; }
    public void Init(string adUnitId) { unitId = adUnitId; }
    public void LoadInterstitialAd() { Engine.Say("ad: AdMob interstitial " + unitId); }
}

public static class Supersonic
{
    public static void init() { }
    public static void initRewardedVideo(string appKey, string userId) { Engine.Say("ad: Supersonic rewarded video ready for " + userId); }

    /// <summary>The video plays to its end and is credited.</summary>
    public static void showRewardedVideo()
    {
        Engine.Say("ad: Supersonic rewarded video shown");
        SupersonicEvents.RewardedVideoCredited(1);
    }

    public static void showOfferWall(string appKey, string userId, Dictionary<string, object> parameters)
    {
        Engine.Say("ad: Supersonic offer wall shown");
        SupersonicEvents.OfferWallCredited(new Dictionary<string, object>(parameters));
    }
}

public static class SupersonicEvents
{
    public static event Action<Dictionary<string, object>> onOWAdCreditedEvent;
    public static event Action<int> onRVAdCreditedEvent;

    internal static void RewardedVideoCredited(int amount) { if (onRVAdCreditedEvent != null) onRVAdCreditedEvent(amount); }
    internal static void OfferWallCredited(Dictionary<string, object> info) { if (onOWAdCreditedEvent != null) onOWAdCreditedEvent(info); }
    internal static void Clear() { onOWAdCreditedEvent = null; onRVAdCreditedEvent = null; }
}

public static class Analytics
{
    public static readonly Tracker gua = new Tracker();

    public class Tracker
    {
        public readonly List<string> Hits = new List<string>();

        public void sendEventHit(string category, string action, string label, int value)
        {
            string hit = category + "/" + action + "/" + label + "/" + value;
            Hits.Add(hit);
            Engine.Say("analytics: " + hit);
        }
    }
}

/// <summary>
/// The house-ad server: answers a banner request with "id-vg-click url-vg-image url", the image
/// with a blank placeholder, and "click url&amp;givelink=1" with the advertised link; unreached
/// while the device is offline, and for a malformed address.
/// </summary>
public static class HouseAdServer
{
    public static bool Offline;

    public static string Answer(string url)
    {
        Uri uri;
        if (Offline || !Uri.TryCreate(url, UriKind.Absolute, out uri)) return null;
        string server = uri.Scheme + "://" + uri.Authority;
        if (uri.AbsolutePath.EndsWith("md.request.php")) return "7-vg-" + server + "/click.php?ad=7-vg-" + server + "/banner7.png";
        if (uri.AbsolutePath.EndsWith("click.php") && uri.Query.Contains("&givelink=1")) return server + "/games/parking?ad=7";
        if (uri.AbsolutePath.EndsWith(".png")) return string.Empty;
        return null;
    }
}
