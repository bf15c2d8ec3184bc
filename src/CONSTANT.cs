/*
 * Shared string constants for Facebook and store links, leaderboard and key strings, and the menu
 * UI tag. Other scripts read them, such as the Like button handler.
 */
using UnityEngine;

public class CONSTANT {

    public const string FB_APP_LINK = "https://fb.me/FACEBOOK_APP_LINK_ID";
    public const string FB_IMAGE = "https://cdn.example/images/game-icon.png";
    public const string FB_PAGE_LINK = "https://www.facebook.com/SampleGamePage";
    public const string KEY_HS = "key_hs";
    public const string LEADERBOARD_ID = "LEADERBOARD_ID_PLACEHOLDER";
    public const string RATE_URL = "https://play.google.com/store/apps/details?id=com.ralvetro.dropple";
    public const string TAG_MENU_UI = "UIMenu";
    public const string KEY_FIRST_AD_SERVED = "FirstAdServed";
}
