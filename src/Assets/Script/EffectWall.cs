using UnityEngine;

/// <summary>
/// 壁ヒットエフェクト制御クラス
/// </summary>
public class EffectWall : MonoBehaviour
{
	/// <summary> アニメーション保本 </summary>
	Animator _Anim;

	//-------------------------------------
	/// <summary>
	/// 初期化処理
	/// </summary>
	void Start()
	{
		_Anim = transform.GetChild( 0 ).GetComponent<Animator>();
	}
	
	//-------------------------------------
	/// <summary>
	/// 毎フレームの更新
	/// </summary>
	void Update()
	{
		AnimatorStateInfo stateInfo = _Anim.GetCurrentAnimatorStateInfo( 0 );

		// 正規化時間が0.0から1.0の間が現在のループ中のアニメーションの何％なのか
		if( stateInfo.IsName( "Effect" ) && stateInfo.normalizedTime >= 1.0f )
		{
			Finished();
		}
	}
	
	//-------------------------------------
	/// <summary>
	/// 終了時処理
	/// </summary>
	void Finished()
	{
		gameObject.SetActive( false );
		transform.parent = EffectManager.Instance.EffectParent;
	}
}
