/*
 * Decides, after each finished game, whether to show an interstitial, offer a rewarded revival
 * through a popup, or show nothing. Update adds play time only while playing, unpaused and outside
 * the tutorial. ShowFullScreenAdIfAppropriate counts the game, asks DetermineAdTypeToShow for a
 * choice, and resets both counters only when an ad is chosen. ShowVideoAd sets IN_REVIVAL for
 * revival offers, and RevivalIfNotInRevivalAlready consumes that flag so two revivals do not
 * follow each other.
 */
using UnityEngine;

public class AdScheme : MonoBehaviour
{
    public static AdScheme Instance;

    static int CONST_REVIVAL_MIN_SCORE = 10;
    static float CONST_REVIVAL_MIN_DISTANCE = 0.6f;
    static int CONST_FIRST_AD_WAIT = 70;
    static int CONST_MIN_TIME_WAIT = 30;
    static int CONST_MAX_TIME_WAIT = 60;
    static int CONST_MIN_GAME_WAIT = 3;


    /// <summary>
    /// The counters and the revival flag are static and shared by every instance, while
    /// LAST_AD_TYPE belongs to the instance.
    /// </summary>
    static int LAST_AD_GAME_COUNTER = 0;
    static float LAST_AD_TIME_COUNTER = 0;
    static bool IN_REVIVAL = false;
    FullScreenAdType LAST_AD_TYPE = FullScreenAdType.NONE;
    

    // initialize the plugin

    public void Init()
    {

        ResetCounter();
        AdService.Instance.Init();
    }



    private void Awake()
    {
        if (Instance == null)
            Instance = this;

    }

    void Update()
    {
        if (GlobalData.isInGamePlay && !GlobalData.isInPause && !GlobalData.isInTutorial)
            LAST_AD_TIME_COUNTER += Time.deltaTime;
    }

    public static void CheckToRemoveAd()
    {
        AdService.CheckToRemoveAd();
    }


    public bool IsVideoAvailable()
    {
        return AdService.IsVideoAvailable();
    }

    public void PrintDebug()
    {
        Debug.Log(" ");
        Debug.Log("Game " + LAST_AD_GAME_COUNTER);
        Debug.Log("Time " + LAST_AD_TIME_COUNTER);
    }

    public void ShowFullScreenAdIfAppropriate()
    {
        LAST_AD_GAME_COUNTER++;


        int score = ScoreManager.score;

        FullScreenAdType GENERATED_TYPE = DetermineAdTypeToShow(score);


        if (GENERATED_TYPE.Equals(FullScreenAdType.NONE))
            return;

        ResetCounter();


        if (GENERATED_TYPE.Equals(FullScreenAdType.INTERSTITIAL))
            AdService.ShowInterstitialAd();
        else
            Notification.Notify.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.resume)),
                                   Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.resume_game)),
                                   Notification.TYPE.REVIVAL);


        LAST_AD_TYPE = GENERATED_TYPE;
    }


    public FullScreenAdType DetermineAdTypeToShow(int score)
    {
        if (!PlayerPrefs.HasKey(CONSTANT.KEY_FIRST_AD_SERVED))
        {
            // A NONE result skips the counter reset, so time keeps adding up across games until
            // the first ad's 70 seconds are reached; after that the stored key skips this gate for
            // good.
            if (LAST_AD_TIME_COUNTER < CONST_FIRST_AD_WAIT)
                return FullScreenAdType.NONE;

            //means first full screen ad appeared.
            PlayerPrefs.SetInt(CONSTANT.KEY_FIRST_AD_SERVED, 1);
        }


        // A high enough score offers revival even when IsAdTime is false, provided a video can be
        // played.
        if (IsToShowRevivalExpert(score) && IsVideoAvailable())
            return RevivalIfNotInRevivalAlready();

        if (!IsAdTime())
            return FullScreenAdType.NONE;

        if (!IsVideoAvailable())
            return FullScreenAdType.INTERSTITIAL;

        // Alternates the two kinds: after an interstitial or no ad, a scoring game gets a revival;
        // after a rewarded choice it falls through to an interstitial.
        if (LAST_AD_TYPE.Equals(FullScreenAdType.NONE) || LAST_AD_TYPE.Equals(FullScreenAdType.INTERSTITIAL))
            if (score > 0)
                return RevivalIfNotInRevivalAlready();


        return FullScreenAdType.INTERSTITIAL;
    }

    public FullScreenAdType RevivalIfNotInRevivalAlready()
    {
        // When the last game was itself a revival, this clears the flag and returns NONE, so the
        // caller resets nothing and keeps LAST_AD_TYPE.
        if (IN_REVIVAL)
        {
            IN_REVIVAL = false;
            return FullScreenAdType.NONE;
        }
        return FullScreenAdType.REWARDED;
    }



    public bool IsAdTime()
    {
        // For example, 45 seconds and 3 games gives true, 45 seconds and 2 games gives false, and
        // 61 seconds gives true for any game count.
        return (LAST_AD_TIME_COUNTER > CONST_MIN_TIME_WAIT && LAST_AD_GAME_COUNTER >= CONST_MIN_GAME_WAIT)
            || LAST_AD_TIME_COUNTER > CONST_MAX_TIME_WAIT;
    }

    public void ResetCounter()
    {
        LAST_AD_TIME_COUNTER = 0;
        LAST_AD_GAME_COUNTER = 0;
    }

    public bool IsToShowRevivalExpert(int score)
    {
        // For example, with a high score of 100, a score of 70 passes both 10 and 60, while 55
        // fails the 60 threshold.
        return (score > CONST_REVIVAL_MIN_SCORE && score > (PlayerPrefs.GetInt(CONSTANT.KEY_HS)) * CONST_REVIVAL_MIN_DISTANCE);
    }

    public void ShowVideoAd(VideoType TYPE)
    {
        ResetCounter();

        if (TYPE.Equals(VideoType.REVIVAL_OFFER))
        {
            IN_REVIVAL = true;
        }


        AdService.ShowVideoAd(TYPE);
    }

}
