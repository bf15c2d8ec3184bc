using GooglePlayGames;
using Soomla.Store;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// One test a job, played as a player would.
/// </summary>
public class JobTests : GameTest
{
    [Fact]
    public void StartShowsTheMenuAndStartsTheServices()
    {
        // Both values are saved before Start, so they are read as an earlier session's data; the
        // best of 7 is expected on the game-over panel.
        PlayerPrefs.SetInt("key_hs", 7);
        PlayerPrefs.SetInt("stat_GamePlayed", 1);
        Start();
        Assert.Equal("0", Shown("Menu/Rubies"));
        Assert.Equal("BEST 7", Shown("GameOver/Best"));
        // The first character is expected to be owned with no purchase, and its material char1 to
        // be on the ball.
        Assert.True(IStore.IsPurchased(IStoreIDS.CHARACTER_1));
        Assert.Equal("char1", Ball.Instance.meshRenderer.material.name);
        Assert.Contains("[AdMob] banner shown", Log.ToString());
        Assert.Contains("[Play Games] signed in", Log.ToString());
        Assert.Contains("[Facebook] initialised", Log.ToString());
    }

    [Fact]
    public void Play()
    {
        StartPastTutorial();
        Do("press Play");
        // Playing to 12 passes both 5 and 10, so both achievements are expected further down.
        PlayTo(12);
        Assert.Equal("12", Shown("Hud/Score"));
        // Miss returns the score at game over; that same number is then expected as the shown
        // score, the best, the saved high score and the leaderboard entry.
        int score = Miss();
        Assert.Equal("SCORE " + score, Shown("GameOver/Score"));
        Assert.Equal("BEST " + score, Shown("GameOver/Best"));
        Assert.Equal(score, PlayerPrefs.GetInt("key_hs"));
        Assert.Equal(score, PlayGamesPlatform.Instance.scores["LEADERBOARD_ID"]);
        // The array comparison also checks order, so the 5 achievement must be unlocked before the
        // 10 one.
        Assert.Equal(new[] { "ACHIEVEMENT_ID_5", "ACHIEVEMENT_ID_10" }, PlayGamesPlatform.Instance.achievements);
        // Stat gives its totals as strings, so the score is compared as text.
        Assert.Equal("1", Stat.GetTotalGamePlayed());
        Assert.Equal(score.ToString(), Stat.GetTotalScore());
    }

    [Fact]
    public void TutorialSlowsTheStairAtTheCentreAndCanBeCancelled()
    {
        // Plain Start leaves IsFirstTime unset, so this run is expected to open the tutorial.
        Start();
        Do("press Play", "wait 0.6");
        Assert.Equal("Tap when the stair is under the ball", Shown("Tutorial/Label"));
        // Polls in 0.02 second steps, at most 500 times (10 seconds of game time), until the
        // hand's label appears.
        for (int frame = 0; Shown("Hand/Label") == null; frame++)
        {
            Assert.True(frame < 500, "the hand never shows");
            Do("wait 0.02");
        }
        // The stair is expected near the centre with a looser limit, 0.25, than the 0.06 that
        // PlayTo taps at.
        Assert.True(System.Math.Abs(Offset) < 0.25f);
        // The tutorial stair is expected to move with a duration of 3.
        Assert.Equal(3f, StairManager.Instance.lastActiveStair.moveDuration);
        Do("tap");
        Assert.False(StairManager.Instance.lastActiveStair.isToMove);
        // After the tap, the ball's next node is expected to be the tutorial node.
        Assert.Same(GamePlay.Instance.currentNode.nextNode, GamePlay.Instance.tutorialNode);
        Do("press CancelTutorial", "wait 0.1");
        Assert.False(GlobalData.isInTutorial);
        Assert.Null(Shown("Tutorial/Label"));
        // Help is expected to bring the tutorial back after it was cancelled.
        Do("press Help", "wait 0.6");
        Assert.Equal("Tap when the stair is under the ball", Shown("Tutorial/Label"));
        Assert.True(GlobalData.isInTutorial);
    }

    [Fact]
    public void PauseFreezesThePlayUntilSubmit()
    {
        StartPastTutorial();
        Do("press Play");
        PlayTo(2);
        Do("press DoPause");
        // The offset is read just after pausing and must be exactly equal after a second of
        // waiting, since Assert.Equal on floats has no tolerance.
        float offset = Offset;
        Do("wait 1");
        Assert.Equal("Paused", Shown("Popup/Title"));
        Assert.Equal(offset, Offset);
        Do("press Submit", "wait 0.5");
        Assert.Null(Shown("Popup/Title"));
        Assert.False(GlobalData.isInPause);
        // Half a second after Submit the stair must have moved again.
        Assert.NotEqual(offset, Offset);
    }

    [Fact]
    public void RubyOnAStairIsCollected()
    {
        StartPastTutorial();
        Do("press Play");
        // Plays one more landing at a time, up to 50, until the ruby balance is no longer 0; the
        // exact check of 1 below then requires that a single landing gave only one ruby.
        for (int landing = 0; IStore.GetBalance("vc") == 0; landing++)
        {
            Assert.True(landing < 50, "no ruby collected");
            PlayTo(ScoreManager.score + 1);
        }
        Assert.Equal(1, IStore.GetBalance("vc"));
        // The menu's ruby text, the ruby sound and a playing ruby particle are all expected to
        // follow the collection.
        Assert.Equal("1", ContextMenu.Instance.UIRubyBalance.text);
        Assert.True(SoundManager.Instance.ruby.isPlaying);
        Assert.Contains(Manage.Instance.rubyParticleList, effect => effect.activeSelf && effect.GetComponent<ParticleSystem>().isPlaying);
    }

    [Fact]
    public void StrongScoreOffersARevivalThatAVideoGrants()
    {
        PlayerPrefs.SetInt("FirstAdServed", 1);
        StartPastTutorial();
        Do("press Play");
        // Playing to 11 makes Miss return at least 11, which is expected to bring the Resume
        // offer.
        PlayTo(11);
        int score = Miss();
        Assert.Equal("Resume", Shown("Popup/Title"));
        Assert.Equal("Do you want to resume the game?", Shown("Popup/Description"));
        Do("wait 2");
        // After 2 of the offer's seconds the bar is expected to be roughly half full.
        Assert.InRange(Object.FindObjectOfType<Revival>().full.fillAmount, 0.4f, 0.6f);
        Do("press Submit", "wait 1");
        Assert.Contains("rewarded video shown and watched to the end", Log.ToString());
        // Submit plays the rewarded video, and the game is expected to go on with the score kept.
        Assert.True(GamePlay.Instance.isPlayed);
        Assert.True(GlobalData.isInGamePlay);
        Assert.Equal(score, ScoreManager.score);
        // The ball's jump duration is expected to be 0.8 after the revival.
        Assert.Equal(0.8f, Difficulty.BALL_JUMP_DURATION);
    }

    [Fact]
    public void FullScreenAdsArePacedAndAlternate()
    {
        StartPastTutorial();
        // The first game, after 71 seconds, is expected to get the Resume offer rather than an
        // interstitial; the interstitial is expected only after the second game, following 61 more
        // seconds.
        Do("press Play", "wait 71");
        PlayTo(1);
        Miss();
        Assert.Equal("Resume", Shown("Popup/Title"));
        Do("press ClosePopUp", "press Play", "wait 61");
        // No interstitial may have been shown before the second game starts.
        Assert.DoesNotContain("interstitial shown", Log.ToString());
        PlayTo(1);
        Miss();
        Assert.Contains("[AppLovin] interstitial shown", Log.ToString());
    }

    [Fact]
    public void RemoveAdsIsNotPaidByTheMarket()
    {
        StartPastTutorial();
        // SoomlaStore.MarketPays is left unset here, so the purchase is expected to fail with the
        // Oops popup while the wait label is still up.
        Do("press RemoveAd", "wait 0.1");
        Assert.Equal("Please wait...", Shown("Loading/Label"));
        Assert.Equal("Oops!", Shown("Popup/Title"));
        Assert.Equal("There was a problem during the purchase.", Shown("Popup/Description"));
        Do("wait 0.5");
        // Half a second later the wait label is expected to be gone and the item still not owned.
        Assert.Null(Shown("Loading/Label"));
        Assert.False(IStore.IsPurchased(IStoreIDS.REMOVE_AD));
    }

    [Fact]
    public void RemoveAdsWhenPaidRemovesEveryAd()
    {
        StartPastTutorial();
        // The market is made to pay for every item, so the purchase succeeds.
        SoomlaStore.MarketPays = item => true;
        Do("press RemoveAd", "wait 0.5");
        Assert.Equal("Congratulations!", Shown("Popup/Title"));
        Assert.Equal("All ads have been removed.", Shown("Popup/Description"));
        Assert.Contains("[AdMob] banner hidden", Log.ToString());
        // The Remove Ads button's label is expected to disappear once bought.
        Assert.Null(Shown("RemoveAd/Label"));
        Do("press Submit", "press Play", "wait 71");
        PlayTo(1);
        Miss();
        // After a long wait and a game, no popup may follow.
        Assert.Null(Shown("Popup/Title"));
    }

    [Fact]
    public void RestorePurchasesShowsTheResult()
    {
        StartPastTutorial();
        Do("press RestorePurchase", "wait 0.1");
        Assert.Equal("Please wait...", Shown("Loading/Label"));
        // Restoring with nothing bought is still expected to report success.
        Assert.Equal("Congratulations!", Shown("Popup/Title"));
        Assert.Equal("All your items have been restored.", Shown("Popup/Description"));
        Do("press ClosePopUp", "press PurchasePage", "wait 0.1");
        // char7 is given directly, and a second restore is expected to unlock its item, the
        // seventh, at index 6.
        IStore.Give("char7", 1);
        Do("press RestorePurchase", "wait 0.1");
        Assert.False(Object.FindObjectsOfType<PlayerInfo>()[6].locker.activeSelf);
    }

    [Fact]
    public void ShopSellsCharactersForRubies()
    {
        // The saved balance gives the player 150 rubies before the shop opens.
        PlayerPrefs.SetInt("soomla_balance_vc", 150);
        StartPastTutorial();
        Do("press PurchasePage", "wait 0.1");
        Assert.Equal("Purchase", Application.loadedLevelName);
        Assert.Equal("150", Shown("StarInfo/Balance"));
        PlayerInfo[] items = Object.FindObjectsOfType<PlayerInfo>();
        // The shop is expected to list 28 characters, and only the first is unlocked at the start
        // of the check.
        Assert.Equal(28, items.Length);
        Assert.Equal(new[] { false, true }, new[] { items[0].locker.activeSelf, items[4].locker.activeSelf });
        Do("press char5 Select");
        // Buying char5 takes the balance from 150 to 50, so it costs 100.
        Assert.Equal("50", Shown("StarInfo/Balance"));
        Assert.False(items[4].locker.activeSelf);
        Assert.Equal("Selected", items[4].bg.sprite.name);
        Assert.True(SoundManager.Instance.celebrate.isPlaying);
        Do("press char6 Select");
        // With 50 left char6 stays locked, and the not-enough sound and the Holder animator's
        // isTrigger are expected.
        Assert.True(items[5].locker.activeSelf);
        Assert.True(SoundManager.Instance.notEnoughRuby.isPlaying);
        Assert.Equal("isTrigger", GameObject.Find("Holder").GetComponent<Animator>().lastTrigger);
        Do("press char1 Select", "press char5 Select", "press Back", "wait 0.1");
        Assert.Equal("char5", Ball.Instance.meshRenderer.material.name);
        // Going back with char5 selected puts it on the ball, and reselecting owned characters
        // leaves the balance at 50.
        Assert.Equal(50, IStore.GetBalance("vc"));
    }

    [Fact]
    public void UnlockRandomCharacterForHundredRubies()
    {
        PlayerPrefs.SetInt("soomla_balance_vc", 150);
        StartPastTutorial();
        Assert.Equal("Unlock a character for 100 rubies", Shown("UnlockCharacter/Label"));
        // The button name UnloackCharacter is pressed as the scene spells it; the unlock takes 150
        // down to 50.
        Do("press UnloackCharacter");
        Assert.Equal(50, IStore.GetBalance("vc"));
        string unlocked = PlayerPrefs.GetString("p_LastPlayer");
        // The unlocked character must differ from char1, which is already owned.
        Assert.NotEqual("char1", unlocked);
        Assert.True(IStore.IsPurchased(unlocked));
        Assert.Equal(unlocked, Ball.Instance.meshRenderer.material.name);
        Assert.Null(Shown("UnlockCharacter/Label"));
    }

    [Fact]
    public void RewardsGiveRubiesWithACelebration()
    {
        StartPastTutorial();
        Do("press FreeGift");
        // The free gift adds 10; after it, Like adds 20 (30), Share 20 (50), Invite 30 (80) and
        // the video 10 (90).
        Assert.Equal("10", Shown("Menu/Rubies"));
        Assert.True(SoundManager.Instance.celebrate.isPlaying);
        Do("press Facebook");
        Assert.Equal("Like, Share or Invite", Shown("FacebookOptions/Label"));
        Do("press Like");
        // Like is expected to close the Facebook options and open the page in the browser.
        Assert.Null(Shown("FacebookOptions/Label"));
        Assert.Contains("[Browser] opens https://www.facebook.com/SampleGamePage", Log.ToString());
        Assert.Equal("30", Shown("Menu/Rubies"));
        Do("press ShareOnFacebook");
        Assert.Equal("50", Shown("Menu/Rubies"));
        Do("press Invite");
        Assert.Equal("80", Shown("Menu/Rubies"));
        Do("press WatchAd", "wait 0.5");
        Assert.Equal("90", Shown("Menu/Rubies"));
        // Watching a video from the menu must not mark a game as played.
        Assert.False(GamePlay.Instance.isPlayed);
    }

    [Fact]
    public void StatsPageShowsThePlayedGames()
    {
        StartPastTutorial();
        Do("press Play");
        PlayTo(3);
        int score = Miss();
        Do("press Stat", "wait 0.1");
        // After a single game, the best, the total and the average all equal its score.
        Assert.Equal(score.ToString(), Shown("Stat/Best"));
        Assert.Equal("1", Shown("Stat/GamesPlayed"));
        Assert.Equal(score.ToString(), Shown("Stat/TotalScore"));
        Assert.Equal(score.ToString(), Shown("Stat/Average"));
        // The time spent is expected as 1 to 99 whole seconds followed by s.
        Assert.Matches("^[1-9][0-9]?s$", Shown("Stat/TimeSpent"));
    }

    [Fact]
    public void SoundSettingIsRememberedAcrossRestarts()
    {
        StartPastTutorial();
        Do("press ToggleSound");
        // Sound is turned off, and Start again models a restart in which it must stay off.
        Assert.False(SoundManager.isSound);
        Assert.False(SoundManager.Instance.bgSound.isPlaying);
        Start();
        Assert.False(SoundManager.isSound);
        Assert.Equal("SoundOff", ContextMenu.Instance.UISound.sprite.name);
        Do("press ToggleSound");
        Assert.Equal("SoundOn", ContextMenu.Instance.UISound.sprite.name);
        // Turning sound back on is expected to switch the icon and play the button sound.
        Assert.True(SoundManager.Instance.button.isPlaying);
    }

    [Fact]
    public void RateIsAskedOnceAfterTwentyGames()
    {
        // Twenty saved games are expected to bring the Rate us popup straight at start.
        PlayerPrefs.SetInt("stat_GamePlayed", 20);
        StartPastTutorial();
        Assert.Equal("Rate us", Shown("Popup/Title"));
        Do("press Submit", "wait 0.5");
        Assert.Contains("[Browser] opens https://play.google.com/store/apps/details?id=com.example.dropple", Log.ToString());
        Start();
        // After a restart the popup is not expected again.
        Assert.Null(Shown("Popup/Title"));
        // The log is cleared so that the next check proves the Rate button opens the store page by
        // itself.
        Log.GetStringBuilder().Clear();
        Do("press Rate");
        Assert.Contains("[Browser] opens https://play.google.com/store/apps/details?id=com.example.dropple", Log.ToString());
    }

    [Fact]
    public void LeaderboardAndAchievementsAreShown()
    {
        PlayerPrefs.SetInt("key_hs", 7);
        // With the login flag saved, nothing signs in at start; signing in is expected only once
        // Leaderboard is pressed, which then posts the saved best of 7.
        PlayerPrefs.SetInt("CS_IS_LOGGED_IN", 1);
        StartPastTutorial();
        Assert.DoesNotContain("signed in", Log.ToString());
        Do("press Leaderboard", "press Achievement");
        Assert.Contains("[Play Games] signed in", Log.ToString());
        Assert.Contains("[Play Games] leaderboard", Log.ToString());
        Assert.Equal(7, PlayGamesPlatform.Instance.scores["LEADERBOARD_ID"]);
        Assert.Contains("[Play Games] achievements: none yet", Log.ToString());
    }

    [Fact]
    public void ShareSendsAScreenshotToTheShareSheet()
    {
        StartPastTutorial();
        Do("press Share", "wait 0.1");
        Assert.Matches("\\[Android\\] thecyravan.com.nativeshare.NativeShare.shareImage\\(\"Can you beat my score\\?\", \"Download this amazing game!\", <[0-9]+ characters>\\)", Log.ToString());
    }

    [Fact]
    public void NavigationLoadsEachLevelAndBack()
    {
        StartPastTutorial();
        // Each button is paired with the level it should load, and Back is expected to return to
        // GamePlay every time.
        foreach (var (button, level) in new[] { ("Stat", "Stat"), ("PurchasePage", "Purchase"), ("Language", "Language"), ("MoreGames", "More") })
        {
            Do("press " + button, "wait 0.1");
            Assert.Equal(level, Application.loadedLevelName);
            Do("press Back", "wait 0.1");
            Assert.Equal("GamePlay", Application.loadedLevelName);
        }
    }
}
