/*
 * Keeps lifetime statistics in PlayerPrefs: games played, summed score, seconds played and a
 * first-launch flag, with readers that format them as strings for display. Time is counted by an
 * Invoke that reschedules itself once per second until StopCountingSeconds cancels it.
 */
using UnityEngine;
using System;

public class Stat : MonoBehaviour {
    const string TOTAL_SCORE = "stat_TotalScore";
    const string GAME_PLAYED = "stat_GamePlayed";
    const string TIME_SPENT = "stat_TimeSpent";

    public static Stat Instance;

    void Awake() {
        if (Instance == null) {
            Instance = this;
        }
    }

    public static void SetGamePlayCounts() {
        int gamePlayCounts = PlayerPrefs.GetInt(GAME_PLAYED);
        gamePlayCounts += 1;
        PlayerPrefs.SetInt(GAME_PLAYED, gamePlayCounts);
    }

    public static void SetScore() {
        int score = PlayerPrefs.GetInt(TOTAL_SCORE);
        // Adds ScoreManager.score to the running total; each call adds it again.
        PlayerPrefs.SetInt(TOTAL_SCORE, (score + ScoreManager.score));
    }

    public void CountSeconds() {
        int time = PlayerPrefs.GetInt(TIME_SPENT);
        time += 1;
        PlayerPrefs.SetInt(TIME_SPENT, time);
        // Schedules itself again in one second, so a single call keeps counting until cancelled.
        Invoke("CountSeconds", 1f);
    }

    public void StopCountingSeconds() {
        // CancelInvoke with no argument cancels every pending Invoke on this component.
        CancelInvoke();
    }

    public static TimeSpan GetTotalTime() {
        return TimeSpan.FromSeconds(PlayerPrefs.GetInt(TIME_SPENT));
    }

    public static string GetTotalGamePlayed() {
        return PlayerPrefs.GetInt(GAME_PLAYED).ToString();
    }

    public static string GetBestScore() {
        return PlayerPrefs.GetInt(CONSTANT.KEY_HS).ToString();
    }

    public static string GetTotalScore() {
        return PlayerPrefs.GetInt(TOTAL_SCORE).ToString();
    }

    public static string GetAVG() {
        int avg = 0;
        try {
            // Integer division truncates, so 25 total over 4 games gives 6. With no games played
            // the divisor is 0 and the catch returns "0".
            avg = PlayerPrefs.GetInt(TOTAL_SCORE) / PlayerPrefs.GetInt(GAME_PLAYED);
            return avg.ToString();
        } catch (DivideByZeroException) {
            return 0 + string.Empty;
        }
    }

    public static string GetTimeSpent() {
        if (GetTotalTime().TotalHours >= 1) {
            // Example: 3725 seconds becomes "1h 2m 5s". Whole days count as hours.
            return (int) GetTotalTime().TotalHours + "h " + GetTotalTime().Minutes + "m " + GetTotalTime().Seconds + "s";
        } else if (GetTotalTime().Minutes >= 1 && GetTotalTime().Hours < 1) {
            // Example: 125 seconds gives "2m 5s".
            return GetTotalTime().Minutes + "m " + GetTotalTime().Seconds + "s";
        }

        // Under a minute only seconds show, for example "42s".
        return (GetTotalTime().Seconds) + "s";
    }

    public static bool IsFirstTime() {
        // A missing key reads as 0, so this returns true once and false on every later call.
        if (PlayerPrefs.GetInt("IsFirstTime") == 0) {
            PlayerPrefs.SetInt("IsFirstTime", 1);
            return true;
        }
        return false;
    }
}
