using GooglePlayGames;
using UnityEngine;
using Xunit;

public class JobTests : GameTest
{
    [Fact]
    public void Play()
    {
        StartPastTutorial();
        Do("press Play");
        PlayTo(12);
        Assert.Equal("12", Shown("Hud/Score"));
        Assert.Equal(0.8f, Difficulty.BALL_JUMP_DURATION);
        int score = Miss();
        Assert.Equal("SCORE " + score, Shown("GameOver/Score"));
        Assert.Equal("BEST " + score, Shown("GameOver/Best"));
        Assert.Equal(score, PlayerPrefs.GetInt("key_hs"));
        Assert.Equal(score, PlayGamesPlatform.Instance.scores["LEADERBOARD_ID"]);
        Assert.Equal(new[] { "ACHIEVEMENT_ID_5", "ACHIEVEMENT_ID_10" }, PlayGamesPlatform.Instance.achievements);
        Assert.Equal("1", Stat.GetTotalGamePlayed());
        Assert.Equal(score.ToString(), Stat.GetTotalScore());
    }
}
