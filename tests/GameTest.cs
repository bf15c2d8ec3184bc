using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does, on a PlayerPrefs file of its own, and plays it with the
/// example's commands; the stand-ins' lines are kept in Log.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter Log = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "game-tests-playerprefs.txt"));
        Console.SetOut(Log);
        PlayerPrefs.DeleteAll();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Environment.SetEnvironmentVariable("ADS_CLOSE_VIDEO_EARLY", null);
        Environment.SetEnvironmentVariable("PLAY_GAMES_OFFLINE", null);
    }

    /// <summary>
    /// A start of the program: the scripts' static state is as a new process has it.
    /// </summary>
    protected void Start()
    {
        GlobalData.isInGamePlay = GlobalData.isInGameOver = GlobalData.isInPause = GlobalData.isInTutorial = false;
        ScoreManager.score = 0;
        RateApp.isNeedToShow = false;
        SetStatic(typeof(AdScheme), "LAST_AD_GAME_COUNTER", 0);
        SetStatic(typeof(AdScheme), "LAST_AD_TIME_COUNTER", 0f);
        SetStatic(typeof(AdScheme), "IN_REVIVAL", false);
        SetStatic(typeof(IStoreEvents), "isRestoreTransactionInitialized", false);
        SetStatic(typeof(AdService), "interstitial", null);
        Host.Start();
    }

    /// <summary>
    /// A returning player, past the tutorial.
    /// </summary>
    protected void StartPastTutorial()
    {
        PlayerPrefs.SetInt("IsFirstTime", 1);
        Start();
    }

    protected static void SetStatic(Type type, string field, object value)
    {
        type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, value);
    }

    protected static void Do(params string[] commands)
    {
        foreach (string command in commands) Host.Execute(command);
    }

    protected static float Offset { get { return StairManager.Instance.lastActiveStair.Body.transform.localPosition.z; } }

    /// <summary>
    /// Taps each moving stair when it passes the centre, at most two stairs ahead of the one the
    /// ball is bound for, until the score is reached.
    /// </summary>
    protected static void PlayTo(int score)
    {
        for (int frame = 0; ScoreManager.score < score; frame++)
        {
            Assert.True(frame < 3000 && !GlobalData.isInGameOver, "the game stopped at " + ScoreManager.score);
            Node bound = GamePlay.Instance.currentNode;
            Stair fixedStair = StairManager.Instance.lastFixedStair;
            if (GlobalData.isInGamePlay && StairManager.Instance.lastActiveStair.isToMove && Math.Abs(Offset) < 0.06f && (fixedStair == bound.stair || fixedStair == bound.nextNode.stair)) Do("tap");
            else Host.Run(Engine.FrameTime);
        }
    }

    /// <summary>
    /// Lets the ball land on a moving stair: it falls, and the level is loaded again. Gives the
    /// score of the game.
    /// </summary>
    protected static int Miss()
    {
        for (int frame = 0; !GlobalData.isInGameOver; frame++)
        {
            Assert.True(frame < 1000, "no game over");
            Host.Run(Engine.FrameTime);
        }
        int score = ScoreManager.score;
        for (int frame = 0; GlobalData.isInGameOver; frame++)
        {
            Assert.True(frame < 1000, "no reload");
            Host.Run(Engine.FrameTime);
        }
        Host.Run(0.5f);
        return score;
    }

    /// <summary>
    /// The visible text of parent/name, or null.
    /// </summary>
    protected static string Shown(string name)
    {
        foreach (Text text in Object.FindObjectsOfType<Text>())
            if (text.transform.parent.gameObject.name + "/" + text.gameObject.name == name) return text.text;
        return null;
    }
}
