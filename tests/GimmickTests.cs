/*
 * Checks effects and stage pieces in the game scene. A pooled effect expires after about a second,
 * returns under the Effect object and is handed out again. Shake moves the ball within 0.1 of
 * where it was and restores it before calling back. A timer fires once and then removes itself. A
 * wall hit shows an effect that disappears. The second test checks the stage setup values and that
 * the background scroll and the device pieces react only once the shot is fired.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>エフェクトのプール, 壁ヒット, 揺れ, タイマー, ステージの仕掛け</summary>
public class GimmickTests : Play
{
    [Fact]
    public void EffectsGoBackToThePoolAndShakeAndTimersEnd()
    {
        Boot("game", save => { });
        Transform pool = Find("Effect").transform;
        Transform ball = Game.BallObject.transform;

        // 使ったエフェクトは KillSec (1 秒) で消えてプールへ戻り、また使われる
        GameObject dead = EffectManager.Instance.Get(EffectManager.Def.EFT_DEAD);
        dead.transform.SetParent(ball, false);
        Run("wait 0.9");
        Assert.True(dead.activeSelf);
        Run("wait 0.2");
        Assert.False(dead.activeSelf);
        Assert.Same(pool, dead.transform.parent);
        // Get returns the very object just pooled, and the following 0.9 s wait shows that its
        // lifetime started over.
        Assert.Same(dead, EffectManager.Instance.Get(EffectManager.Def.EFT_DEAD));
        Run("wait 0.9");
        Assert.True(dead.activeSelf);

        // 揺れ: 元の位置の ±0.1 で揺れ、ShakeTime 後に戻って知らせる
        Vector3 at = ball.position;
        bool shaken = false;
        ball.GetComponent<Shake>().StartShake(() => shaken = true);
        Run("wait 0.2");
        Assert.NotEqual(at, ball.position);
        Assert.InRange(ball.position.x, at.x - 0.1f, at.x + 0.1f);
        Run("wait 0.4");
        Assert.True(shaken);
        Assert.Equal(at, ball.position);
        shaken = false;
        // With 0f as the second argument the shake finishes within the next 0.1 s wait.
        ball.GetComponent<Shake>().StartShake(() => shaken = true, 0f);
        Run("wait 0.1");
        Assert.True(shaken);

        // タイマー: 時間が来たら一度呼んで消える
        int fired = 0;
        Utility.SetTimer(0.5f, () => fired++);
        Run("wait 0.4");
        Assert.Equal(0, fired);
        Run("wait 0.2");
        Assert.Equal(1, fired);
        // No Timer object remains after the call, so the timer removes itself once it fires.
        Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(Timer)));

        // 壁に当たると壁ヒットが出て、アニメーションが終わると消える
        Run("tap");
        EffectWall wall = null;
        Assert.True(Until(() => (wall = Array.Find(pool.GetComponentsInChildren<EffectWall>(), w => w.gameObject.activeSelf)) != null, 5));
        Run("wait 1.1");
        Assert.False(wall.gameObject.activeSelf);
    }

    [Fact]
    public void StageGimmicksSetUpAndFollowTheShot()
    {
        Boot("game", save => { });
        const string stage = "Stage/Stage1/";
        Assert.Equal(new[] { new Vector2(0, 0), new Vector2(20, 2), new Vector2(20, 0), new Vector2(0, 2) },
            Find(stage + "Floor/Tile").GetComponent<MeshFilter>().mesh.uv);
        Assert.Equal(1, Find(stage + "Laser").GetComponent<Animator>().GetInteger("Type"));
        GameObject bg = Find(stage + "Bg");
        // The expected x scale is 35.6 × 1080 / 1920 = 20.025, compared to three decimals.
        Assert.Equal(35.6f * 1080 / 1920, bg.transform.localScale.x, 3);

        // 反射中は背景はゆっくり、装置はそのまま
        Transform piece = Find(stage + "Device/Piece0").transform;
        Vector3 at = piece.position;
        TextureScroll scroll = bg.GetComponent<TextureScroll>();
        Run("tap", "wait 1");
        Assert.Equal(0.05f, scroll.Speed.y);
        Assert.Equal(at, piece.position);

        // 発射すると背景はボールの速さで流れ、装置は砕けて飛ぶ
        Run("click Canvas/Shot/ButtonShot");
        Assert.True(Until(() => Game.StatusGame == GameManager.Status.Shot, 5));
        Run("wait 1");
        // The scroll speed follows the ball's vertical velocity: at half of MaxReleaseSpeed it
        // would be 1.
        Assert.Equal(Game.Ball.RigidVelocityY / Define.MaxReleaseSpeed * 2, scroll.Speed.y, 2);
        Assert.True(scroll.Speed.y > 0.05f);
        Assert.NotEqual(at, piece.position);
    }
}
