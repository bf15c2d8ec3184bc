// Stand-in for AdMob (Google Mobile Ads), not the real SDK: a load makes an ad ready, a show prints
// that it was shown and uses it up. A rewarded video is watched to the end, unless the environment
// variable ADS_CLOSE_VIDEO_EARLY is 1: then the viewer closes it early and earns no reward.
using System;

namespace GoogleMobileAds.Api
{
    public enum AdSize { SmartBanner }

    public enum AdPosition { Bottom }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class Reward : EventArgs { }

    public class AdFailedToLoadEventArgs : EventArgs { }

    public class BannerView
    {
        bool loaded, shown;

        public BannerView(string adUnitId, AdSize size, AdPosition position) { }

        public void LoadAd(AdRequest request) { loaded = true; }

        public void Show()
        {
            if (loaded && !shown) Console.WriteLine("[AdMob] banner shown");
            shown = loaded;
        }

        public void Hide()
        {
            if (shown) Console.WriteLine("[AdMob] banner hidden");
            shown = false;
        }
    }

    public class InterstitialAd
    {
        bool loaded;

        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request) { loaded = true; }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("[AdMob] interstitial shown");
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; private set; } = new RewardBasedVideoAd();

        bool loaded;

        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId) { loaded = true; }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            if (Environment.GetEnvironmentVariable("ADS_CLOSE_VIDEO_EARLY") == "1")
            {
                Console.WriteLine("[AdMob] rewarded video shown, closed early by the viewer");
                return;
            }
            Console.WriteLine("[AdMob] rewarded video shown and watched to the end");
            OnAdRewarded?.Invoke(this, new Reward());
        }

        internal static void Reset() { Instance = new RewardBasedVideoAd(); }
    }
}
