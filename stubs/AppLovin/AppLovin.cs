// Stand-in for the AppLovin ad SDK, not the real SDK: a load makes an ad ready, a show prints that it
// was shown and uses it up. A rewarded video is watched to the end, unless the environment variable
// ADS_CLOSE_VIDEO_EARLY is 1; its events go by name to the listener object, as the SDK sends them.
using System;
using UnityEngine;

public static class AppLovin
{
    static bool interstitialReady, rewardedReady;
    static string listener;

    public static void SetSdkKey(string sdkKey) { }

    public static void InitializeSdk() { }

    public static void SetUnityAdListener(string gameObjectName) { listener = gameObjectName; }

    public static void PreloadInterstitial() { interstitialReady = true; }

    public static bool HasPreloadedInterstitial() { return interstitialReady; }

    public static void ShowInterstitial()
    {
        if (!interstitialReady) return;
        interstitialReady = false;
        Console.WriteLine("[AppLovin] interstitial shown");
    }

    public static void LoadRewardedInterstitial() { rewardedReady = true; }

    public static bool IsIncentInterstitialReady() { return rewardedReady; }

    public static void ShowRewardedInterstitial()
    {
        if (!rewardedReady) return;
        rewardedReady = false;
        bool closedEarly = Environment.GetEnvironmentVariable("ADS_CLOSE_VIDEO_EARLY") == "1";
        Console.WriteLine(closedEarly ? "[AppLovin] rewarded video shown, closed early by the viewer" : "[AppLovin] rewarded video shown and watched to the end");
        Send(closedEarly ? "USERCLOSEDEARLY" : "VIDEOSTOPPED");
        Send("HIDDENREWARDED");
    }

    static void Send(string adEvent)
    {
        GameObject target = GameObject.Find(listener);
        if (target != null) target.SendMessage("onAppLovinEventReceived", adEvent);
    }

    internal static void Reset()
    {
        interstitialReady = rewardedReady = false;
        listener = null;
    }
}
