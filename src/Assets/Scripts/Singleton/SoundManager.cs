/*
 * Central audio player that survives scene loads, taking BGM and SE AudioSources from the child
 * objects named bgm and se and indexing them by the Bgm and Se enum values. One BGM plays at a
 * time, with optional fades driven each frame by UpdateBgm along BgmCurve, and every volume it
 * writes is scaled by BgmConfigVolume. SE calls are skipped while the saved sound setting is off.
 * The enemy-break sound uses a pool of ten sources so overlapping hits can sound together, limited
 * to one start per short interval.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : Singleton<SoundManager>
{
    //再生するBGMの種類
    public enum Bgm
    {
        /// <summary>
        /// Values double as indexes into _Bgm, so they must match the order of AudioSource
        /// components on the bgm child.
        /// </summary>
        Game = 0,                                          //ゲーム中
        None = 1,                                          //なし
    };

    //効果音の種類
    public enum Se
    {
        /// <summary>
        /// Values index _Se in the component order of the se child; reordering either side breaks
        /// the mapping.
        /// </summary>
        Decide = 0,                                     //決定ボタン
        Cancel = 1,                                     //キャンセルボタン
        BoundJust = 2,                                 //ジャスト
        BoundWall = 3,                                 //壁
        Failure = 4,                                     //ステージ失敗
        BreakEnemy = 5,                                 //敵破壊
        BreakBoss = 6,                                     //ボス破壊
        ReleaseBall = 7,                                 //球発射
        BattleBoss = 8,                                    //ボス戦
        Dead = 9,                                         //死亡
        BoundNormal = 10,                                //反射（通常）
    };

    private enum VolumeFade
    {
        None,
        In,
        Out,
    }

    private readonly string NameBgmObj = "bgm";
    private readonly string NameSeObj = "se";

    private List<AudioSource> _Bgm = new List<AudioSource>();
    private List<AudioSource> _Se = new List<AudioSource>();
    /// <summary>
    /// Pool for the enemy-break sound: slot 0 is the _Se source itself and the other nine are added
    /// at runtime; an enabled source marks a busy slot.
    /// </summary>
    private List<AudioSource> _SeBreakEnemy = new List<AudioSource>();

    /// <summary>
    /// Minimum seconds between two enemy-break sounds; calls inside it are dropped rather than
    /// queued.
    /// </summary>
    private const float SeBreakEnemyInterval = 0.1f;
    private float _SeBreakEnemyInterval = 0f;
    private float _DefaultBgmVolume = 1f;

    /// <summary>
    /// 1 or 0 from the sound setting, multiplied into every BGM volume write.
    /// </summary>
    public float BgmConfigVolume
    {
        get;
        set;
    }

    private float _BgmFadeTime;
    private VolumeFade _BgmVolFade;
    /// <summary>
    /// Fade progress from 0 to 1, advanced by deltaTime divided by _BgmFadeTime.
    /// </summary>
    private float _BgmCurveTimer;
    public AnimationCurve BgmCurve;

    /// <summary>
    /// Starts at None so the first PlayBgm of any track is never taken as a repeat.
    /// </summary>
    private int _PlayingBgm = (int)Bgm.None;
    private AudioSource _CurrentBgm;

    public Bgm PlayingBgm
    {
        get
        {
            return (Bgm)_PlayingBgm;
        }
    }

    // Awakeメソッドはインスタンス化された時(起動時)に呼ばれる
    void Awake()
    {
        //Mgrを複数配置しない
        if (this != SoundManager.Instance)
        {
            // 新たに生成した自身を削除
            Destroy(gameObject);
            // Returning here keeps a duplicate from registering sources before its destruction
            // completes.
            return;
        }

        // シーン遷移しても破棄されないオブジェクトに設定
        // 破棄するためには Destroy を明示的に記述する必要がある
        // 2つ同時に置いた場合、あとから生成したオブジェクトが破棄される
        // ヒエラルキーの最上層に置くこと
        DontDestroyOnLoad(gameObject);

        //親Objを格納
        Transform bgmObj = transform.FindChild(NameBgmObj);
        // Both children must exist; a missing one makes the GetComponents call below throw on
        // null.
        Transform seObj = transform.FindChild(NameSeObj);

        //自身のオブジェクトを取得
        var audios = bgmObj.GetComponents<AudioSource>();

        //登録していく
        foreach (var audio in audios)
        {
            _Bgm.Add(audio);
        }

        //SE
        audios = seObj.GetComponents<AudioSource>();

        //登録していく
        foreach (var audio in audios)
        {
            _Se.Add(audio);
        }

        //敵破壊SE
        //最初の1個は_Seから持ってくる
        _SeBreakEnemy.Add(_Se[(int)Se.BreakEnemy]);

        //使いまわすので最初から無効化
        for (int i = 1; i < 10; ++i)
        {
            // Nine extra sources, pool slots 1 to 9, all placed on the se object and disabled so
            // they count as free.
            AudioSource source = seObj.gameObject.AddComponent<AudioSource>();
            source.enabled = false;
            source.clip = Resources.Load<AudioClip>(Define.SOUND_BREAK_ENEMY);
            source.playOnAwake = true;
            _SeBreakEnemy.Add(source);
        }
    }

    // Use this for initialization
    void Start()
    {
        // Read once here; SoundSetting.OnClick keeps it in step when the setting changes.
        BgmConfigVolume = SaveManager.Instance.Config.IsSound ? 1f : 0f;
    }

    // Update is called once per frame
    void Update()
    {
        UpdateBgm();
        UpdateSe();
    }

    //BGMを再生する
    public void PlayBgm(Bgm bgm, float time)
    {
        // None has no source to play; StopBgm is the way to silence BGM.
        if (bgm == Bgm.None)
        {
            return;
        }

        //同じ曲なら何もしない
        if(_PlayingBgm == (int)bgm)
        {
            // Requesting the track already playing leaves it running without a restart or a new
            // fade.
            return;
        }
        if (_CurrentBgm != null)
        {
            _CurrentBgm.Stop();
        }

        _PlayingBgm = (int)bgm;

        //再生開始
        {
            // e.g. Bgm.Game (0) plays _Bgm[0].
            _CurrentBgm = _Bgm[_PlayingBgm];
            _CurrentBgm.Play();
            // A positive time starts from silence and lets UpdateBgm raise the volume along
            // BgmCurve; otherwise full volume, scaled by the setting, applies at once.
            if (time > 0f)
            {
                //フェードさせる
                _CurrentBgm.volume = 0f;
                _BgmCurveTimer = 0f;
                _BgmVolFade = VolumeFade.In;
                _BgmFadeTime = time;
            }
            else
            {
                //即時変更
                _CurrentBgm.volume = _DefaultBgmVolume * BgmConfigVolume;
            }
        }
    }

    //BGMがとまる
    public void StopBgm(float time)
    {
        // Cleared first so PlayBgm accepts any track again, even during a fade-out, and so
        // PauseBgm and ResumeBgm do nothing afterwards.
        _PlayingBgm = (int)SoundManager.Bgm.None;
        // With sound off the track stops at once whatever time is passed.
        if (SaveManager.Instance.Config.IsSound)
        {
            if (time > 0f)
            {
                _BgmCurveTimer = 0f;
                _BgmVolFade = VolumeFade.Out;
                _BgmFadeTime = time;
            }
            else
            {
                //即時停止
                _CurrentBgm.Stop();
            }
        }
        else
        {
            //音なし設定でも止めておく
            _CurrentBgm.Stop();
        }
    }

    // BGMをポーズさせる
    public void PauseBgm()
    {
        if (_PlayingBgm == (int)SoundManager.Bgm.None)
        {
            return;
        }

        _CurrentBgm.Pause();
    }

    // 再開させる
    public void ResumeBgm()
    {
        if (_PlayingBgm == (int)SoundManager.Bgm.None)
        {
            return;
        }

        _CurrentBgm.UnPause();
    }

    //指定した効果音を再生します
    public void PlaySe(Se type)
    {
        //再生しない設定だったら再生しない
        if (!SaveManager.Instance.Config.IsSound)
        {
            return;
        }

        try
        {
            // Takes the first idle pool slot; when the interval hasn't elapsed or all ten slots
            // are busy, the sound is dropped and the interval isn't restarted.
            if (type == Se.BreakEnemy)
            {
                if (_SeBreakEnemyInterval <= 0f)
                {
                    foreach (var source in _SeBreakEnemy)
                    {
                        if (!source.enabled)
                        {
                            _SeBreakEnemyInterval = SeBreakEnemyInterval;
                            source.enabled = true;
                            source.Play();
                            break;
                        }
                    }
                }
            }
            else
            {
                // An index with no source throws and the catch swallows it, so that sound just
                // stays silent.
                _Se[(int)type].Play();
            }
        }
        catch
        {
        }
    }

    //指定した効果音をやめます
    public void StopSe(Se type)
    {
        if (!SaveManager.Instance.Config.IsSound)
        {
            return;
        }

        try
        {
            // For BreakEnemy this stops only pool slot 0; the other nine keep playing.
            _Se[(int)type].Stop();
        }
        catch
        {
        }
    }

    //指定したSEが再生中かどうか
    public bool PlayingSe(Se type)
    {
        try
        {
            return _Se[(int)type].isPlaying;
        }
        catch
        {
        }

        return false;
    }

    private void UpdateBgm()
    {
        // Unity's bool test treats a destroyed source like null.
        if (!_CurrentBgm)
        {
            //BGMを再生できない状態かもしれない
            return;
        }

        float vol = 0f;

        switch (_BgmVolFade)
        {
            case VolumeFade.In:
                {
                    //BGMフェードイン
                    float rate = 1f / _BgmFadeTime;
                    // e.g. a 2-second fade gives rate 0.5, so at 60 fps the timer gains about
                    // 0.0083 per frame and reaches 1 after about 120 frames.
                    _BgmCurveTimer += Time.deltaTime * rate;
                    if (_BgmCurveTimer >= 1f)
                    {
                        _BgmCurveTimer = 1f;
                        _BgmVolFade = VolumeFade.None;
                    }

                    //補間
                    {
                        // The curve value is scaled by the setting only at the final write.
                        float t = BgmCurve.Evaluate(_BgmCurveTimer);
                        vol = t * _DefaultBgmVolume;
                    }
                }
                break;
            case VolumeFade.Out:
                {
                    float rate = 1f / _BgmFadeTime;
                    _BgmCurveTimer += Time.deltaTime * rate;
                    if (_BgmCurveTimer >= 1f)
                    {
                        //再生終了
                        _BgmCurveTimer = 1f;
                        _BgmVolFade = VolumeFade.None;
                        // The source stops on the frame the fade completes; the volume written
                        // that frame is the curve at 0.
                        _CurrentBgm.Stop();
                    }

                    //補間
                    {
                        // Reading the curve from its end mirrors the fade-in shape, so volume
                        // falls from the curve's value at 1 to its value at 0.
                        float t = BgmCurve.Evaluate(1f - _BgmCurveTimer);
                        vol = t * _DefaultBgmVolume;
                    }
                }
                break;
            default:
                {
                    //通常
                    if (_CurrentBgm.isPlaying)
                    {
                        // A paused or stopped BGM keeps vol at 0, so its volume is written as
                        // silent.
                        vol = _DefaultBgmVolume;
                    }
                }
                break;
        }

        // Written every frame, so a change to BgmConfigVolume is heard on the next frame even
        // mid-track.
        _CurrentBgm.volume = vol * BgmConfigVolume;
    }

    private void UpdateSe()
    {
        if (_SeBreakEnemyInterval > 0f)
        {
            // Goes below zero, which PlaySe treats as elapsed.
            _SeBreakEnemyInterval -= Time.deltaTime;
        }

        //敵破壊
        foreach (var source in _SeBreakEnemy)
        {
            // A slot is freed on the first update after its sound ends, making it available again
            // to PlaySe's search.
            if (source.enabled)
            {
                if (!source.isPlaying)
                {
                    //もう使わない
                    source.enabled = false;
                }
            }
        }
    }
}
