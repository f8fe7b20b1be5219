using UnityEngine;
using Parse;

/// <summary>
/// 敵のクラス
/// </summary>
public class Enemy0000 : EnemyBase
{
	/// <summary>
	/// 初期化処理
	/// </summary>
	protected override void Start()
	{
		base.Start();
	}
	
	/// <summary>
	/// 毎フレーム処理
	/// </summary>
	protected override void Update()
	{
		base.Update();
	}
	
	/// <summary>
	/// アニメーションタイプ取得処理
	/// </summary>
	protected override int GetAnimationType()
	{
		return 0;
	}

	/// <summary>
	/// 設置したエネミーの高さ取得処理
	/// </summary>
	public override float GetSetHeight()
	{
		return 0.9f;
	}
	
	/// <summary>
	/// 衝突エフェクトを作成する
	/// </summary>
	protected override void CreateEffectCommon( Vector3 pos )
	{
		CreateEffectEnemyType0();
	}
}
