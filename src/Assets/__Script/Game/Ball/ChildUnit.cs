/*
 * A smaller, slower ball that reuses Ball and overrides only physics, shot preparation,
 * acceleration, the shot message and setup. SetScaleAndSpeed sizes it from ParameterManager and
 * places it at random to one side of DefaultPos. Each Acceleration call speeds it up and adds to
 * the child-unit bounce counters in _Param. On the shot message it turns kinematic, loses
 * collision and switches its per-frame handler to UpdatePrepareShot, which pulls it toward ShotPos
 * until it hides itself.
 */
using System;
using UnityEngine;

/// <summary>
/// 子ボール（本体より小さく遅いボール）
/// Start/Update は Ball のものがそのまま呼ばれる
/// </summary>
public class ChildUnit : Ball
{
    // 本体ボールに対する大きさの比率
    private static readonly float ChildScalingRate = 0.5f;

    //------------------------
    // 物理演算：落ちたら消えるだけ
    public override void FixedUpdate()
    {
        // This is centre y plus the collider radius scaled by localScale.y, which is the circle's
        // top edge when the collider has no offset, so the ball is hidden only after it has
        // dropped wholly below y = 0.
        float radius = transform.position.y + transform.localScale.y * GetComponent<CircleCollider2D>().radius;
        if ( radius < 0 )
        {
            gameObject.SetActive( false );
        }
    }
    //------------------------

    //------------------------
    // 射出準備中：射出位置まで飛んでいき、着いたら消える
    protected override void UpdatePrepareShot()
    {
        Vector3 diff = ShotPos - transform.position;
        // Each call covers a tenth of the remaining gap, so a 10-unit gap shrinks to 9 and then
        // 8.1. The ball hides once the squared gap is under 0.1, which is about 0.32 units.
        transform.position += diff * 0.1f;

        if ( diff.sqrMagnitude < 0.1f )
        {
            gameObject.SetActive( false );
        }
    }
    //------------------------

    //------------------------
    // 加速（子ユニットのバウンド回数を数える）
    public override void Acceleration( bool self = false )
    {
        _Param.BoundNumChildUnit++;

        Vector2 direction = _Rigid.velocity.normalized;
        _Speed *= 1 + Define.CalcEnergy.RateSpeed;
        if ( GameManager.Instance.JustShot )
        {
            _Param.JustBoundNumChildUnit++;

            // A just-timed bounce multiplies the speed again on top of the energy rate and is also
            // counted separately.
            _Speed *= Define.JustShotRate;
        }
        // The cap is applied after both multipliers, so stacked boosts can never push the speed
        // past BallSpeedMax.
        _Speed = Math.Min( _Speed, Define.BallSpeedMax );

        _Rigid.velocity = direction * _Speed;
    }
    //------------------------

    //------------------------
    // メッセージ：射出位置へ向かう（パワーアップ演出は本体のみ）
    protected override void SendMessageShot()
    {
        _Rigid.isKinematic = true;
        _Update = UpdatePrepareShot;

        // 当たりを無効にする
        GetComponent<Collider2D>().enabled = false;
    }
    //------------------------

    /// <summary>
    /// 本体より小さく、遅くセットアップする（位置は本体の左右にずらす）
    /// </summary>
    public override void SetScaleAndSpeed()
    {
        _Speed      = ParameterManager.Instance.GetBallFirstSpeed() * Define.CalcEnergy.RateChildSpeed;
        // The size is clamped between BallScaling and BallScalingMax before it is halved, so a
        // clamped size of 2 gives a child scale of 1.
        _Scaling    = Mathf.Clamp( ParameterManager.Instance.GetBallSize(), Define.BallScaling, Define.BallScalingMax ) * ChildScalingRate;

        transform.localScale = new Vector3( _Scaling, _Scaling, 1.0f );

        Vector3 pos = DefaultPos;
        // The draw is scaled by 0.1, so a draw of 45 gives a 4.5-unit offset, and a coin flip then
        // puts it on the left or the right.
        float offset = Utility.GetRandom( 30, 60 ) * 0.1f;
        pos.x += ( Utility.GetRandom( 2 ) == 0 ) ? -offset : offset;
        transform.position = pos;
    }
}
