/*
 * Hides an effect once it finishes and moves it under the effect manager's parent, invoking an
 * optional callback first. It treats the effect as finished when the found ParticleSystem is no
 * longer alive or when an optional KillSec countdown reaches zero. Reset rearms that countdown.
 */
using System;
using UnityEngine;

/// <summary>
/// エフェクトリセット処理用クラス
/// </summary>
public class EffectAutoDelete : MonoBehaviour
{
	/// <summary> 再生完了後コールバック </summary>
	public Action Callback { get; set; }
	
	/// <summary> 再生完了とみなすまでの最大時間 </summary>
	public float KillSec;

	/// <summary> 退避先のParticleSystemコンポーネント </summary>
	ParticleSystem _Particle;
	/// <summary>
	/// 再生完了とみなすまで時間計測用内部変数
	/// </summary>
	private float _KillTimer;

	//-------------------------------------
	/// <summary>
	/// 起動時処理
	/// </summary>
	void Start()
	{
		_Particle = GetComponent<ParticleSystem>();

		if (_Particle == null)
		{
			// Only direct children are searched, and the first match is used.
			foreach (Transform child in transform)
			{
				_Particle = child.GetComponent<ParticleSystem>();

				if (_Particle != null)
				{
					break;
				}
			}
		}
		
		// A negative timer turns the countdown off unless Reset loads a positive KillSec.
		_KillTimer = -1f;
		
		Reset();
	}

	//-------------------------------------
	/// <summary>
	/// 毎フレーム処理
	/// </summary>
	void Update()
	{
		if (_Particle != null && !_Particle.IsAlive())
		{
			Finished();
		}

		if (_KillTimer > 0f)
		{
			_KillTimer -= Time.deltaTime;
			if (_KillTimer <= 0f) 
			{
				Finished();
			}
		}
	}

	//-------------------------------------
	/// <summary>
	/// 完了時処理
	/// </summary>
	void Finished()
	{
		if (Callback != null)
		{
			Callback();
		}
		
		// Rearming before deactivation lets a reused object restart its countdown.
		Reset();
		
		gameObject.SetActive(false);
		transform.parent = EffectManager.Instance.EffectParent;
	}

	//-------------------------------------
	/// <summary>
	/// リセット処理
	/// </summary>
	public void Reset()
	{
		if (KillSec > 0)
		{
			_KillTimer = KillSec;
		}
	}
}
