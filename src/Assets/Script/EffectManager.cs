/*
 * Keeps pools of ready-made effect objects, one pool per Def entry, under the scene object named
 * by Define.HIERARCHY_PARTICLE. Start loads each prefab from Resources and creates its fixed
 * number of inactive copies. Get hands out an instance from the pool and records it as active.
 * Update returns each active instance that has since been deactivated to its pool. When a pool is
 * empty, Get takes back the oldest active instance instead of creating a new one, so the pool size
 * caps how many copies of an effect show at once.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// エフェクト制御クラス
/// </summary>
public class EffectManager : Singleton<EffectManager>
{
	/// <summary>
	/// Each value indexes _Path and _PoolNum by position, so a new entry before MAX needs a
	/// matching element at the same place in both arrays.
	/// </summary>
	public enum Def
	{
		EFT_REFLECTION = 0,
		EFT_REFLECTION_JUST,
		EFT_ATTACK,
		EFT_CRASH_BOSS,
		EFT_CRASH_ENEMY,
		EFT_DEAD,
		EFT_BOOST_FIRST,
		EFT_BOOST_SECOND,
		EFT_POWERUP0,
		EFT_POWERUP1,
		EFT_POWERUP2,
		EFT_POWERUP3,
		EFT_POWERUP4,
		EFT_POWERUP5,
		EFT_POWERUP6,
		EFT_POWERUP7,
		EFT_POWERUP8,
		EFT_POWERUP9,
		EFT_HITWALL,
		EFT_TAP,
		EFT_TAP2,
		MAX,
	};
	
	Transform _Effect;
	static string[] _Path ={
		Define.EFT_REFLECTION,
		Define.EFT_REFLECTION_JUST,
		Define.EFT_ATTACK,
		Define.EFT_CRASH_BOSS,
		Define.EFT_CRASH_ENEMY,
		Define.EFT_DEAD,
		Define.EFT_BOOST_FIRST,
		Define.EFT_BOOST_SECOND,
		Define.EFT_POWERUP0,
		Define.EFT_POWERUP1,
		Define.EFT_POWERUP2,
		Define.EFT_POWERUP3,
		Define.EFT_POWERUP4,
		Define.EFT_POWERUP5,
		Define.EFT_POWERUP6,
		Define.EFT_POWERUP7,
		Define.EFT_POWERUP8,
		Define.EFT_POWERUP9,
		Define.EFT_HIT_WALL,
		Define.EFT_TAP,
		Define.EFT_TAP2,
	};
	
	/// <summary>
	/// Number of copies created for each effect; EFT_CRASH_ENEMY gets 100, and each power-up effect
	/// gets 1.
	/// </summary>
	static int[] _PoolNum ={
		10,
		3,
		1,
		1,
		100,
		1,
		7,
		7,
		1,
		1,
		1,
		1,
		1,
		1,
		1,
		1,
		1,
		1,
		30,
		10,
		10,
	};
	
	/// <summary>
	/// The pool holds idle instances, and the active list holds handed-out ones in the order they
	/// were handed out, oldest first.
	/// </summary>
	Dictionary<Def, List<GameObject>> _ListPool = new Dictionary<Def, List<GameObject>>();
	Dictionary<Def, List<GameObject>> _ListActive = new Dictionary<Def, List<GameObject>>();
	
	/// <summary>エフェクト親オブジェクト取得用プロパティ</summary>
	public Transform EffectParent
	{
		get { return _Effect; }
	}
	
	/// <summary>
	/// 初期化処理
	/// </summary>
	private void Start()
	{
		_Effect = GameObject.Find(Define.HIERARCHY_PARTICLE).transform;

		GameObject[] prefabs = new GameObject[(int)Def.MAX];
		for (int i = 0; i < (int)Def.MAX; i++)
		{
			prefabs[i] = Resources.Load(_Path[i]) as GameObject;
		}

		for (int i = 0; i < (int)Def.MAX; i++)
		{
			List<GameObject> poolList = new List<GameObject>();

			for (int j = 0; j < _PoolNum[i]; j++)
			{
				GameObject work = GameObject.Instantiate(prefabs[i]);
				work.SetActive(false);
				poolList.Add(work);
				work.transform.SetParent(_Effect);
			}

			_ListPool.Add((Def)i, poolList);
			_ListActive.Add((Def)i, new List<GameObject>());
		}
	}

	//-------------------------------------
	/// <summary>
	/// 毎フレーム制御
	/// </summary>
	private void Update()
	{
		try
		{
			for (int def = 0; def < _ListActive.Count; def++)
			{
				List<GameObject> activeList = _ListActive[(Def)def];
				List<GameObject> poolList = _ListPool[(Def)def];

				for (int i = 0; i < activeList.Count; i++)
				{
					if (activeList[i].activeSelf)
					{
						continue;
					}

					GameObject obj = activeList[i];
					poolList.Add(obj);
					// Decrementing i makes sure the next element, which shifts down into this
					// slot, is not skipped.
					activeList.RemoveAt(i--);
				}
			}
		}
		catch
		{
		}
	}

	//-------------------------------------
	/// <summary>
	/// エフェクトの取得
	/// </summary>
	public GameObject Get(Def def)
	{
		return GetEffect(def);
	}

	/// <summary>
	/// エフェクト取得処理
	/// </summary>
	GameObject GetEffect(Def def)
	{
		List<GameObject> poolList = _ListPool[def];
		List<GameObject> activeList = _ListActive[def];

		// Example: EFT_ATTACK has one copy, so a second Get while the first still plays pulls that
		// copy out of the active list, deactivates it and reuses it.
		if (poolList.Count == 0)
		{
			//使用中リストから消す
			GameObject work = activeList[0];
			activeList.RemoveAt(0);
			if (work != null)
			{
				work.SetActive(false);
			}
			poolList.Add(work);
		}

		if (poolList.Count > 0)
		{
			GameObject work = poolList[0];
			poolList.RemoveAt(0);

			if (work != null)
			{
				work.SetActive(true);
				if (work.GetComponent<EffectAutoDelete>() != null)
				{
					//エフェクトのリセット処理を呼ぶ
					work.GetComponent<EffectAutoDelete>().Reset();
				}
			}

			// 使用中リストに登録
			activeList.Add(work);

			return work;
		}
		return null;
	}
}
