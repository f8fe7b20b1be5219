/*
 * Builds the stage. It shows the background that matches the saved ball growth, fills object pools
 * for regular and boss enemies, and makes one enemy record per appearance level by weighted random
 * picks. Each frame UpdateEnemy takes pooled objects and stacks them upward from CreateEnemyPosY.
 * Restored bosses in _BossSet come first, then regular records from a circular window between
 * _EnemySetIndexLow and _EnemySetIndexHigh. Passing the last record wraps the window and levels up
 * every record. HitEnemy moves the window's low end forward, DisableEnemy returns objects to the
 * pool, and SetStartLocation replays saved progress before any spawning.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;

/// <summary>
///  ステージ。
/// </summary>
public class StageManager : Singleton<StageManager> {
	/// <summary>
	/// Width of the spawn window: UpdateEnemy stops taking records once this many lie between the
	/// low and high indices.
	/// </summary>
	private static int ShowEnemyNum = 30;
	// ボス戦以外はステージを読み込む、１つのステージに100体とボス一体
	// 死んでもステージはロードしなおさない
	// つまり背景
	/// <summary>
	/// どこまで敵を生成するのか？
	/// </summary>
	public float CreateEnemyPosY	{ get; set; }		// 座標
	GameObject _StageEnemy;								// ステージの敵をまとめるやつ
	GameObject _StageRoot;
	/// <summary>
	/// このステージは何ステージ目になるのか？
	/// </summary>
	public int Progress	{ get; set; }
	/// <summary>
	/// Per-frame step that runs before UpdateEnemy; it starts as UpdateSetup and is replaced by
	/// Utility.Nothing once setup finishes.
	/// </summary>
	System.Action _Update = Utility.Nothing;
	/// <summary>
	/// 初期化
	/// </summary>
	public bool IsSetup	{ get; set; }
	public Reflection ReflectionInstance	{ get; set; }
	GameObject[] _Stage = new GameObject[Define.MAX_STAGE];		// ステージの背景
	// 敵データ
	List<EnemyData> _EnemySet = new List<EnemyData>();
	/// <summary>
	/// Boss clones queued by SetStartLocation for a resumed game; UpdateEnemy spawns them ahead of
	/// regular records and removes each one it handles.
	/// </summary>
	List<EnemyData> _BossSet = new List<EnemyData>();
	// 敵のプール
	Dictionary<int, List<GameObject>> _EnemyPool = new Dictionary<int, List<GameObject>>();
	Transform _ParentEnemyPool;
	float _BallScaling;
	int _StageLevel;			// 0始まりの何ステージ目か
	int _RestoreIndex;
	int _MaxRestoreIndex;
	/// <summary>
	/// Low and high ends of a circular window over _EnemySet indices 0..appearLv. High is the next
	/// record to spawn and HitEnemy raises Low. When High wraps below Low, the count is taken
	/// across the wrap.
	/// </summary>
	int _EnemySetIndexLow;		// 生成する敵のインデックス
	int _EnemySetIndexHigh;		// 生成する敵のインデックス
	/// <summary>
	/// Progress of the last boss restored from the save; HitEnemy ignores hits that report a
	/// progress from 1 up to this value.
	/// </summary>
	int _BossSetProgress;
	
	private void Awake() {
	}
	void Start() {
		_Update = Utility.Nothing;
		_Update = UpdateSetup;

		_StageEnemy = GameObject.Find( Define.PATH_STAGE_ENEMY );
		_StageRoot = GameObject.Find( Define.PATH_STAGE_ROOT );
		_ParentEnemyPool = GameObject.Find( Define.PATH_ENEMY_POOL ).transform;

		_EnemySetIndexLow = _EnemySetIndexHigh = 0;
		// Height at which the first enemy is placed; every placement pushes it further up.
		CreateEnemyPosY = 37;
		// ステージを切り替える非表示
		for ( int i = 0; i < _Stage.Length; i ++ ) {
			_Stage[i] = _StageRoot.FindObject( string.Format( Define.PATH_STAGE_NO, i + 1 ) );
			_Stage[i].SetActive( false );
		}
		// レベルに合わせて、丸と背景のバージョンを変える
		int size = ParameterManager.Instance.BallGrowth;
		// Walks the thresholds from highest down, so the largest one the growth reaches wins. For
		// example, thresholds {0, 10, 20} with growth 15 activate background 1 only. If growth is
		// below every threshold, no background is shown.
		for ( int i = Define.StageVersionUpLevel.Length - 1; i >= 0; i -- ) {
			if ( size >= Define.StageVersionUpLevel[i] ) {
				_Stage[i].SetActive( true );
				_StageRoot.GetComponent<Reflection>().ReflectionObject = _Stage[i].transform.Find( "Wall" ).Find( "lower" ).gameObject;
				break;
			}
		}
		// 表示する敵はプール登録
		AddEnemy( 0000, Resources.Load<GameObject>( Define.PREFAB_ENEMY0000 ), 100 );
		AddEnemy( 0001, Resources.Load<GameObject>( Define.PREFAB_ENEMY0001 ), 100 );
		AddEnemy( 0100, Resources.Load<GameObject>( Define.PREFAB_ENEMY0100 ), 100 );
		AddEnemy( 0101, Resources.Load<GameObject>( Define.PREFAB_ENEMY0101 ), 100 );
		AddEnemy( 0200, Resources.Load<GameObject>( Define.PREFAB_ENEMY0200 ), 100 );
		AddEnemy( 0201, Resources.Load<GameObject>( Define.PREFAB_ENEMY0201 ), 100 );
		AddEnemy( 0300, Resources.Load<GameObject>( Define.PREFAB_ENEMY0300 ), 100 );
		AddEnemy( 0301, Resources.Load<GameObject>( Define.PREFAB_ENEMY0301 ), 100 );
		AddEnemy( 0400, Resources.Load<GameObject>( Define.PREFAB_ENEMY0400 ), 100 );
		AddEnemy( 0401, Resources.Load<GameObject>( Define.PREFAB_ENEMY0401 ), 100 );
		// ボス
		AddEnemy( 1000, Resources.Load<GameObject>( Define.PREFAB_ENEMY1000 ), 1 );
		AddEnemy( 1100, Resources.Load<GameObject>( Define.PREFAB_ENEMY1100 ), 1 );
		AddEnemy( 1200, Resources.Load<GameObject>( Define.PREFAB_ENEMY1200 ), 1 );
		AddEnemy( 1300, Resources.Load<GameObject>( Define.PREFAB_ENEMY1300 ), 1 );
		AddEnemy( 1400, Resources.Load<GameObject>( Define.PREFAB_ENEMY1400 ), 1 );
		AddEnemy( 1500, Resources.Load<GameObject>( Define.PREFAB_ENEMY1500 ), 1 );
		AddEnemy( 1600, Resources.Load<GameObject>( Define.PREFAB_ENEMY1600 ), 1 );
		AddEnemy( 1700, Resources.Load<GameObject>( Define.PREFAB_ENEMY1700 ), 1 );
		AddEnemy( 1800, Resources.Load<GameObject>( Define.PREFAB_ENEMY1800 ), 1 );
		AddEnemy( 1900, Resources.Load<GameObject>( Define.PREFAB_ENEMY1900 ), 1 );
		// データ生成
		CreateEnemy();
		// もしセーブデータがあったら、続きから設定
		SetStartLocation();
	}
	void Update() {
		_Update();
		UpdateEnemy();
	}
	/// <summary>
	/// プールに追加
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="go">Go.</param>
	void AddEnemy( int type, GameObject go, int len ) {
		List<GameObject> list = new List<GameObject>();
		for ( int i = 0; i < len; i ++ ) {
			GameObject clone = GameObject.Instantiate( go );
			clone.SetActive( false );
			clone.transform.parent = _ParentEnemyPool;
			list.Add( clone );
		}
		_EnemyPool.Add( type, list );
	}
	/// <summary>
	/// 敵 データ生成
	/// </summary>
	void CreateEnemy() {
		int a = 0, e = 0;
		// ラストの登場レベル
		int appearLv = Define.Enemy[ Define.Enemy.Length - 1 ].AppearLevel;
		// 前の敵タイプ
		int beforeType = -1;
		// 同じ敵がかぶるなら、
		int continueNum = 0;
		// アッパレベルに応じて、敵を生成
		int progress = 1;
		// Creates appearLv + 1 records, one per appearance level, so a record's ID equals its
		// position in _EnemySet; a and e carry the search range from one level to the next.
		for ( int i = 0; i <= appearLv; i ++ ) {
			// 敵のインデックスを取得
			int index = GetEnemyIndex( i, ref a, ref e );
			// 敵のインデックスから、データをコピー
			Define.EnemyData enData = Define.Enemy[index];
			// Integer division groups variants, e.g. types 100 and 101 both give 1, so the
			// alternation below treats them as the same kind.
			int enType = enData.Type / 100;
			// Only boss types (1000 and above) get a Progress, numbered 1, 2, 3 in the order they
			// appear; all others get -1.
			EnemyData em = new EnemyData() {
				ID = i,
				Type = enData.Type,
				Level = 0,
				Progress = ( ( enData.Type >= 1000 ) ? progress++ : -1 ),
				Scaling = enData.Size,
				Point = enData.Point,
				Vital = enData.Vital,
			};
			// 前と種類が同じなら、数をインクリメント
			bool alter = false;
			if ( beforeType == enType ) {
				continueNum ++;
				// Flags every second record in a run of the same kind: a run of four gives false,
				// true, false, true; a new kind resets the count.
				alter = ( ( continueNum & 1 ) >= 1 );
			}
			else {
				continueNum = 0;
			}
			em.Alternately = alter;
			beforeType = enType;
			// データを登録
			_EnemySet.Add( em );
		}
	}
	/// <summary>
	/// レベルに応じた敵データのインデックスを取得
	/// </summary>
	/// <returns>The enemy index.</returns>
	/// <param name="level">Level.</param>
	/// <param name="s">S.</param>
	/// <param name="e">E.</param>
	int GetEnemyIndex( int level, ref int s, ref int e ) {
		// s comes in as the previous level's start, so the scan never looks below it, and the
		// entries are taken as sorted by AppearLevel. s becomes the first entry exactly at this
		// level and e the last one at or below it.
		int a = s;
		s = -1;
		// レベルに応じて登場にふさわしい敵のインデックスを取得(noサーチ)
		for ( int i = a; i < Define.Enemy.Length; i ++ ) {
			// レベルから敵の開始位置を探す
			if ( s == -1 ) {
				if ( level == Define.Enemy[i].AppearLevel ) {
					s = i;
				}
			}
			// レベルから登場する敵の終了位置をサーチ
			if ( level >= Define.Enemy[i].AppearLevel ) {
				e = i;
			}
			// 昇順なので探す範囲は最後まで昇ったら終了
			if ( level < Define.Enemy[i].AppearLevel ) {
				break;
			}
		}
		// 見つからない場合はその時点の敵の種類に
		if ( s == -1 ) {
			// When no entry sits exactly at this level, the pick range starts at the previous
			// start, which keeps earlier entries in play.
			s = a;
		}
		// 敵のインデックス内から確率を求め、敵を定める
		int balance = 0;
		for ( int i = s; i <= e; i ++ ) {
			balance += Define.Enemy[i].AppearBalance;
		}
		// インデックスを返す
		int index = 0;
		// Weighted pick over s..e. With balances 3 and 1 the total is 4, so a roll of 0 to 2 picks
		// the first entry and 3 picks the second.
		int num = Utility.GetRandom( 0, balance );
		balance = 0;
		// ランダムで敵を決定
		for ( int i = s; i <= e; i ++ ) {
			balance += Define.Enemy[i].AppearBalance;
			if ( num < balance ) {
				index = i;
				break;
			}
		}
		return index;
	}

	// ステージを非表示にする
	public void SetVisibleStage( bool v ) {
		_StageEnemy.SetActive( v );
	}

	/// <summary>
	/// セットアップ
	/// </summary>
	void UpdateSetup() {
		// ゲームオーバーの場合なら実行せず
		if ( GameManager.Instance.StatusGame != GameManager.Status.Setup ) {
			// Waits until the game reaches Setup; IsSetup is set only after that.
			return;
		}
		// 次の処理へ（完了）
		IsSetup = true;
		_Update = Utility.Nothing;
	}
	// 小さくなる演出
	void UpdateSetupScaling() {
		_BallScaling += Time.deltaTime * 1;		// ← 増える速度
		_BallScaling = Math.Min( _BallScaling, 1 );
		// 背景
		float s = 2 - _BallScaling;
		_Stage[_StageLevel].transform.localScale = new Vector3( s, s, 1 );
		s = Math.Max( 1 - _BallScaling, 0.01f );
		_Stage[_StageLevel - 1].transform.localScale = new Vector3( s, s, 1 );
		// ボール
		float first = Define.BallScaling * ParameterManager.Instance.GetRateSize();
		first = Mathf.Clamp( first, Define.BallScaling, Define.BallScalingMax );
		float second = ParameterManager.Instance.GetBallSize();
		s = Mathf.Lerp( first, second, _BallScaling );
		GameManager.Instance.BallObject.transform.localScale = new Vector3( s, s, 1 );
		GameManager.Instance.Ball.SetPositionFromScaling( s );
		if ( _BallScaling >= 1 ) {
			// ステージが更新された場合、前のステージの背景を改めて消す
			_Stage[_StageLevel - 1].SetActive( false );
			// 次の背景情報を反射スクリプトに伝える
			ReflectionInstance.ReflectionObject = _Stage[_StageLevel].transform.Find( "Wall" ).Find( "lower" ).gameObject;
			// ボールのスピード決定
			GameManager.Instance.Ball.SetScaleAndSpeed();
			// 次の処理へ
			IsSetup = true;
			_Update = Utility.Nothing;
		}
	}
	/// <summary>
	/// 敵を表示
	/// </summary>
	void UpdateEnemy() {
		// Quick exit when the window is full. A wrapped window gives a negative difference here
		// and is counted properly further down.
		if ( _EnemySetIndexHigh - _EnemySetIndexLow >= ShowEnemyNum ) {
			return;
		}
		// ボスを優先してロード
		if ( _BossSet.Count > 0 ) {
			// The i--, i++ pair leaves i at 0, so each pass handles the current head. Remove then
			// shifts the next boss into place until the list is empty or the break fires.
			for ( int i = 0; i < _BossSet.Count; i -- , i ++ ) {	// 要素を削除しながら先頭から処理する
				// 背後から生成していく都合上、離れてからコチョコチョやる
				if ( CreateEnemyPosY - GameManager.Instance.BallObject.transform.position.y > 50 ) {
					break;
				}
				EnemyData em = _BossSet[i];
				// エネミー取得
				GameObject target = GetEnemy( em );
				if ( target != null ) {
					// 生成する
					EnemyBase enemyObject = target.GetComponent<EnemyBase>();
					// ちょっと空ける
					CreateEnemyPosY += 30;
					CreateEnemyPosY += enemyObject.GetSetHeight() * em.Scaling;
					// 子供にする
					target.transform.SetParent( _StageEnemy.transform, false );
					// 位置は外のプールにある
					target.transform.position = new Vector3( Define.StageCenterPos.x, CreateEnemyPosY );
					// 敵の大きさも見繕って、次の位置に移動
					CreateEnemyPosY += enemyObject.GetSetHeight() * em.Scaling;
					// データ設定
					enemyObject.SetParam( em );
				}
				// 生成済み、もしくは動作させてしまったため消す ※再設定されることはないので
				_BossSet.Remove( em );
			}
			// Regular records wait until every queued boss is gone.
			return;
		}
		// レベルアップ条件になるまで取得し、状態を進行させる
		int appearLv = Define.Enemy[ Define.Enemy.Length - 1 ].AppearLevel;
		while ( true ) {
			// 表示中の敵の数が上限に達したら終了
			if ( _EnemySetIndexHigh >= _EnemySetIndexLow ) {
				if ( _EnemySetIndexHigh - _EnemySetIndexLow >= ShowEnemyNum ) {
					break;
				}
			}
			else {
				// Wrapped window size: with appearLv 99 (100 records), Low 90 and High 5, the
				// count is 100 - 90 + 5 = 15.
				int num = appearLv + 1 - _EnemySetIndexLow + _EnemySetIndexHigh;
				if ( num >= ShowEnemyNum ) {
					break;
				}
			}
			EnemyData em = _EnemySet[_EnemySetIndexHigh];
			GameObject go = GetEnemy( em );
			// Regular enemies get no gap; the spawn height rises by twice height times scale per
			// enemy.
			if ( go != null ) {
				// 生成する
				EnemyBase enemyObject = go.GetComponent<EnemyBase>();
				// 敵の大きさも見繕って、次の位置に移動
				CreateEnemyPosY += enemyObject.GetSetHeight() * em.Scaling;
				// 子供にする
				go.transform.SetParent( _StageEnemy.transform, false );
				// 位置は外のプールにある
				go.transform.position = new Vector3( Define.StageCenterPos.x, CreateEnemyPosY);
				// 敵の大きさも見繕って、次の位置に移動
				CreateEnemyPosY += enemyObject.GetSetHeight() * em.Scaling;
				// データ設定
				enemyObject.SetParam( em );
			}
			else {
				// No free pooled object of this type, so spawning stops here. The same record is
				// retried on a later frame, since High has not advanced.
				break;
			}
			// 登録する敵をインクリメント
			_EnemySetIndexHigh ++;
			// Past the last record the window wraps to 0 and every record is levelled up, so the
			// next lap spawns the same sequence with raised Vital and Point.
			if ( _EnemySetIndexHigh > appearLv ) {
				_EnemySetIndexHigh = 0;
				// レベルアップ
				LevelUpStage();
			}
		}
	}
	/// <summary>
	/// 敵を探して返す
	/// </summary>
	/// <returns>The enemy.</returns>
	GameObject GetEnemy( EnemyData em ) {
		// Returns the first inactive pooled object of the record's type, activated; null when the
		// type has no pool or every object is in use.
		if ( _EnemyPool.ContainsKey( em.Type ) ) {
			List<GameObject> list = _EnemyPool[em.Type];
			foreach ( GameObject go in list ) {
				if ( go.activeSelf == false ) {
					go.SetActive( true );
					return go;
				}
			}
		}
		return null;
	}
	/// <summary>
	/// プールに無効に返してやる
	/// </summary>
	/// <param name="go">Go.</param>
	public void DisableEnemy( GameObject go ) {
		// Deactivating makes the object available to GetEnemy again; reparenting moves it out from
		// under the stage enemy root.
		go.SetActive( false );
		go.transform.parent = _ParentEnemyPool;
	}
	/// <summary>
	/// 飛んできたタイプを保障するよ！
	/// </summary>
	/// <param name="type">Type.</param>
	public void HitEnemy( int index, int progress ) {
		// ボス戦中は無視ｗ
		if ( progress > 0 && progress <= _BossSetProgress ) {
			return;
		}
		// Low only moves forward here; a smaller index leaves it unchanged.
		if ( index > _EnemySetIndexLow ) {
			_EnemySetIndexLow = index;
		}
		// 最後まで行ったらリセットしてやる
		int appearLv = Define.Enemy[ Define.Enemy.Length - 1 ].AppearLevel;
		// Low returns to 0 once it reaches appearLv.
		if ( _EnemySetIndexLow >= appearLv ) {
			_EnemySetIndexLow = 0;
		}
	}
	/// <summary>
	/// Raises every record in place. Boss Progress shifts by MAX_BOSS so the numbering continues,
	/// e.g. with MAX_BOSS 10 boss 3 becomes 13. Vital and Point are multiplied by LevelupRate.
	/// </summary>
	void LevelUpStage() {
		// レベルアップ！
		_StageLevel ++;
		foreach ( EnemyData em in _EnemySet ) {
			// 各種資質も向上
			em.Level ++;
			if ( em.Progress > 0 ) {
				em.Progress += Define.MAX_BOSS;
			}
			em.Vital *= Define.LevelupRate;
			em.Point *= Define.LevelupRate;
		}
	}
	/// <summary>
	/// スタート位置を設定
	/// </summary>
	void SetStartLocation() {
		// 開始地点までのボス分は生成しておく
		System.Action<int> func = (int num) => {
			int count = 0, skip = 0;
			foreach ( EnemyData em in _EnemySet ) {
				if ( em.Type >= 1000 ) {
					EnemyData old = (EnemyData)em.Clone();
					old.SkipBrokeNum = skip;
					_BossSet.Add( old );
					count ++;
					skip = 0;
					if ( count >= num ) {
						_BossSetProgress = em.Progress;
						break;
					}
				}
				else {
					skip ++;
				}
			}
		};
		int progress = ParameterManager.Instance.StageProgress;
		// StageProgress counts from 1, so stageCount is the number of bosses already passed. With
		// MAX_BOSS 10 and ten bosses per lap, progress 24 gives stageCount 23. Two full laps each
		// queue ten bosses and level up, then three more are queued from the third lap.
		int stageCount = progress - 1;		// 1始まりなので１引く
		if ( stageCount <= 0 ) {
			return;
		}
		if ( stageCount >= Define.MAX_BOSS ) {
			int count = stageCount / Define.MAX_BOSS;
			for ( int i = 0; i < count; i ++ ) {
				func( Define.MAX_BOSS );
				LevelUpStage();
			}
			stageCount -= ( count * Define.MAX_BOSS );
		}
		// An exact number of laps returns here with both indices still at 0.
		if ( stageCount <= 0 ) {
			return;
		}
		func( stageCount );
		// 開始地点までの敵情報はスキップで済ませる
		foreach ( EnemyData em in _EnemySet ) {
			if ( em.Progress <= 0 ) {
				continue;
			}
			// The window restarts just after the last passed boss: in the example above, the boss
			// whose raised Progress is 23 sets Low and High to its ID + 1.
			if ( ( progress - 1 ) == em.Progress ) {
				_EnemySetIndexLow = _EnemySetIndexHigh = em.ID + 1;
				break;
			}
		}
	}
}
