/*
 * Checks the result screen's buttons: the reward video offered once every VIDEO_INTERVAL results,
 * the sign-in and leaderboard buttons, and sharing. Each test boots with a finished tutorial and
 * plays a round through Round or ToResult. It then clicks under the Default path and checks UI
 * text, saved values and tagged lines such as [Ads], [Social] and [Android] in the captured
 * console output. Output() is called before a click so the later Contains only sees lines caused
 * by that click.
 */
using System.IO;
using System.Numerics;
using UnityEngine;
using Xunit;

/// <summary>プレゼント動画, シェア, ランキング (結果画面のボタン)</summary>
public class ResultScreenTests : Play
{
    /// <summary>
    /// Ends with a slash so that button names can be appended directly.
    /// </summary>
    const string Default = "Canvas/Result/Default/";

    [Fact]
    public void EveryFourthResultOffersAVideoThatPaysFourTimesTheRound()
    {
        Boot("game", save => { });
        // If VIDEO_INTERVAL were 4, results 1 to 3 would show no Present button and result 4 would
        // show it.
        for (int n = 1; n < Define.VIDEO_INTERVAL; n++)
        {
            ToResult("0");
            Assert.False(Shown(Default + "Present"));
            Run("click " + Default + "Retry");
            // Game is checked for null because the retry reloads the scene and the instance is
            // briefly replaced.
            Assert.True(Until(() => Game != null && Game.StatusGame == GameManager.Status.PreGame, 5));
        }
        // Two seconds of play so the round earns points, since four times zero would prove
        // nothing.
        ToResult("2");
        Assert.True(Shown(Default + "Present"));
        Assert.True(Param.GetPoint > 0);
        // The video adds four rounds' worth on top of the current Point: Point 130 with GetPoint
        // 30 gives 250.
        BigInteger expected = Param.Point + Param.GetPoint * 4;

        Output();
        Run("click " + Default + "Present", "wait 2");
        Assert.Contains("[Ads] rewarded video plays", Output());
        Assert.False(Shown(Default + "Present"));
        Assert.Equal(Utility.GetTextBigValue(Define.TEXT_RESULT_TOTAL_POINT2, expected), Text("Canvas/Result/Point"));
        Assert.Equal(expected.ToString(), SaveManager.Instance.Param.Point);
    }

    [Fact]
    public void RankingShowsTheBoardAndSignInBringsTheRank()
    {
        // タイトルから起動 (サインイン) して一回遊ぶ。点はランキングへ
        Boot("title", save => save.Param.TotalPoint = "800");
        Run("wait 2.5");
        Round("0");

        // 起動時のサインインに失敗していたら、結果画面にサインインボタン
        ParameterManager.RankingStatic = -1;
        // Overridden after the round and before the result opens, so the screen shows the
        // RankingOff branch.
        OpenResult();
        Assert.False(Shown(Default + "RankingOn"));
        Run("click " + Default + "RankingOff/SignIn");
        // Rank "1" because the local user is the only entry on the board.
        Assert.Equal("1", Text(Default + "RankingOn/Rank"));
        Assert.False(Shown(Default + "RankingOff"));

        Run("click " + Default + "Ranking");
        string board = Output();
        Assert.Contains("[Social] ShowLeaderboardUI", board);
        Assert.Contains(Define.RANKING_ID + ": 1. local user", board);
    }

    [Fact]
    public void ShareCopiesTheImageAndSendsATwitterIntent()
    {
        // Deleted first so that File.Exists afterwards proves this share wrote the image;
        // File.Delete does nothing when the file is absent.
        string image = Path.Combine(Application.persistentDataPath, "share.png");
        File.Delete(image);
        Boot("game", save => { });
        ToResult("0");
        Output();
        Run("click " + Default + "Share", "wait 0.2");
        Assert.True(File.Exists(image));
        string android = Output();
        // The Android calls are logged as text, so each expected call is matched as one substring
        // of the output.
        foreach (string call in new[] {
            "new android.content.Intent()",
            "android.content.Intent.setPackage(\"com.twitter.android\")",
            "android.content.Intent.setAction(\"android.intent.action.SEND\")",
            "android.content.Intent.putExtra(\"android.intent.extra.TEXT\", \"" + Define.SHARE_TWITTER_COMMENT + "\")",
            "android.net.Uri.parse(\"file://" + image + "\")",
            "com.unity3d.player.UnityPlayer.currentActivity.startActivity(android.content.Intent)" })
        {
            Assert.Contains("[Android] " + call, android);
        }
    }

    // sec 秒遊んで (2 秒なら点が入る) 発射し、結果ポップアップまで
    static void Round(string sec)
    {
        Run("tap", "wait " + sec);
        PlayOut();
    }

    static void ToResult(string sec)
    {
        Round(sec);
        OpenResult();
    }
}
