/*
 * Moves the game between menu, tutorial, play, pause, game over and revival by setting the
 * GlobalData flags that other components read, such as AdScheme's time counter. Start runs DoReset
 * and preloads three ruby effect particles under their parent. DoPlay sends first-time players
 * into the tutorial, and GamePlay.isPlayed keeps a round from starting twice. DoGameOver saves the
 * current difficulty values into their LAST_ copies and reloads the gameplay level. DoRevive
 * restores that difficulty and the saved last score before taking the normal play path.
 */
using System.Collections.Generic;
using UnityEngine;

public class Manage : MonoBehaviour
{
    public static Manage Instance;

    public GameObject rubyEffectsParent;
    public GameObject rubyEffectParticle;

    public List<GameObject> rubyParticleList = new List<GameObject>();


    private void Awake()
    {
        if (Instance == null)
            Instance = this;
    }

    void Start()
    {
        DoReset();
        ObjectPool.PreloadObjects(3, rubyEffectParticle, rubyEffectsParent.transform, rubyParticleList);
    }



    public void DoPlay()
    {
        //Tutorial mode
        if (Stat.IsFirstTime())
        {
            DoTutorial();
            return;
        }


        if (GamePlay.Instance.isPlayed)
            return;

        GamePlay.Instance.isPlayed = true;

        AnalyticsService.Report("Dropple - Game Play");
        Stat.SetGamePlayCounts();
        Stat.Instance.CountSeconds();

        Ball.Instance.DoJump(GamePlay.Instance.currentNode);

        // The play flag and the stairs switch on only once the callback reports that the menu is
        // hidden.
        ContextMenu.Instance.HideMenu(isHidden =>
        {
            if (isHidden)
            {
                GlobalData.isInGamePlay = true;
                StairManager.Instance.ActiveStairsBody();
            }
        });

    }

    public void DoTutorial()
    {
        if (GamePlay.Instance.isPlayed)
            return;

        GamePlay.Instance.isPlayed = true;
        // Taps stay off during the tutorial, and the current node is saved as the tutorial's
        // starting point.
        GamePlay.Instance.isAvailableToTap = false;

        AnalyticsService.Report("Dropple - Tutorial Mode");
        ContextMenu.Instance.UIRuby.gameObject.SetActive(false);
        ContextMenu.Instance.UIRubyBalance.gameObject.SetActive(false);
        GamePlay.Instance.tutorialNode = GamePlay.Instance.currentNode;
        GlobalData.isInTutorial = true;
        Ball.Instance.DoJump(GamePlay.Instance.currentNode);

        ContextMenu.Instance.HideMenu(isHidden =>
        {
            if (isHidden)
            {
                GlobalData.isInGamePlay = true;
                ContextMenu.Instance.tutorial.SetActive(true);

                StairManager.Instance.ActiveStairsBody();
            }                
        });
    }


    public void DoGameOver()
    {

        AnalyticsService.Report("Dropple - Game Over");

        Stat.SetScore();
        Stat.Instance.StopCountingSeconds();

        // Saves the current difficulty so that DoRevive can bring it back through
        // Difficulty.GetLastDifficulty.
        Difficulty.LAST_BALL_JUMP_DURATION = Difficulty.BALL_JUMP_DURATION;
        Difficulty.LAST_MIN_STAIR_MOVE_DURATION = Difficulty.MIN_STAIR_MOVE_DURATION;
        Difficulty.LAST_MAX_STAIR_MOVE_DURATION = Difficulty.MAX_STAIR_MOVE_DURATION;

        GlobalData.isInGameOver = true;
        GlobalData.isInGamePlay = false;
        ScoreManager.SaveLastScore();

        // Reloading the level runs Start again, which calls DoReset while isInGameOver is still
        // true.
        Navigation.Instance.LoadLevel(Navigation.LEVEL.GAMEPLAY);
    }

    public void DoReset()
    {
        AnalyticsService.Report("Dropple - Menu");

        // Ads are considered only when coming from a game over and only when that store item has
        // not been bought.
        if (GlobalData.isInGameOver && !IStore.IsPurchased(".removead"))
            AdScheme.Instance.ShowFullScreenAdIfAppropriate();

        ScoreManager.Instance.SetScoreToGameOverUI();
        ScoreManager.SaveLastScore();
        ScoreManager.Instance.SaveHighScore();
        RateApp.CheckForReviewApp();
        GlobalData.isInGameOver = false;
        GlobalData.isInGamePlay = false;
        GlobalData.isInTutorial = false;
        // The score is cleared only after it has been shown and saved as last score and high
        // score.
        ScoreManager.score = 0;

    }

    public void DoPause()
    {
        AnalyticsService.Report("Dropple - Pause");

        Notification.Notify.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.paused)),
                                     Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.resume_game)),
                                     Notification.TYPE.PAUSE);
        GlobalData.isInPause = true;
        // A time scale of zero stops time-scaled motion; DoResume sets it back to one.
        Time.timeScale = 0;
    }

    public void DoResume()
    {
        AnalyticsService.Report("Dropple - Game Play");

        Time.timeScale = 1;
    }

    public void DoRevive()
    {
        AnalyticsService.Report("Dropple - Revival Game Play");

        // The score saved at game over is restored before DoPlay starts the round again.
        ScoreManager.score = ScoreManager.GetLastScore();

        Difficulty.GetLastDifficulty();

        DoPlay();        
    }
}
