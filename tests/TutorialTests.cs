/*
 * Follows the first-run tutorial from the splash to the second result. No edit is given to Boot,
 * so the save deleted in the constructor makes the scene start the tutorial from the beginning.
 * TapThrough taps each caption as soon as its arrow appears and collects the text, so the whole
 * list can be compared with the TutorialMessage arrays. Between captions the test checks that the
 * game waits: the ball and timer are held, buttons are switched off, the gift is added and the
 * tutorial number is saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using S = GameManager.Status;
using C = TutorialCommand.Cmd;

/// <summary>初回のチュートリアル (ボスの秘密は EnemyTests)</summary>
public class TutorialTests : Play
{
    const string Caption = "Canvas/Tutorial/Root/Text";
    /// <summary>
    /// The step the tutorial is on; the tests wait for a given step as a signal.
    /// </summary>
    static C Cmd => TutorialManager.Instance.CurrentCmd;

    // 字幕が出きる (矢印が出る) たびにタップして読み進め、読んだ字幕を返す
    static List<string> TapThrough(Func<bool> done)
    {
        var read = new List<string>();
        // The cap of 20 ends the loop if done never becomes true; each round of the loop still
        // asserts that the arrow or done appears within 5 s.
        while (read.Count < 20)
        {
            Assert.True(Until(() => done() || Shown("Canvas/Tutorial/Root/Arrow"), 5));
            // Until returns for either condition, so done is checked again before a caption is
            // read.
            if (done()) break;
            read.Add(Text(Caption));
            Run("tap", "wait 0.1");
        }
        return read;
    }

    static void Shot()
    {
        Run("tap");
        PlayOut();
        OpenResult();
    }

    [Fact]
    public void FirstRunScriptFromSplashToTheSecondResult()
    {
        Boot("game");
        Assert.True(Shown("Canvas/Splash"));

        // スプラッシュの字幕と前置き: タップしてもゲームは始まらない
        List<string> read = TapThrough(() => Shown("Canvas/Hud/TapToStart"));
        Assert.False(Shown("Canvas/Splash"));
        Assert.Equal(TutorialMessage.Text0.Concat(TutorialMessage.Text1), read);
        Assert.Equal(S.PreGame, Game.StatusGame);

        // 開始: 反射の前でボールと時間が止まる。Shot の段より前の Shot ボタンは効かない
        Run("tap", "click Canvas/Shot/ButtonShot", "wait 0.1");
        Assert.True(Game.IsGame);
        Assert.True(Until(() => Cmd == C.TextTap, 5));
        float timer = Game.Timer;
        Assert.Equal(Define.TutorialPauseBallPosY, Game.BallObject.transform.position.y);
        Assert.Equal(TutorialMessage.Text2, TapThrough(() => Cmd == C.TapScreen));
        // The timer stayed the same through all the captions.
        Assert.Equal(timer, Game.Timer);

        // タップで反射して再開
        Run("tap");
        Assert.True(Shown("Stage/Stage1/Wall/lower"));
        Run("wait 0.5");
        Assert.True(Game.Timer < timer);

        // 時間切れで発射、上空で止まって字幕
        Assert.True(Until(() => {
            if (Game.StatusGame == S.Retry) Run("tap");
            return Cmd == C.TextTap;
        }, 30));
        Assert.Equal(S.Shot, Game.StatusGame);
        Assert.Equal(TutorialMessage.Text3, TapThrough(() => Cmd == C.WaitResult));

        // 結果: 字幕、1000 ポイントの贈り物、ショップへ
        Assert.True(Until(() => Shown("Canvas/ResultPopup"), 20));
        var first = Param.Point;
        OpenResult();
        // Retry stays off until the captions on the result screen are read.
        Assert.False(On("Canvas/Result/Default/Retry"));
        Assert.Equal(TutorialMessage.Text4, TapThrough(() => On("Canvas/Result/Default/Shop")));
        // The 1000-point gift is added on top of the round's points.
        Assert.Equal(first + 1000, Param.Point);
        Assert.Equal(Utility.GetTextBigValue(Define.TEXT_RESULT_TOTAL_POINT2, first + 1000), Text("Canvas/Result/Point"));
        Assert.Equal((first + 1000).ToString(), SaveManager.Instance.Param.Point);
        Assert.Equal(2, SaveManager.Instance.Config.TutorialNo);

        // ショップで全部 Lv5 にして戻り、リトライ
        Run("click Canvas/Result/Default/Shop");
        // Back is off until the shop steps are done.
        Assert.False(On("Canvas/Result/Shop/Back"));
        foreach (string item in new[] { "Size", "Power", "Num", "Speed", "Growth" })
        {
            // Four clicks take an item from LV.1 to LV.5, after which the tutorial turns its
            // button off.
            Run("click Canvas/Result/Shop/" + item, "click Canvas/Result/Shop/" + item,
                "click Canvas/Result/Shop/" + item, "click Canvas/Result/Shop/" + item);
            Assert.Equal("LV.5", Text("Canvas/Result/Shop/" + item + "/Level"));
            Assert.False(On("Canvas/Result/Shop/" + item));
        }
        Assert.True(On("Canvas/Result/Shop/Back"));
        Run("wait 0.1", "click Canvas/Result/Shop/Back");
        Assert.True(On("Canvas/Result/Default/Retry"));
        var old = Game;
        Run("click Canvas/Result/Default/Retry");
        Assert.True(Until(() => Game != old && Game.StatusGame == S.PreGame, 2));

        // 二回目の結果で最後の字幕、チュートリアル終了を保存
        Assert.Equal(5, Param.BallGrowth);
        Shot();
        Assert.Equal(TutorialMessage.Text5, TapThrough(() => Cmd == C.ShowAd));
        SaveManager.Instance.Load();
        Assert.Equal(Define.TUTORIAL_LAST_NO, SaveManager.Instance.Config.TutorialNo);
    }
}
