/*
 * Plays shots in the game scene with the ball's vital set by hand and checks how breaking enemies
 * spends it. Launch waits for the ball to bounce once before pressing the shot button. Enemies
 * lists the active enemies under StageUpper by height. One test checks that an enemy breaks only
 * while the ball's vital covers the enemy's. The other checks that breaking the boss moves the
 * stage on, shows a secret after the result, and makes the next round start at that boss.
 */
using System.Linq;
using System.Numerics;
using UnityEngine;
using Xunit;
using S = GameManager.Status;

/// <summary>敵の破壊かボールの力尽きか (EnemyBase), ボス撃破でステージが進む</summary>
public class EnemyTests : Play
{
    // 発射されたボールが飛び始めるまで (エネルギーのため一度は跳ねる)
    static void Launch()
    {
        Run("wait 0.5", "tap");
        Assert.True(Until(() => Param.BoundNum > 0, 3));
        Run("click Canvas/Shot/ButtonShot");
        Assert.True(Until(() => Game.StatusGame == S.Shot, 5));
    }

    /// <summary>
    /// Sorted by y ascending, so index 0 is the lowest enemy, the one the first test expects the
    /// ball to break first.
    /// </summary>
    static GameObject[] Enemies() => Find("StageUpper").GetComponentsInChildren<EnemyBase>()
        .Select(e => e.gameObject).Where(g => g.activeSelf).OrderBy(g => g.transform.position.y).ToArray();

    [Fact]
    public void EnemyBreaksOnlyWhenTheBallsVitalCoversIt()
    {
        Boot("game", save => { });
        Launch();
        // 体力 2 の敵に体力 3 のボール: 1 体目は壊れ、2 体目で力尽きる
        GameObject[] enemies = Enemies();
        Game.Ball.Vital = 3;
        Assert.True(Until(() => Game.Ball.Vital < 3, 3));
        // 3 minus the first enemy's vital of 2 leaves 1, and that enemy's 6 points are the only
        // ones gained.
        Assert.Equal(1, Game.Ball.Vital);
        Assert.Equal(1, Param.BrokeNum);
        Assert.Equal(6, Param.GetPoint);
        Assert.False(enemies[0].activeSelf);
        Assert.Equal("EnemyPool", enemies[0].transform.parent.name);

        Assert.True(Until(() => Game.Ball.Vital == 0, 3));
        Assert.Equal(1, Param.BrokeNum);
        Assert.Equal(6, Param.GetPoint);
        Assert.True(Until(() => Shown("Canvas/ResultPopup"), 10));
        Assert.True(enemies[1].activeInHierarchy);
    }

    [Fact]
    public void BossBreakMovesTheStageOnAndTellsASecret()
    {
        Boot("game", save => { });
        Launch();
        // 体力 2 × 30, 3 × 70 の先にボス (体力 150, 700 点)
        Game.Ball.Vital = 500;
        Assert.True(Until(() => Param.StageProgress > 0, 20));
        Assert.Equal(2, Param.StageProgress);
        Assert.Equal(0, Param.StageLevel);
        // 同じフレームでボスの先の敵 (体力 5, 16 点) に触れることもある
        int after = Param.BrokeNum - 101;
        Assert.InRange(after, 0, 3);
        // With no extra breaks the points are 180 + 490 + 700 = 1370, and the ball keeps 500 − 60
        // − 210 − 150 = 80 vital.
        Assert.Equal(6 * 30 + 7 * 70 + 700 + 16 * after, BigInteger.ToInt32(Param.GetPoint));
        Assert.Equal(500 - 60 - 210 - 150 - 5 * after, BigInteger.ToInt32(Game.Ball.Vital));
        Assert.Contains("[Speaker] play BreakBoss", Output());

        // 結果画面でボスの秘密 (TextBoss[0]) を出きるたびにタップで読み進める
        Assert.True(Until(() => Shown("Canvas/ResultPopup"), 20));
        OpenResult();
        foreach (string line in TutorialMessage.TextBoss[0])
        {
            Assert.True(Until(() => Shown("Canvas/Tutorial/Root/Arrow"), 5));
            Assert.Equal(line, Text("Canvas/Tutorial/Root/Text"));
            Run("tap", "wait 0.1");
        }
        Assert.False(Shown("Canvas/Tutorial/Root"));
        Assert.Equal(Define.TUTORIAL_LAST_NO + 1, SaveManager.Instance.Config.TutorialNo);

        // 次のラウンドはボスの先から (倒したボスと 101 体目からの敵)
        Boot("game");
        Run("wait 0.5");
        string[] names = Enemies().Select(g => g.name).ToArray();
        Assert.Equal("Em1000(Clone)", names[0]);
        Assert.All(names.Skip(1), n => Assert.Equal("Em0100(Clone)", n));
    }
}
