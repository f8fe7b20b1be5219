/*
 * Plays single rounds: pre-game, bouncing with the reflector, the shot through the enemies,
 * failure and resuming, the result and retry. Tests move the game with taps and waits, step frames
 * through Until, and then read GameManager status, ParameterManager counters, HUD text, the
 * reloaded save and the console log. Frames are counted at 30 per second, the same rate Until
 * uses, so times measured in frames line up with the Timer and HUD values.
 */
using System.Globalization;
using System.Numerics;
using UnityEngine;
using Xunit;
using S = GameManager.Status;

/// <summary>プレイ, 発射, 失敗, 結果, リトライ</summary>
public class RoundTests : Play
{
    /// <summary>
    /// Read fresh on every call, because after a retry Game is a different instance.
    /// </summary>
    static Vector3 BallPos => Game.BallObject.transform.position;

    [Fact]
    public void TapStartsFifteenSecondsOfBouncingWithTheReflector()
    {
        Boot("game", save => { });
        Run("wait 1");
        Assert.Equal(S.PreGame, Game.StatusGame);
        Assert.True(Shown("Canvas/Hud/TapToStart"));
        // A fresh round starts at 15 seconds, shown with two decimals.
        Assert.Equal("15.00", Text("Canvas/Hud/Time"));

        Run("tap");
        Assert.True(Game.IsGame);
        Assert.False(Shown("Canvas/Hud/TapToStart"));

        // 壁で跳ねるとバウンド数とエネルギーが増える
        Assert.True(Until(() => Param.BoundNum > 0, 3));
        // One more short wait so the HUD catches up with the counters before its text is compared.
        Run("wait 0.1");
        Assert.Equal(Param.BoundNum.ToString(), Text("Canvas/Hud/Bound"));
        Assert.True(Param.Energy > 0);
        Assert.Equal(Utility.GetTextBigValue(Define.TEXT_ENERGY, Param.Energy), Text("Canvas/Hud/Energy"));

        // 落ちてきたボールを下でタップ: 反射板が出て、ジャストで跳ね返す
        Assert.True(Until(() => BallPos.y < 4.5f && Game.Ball.RigidVelocityY < 0, 5));
        int bound = Param.BoundNum;
        Run("tap");
        Assert.True(Shown("Stage/Stage1/Wall/lower"));
        Assert.True(Until(() => Param.BoundNum > bound, 1));
        Assert.True(Game.Ball.RigidVelocityY > 0);
        Assert.True(Param.JustBoundNum > 0);
        Run("wait 0.5");
        Assert.False(Shown("Stage/Stage1/Wall/lower"));
        Assert.True(Game.IsGame);

        // 時間はプレイ中だけ減り、15 秒で発射へ (落ちたらタップで戻す)
        float shown = float.Parse(Text("Canvas/Hud/Time"), CultureInfo.InvariantCulture);
        // About one to ten seconds of the 15 have passed by now, depending on how the bounces
        // went.
        Assert.InRange(shown, 5f, 14.5f);
        // Precision 2 matches the two decimals shown in the HUD.
        Assert.Equal(Game.Timer, shown, 2);
        // frames only grows while IsGame is true, so time spent on the failure screen is left out;
        // the 40 s limit leaves room for those pauses.
        int frames = 0;
        Assert.True(Until(() => {
            if (Game.StatusGame == S.Retry) Run("tap");
            if (Game.IsGame) frames++;
            return Game.StatusGame == S.PrepareShot;
        }, 40));
        // If 9.80 is shown, the round must run between 294 and 309 more playing frames before the
        // shot.
        Assert.InRange(frames / 30f, shown, shown + 0.5f);
    }

    [Fact]
    public void ShotLaunchesTheBallWithItsEnergyThroughTheEnemies()
    {
        // BallPower 50 fixes the energy range asserted below; with BallNum 2 the list holds
        // exactly one child unit.
        Boot("game", save => { save.Param.BallNum = 2; save.Param.BallPower = 50; });
        Assert.Single(Game.ChildUnitList);
        Run("wait 0.5", "tap");
        Assert.True(Until(() => Param.BoundNum > 0, 3));
        Run("click Canvas/Shot/ButtonShot");
        Assert.Equal(S.PrepareShot, Game.StatusGame);
        // The button is switched off as soon as it is pressed, so a second shot can't start.
        Assert.False(On("Canvas/Shot/ButtonShot"));

        // 子ユニットとボールが発射位置に集まってから飛ぶ
        Assert.True(Until(() => Game.StatusGame == S.Shot, 5));
        Assert.False(Game.ChildUnitList[0].gameObject.activeSelf);
        BigInteger energy = Param.Energy;
        // The energy gathered during play becomes the ball's vitality for the shot.
        Assert.Equal(energy, Game.Ball.Vital);
        Run("wait 0.2");
        Assert.True(BallPos.y > 12f);

        // 道の上の敵 100 体, ボス 1, 149 体, ボス 2, 199 体 (体力計 18253) を一体も飛ばさず壊し、ボス 3 (20849) で尽きる
        Assert.True(energy >= 18253 && energy < 18253 + 20849);
        Assert.True(Until(() => Shown("Canvas/ResultPopup"), 40));
        Assert.Equal(0, Game.Ball.Vital);
        Assert.True(Until(() => Text("Canvas/ResultPopup/TotalPoint") == "6.35万", 10));
        // 100 + 1 + 149 + 1 + 199 = 450 broken enemies; boss 3 is not among them.
        Assert.Equal("450", Text("Canvas/ResultPopup/Broke"));
        Assert.Equal("6.35万", Text("Canvas/ResultPopup/Point"));
        // Load rereads the file, so the 63501 shown as "6.35万" is proved to have been saved and
        // not only held in memory.
        SaveManager.Instance.Load();
        Assert.Equal("63501", SaveManager.Instance.Param.Point);
        string log = Output();
        // Splitting on the marker gives one piece more than the number of matches, so 3 means
        // three boss battles.
        Assert.Equal(3, log.Split("[Speaker] play BattleBoss").Length - 1);
        Assert.Contains("[Speaker] play BreakEnemy", log);
        Assert.Contains("[Speaker] play Dead", log);
    }

    [Fact]
    public void BallFallingOutShowsFailureAndATapGoesOnWithTheTimeLeft()
    {
        Boot("game", save => { });
        Run("wait 0.5", "tap");
        Output();
        // No tap after the start, so the ball falls out and the round enters Retry.
        Assert.True(Until(() => Game.StatusGame == S.Retry, 10));
        Run("wait 1");
        Assert.True(Shown("Canvas/Failure"));
        Assert.Contains("[Speaker] play Failure", Output());
        float left = Game.Timer;
        Assert.InRange(left, 1f, 14f);
        Run("wait 1");
        // The timer is frozen while the failure screen waits for a tap.
        Assert.Equal(left, Game.Timer);

        Run("tap");
        Assert.False(Shown("Canvas/Failure"));
        Assert.True(Game.IsGame);
        Run("wait 1");
        Assert.True(BallPos.y > 5f);
        // After one second of play the timer has dropped by one, to one decimal place.
        Assert.Equal(left - 1f, Game.Timer, 1);
    }

    [Fact]
    public void ResultAddsSavesAndReportsThePointsThenShowsTotalAndRank()
    {
        // タイトルから (ランキングにサインイン)
        Boot("title", save => { save.Param.Point = "500"; save.Param.TotalPoint = "800"; });
        Run("wait 3", "tap");
        Assert.True(Until(() => Param.BoundNum > 0, 3));
        PlayOut();
        BigInteger get = Param.GetPoint;
        Assert.True(get > 0);

        SaveManager.Instance.Load();
        // With get = 40, Point becomes "540" and TotalPoint "840"; both are stored as decimal
        // strings.
        Assert.Equal((500 + get).ToString(), SaveManager.Instance.Param.Point);
        Assert.Equal((800 + get).ToString(), SaveManager.Instance.Param.TotalPoint);
        Assert.Equal(1, SaveManager.Instance.Param.PlayNum);
        // The leaderboard receives the new total, not the round's points.
        Assert.Contains("[Social] ReportScore " + (800 + get), Output());

        // 結果ポップアップは数え上げる
        string total = Utility.GetTextBigValue(Define.TEXT_BIG_VALUE, 500 + get);
        // More than three distinct Point texts seen on the way shows the popup counted up instead
        // of jumping to the final value.
        var seen = new System.Collections.Generic.HashSet<string>();
        Assert.True(Until(() => {
            seen.Add(Text("Canvas/ResultPopup/Point"));
            return Text("Canvas/ResultPopup/TotalPoint") == total;
        }, 10));
        Assert.True(seen.Count > 3);
        Assert.Equal(Utility.GetTextBigValue(Define.TEXT_BIG_VALUE, get), Text("Canvas/ResultPopup/Point"));

        // タップで結果画面: 所持ポイントと順位
        Run("wait 0.5", "tap");
        Assert.False(Shown("Canvas/ResultPopup"));
        Assert.True(Shown("Canvas/Result"));
        Assert.Equal(Utility.GetTextBigValue(Define.TEXT_RESULT_TOTAL_POINT2, 500 + get), Text("Canvas/Result/Point"));
        Assert.True(Shown("Canvas/Result/Default/RankingOn"));
        Assert.Equal("1", Text("Canvas/Result/Default/RankingOn/Rank"));
    }

    [Fact]
    public void RetryFadesOutAndReloadsTheGameForANewRound()
    {
        Boot("game", save => { });
        Run("wait 0.5", "tap");
        PlayOut();
        OpenResult();

        GameManager old = Game;
        Run("click Canvas/Result/Default/Retry");
        // The fade is running, so no further transition can start until the reload finishes.
        Assert.False(FadeManager.Instance.CanTransition);
        Run("wait 0.2");
        Assert.InRange(FadeManager.Instance.Fade.color.a, 0.5f, 1f);
        // A new GameManager instance shows that the scene was reloaded and not just reset.
        Assert.True(Until(() => Game != old && Game.StatusGame == S.PreGame, 2));
        Assert.Equal(0f, FadeManager.Instance.Fade.color.a);
        Assert.False(Shown("Canvas/Result"));
        Assert.Equal("15.00", Text("Canvas/Hud/Time"));
        // The one round played is kept in PlayNum across the reload.
        Assert.Equal(1, Param.PlayNum);
    }
}
