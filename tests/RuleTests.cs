/*
 * Tests that pin the game's ad, revival, stats, store, difficulty and error rules by seeding state
 * directly and then asserting on results. Each test seeds PlayerPrefs keys, environment variables
 * or AdScheme statics before or after StartPastTutorial, because some values are read at start and
 * others on each call. Some tests then drive the running game through Do, PlayTo, Miss and
 * Host.Run. Assertions read return values, Log text or the on-screen texts returned by Shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules, branches and error paths that the jobs rest on.
/// </summary>
public class RuleTests : GameTest
{
    /// <summary>
    /// Puts AdScheme's seconds-since-last-ad and games-since-last-ad counters at fixed values, so
    /// ad rules are checked against known numbers rather than real play.
    /// </summary>
    static void Pace(float seconds, int games)
    {
        SetStatic(typeof(AdScheme), "LAST_AD_TIME_COUNTER", seconds);
        SetStatic(typeof(AdScheme), "LAST_AD_GAME_COUNTER", games);
    }

    [Fact]
    public void AdTimeNeedsPlayTimeAndGames()
    {
        StartPastTutorial();
        // The three cases bound the rule from both sides: 35 s with 3 games passes, 45 s with 1
        // game fails, and 61 s passes even with no games.
        Pace(35f, 3);
        Assert.True(AdScheme.Instance.IsAdTime());
        Pace(45f, 1);
        Assert.False(AdScheme.Instance.IsAdTime());
        Pace(61f, 0);
        Assert.True(AdScheme.Instance.IsAdTime());
    }

    [Fact]
    public void FirstAdWaitsSeventySecondsOncePerInstall()
    {
        StartPastTutorial();
        // At 69 s nothing is shown and the first-ad flag stays unset. At 71 s an interstitial
        // comes. Afterwards the ordinary 35 s and 3 games rule applies.
        Pace(69f, 5);
        Assert.Equal(FullScreenAdType.NONE, AdScheme.Instance.DetermineAdTypeToShow(0));
        Assert.False(PlayerPrefs.HasKey("FirstAdServed"));
        Pace(71f, 5);
        Assert.Equal(FullScreenAdType.INTERSTITIAL, AdScheme.Instance.DetermineAdTypeToShow(0));
        Pace(35f, 3);
        Assert.Equal(FullScreenAdType.INTERSTITIAL, AdScheme.Instance.DetermineAdTypeToShow(0));
        Assert.True(PlayerPrefs.HasKey("FirstAdServed"));
    }

    [Fact]
    public void StrongScoreIsOfferedARevivalButNotTwiceInARow()
    {
        // FirstAdServed is set first so the first-ad wait can't hide the revival result. A high
        // score of 50 makes 31 the lowest score offered a revival.
        PlayerPrefs.SetInt("FirstAdServed", 1);
        PlayerPrefs.SetInt("key_hs", 50);
        StartPastTutorial();
        Assert.False(AdScheme.Instance.IsToShowRevivalExpert(30));
        Assert.True(AdScheme.Instance.IsToShowRevivalExpert(31));
        // With the high score at 0, a score of 10 is still refused.
        PlayerPrefs.SetInt("key_hs", 0);
        Assert.False(AdScheme.Instance.IsToShowRevivalExpert(10));
        // With both counters at zero no interstitial can be due, so score 11 yields a rewarded ad.
        Pace(0f, 0);
        Assert.Equal(FullScreenAdType.REWARDED, AdScheme.Instance.DetermineAdTypeToShow(11));
        // IN_REVIVAL blocks only the next call: the call after it gives REWARDED again.
        SetStatic(typeof(AdScheme), "IN_REVIVAL", true);
        Assert.Equal(FullScreenAdType.NONE, AdScheme.Instance.DetermineAdTypeToShow(11));
        Assert.Equal(FullScreenAdType.REWARDED, AdScheme.Instance.DetermineAdTypeToShow(11));
    }

    [Fact]
    public void StatsAverageAndTimeTexts()
    {
        // With no stats stored the average is "0". With 250 points over 3 games it is 83.33, shown
        // as "83".
        Assert.Equal("0", Stat.GetAVG());
        PlayerPrefs.SetInt("stat_TotalScore", 250);
        PlayerPrefs.SetInt("stat_GamePlayed", 3);
        Assert.Equal("83", Stat.GetAVG());
        // 3725 s is 1 h 2 m 5 s. Leading units that are zero are dropped, so 125 s gives "2m 5s".
        PlayerPrefs.SetInt("stat_TimeSpent", 3725);
        Assert.Equal("1h 2m 5s", Stat.GetTimeSpent());
        PlayerPrefs.SetInt("stat_TimeSpent", 125);
        Assert.Equal("2m 5s", Stat.GetTimeSpent());
        PlayerPrefs.SetInt("stat_TimeSpent", 5);
        Assert.Equal("5s", Stat.GetTimeSpent());
    }

    [Fact]
    public void PurchasesCountOnlyOnceTheStoreIsReady()
    {
        // The stored balance exists before Engine.Reset, yet it counts only after
        // StartPastTutorial readies the store. Once it counts, no banner is logged and the
        // RemoveAd label isn't shown.
        PlayerPrefs.SetInt("soomla_balance_.removead", 1);
        Engine.Reset();
        Assert.False(IStore.IsPurchased(IStoreIDS.REMOVE_AD));
        Assert.Equal(0, IStore.GetBalance(IStoreIDS.REMOVE_AD));
        StartPastTutorial();
        Assert.True(IStore.IsPurchased(IStoreIDS.REMOVE_AD));
        Assert.DoesNotContain("banner shown", Log.ToString());
        Assert.Null(Shown("RemoveAd/Label"));
    }

    [Fact]
    public void UniqueRandomNumberGivesEachNumberOnceThenStartsOver()
    {
        List<int> used = new List<int>();
        List<int> numbers = new List<int>();
        // Four draws from 4 return each of 0 to 3 once. The fifth draw starts over, leaving only
        // that number in the used list.
        for (int i = 0; i < 4; i++) numbers.Add(GameBehaviour.UniqueRandomNumber(4, used));
        Assert.Equal(new[] { 0, 1, 2, 3 }, numbers.OrderBy(n => n));
        int next = GameBehaviour.UniqueRandomNumber(4, used);
        Assert.Equal(new[] { next }, used);
    }

    [Fact]
    public void DifficultyRisesAtItsScores()
    {
        StartPastTutorial();
        // Each score change needs one frame to take effect. 10 and 20 are the steps, and 21
        // changes nothing.
        Assert.Equal(new[] { 0.4f, 0.6f, 1f }, Durations());
        ScoreManager.score = 10;
        Host.Run(Engine.FrameTime);
        Assert.Equal(new[] { 0.4f, 0.6f, 0.8f }, Durations());
        ScoreManager.score = 20;
        Host.Run(Engine.FrameTime);
        Assert.Equal(new[] { 0.4f, 0.5f, 0.7f }, Durations());
        ScoreManager.score = 21;
        Host.Run(Engine.FrameTime);
        Assert.Equal(new[] { 0.4f, 0.5f, 0.7f }, Durations());
    }

    static float[] Durations()
    {
        return new[] { Difficulty.MIN_STAIR_MOVE_DURATION, Difficulty.MAX_STAIR_MOVE_DURATION, Difficulty.BALL_JUMP_DURATION };
    }

    [Fact]
    public void UnknownStoreItemShowsThePurchaseProblem()
    {
        StartPastTutorial();
        // An unknown item id ends in the generic purchase popup within half a second.
        IStore.Buy("nothing");
        Host.Run(0.5f);
        Assert.Equal("Oops!", Shown("Popup/Title"));
        Assert.Equal("There was a problem during the purchase.", Shown("Popup/Description"));
    }

    [Fact]
    public void VideoClosedEarlyGivesNothingAndSaysWhy()
    {
        // The variable is set before start, so both the bonus video and the revival video close
        // early.
        Environment.SetEnvironmentVariable("ADS_CLOSE_VIDEO_EARLY", "1");
        PlayerPrefs.SetInt("FirstAdServed", 1);
        StartPastTutorial();
        Do("press WatchAd", "wait 0.5");
        Assert.Equal("The video was stopped before its end, so there is no bonus.", Shown("Popup/Description"));
        Assert.Equal(0, IStore.GetBalance("vc"));
        Do("press Submit", "press Play");
        PlayTo(11);
        Miss();
        Do("press Submit", "wait 1");
        Assert.Equal("Oops!", Shown("Popup/Title"));
        Assert.Equal("The video was stopped before its end, so the game can't go on.", Shown("Popup/Description"));
        Assert.False(GamePlay.Instance.isPlayed);
    }

    [Fact]
    public void RevivalOfferClosesAfterFiveSeconds()
    {
        PlayerPrefs.SetInt("FirstAdServed", 1);
        StartPastTutorial();
        Do("press Play");
        PlayTo(11);
        Miss();
        // The Resume offer is still up at 4 s. By 5.5 s it is gone and play has not resumed.
        Do("wait 4");
        Assert.Equal("Resume", Shown("Popup/Title"));
        Do("wait 1.5");
        Assert.Null(Shown("Popup/Title"));
        Assert.False(GamePlay.Instance.isPlayed);
    }

    [Fact]
    public void FailedSignInShowsTheNetworkProblem()
    {
        // Offline sign-in fails at start, so pressing Leaderboard shows the network popup and
        // never opens the leaderboard.
        Environment.SetEnvironmentVariable("PLAY_GAMES_OFFLINE", "1");
        StartPastTutorial();
        Assert.Contains("[Play Games] sign-in failed", Log.ToString());
        Do("press Leaderboard", "wait 0.5");
        Assert.Equal("There was a problem connecting to the network.", Shown("Popup/Description"));
        Assert.DoesNotContain("[Play Games] leaderboard", Log.ToString());
    }
}
