/*
 * Manages ads from two networks, AdMob through Google Mobile Ads and AppLovin, covering banners,
 * interstitials and rewarded videos. IStoreEvents calls Init once the store is ready, because the
 * remove-ads check reads store balances, and those balances read as not owned before that. Each
 * show prefers AppLovin when it has an ad ready, falls back to AdMob, and then starts a new load.
 * Rewarded results reach VideoFinishedFully from AdMob's reward event or from AppLovin's string
 * events. The static CURRENT_TYPE and isInInterstitial fields carry what was last shown into those
 * callbacks.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

public class AdService : MonoBehaviour
{
    private const string ADMOB_BANNER_UID = "YOUR_ADMOB_BANNER_UNIT_ID";
    private const string ADMOB_INTERSTITIAL_UID = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
    private const string ADMOB_INCENTIVIZE_UID = "YOUR_ADMOB_REWARDED_UNIT_ID";
    private const string APPLOVIN_ID = "YOUR_APPLOVIN_SDK_KEY";

    public static AdService Instance;
    private static BannerView adMobBanner;
    private static InterstitialAd interstitial;
    private static RewardBasedVideoAd rewardBasedVideo;
    public static VideoType CURRENT_TYPE;
     
    void Awake()
    {
        // The first instance to wake becomes Instance, and later ones leave it unchanged. The
        // static Show methods route their reloads through this instance.
        if (Instance == null)
        {
            Instance = this;
        }
    }
    public void Init()
    {
        InitSDK();
        // When remove-ads is owned, no banner or interstitial object is created, so adMobBanner
        // and interstitial stay null, and RegisterEvents repeats this same check. Rewarded video
        // is set up either way.
        if (!IStore.IsPurchased(IStoreIDS.REMOVE_AD))
        {
            InitBannerAds();
            InitInterstitialAds();
        }
        InitVideoAd();
        // Must run after the Init calls above, because it subscribes to objects they create.
        RegisterEvents();
    }

    private void InitSDK()
    {
        AppLovin.SetSdkKey(APPLOVIN_ID);
        AppLovin.InitializeSdk();
    }
    private void InitBannerAds()
    {
        adMobBanner = new BannerView(ADMOB_BANNER_UID, AdSize.SmartBanner, AdPosition.Bottom);
        AdRequest requestBanner = new AdRequest.Builder().Build();
        adMobBanner.LoadAd(requestBanner);
        // The banner is loaded hidden, and ShowBanner then decides from the remove-ads state
        // whether it appears.
        adMobBanner.Hide();
        ShowBanner();
    }
    private void InitInterstitialAds()
    {
        FetchInterstitialAds();
    }

    void InitVideoAd()
    {
        rewardBasedVideo = RewardBasedVideoAd.Instance; 
        FetchAdMobIncentivizeAd();
        AppLovin.LoadRewardedInterstitial();
    }

    private void RegisterEvents()
    {
        if (!IStore.IsPurchased(IStoreIDS.REMOVE_AD))
        {
            interstitial.OnAdClosed += OnInterstitialAdClosed;
            interstitial.OnAdFailedToLoad += OnAdFailedToLoad;
        }

        rewardBasedVideo.OnAdRewarded += OnAdFinishedEvent;

        AppLovin.SetUnityAdListener(gameObject.name);
    }
    /// <summary>
    /// Each call builds a new AdMob interstitial object and also asks AppLovin to preload one.
    /// RegisterEvents subscribes to the first object; each later one is subscribed here.
    /// </summary>
    private void FetchInterstitialAds()
    {
        bool isRefetch = interstitial != null;
        interstitial = new InterstitialAd(ADMOB_INTERSTITIAL_UID);
        if (isRefetch)
        {
            interstitial.OnAdClosed += OnInterstitialAdClosed;
            interstitial.OnAdFailedToLoad += OnAdFailedToLoad;
        }
        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);
        
        AppLovin.PreloadInterstitial();
    }
 
    private void FetchAdMobIncentivizeAd()
    {
        AdRequest request = new AdRequest.Builder().Build();
        rewardBasedVideo.LoadAd(request, ADMOB_INCENTIVIZE_UID);
    }

    public static bool IsVideoAvailable()
    {
        // Needs Init to have run, since rewardBasedVideo is only set in InitVideoAd. Returns true
        // if either network has a rewarded ad ready.
        return (rewardBasedVideo.IsLoaded() || AppLovin.IsIncentInterstitialReady());
    }

    public static void ShowBanner()
    {
        if (IStore.IsPurchased(IStoreIDS.REMOVE_AD))
        {

            HideBanner();
        }
        else
        {

            // adMobBanner is null before Init, and also when remove-ads was already owned at Init.
            if (adMobBanner != null)
            {
         
                adMobBanner.Show();
            }
        }
    }

    private static bool isInInterstitial;
    public static void ShowInterstitialAd()
    {
        // Set before any show, so an AppLovin VIDEOSTOPPED event caused by this interstitial is
        // not taken as a finished rewarded video.
        isInInterstitial = true;
        if (!IStore.IsPurchased(IStoreIDS.REMOVE_AD))
        {
            if (AppLovin.HasPreloadedInterstitial())
            {
                AppLovin.ShowInterstitial();
            }
            else if (interstitial.IsLoaded())
            {
                interstitial.Show();
            }
            // Runs even when neither network had an ad ready, so each call starts a fresh load.
            Instance.FetchInterstitialAds();
        }
    }
    public static void ShowVideoAd(VideoType TYPE)
    {
        // Recorded so the later completion callback knows whether to celebrate or revive.
        CURRENT_TYPE = TYPE;
        isInInterstitial = false;
        if (AppLovin.IsIncentInterstitialReady())
        {
            AppLovin.ShowRewardedInterstitial();
        }
        else if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
        // Only the AdMob rewarded ad is reloaded here. AppLovin's rewarded ad is reloaded from its
        // hidden or load-failed events.
        Instance.FetchAdMobIncentivizeAd();
    }

    public static void HideBanner()
    {
        if (adMobBanner != null)
        {
            adMobBanner.Hide();
        }
    }
    public static void CheckToRemoveAd()
    {
        if (IStore.IsPurchased(IStoreIDS.REMOVE_AD))
        {
            HideBanner();
            PurchaseManager.Instance.CheckToHideRemoveAd();
        }
    }

    private void VideoFinishedFully(bool isFinished)
    {
        // Example: ShowVideoAd(VideoType.BONUS) followed by a full view calls DoCelebration. Any
        // other type, REVIVAL_OFFER included, calls DoRevive.
        if (isFinished == true)
        {
            if (CURRENT_TYPE == VideoType.BONUS)
            {
                IncentiveService.Instance.DoCelebration();
            }
            else
            {
                Manage.Instance.DoRevive();
            }
        }
        else
        {
            // For an unfinished video, REVIVAL_OFFER gets the revival message and every other type
            // gets the bonus message.
            if (CURRENT_TYPE == VideoType.REVIVAL_OFFER)
            {
                Notification.Notify.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.oops)), Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.video_stopped_by_user)), Notification.TYPE.ERROR);
            }
            else
            {
                Notification.Notify.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.oops)), Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.video_stopped_by_user_in_incentive_bonus)), Notification.TYPE.ERROR);
            }

        }
    }
    #region admob


    /// <summary>
    /// Fires only when AdMob grants the reward. An AdMob video closed early raises no callback
    /// here.
    /// </summary>
    void OnAdFinishedEvent(object sender, Reward args)
    {
        VideoFinishedFully(true);
    }
    private void OnInterstitialAdClosed(object sender, EventArgs args)
    {
        // Builds a new interstitial after each close or failed load, so a fresh one starts loading
        // each time.
        FetchInterstitialAds();
    }

    private void OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        FetchInterstitialAds();
    }

    #endregion

    #region Applovin
    void onAppLovinEventReceived(string ev)
    {
        // Events arrive as strings at the object registered by name in RegisterEvents and are
        // matched by substring, so any event text containing a token takes that branch.
        if (ev.Contains("REWARDREJECTED"))
        {
            VideoFinishedFully(false);
        }

        else if (ev.Contains("USERCLOSEDEARLY"))
        {
            VideoFinishedFully(false);
        }

        else if (ev.Contains("LOADREWARDEDFAILED"))
        {
            // A failed or hidden rewarded ad triggers a new AppLovin rewarded load.
            AppLovin.LoadRewardedInterstitial();
        }

        else if (ev.Contains("HIDDENREWARDED"))
        {
            AppLovin.LoadRewardedInterstitial();
        }

        // This chain runs independently of the one above. VIDEOSTOPPED counts as a completed
        // reward only when ShowVideoAd cleared isInInterstitial. After ShowInterstitialAd the flag
        // is true, so the event is ignored.
        if (ev.Contains("USERCLOSEDEARLY"))
        {
            VideoFinishedFully(false);
        }
        else if (ev.Contains("VIDEOSTOPPED") && !isInInterstitial)
        {
            VideoFinishedFully(true);
        }
    }
    #endregion
}
