/*
 * Asks for a store review once: when the saved flag is still 0 and at least 20 games have been
 * played, it sets the flag and opens the RATE popup. Rate sets the same flag and opens the store
 * page directly.
 */
using System.Linq.Expressions;
using UnityEngine;
using UnityEngine.Analytics;

public class RateApp : MonoBehaviour {

    public const string REVIEW_KEY = "reviewKey";

    public static bool isNeedToShow;

    public static void CheckForReviewApp() {

        if (PlayerPrefs.GetInt(REVIEW_KEY) == 0) {

            // GET TOTAL GAMES
            int totalGames = int.Parse(Stat.GetTotalGamePlayed());

            // With 19 games played nothing happens; at 20 or more, the prompt is shown.
            if (totalGames >= 20) {

                isNeedToShow = true;

                ShowReview();
            }
        }
    }

    public static void ShowReview() {

        PlayerPrefs.SetInt(REVIEW_KEY, 1);

        Notification.Notify.OpenPopUp(
                Localize.Instance.GetTextValue(Localize.GetMemberName(() =>Messages.rate)),
                Localize.Instance.GetTextValue(Localize.GetMemberName(() =>Messages.if_you_like_this_game)),
                Notification.TYPE.RATE);
    }

    public static void Rate() {

        PlayerPrefs.SetInt(REVIEW_KEY, 1);

        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.dropple");
    }
}
