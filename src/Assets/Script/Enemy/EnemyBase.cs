/*
 * Shared base for enemies placed on the stage. SetParam gives an enemy its data, size and
 * animation and clears its hit flag. A trigger hit counts only from the main ball, only once per
 * SetParam, and only while the game is in Shot. Ordinary enemies (Type below 1000) are broken at
 * once if the ball has enough vital. Bosses first play a performance on the ball; after breaking
 * they move the stage progress on and hold the ball until the crash effect has gone. Every break
 * is reported to StageManager before the object goes back to the pool.
 */
using System;
using UnityEngine;

/// <summary>
/// 敵の基底クラス
/// </summary>
public abstract class EnemyBase : MonoBehaviour
{
	/// <summary> 敵データ </summary>
	protected EnemyData _Data;
	/// <summary> 衝突済みかどうか（二重に当たらないように） </summary>
	protected bool _IsHit;

	/// <summary>
	/// 初期化処理
	/// </summary>
	protected virtual void Start()
	{
	}

	/// <summary>
	/// 毎フレーム処理
	/// </summary>
	protected virtual void Update()
	{
	}

	/// <summary>
	/// アニメーションタイプ取得処理
	/// </summary>
	protected abstract int GetAnimationType();

	/// <summary>
	/// 設置したエネミーの高さ取得処理
	/// </summary>
	public virtual float GetSetHeight()
	{
		// Subclasses override this to give their own height; the default is 1.
		return 1.0f;
	}

	/// <summary>
	/// 衝突エフェクトを作成する
	/// </summary>
	protected virtual void CreateEffectCommon( Vector3 pos )
	{
		GameObject eft = EffectManager.Instance.Get( EffectManager.Def.EFT_CRASH_ENEMY );
		eft.transform.position = pos;
	}

	/// <summary>
	/// 敵タイプ0の衝突エフェクト
	/// </summary>
	protected void CreateEffectEnemyType0()
	{
		GameObject eft = EffectManager.Instance.Get( EffectManager.Def.EFT_CRASH_ENEMY );
		eft.transform.position = transform.position;
	}

	/// <summary>
	/// データ設定
	/// </summary>
	public void SetParam( EnemyData data )
	{
		_Data = data;
		_IsHit = false;

		// 大きさ（交互表示なら左右反転）
		float x = data.Alternately ? -data.Scaling : data.Scaling;
		transform.localScale = new Vector3( x, data.Scaling, 1.0f );

		// アニメーションの種類
		Animator[] animator = GetComponentsInChildren<Animator>();
		// Only the first Animator found in the hierarchy gets the Type value.
		if ( animator.Length > 0 )
		{
			animator[0].SetInteger( "Type", GetAnimationType() );
		}
	}

	/// <summary>
	/// 衝突判定（射出中のボールのみ）
	/// </summary>
	void OnTriggerEnter2D( Collider2D other )
	{
		// An enemy whose data has not been set, or that has already been hit, ignores every
		// contact.
		if ( _IsHit || _Data == null )
		{
			return;
		}
		Ball ball = other.GetComponent<Ball>();
		// Child units never hit enemies; only the main ball does.
		if ( ball == null || ball is ChildUnit )
		{
			return;
		}
		if ( GameManager.Instance.StatusGame != GameManager.Status.Shot )
		{
			return;
		}
		// The flag is set before the vital check, so a hit that fails to break still uses up this
		// enemy's one hit until SetParam runs again.
		_IsHit = true;

		// 通常の敵
		if ( _Data.Type < 1000 )
		{
			// When the break fails, the enemy stays in place and the ball's vital has already been
			// set to 0 by Break.
			if ( Break( ball ) )
			{
				CreateEffectCommon( transform.position );
				SoundManager.Instance.PlaySe( SoundManager.Se.BreakEnemy );
				Disable();
			}
			return;
		}

		// ボス戦
		ball.StartPerformance( gameObject, Define.SmallBossPerformance, () =>
		{
			if ( !Break( ball ) )
			{
				return;
			}
			ParameterManager param = ParameterManager.Instance;
			// Enemies skipped when continuing count toward the broken total only once this boss
			// falls.
			param.BrokeNum += _Data.SkipBrokeNum;
			param.StageProgress = _Data.Progress + 1;
			param.StageLevel = _Data.Level;

			// 爆発エフェクトが消えるまでボールを待たせる
			GameObject eft = EffectManager.Instance.Get( EffectManager.Def.EFT_CRASH_BOSS );
			eft.transform.position = transform.position;
			ball.IsWaitCrashEffect = true;
			// The delegate is declared first so the lambda can schedule itself again. It checks
			// every 0.1 s until the effect object turns inactive.
			Action wait = null;
			wait = () =>
			{
				if ( eft.activeSelf )
				{
					Utility.SetTimer( 0.1f, wait );
				}
				else
				{
					ball.IsWaitCrashEffect = false;
				}
			};
			Utility.SetTimer( 0.1f, wait );

			SoundManager.Instance.PlaySe( SoundManager.Se.BreakBoss );
			Disable();
		});
	}

	/// <summary>
	/// ボールの体力で破壊できるなら破壊を記録する（できなければボールの体力は０）
	/// </summary>
	bool Break( Ball ball )
	{
		// Equal vital is enough to break. A ball with 100 against an enemy with 80 keeps 20; a
		// ball with 50 against 80 drops to 0 and breaks nothing.
		if ( ball.Vital < _Data.Vital )
		{
			ball.Vital = 0;
			return false;
		}
		ball.Vital -= _Data.Vital;

		ParameterManager param = ParameterManager.Instance;
		param.BrokeNum++;
		param.GetPoint += _Data.Point;
		return true;
	}

	/// <summary>
	/// プールに戻す
	/// </summary>
	void Disable()
	{
		// StageManager is told which enemy was hit before the object is handed back to the pool.
		StageManager.Instance.HitEnemy( _Data.ID, _Data.Progress );
		StageManager.Instance.DisableEnemy( gameObject );
	}
}
