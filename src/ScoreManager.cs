/*
 * Keeps the run's score in static fields, updates the in-game and game-over texts, and stores the
 * best and last scores in PlayerPrefs. SaveHighScore saves a new best and reports it to
 * SocialService. It shows the new-best holder and particles only when an earlier best above zero
 * existed.
 */
using System.Linq.Expressions;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour {

    public static ScoreManager Instance = null;

    public static int score;

    public static int lastScore;

    public Text
        UIGamePlayScore,
        UIGameOverScore,
        UIGameOverHighScore;

    /// <summary>
    /// Read from PlayerPrefs on every access, giving 0 before any best is saved.
    /// </summary>
    public static int highScore {
        get {
            return PlayerPrefs.GetInt(CONSTANT.KEY_HS);
        }
    }

    void Awake() {
        if (Instance == null) {
            Instance = this;
        }
    }

    public void IncreaseScore() {
        score++;

        UIGamePlayScore.gameObject.transform.localScale = PV.V_1_1_1;
        UIGamePlayScore.text = score.ToString();
    }

    public void SaveHighScore() {

        int hs = PlayerPrefs.GetInt(CONSTANT.KEY_HS);

        if (score > hs) {
            PlayerPrefs.SetInt(CONSTANT.KEY_HS, score);

            // On a first run the stored best is 0, so a score of 5 is saved without the
            // celebration; a later 7 against a best of 5 shows it.
            if (hs > 0) {
                ContextMenu.Instance.hsHolder.SetActive(true);
                ContextMenu.Instance.hsParticle.gameObject.SetActive(true);
            }

            SocialService.SetScore(score);

            hs = score;
        }

        // Shows the updated best when a new one was just saved, otherwise the stored best.
        UIGameOverHighScore.text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.best)) + " " + hs.ToString();
    }

    public void SetScoreToGameOverUI() {
        UIGameOverScore.text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.score)) + " " + score.ToString();
    }

    public static void SaveLastScore() {
        PlayerPrefs.SetInt("lastScore", score);
    }

    public static int GetLastScore() {
        return PlayerPrefs.GetInt("lastScore");
    }

    /// <summary>
    /// Adds one unit of virtual currency per call and refreshes the context menu's balance text.
    /// </summary>
    public static void GiveCurrency() {

        IStore.Give(IStoreIDS.VIRTUAL_CURRENCY, 1);

        ContextMenu.Instance.UIRubyBalance.text = IStore.GetBalance(IStoreIDS.VIRTUAL_CURRENCY).ToString();
    }
}
