/*
 * Fills the statistics screen once in Start, reporting an analytics event and copying each
 * formatted value from Stat into its text field.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatPage : MonoBehaviour {
    public Text UIBestScore, UIGamePlayed, UITotalScore, UIAvg, UITimeSpent;

    void Start () {
        AnalyticsService.Report("Dropple - Stat");

        UIBestScore.text = Stat.GetBestScore();
        UIGamePlayed.text = Stat.GetTotalGamePlayed();
        UITotalScore.text = Stat.GetTotalScore();
        UIAvg.text = Stat.GetAVG();
        UITimeSpent.text = Stat.GetTimeSpent();
    }
}
