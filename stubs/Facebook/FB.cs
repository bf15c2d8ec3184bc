// Stand-in for the Facebook SDK for Unity, not the real SDK: its dialogs print what is shared or
// sent and report it done (not cancelled, no error).
using System;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        bool Cancelled { get; }
        string Error { get; }
    }

    public interface IShareResult : IResult { }

    public interface IAppInviteResult : IResult { }

    class DialogResult : IShareResult, IAppInviteResult
    {
        public bool Cancelled { get { return false; } }
        public string Error { get { return null; } }
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// Unlike the SDK, which calls onHideUnity when its own interface hides or shows the game,
        /// this stub never calls onHideUnity, and it calls onInitComplete before Init returns.
        /// </summary>
        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            IsInitialized = true;
            Console.WriteLine("[Facebook] initialised");
            onInitComplete();
        }

        public static void ActivateApp() { Console.WriteLine("[Facebook] app activated"); }

        /// <summary>
        /// photoURL is ignored and no dialog opens: the callback runs before ShareLink returns,
        /// where the SDK waits for the player to finish the dialog.
        /// </summary>
        public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IShareResult> callback)
        {
            Console.WriteLine("[Facebook] shared " + contentURL + ": \"" + contentTitle + "\" - \"" + contentDescription + "\"");
            callback(new DialogResult());
        }

        public static class Mobile
        {
            /// <summary>
            /// previewImageUrl is ignored, and the callback runs at once, without the invite dialog
            /// the SDK shows.
            /// </summary>
            public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl, FacebookDelegate<IAppInviteResult> callback)
            {
                Console.WriteLine("[Facebook] invited friends to " + appLinkUrl);
                callback(new DialogResult());
            }
        }

        internal static void Reset() { IsInitialized = false; }
    }
}
