/*
 * Sends a named custom event, without parameters, to Unity Analytics.
 */
using UnityEngine.Analytics;

public class AnalyticsService {

    public static void Report(string eventName) {
        Analytics.CustomEvent(eventName);
    }
}
