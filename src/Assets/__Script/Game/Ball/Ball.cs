/*
 * Drives a ball through a chain of per-frame states held in the _Update delegate, which Update
 * invokes each frame. First it waits for the game to start and launches upward at a random angle;
 * in play it rotates along its velocity. A SendMessageShot call starts the shot sequence: the ball
 * shrinks, moves to ShotPos, fires upward with a speed taken from the stored energy, then takes
 * the main camera as a child. During the shot, the ratio of Vital to ParameterManager energy sets
 * its speed and scale, and taps add energy. When Vital reaches zero, the ball plays its death
 * effects and reports the result to GameManager.
 */
using System;
using UnityEngine;

public class Ball : MonoBehaviour
{
    protected ParameterManager	_Param;
    protected Rigidbody2D		_Rigid;
    protected Shake				_Shake;
    protected Animator			_Animator;

    /// <summary>
    /// Current state handler. Start assigns UpdateWait before the first Update, and the later
    /// handlers replace themselves here; UpdateFreeze is the do-nothing end state.
    /// </summary>
    protected Action	_Update;

    protected float		_Speed;
    /// <summary>
    /// Raw size from GetBallSize, kept unclamped; only clamped copies of it are applied to the
    /// transform.
    /// </summary>
    protected float		_Scaling;
    protected Vector3	_PosCamera;
    /// <summary>
    /// Counts this ball's own Acceleration calls and multiplies the shrink step there;
    /// _Param.BoundNum is the shared counter bumped alongside it.
    /// </summary>
    protected int		_BoundNum;
    /// <summary>
    /// Launch speed, ShotDefaultSpeed plus energy capped at MaxReleaseSpeed; it is the upper end of
    /// the speed lerp in UpdateShot.
    /// </summary>
    protected float		_FirstSpeed;
    
    /// <summary>
    /// Set on the first physics step with the ball below zero, so a death is reported only from the
    /// next consecutive step onward.
    /// </summary>
    protected bool		_IsDeadCheck;

    protected GameObject	_EftPowerup;
    protected GameObject	_EftDead;

    protected int		_CountButtonTap;
    /// <summary>
    /// Fractional tap energy carried between taps when the integer increase rounds to zero.
    /// </summary>
    protected float		_ButtonTapAdd;

    /// <summary>
    /// Velocity saved by TutorialPause(true) and restored on resume.
    /// </summary>
    protected Vector2   _TutorialVelocity;

    /// <summary>
    /// Set by StartPerformance to a camera rise rate in units per second; nonzero means the boss
    /// sequence is running, and its callback clears it.
    /// </summary>
    protected float     _AttackBossRadius;

    protected bool      _IsTutorialPause;   // チュートリアルでポーズ状態か
    
    //-------------------------------------
    // ボールを打ち上げる瞬間の画面位置
    protected static readonly Vector3 ShotPos = new Vector3( 10.0f, 10.0f, 0.0f );
    // デフォルトボール位置
    public static readonly Vector3 DefaultPos = new Vector3( 10.0f, 9.0f, 0.0f );

    // 射出ボールの初速（エネルギー分加算）
    protected static readonly float ShotDefaultSpeed = 20.0f;
    //-------------------------------------
    
    public System.Numerics.BigInteger Vital { get; set; }
    /// <summary>
    /// Reads _Rigid, so it is only usable after Start has run.
    /// </summary>
    public float RigidVelocityY => _Rigid.velocity.y;
    /// <summary>
    /// While true, the destroy states hold off calling OnResult.
    /// </summary>
    public bool IsWaitCrashEffect		{ get; set; }

    // Start is called before the first frame update
    void Start()
    {
        _Update = UpdateWait;

        _Rigid	= GetComponent<Rigidbody2D>();
        _Shake	= GetComponent<Shake>();
        // Needs at least one child; the Animator lives on the first child, not on this object.
        _Animator = transform.GetChild( 0 ).GetComponent<Animator>();
		_Param	= ParameterManager.Instance;
    
        SetScaleAndSpeed();
	}

    // Update is called once per frame
    void Update()
    {
        _Update.Invoke();
    }

    //------------------------
    // 物理演算
    public virtual void FixedUpdate()
    {
        // Top edge of the ball: centre y plus collider radius times the clamped _Scaling rather
        // than the current localScale. With y = -1, scaling 2 and radius 0.5 the sum is 0, so the
        // ball is not yet counted as below.
        float scaling = Mathf.Clamp( _Scaling, Define.BallScaling, Define.BallScalingMax );
        float radius = transform.position.y + scaling * GetComponent<CircleCollider2D>().radius;
        if ( radius < 0 )
        {
            if ( _IsDeadCheck )
            {
                GameManager.Instance.OnDead();    // 死亡報告
                
                // 死亡したら、子ボールの残りも消滅させる
                SendMessageFinishedBall();
            }
            // A ball that stays below keeps _IsDeadCheck true, so OnDead repeats on every later
            // step while it remains there.
            _IsDeadCheck = true;
        }
        else
        {
            _IsDeadCheck = false;
        }
    }
    //------------------------

    //------------------------
    // 準備中
    public void UpdateWait()
    {
        if ( GameManager.Instance.IsGame )
        {
            _Update = UpdateGame;

            // 当たりを有効にする
            GetComponent<Collider2D>().enabled = true;

            // Random horizontal component from GetRandom(-70, 70) scaled by 0.01, paired with an
            // upward 1. For example, x = 0.5 gives (0.5, 1), which normalizes to about (0.447,
            // 0.894) before it is multiplied by _Speed.
            float x = Utility.GetRandom( -70, 70 ) * 0.01f;
            Vector2 normal = new Vector2( x, 1 );
            if ( TutorialManager.Instance.IsTutorial &&
                TutorialManager.Instance.CurrentCmd == TutorialCommand.Cmd.Reflection)
            {
                // In the tutorial Reflection step, the launch direction is fixed instead of
                // random.
                normal = new Vector2( 0.3f, 1.0f );
            }

            normal = normal.normalized;
            _Rigid.velocity = normal * _Speed;
        }
        else
        {
            // チュートリアルでスキップしたときにここかもしれない
            // 当たりを無効にする
            GetComponent<Collider2D>().enabled = false;
        }
    }
    //------------------------

    //------------------------
    // ゲーム中
    protected virtual void UpdateGame()
    {
        // チュートリアル用にここでポーズかける
        if ( TutorialManager.Instance.IsTutorial &&
            TutorialManager.Instance.CurrentCmd == TutorialCommand.Cmd.Reflection)
        {
            // 下降中であれば
            if ( _Rigid.velocity.y < 0 )
            {
                // ある程度の位置まで下降してきたら
                if ( transform.position.y <= Define.TutorialPauseBallPosY )
                {
                    // Snaps y to the pause height and freezes the body there.
                    TutorialPause( true, Define.TutorialPauseBallPosY );
                }
            }
        }
        
        // Skips rotation while the body is kinematic, such as during a tutorial pause, where the
        // velocity no longer changes.
        if ( !_Rigid.isKinematic )
        {
            // 回転させる
            SetBodyRotation();
        }
    }
    //------------------------

    //------------------------
    // 凍結
    private void UpdateFreeze()
    {
    }
    //------------------------

    //------------------------
    // 射出準備中
    protected virtual void UpdatePrepareShot()
    {
        // Distance is measured before the move, and each frame covers 5% of what remains, so the
        // approach slows as the ball nears ShotPos and depends on frame rate.
        Vector3 diff = ShotPos - transform.position;
        float magSqr = diff.sqrMagnitude;
        transform.position += diff * 0.05f;

        // ボールを小さくする
        float scaling = transform.localScale.x - Define.BallScalingShot;
        // Moves the scale 10% of the way toward BallScalingShot each frame, with BallScaling as
        // the floor. Example: scale 3 with target 1 gives 3 - 0.2 = 2.8.
        scaling = transform.localScale.x - scaling * 0.1f;
        scaling = Math.Max( scaling, Define.BallScaling );
        transform.localScale = new Vector3( scaling, scaling, 1.0f );

        // The ball counts as arrived within sqrt(0.1), about 0.32 units. It also needs
        // IsPrepareChildUnit; until then it keeps hovering near ShotPos.
        if ( magSqr < 0.1f )
        {
            // 準備完了
            if ( GameManager.Instance.IsPrepareChildUnit )
            {
                GameManager.Instance.OnShot();  // 送信

                _Update = UpdateShotFollowCamera;
                
                // サイズ戻す
                transform.localScale = Vector3.one * Define.BallScalingShot;
                // 座標設定
                transform.position = ShotPos;

                // 当たりを有効にする
                GetComponent<Collider2D>().enabled = true;

                // トリガーにして壁をすり抜けられるように
                GetComponent<Collider2D>().isTrigger = true;
                
                // タップしたときのエネルギーを速度に変換
                float energy = 0;
                // Only energy below the cap goes through ToInt32. Example: ShotDefaultSpeed 20
                // plus energy 15 gives a _FirstSpeed of 30.
                if ( _Param.Energy >= (int)Define.MaxReleaseSpeed )
                {
                    energy = Define.MaxReleaseSpeed;
                }
                else
                {
                    energy = System.Numerics.BigInteger.ToInt32( _Param.Energy );
                }
                _FirstSpeed = ShotDefaultSpeed + energy;
                _Rigid.velocity = new Vector2( 0, _FirstSpeed );
                _Rigid.position = ShotPos;
                _Rigid.isKinematic = false;

                // Vital starts equal to the total energy, so the Vital-to-Energy rate begins at
                // its full value.
                Vital = _Param.Energy;

                // The camera position is recorded here so UpdateShotFollowCamera can wait until
                // the ball rises past it.
                _PosCamera = Camera.main.transform.position;
            }
        }

        SetBodyRotation();
    }
    //--------------------------------------
    // カメラが追いつくのを待ってから打ち上げ処理

    //------------------------
    // 射出準備中・カメラ追尾
    private void UpdateShotFollowCamera()
    {
        // x座標は、ずっと正の方向に走っていくので
        // y座標が逆さまにならない限りは大丈夫と判断し、１回のチェックで見切りをつける
        if ( transform.position.y >= _PosCamera.y )
        {
            // The height check is made once per frame; the first frame at or above the recorded
            // camera y hands over to UpdateShot.
            _Update = UpdateShot;

            // カメラの親子関係を再設定する
            SetCameraParent( true );
        }
    }
    //------------------------
    
    //--------------------------------------
    // カメラを子に持たせる
    private void SetCameraParent( bool attach )
    {
        if ( attach )
        {
            // worldPositionStays is true, so the camera keeps its place while its local y is
            // zeroed. It then centres vertically on the ball and keeps its x and z offsets.
            Camera.main.transform.SetParent( transform, true );
            // ワールド座標変換なので↓の場合は、y位置は 0 にしておく
            Vector3 localPos = Camera.main.transform.localPosition;
            localPos.y = 0;
            Camera.main.transform.localPosition = localPos;
        }
        else
        {
            Camera.main.transform.SetParent( null );
        }
    }
    //--------------------------------------
    
    //------------------------
    // 射出進行中
    private void UpdateShot()
    {
        // チュートリアル用に挙動を一時停止
        if ( TutorialManager.Instance.IsTutorial )
        {
            // CurrentParam is cast to bool: true pauses once the ball reaches the shot height,
            // false resumes. Each case marks the tutorial action done.
            if ( TutorialManager.Instance.CurrentCmd == TutorialCommand.Cmd.WaitShot &&
                (bool)TutorialManager.Instance.CurrentParam )
            {
                // ある程度の位置まで上昇してきたら
                if ( transform.position.y >= Define.TutorialShotBallPosY )
                {
                    TutorialPause( true, Define.TutorialShotBallPosY );
                    TutorialManager.Instance.IsEndAction = true;
                }
            }
            else if ( TutorialManager.Instance.CurrentCmd == TutorialCommand.Cmd.WaitShot &&
                !(bool)TutorialManager.Instance.CurrentParam )
            {
                // ポーズ解除
                TutorialPause( false );
                TutorialManager.Instance.IsEndAction = true;
            }

            // Nothing below runs while the tutorial pause holds.
            if ( _IsTutorialPause ) return;
        }

        // Rigidbodyの isKinematic が trueの間は、射出前なのでエネルギー消費する
        // タップしたときのパワーアップ演出
        if ( _Rigid.isKinematic )
        {
            // While kinematic, taps still add energy and the scale follows the rate, but velocity
            // is left alone.
            TapPowerup();

            // The Rate of Vital against _Param.Energy is the lerp factor, which Mathf.Lerp clamps
            // to 0..1: 0 gives scale 1 and 1 gives BallScalingShot.
            float energyRate = System.Numerics.BigInteger.Rate( Vital, _Param.Energy );
            float scaling = Mathf.Lerp( 1.0f, Define.BallScalingShot, energyRate );
            transform.localScale = Vector3.one * scaling;

            // ボス到着しているかどうか
            if ( _AttackBossRadius > 0 )
            {
                // これは演出なのでカメラ動かす
                Vector3 savePos = _Shake.SavePosition;
                // Raises the shake's base position at _AttackBossRadius per second, so the shake
                // and the camera climb together over the performance time.
                savePos.y += Time.deltaTime * _AttackBossRadius;
                _Shake.SavePosition = savePos;

                Vector3 pos = Camera.main.transform.position;
                pos.y = _Shake.SavePosition.y;
                Camera.main.transform.position = pos;
            }

            return;
        }

        // 射出直後、重力を受ける
        if ( Vital <= 0 )
        {
            // Death: the body is frozen and the destroy wait begins.
            _Rigid.isKinematic = true;

            _Update = UpdateWaitDestroy;
            _Animator.SetInteger( "Param", 0 );

            // 死亡時にパワーアップエフェクトがまだ出てる場合は消す
            if ( _EftPowerup != null )
            {
                _EftPowerup.SetActive( false );
                _EftPowerup = null;
            }

            // パワーダウンエフェクト
            _EftDead = EffectManager.Instance.Get( EffectManager.Def.EFT_DEAD );
            // _EftDead is set here before UpdateWaitDestroy reads it.
            _EftDead.transform.position = transform.position;

            // 死んだときの効果音（続けている効果音も止める）
            SoundManager.Instance.PlaySe( SoundManager.Se.Dead );
            SoundManager.Instance.StopSe( SoundManager.Se.ReleaseBall );
        }
        else
        {
            // タップしたときのパワーアップ演出
            TapPowerup();

            float energyRate = System.Numerics.BigInteger.Rate( Vital, _Param.Energy );
            // The rate has a floor of 0.1, so speed never drops below Lerp(5, _FirstSpeed, 0.1).
            // With _FirstSpeed 30 that is 7.5.
            energyRate = Math.Max( energyRate, 0.1f );
            _Rigid.velocity = new Vector2( 0, Mathf.Lerp( 5, _FirstSpeed, energyRate ) );

            // 子をOffにしてから反映して、子をOnにする
            SetCameraParent( false );

            float scaling = Mathf.Lerp( 1.0f, Define.BallScalingShot, energyRate );
            transform.localScale = Vector3.one * scaling;

            SetCameraParent( true );


            // もし、エネルギーが少ない状態で、音がなっていたら止める
            if ( energyRate <= 0.1f )
            {
                // At the rate floor, the looping release sound is stopped if it is playing.
                if ( SoundManager.Instance.PlayingSe( SoundManager.Se.ReleaseBall ) )
                {
                    SoundManager.Instance.StopSe( SoundManager.Se.ReleaseBall );
                }
            }
        }
    }
    //------------------------

    //------------------------
    // 合図後、破壊するまで待機
    private void UpdateWaitDestroy()
    {
        // Deadアニメーションが末端までいき、エフェクトが非アクティブになったとき
        if ( _Animator.GetCurrentAnimatorStateInfo( 0 ).IsName( "DeadEnd" )
            && !_EftDead.activeSelf )
        {
            // Both the DeadEnd animator state and an inactive dead effect are required; then the
            // ball either reports now or waits for IsWaitCrashEffect to clear.
            if ( !IsWaitCrashEffect )
            {
                GameManager.Instance.OnResult();    // 脱落終了の認識
                _Update = UpdateFreeze;      // 永遠にアップデートしないように。
            }
            else
            {
                _Update = UpdateWaitCrashBossEffect;
            }
        }
    }
    //------------------------

    //------------------------
    // 死んだときボスにぶつかったかどうかで分岐
    private void UpdateWaitCrashBossEffect()
    {
        if ( !IsWaitCrashEffect )
        {
            GameManager.Instance.OnResult();    // 脱落終了の認識
            _Update = UpdateFreeze;      // 永遠にアップデートしないように。
        }
    }
    //------------------------



    //------------------------
    // 加速
    public virtual void Acceleration( bool self = false )
    {
        // The shared counter and the per-ball counter both advance.
        _Param.BoundNum++;
        _BoundNum++;

        // Direction is taken before the speed change. A zero velocity normalizes to zero and stays
        // zero.
        Vector2 direction = _Rigid.velocity.normalized;
        // Example: _Speed 10 with RateSpeed 0.1 gives 11; if JustShot is set, it is also
        // multiplied by JustShotRate. The result is then capped at BallSpeedMax.
        _Speed *= 1 + Define.CalcEnergy.RateSpeed;
        if ( GameManager.Instance.JustShot )
        {
            _Param.JustBoundNum++;

            _Speed *= Define.JustShotRate;
            // 加速増やすのはここ
        }
        _Speed = Math.Min( _Speed, Define.BallSpeedMax );

        _Rigid.velocity = direction * _Speed;

        // エネルギーを計算しておく
        _Param.CalcEnergy();
        
        // 少し小さくする
        float scaling = Mathf.Clamp( _Scaling, Define.BallScaling, Define.BallScalingMax );
        // The shrink grows with each call. Example: _Scaling 2, RateSize 0.05 and _BoundNum 3 give
        // 2 - 0.3 = 1.7, which is then clamped.
        scaling = _Scaling - ( scaling * Define.CalcEnergy.RateSize * _BoundNum );
        scaling = Mathf.Clamp( scaling, Define.BallScaling, Define.BallScalingMax );
        transform.localScale = new Vector3( scaling, scaling, 1.0f );
    }
    //------------------------


    //------------------------
    // メッセージ：アニメーション演出開始
    protected virtual void SendMessageShot()
    {
        // Entry to the shot sequence: physics is frozen so UpdatePrepareShot can move the
        // transform directly.
        _Rigid.isKinematic = true;
        _Update = UpdatePrepareShot;

        // パワーアップエフェクト(グレード３まで使用)
        EffectPowerUp();
    }
    //------------------------

    //------------------------
    // メッセージ：ボール破壊
    private void SendMessageFinishedBall()
    {
        // Null checks cover a call that arrives before Start has assigned these.
        if ( _Update != null )
        {
            _Update = UpdateFreeze;
        }
        if ( _Rigid != null )
        {
            _Rigid.isKinematic = true;
        }
    }
    //------------------------

    //------------
    // 衝突イベント
    public void OnCollisionEnter2D( Collision2D collision )
    {
    }
    //------------

    /// <summary>
    /// 親や子との連携で、スケール値を指定して正しくセットアップする
    /// </summary>
    public virtual void SetScaleAndSpeed()
    {
        _Speed		= ParameterManager.Instance.GetBallFirstSpeed();
        _Scaling	= ParameterManager.Instance.GetBallSize();

        float scaling = Mathf.Clamp( _Scaling, Define.BallScaling, Define.BallScalingMax );

        transform.localScale = new Vector3( scaling, scaling, 1.0f );
        SetPositionFromScaling( scaling );
    }


    /// <summary>
    /// スケール値に応じて、座標を変更する
    /// </summary>
    public void SetPositionFromScaling( float scaling )
    {
        Vector3 pos = DefaultPos;
        
        // Example: scaling 5 raises y from 9 to 9.7.
        if ( scaling >= 4.0f )
        {
            // 中心座標が高すぎて、下に広がってしまうので、一部補正で上に上げる
            pos.y += 0.7f * ( scaling - 4.0f );
        }

        transform.position = pos;
    }

    /// <summary>
    /// ボス戦専用のアクションを開始させる
    /// </summary>
    /// <param name="boss">　攻撃対象のボス</param>
    /// <param name="sec">　秒</param>
    public void StartPerformance( GameObject boss, float sec, Action cb )
    {
        _Rigid.isKinematic = true;
    
        Vector3 target = boss.transform.position;
        // The boss's world radius is its collider radius times its y scale.
        _AttackBossRadius = boss.GetComponent<CircleCollider2D>().radius * boss.transform.localScale.y;
        target.y -= _AttackBossRadius;
        float radius = GetComponent<CircleCollider2D>().radius * transform.localScale.y;
        target.y -= radius;
        // The ball is placed just under the boss, touching it: boss centre minus the boss radius
        // minus the ball's own world radius.
        transform.position = target;

        // 攻撃中エフェクトを表示
        GameObject eft = EffectManager.Instance.Get( EffectManager.Def.EFT_ATTACK );
        eft.transform.SetParent( transform, false );
        
        // 親子関係をほどく
        SetCameraParent( false );

        // The extra handler runs when Shake invokes cb at the end of the sec seconds.
        cb += () =>
        {
            _AttackBossRadius = 0;
            eft.SetActive( false );

            FinishPerformance();

            // ボス戦闘音停止
			SoundManager.Instance.StopSe( SoundManager.Se.BattleBoss );
        };
        _AttackBossRadius -= radius * 0.5f;
        // Remaining rise distance per second. Example: boss radius 4, ball radius 1 and sec 2 give
        // (4 - 0.5) / 2 = 1.75.
        _AttackBossRadius = _AttackBossRadius / sec;
        _Shake.StartShake( cb, sec );

        // ボス戦闘音
		SoundManager.Instance.PlaySe( SoundManager.Se.BattleBoss );
    }

    /// <summary>
    /// ボス戦演出が終了したときの処理
    /// </summary>
    void FinishPerformance()
    {
        // ボスが倒せたかどうか
        // ここで判別する。
        if ( Vital > 0 )
        {
            // ちょっと待ってから次のフェーズへ
            Utility.SetTimer( 0.8f, () =>
            {
                // A surviving ball waits 0.8 s before physics and camera attachment resume; one
                // with no Vital left falls at once.
                _Rigid.isKinematic = false;
                SetCameraParent( true );
            });
        }
        else
        {
            // そのまま落下させる
            _Rigid.isKinematic = false;
            SetCameraParent( true );
        }
    }

    // パワーアップ演出
    void EffectPowerUp()
    {
        int tableSize = Define.PowerUpEffectTable.Length;
        // The table is read as pairs of threshold and effect id, scanned from the last pair down;
        // the first threshold that BoundNum meets selects the effect, and the loop stops.
        for ( int i = tableSize - 2; i >= 0; i -= 2 )
        {
            if ( _Param.BoundNum >= Define.PowerUpEffectTable[i] )
            {
                // 現在表示されてるエフェクトがある場合は消去して、
                // 最新グレードのエフェクトを表示する
                if ( _EftPowerup != null )
                {
                    _EftPowerup.SetActive( false );
                }

                int lv = Define.PowerUpEffectTable[i + 1];
                // The second element of the pair is cast to an EffectManager.Def.
                GameObject eft = EffectManager.Instance.Get( (EffectManager.Def)lv );
                if ( eft != null )
                {
                    eft.transform.SetParent( transform, false );
                    eft.transform.localPosition = Vector3.zero;

                    // リファレンスを保存
                    _EftPowerup = eft;
                }

                // 計算終了
                break;
            }
        }

        // 発射系のサウンド
        SoundManager.Instance.PlaySe( SoundManager.Se.ReleaseBall );
    }


    /// <summary>
    /// タップしたときのエネルギーパワーアップ演出
    /// </summary>
    void TapPowerup()
    {
        // タップしたとき
        if ( UIManager.Instance.IsTap() )
        {
            // 回数を記録
            _CountButtonTap++;

            // 指定回数に達したら特別演出
            GameObject eft = EffectManager.Instance.Get
                ( _CountButtonTap < 21 ? EffectManager.Def.EFT_TAP : EffectManager.Def.EFT_TAP2 );
            // Taps 1 to 20 use EFT_TAP; from the 21st on, EFT_TAP2 is used.
            eft.transform.parent = transform;
            eft.transform.localPosition = Vector3.zero;
            eft.transform.localScale = Vector3.one;

            // エネルギー増加
            if ( Vital > 0 )
            {
                // Integer growth of Vital times ceil(rate × 100) / 100. With rate 0.05 and Vital
                // 1000 that is 50. With Vital 10 the result is 0, so 0.5 is added to the carry and
                // 1 is granted on the second tap.
                var newEnergy = Vital * (int)Math.Ceiling( Define.PowerUpTapRate * 100 ) / 100;
                if (newEnergy <= 0)
                {
                    _ButtonTapAdd += System.Numerics.BigInteger.ToInt32( Vital ) * Define.PowerUpTapRate;
                    if (_ButtonTapAdd >= 1)
                    {
                        newEnergy = (int) _ButtonTapAdd;
                        _ButtonTapAdd -= (int) _ButtonTapAdd;
                    }
                }

                Vital += newEnergy;
                // Vital and the shared Energy grow by the same amount.
                _Param.Energy += newEnergy;
            }
        }
    }

    /// <summary>
    /// ポーズ状態ではfixedUpdate動かないので、リジッドボディのポーズも
    /// こちらでやるのでチュートリアル専用ポーズである
    /// </summary>
    /// <param name="pause"></param>
    public void TutorialPause( bool pause, float? y = null )
    {
        _IsTutorialPause = pause;
        if ( pause )
        {
            // Velocity is saved before going kinematic, since the resume branch restores it.
            _TutorialVelocity = _Rigid.velocity;
            _Rigid.isKinematic = true;
            if ( y != null )
            {
                Vector3 pos = transform.position;
                pos.y = (float)y;
                transform.position = pos;
            }
        }
        else
        {
            _Rigid.isKinematic = false;
            _Rigid.velocity = _TutorialVelocity;
        }

        // 子基底クラスなら子ボールもいっしょにやっておく
        // 全ボールポーズの子クラスじゃないと、自分自身を再帰してめんどくさそうなので。
        if ( !( this is ChildUnit ) )
        {
            // Only a non-ChildUnit ball forwards the pause, to active children and without a y, so
            // it does not recurse.
            foreach ( var child in GameManager.Instance.ChildUnitList )
            {
                if ( !child.gameObject.activeSelf ) continue;
                child.TutorialPause( pause );
            }
        }
    }

    // ボールの角度をボールの進行方向に合わせて回転させる
    protected void SetBodyRotation()
    {
        Vector2 normal = _Rigid.velocity.normalized;

        // Turns the local up axis onto the direction of travel.
        transform.rotation = Quaternion.FromToRotation( Vector3.up, normal );
    }
}
