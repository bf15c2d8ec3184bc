/*
 * Connects the game to Google Play Games and Facebook. It activates the Play Games platform, signs
 * in silently when a stored flag allows it, and reports the score and achievements through Unity's
 * Social API once the local user is authenticated. Achievements are checked every frame against
 * ScoreManager.score. The leaderboard and achievement screens sign in first when needed and show a
 * localized error popup if that fails. Facebook is initialized on start and used for link sharing
 * and app invites, each reporting success to the caller through a bool callback, and a coroutine
 * captures the screen into a texture for the share API.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GooglePlayGames;
using Facebook.Unity;
using System;
using System.Linq.Expressions;

public class SocialService : MonoBehaviour {
    /// <summary>
    /// PlayerPrefs key for the remembered sign-in state; SetLoginStatus gives its inverted
    /// encoding.
    /// </summary>
    const string IS_LOGGED_IN = "CS_IS_LOGGED_IN";

    /// <summary>
    /// Set by the first instance to run Awake; later instances leave it unchanged.
    /// </summary>
    public static SocialService Instance;

    /// <summary>
    /// Maps a score to the achievement reported when ScoreManager.score equals that key exactly;
    /// only exact equality matches.
    /// </summary>
    Dictionary<int, string> ACHIEVEMENT_IDS = new Dictionary<int, string>{
        {5, "ACHIEVEMENT_ID_5"},
        {10, "ACHIEVEMENT_ID_10"},
        {25, "ACHIEVEMENT_ID_25"},
        {50, "ACHIEVEMENT_ID_50"},
        {100, "ACHIEVEMENT_ID_100"},
        {200, "ACHIEVEMENT_ID_200"},
        {500, "ACHIEVEMENT_ID_500"}
    };

    void Awake() {
        Init();
    }

    /// <summary>
    /// Activate comes before CheckLogin because it makes Play Games the active Social platform that
    /// Login authenticates against.
    /// </summary>
    void Start () {
        PlayGamesPlatform.Activate();
        CheckLogin();
        InitFacebook();
    }

    void Init() {
        if(Instance == null) {
            Instance = this;
        }
    }

    /// <summary>
    /// While the score equals a key, the unlock is reported on every frame, and UnlockAchievement
    /// drops it unless the user is authenticated.
    /// </summary>
    void Update() {
        if (ACHIEVEMENT_IDS.ContainsKey(ScoreManager.score)) {
            UnlockAchievement(ACHIEVEMENT_IDS[ScoreManager.score]);
        }
    }

    /// <summary>
    /// Initializes the SDK once; if it is already initialized, only the app activation event is
    /// logged.
    /// </summary>
    public void InitFacebook() {
        if (!FB.IsInitialized)
        {
            FB.Init(InitCallback, OnHideUnity);
        }
        else
        {
            FB.ActivateApp();
        }
    }

    /// <summary>
    /// Called by FB.Init when initialization finishes; activation is logged only on success,
    /// otherwise a message goes to the console.
    /// </summary>
    private void InitCallback ()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    /// <summary>
    /// Passed to FB.Init as the hide-Unity handler; it does nothing, so the game is left as it is
    /// while Facebook UI covers it.
    /// </summary>
    private void OnHideUnity(bool isGameShown)
    {
    }

    /// <summary>
    /// Shares the app link with a localized title and description and an image; the callback gets
    /// true only when the dialog was not cancelled and the error text is null or empty.
    /// </summary>
    public static void ShareOnFacebook (Action<bool> success) {
        FB.ShareLink(new System.Uri("https://fb.me/APP_LINK_ID"),
                     Localize.Instance.GetTextValue(Localize.GetMemberName(()=>Messages.shared_title)), Localize.Instance.GetTextValue(Localize.GetMemberName(()=>Messages.download_this_amazing_game)),
                     new System.Uri("https://images.example/app_icon.png"),
            delegate (IShareResult result){
                if (!result.Cancelled && (result.Error == null || result.Error == string.Empty)) {
                    success(true);
                } else {
                    success(false);
                }
            });
    }

    /// <summary>
    /// Sends an app invite with the same link and image; the cancel flag and error are logged
    /// before the same success test as ShareOnFacebook.
    /// </summary>
    public static void InviteOnFacebook (Action<bool> success) {
        FB.Mobile.AppInvite(new System.Uri("https://fb.me/APP_LINK_ID"), new System.Uri("https://images.example/app_icon.png"),
            delegate (IAppInviteResult result) {
                Debug.Log(result.Cancelled + " " + result.Error);
                if (!result.Cancelled && (result.Error == null || result.Error == string.Empty)) {
                    success(true);
                } else {
                    success(false);
                }
            });
    }

    /// <summary>
    /// Signs in silently at start when the stored flag says the user was signed in, ignoring the
    /// result. On a first launch the key is absent and GetInt returns 0, which counts as signed in,
    /// so sign-in is attempted.
    /// </summary>
    void CheckLogin() {
        if (IsAlreadyLoggedIn()) {
            Login(delegate(bool success) {
            });
        }
    }

    /// <summary>
    /// If the user is already authenticated, success(true) runs at once on the caller's stack;
    /// otherwise it runs later from the Authenticate callback, after the flag is saved.
    /// </summary>
    public static void Login(Action<bool> success) {
        if (!Social.localUser.authenticated) {
            Social.localUser.Authenticate(delegate(bool done) {
                if(done) {
                    SetLoginStatus(true);
                    success(true);
                    // Pushes the stored high score right after sign-in, so the best score reaches
                    // the leaderboard even if it was set while signed out.
                    SetScore(ScoreManager.highScore);
                } else {
                    SetLoginStatus(false);
                    success(false);
                }
            });
        } else {
            success(true);
        }
    }

    /// <summary>
    /// Reports 100 percent progress, which unlocks the achievement; it is skipped silently when not
    /// authenticated, and the result is ignored.
    /// </summary>
    public static void UnlockAchievement(string id) {
        if (Social.localUser.authenticated) {
            Social.ReportProgress(id, 100.0, delegate(bool success) {
            });
        }
    }

    /// <summary>
    /// Reports to a single fixed leaderboard id; nothing happens when not authenticated.
    /// </summary>
    public static void SetScore(int score) {
        if (Social.localUser.authenticated) {
            Social.ReportScore(score, "LEADERBOARD_ID", delegate(bool success) {
            });
        }
    }

    /// <summary>
    /// Opens the leaderboard at once when authenticated; otherwise it signs in first and opens it
    /// on success, or shows a localized network error popup on failure.
    /// </summary>
    public static void ShowLeaderBoard() {
        if (Social.localUser.authenticated) {
            Social.ShowLeaderboardUI();
        } else {
            Login(delegate(bool success) {
                if (success) {
                    Social.ShowLeaderboardUI();
                } else {
                    Notification.Notify.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(()=>Messages.oops)), Localize.Instance.GetTextValue(Localize.GetMemberName(()=>Messages.there_was_a_problem_connection_to_the_network)), Notification.TYPE.ERROR);
                }
            });

        }
    }

    /// <summary>
    /// Same flow as ShowLeaderBoard, for the achievements screen.
    /// </summary>
    public static void ShowAchievement() {
        if (Social.localUser.authenticated) {
            Social.ShowAchievementsUI();
        } else {
            Login(delegate(bool success) {
                if (success) {
                    Social.ShowAchievementsUI();
                } else {
                    Notification.Notify.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(()=>Messages.oops)), Localize.Instance.GetTextValue(Localize.GetMemberName(()=>Messages.there_was_a_problem_connection_to_the_network)), Notification.TYPE.ERROR);
                }
            });
        }
    }

    /// <summary>
    /// Saves the signed-out state before signing out of Play Games, so the next start skips the
    /// silent sign-in in CheckLogin.
    /// </summary>
    public static void LogOut() {
        SetLoginStatus(false);
        PlayGamesPlatform.Instance.SignOut();
    }

    /// <summary>
    /// A stored 0 means signed in, so a missing key reads as signed in.
    /// </summary>
    static bool IsAlreadyLoggedIn() {
        return PlayerPrefs.GetInt(IS_LOGGED_IN) == 0;
    }

    /// <summary>
    /// Writes 0 for signed in and 1 for signed out, the reverse of a plain bool-to-int mapping.
    /// </summary>
    static void SetLoginStatus(bool loggedIn) {
        PlayerPrefs.SetInt(IS_LOGGED_IN, (loggedIn) ? 0 : 1);
    }

    /// <summary>
    /// Reads a per-achievement flag stored under the achievement id, where 1 means unlocked.
    /// </summary>
    static bool IsAchievementAlreadyUnlocked(string id) {
        return PlayerPrefs.GetInt(id) == 1;
    }

    /// <summary>
    /// Starts the capture coroutine, which needs this component to be active, unlike the static
    /// methods.
    /// </summary>
    public void Share(string title, string message) {
        StartCoroutine(Sharing(title, message));
    }

    IEnumerator Sharing(string title, string message) {
        // Waiting until the end of the frame lets rendering finish, so ReadPixels copies the
        // complete frame.
        yield return new WaitForEndOfFrame();

        int width = Screen.width;
        int height = Screen.height;
        // RGB24 without mipmaps; ReadPixels copies the whole screen from the bottom-left corner,
        // and Apply uploads the pixels before sharing.
        var tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();

        Services.API.ShareAPI.ShareImage(title, message, tex);
        // ShareImage has encoded the pixels, so the texture is released.
        Destroy(tex);
    }
}
