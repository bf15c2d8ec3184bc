/// <summary>
/// Kinds of full-screen ad: none, an interstitial, or a rewarded one.
/// </summary>
public enum FullScreenAdType {
    NONE,
    INTERSTITIAL,
    REWARDED
}
