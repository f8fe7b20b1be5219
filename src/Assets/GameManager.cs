/*
 * Runs one round as a state machine by swapping the delegate that Update calls each frame. Start
 * picks the ball version from the size level, then spawns the ball and the child units. The states
 * go Setup (until StageManager reports ready), then PreGame (until a tap), then Game (the
 * countdown runs). From Game, a timeout or the shot button sets a flag that the next Game update
 * turns into PrepareShot, and the ball and active children are told to shoot. OnShot, OnDead and
 * OnResult are called from outside to move on to Shot, to Retry, or to the result screen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections.Generic;

/// <summary>
/// ゲーム進行管理クラス
/// </summary>
public class GameManager : Singleton<GameManager>
{
  #region Enum
  /// <summary>
  /// ゲームの状態.
  /// </summary>
  public enum Status
  {
    Setup,        // 準備中
    PreGame,      // タップ待ち
    Game,         // 反射中
    Retry,        // 落下後のタップ待ち
    PrepareShot,  // 射出準備中
    Shot,         // 射出中
  }
  #endregion

  #region Property
  /// <summary>
  /// 現在の状態.
  /// </summary>
  public Status StatusGame { get; private set; }

  /// <summary>
  /// 反射中かどうか.
  /// </summary>
  public bool IsGame { get { return StatusGame == Status.Game; } }

  /// <summary>
  /// チュートリアルによる一時停止.
  /// </summary>
  public bool IsPause { get; set; }

  /// <summary>
  /// ジャスト反射中かどうか.
  /// </summary>
  public bool JustShot { get; set; }

  /// <summary>
  /// 残り時間.
  /// </summary>
  public float Timer { get; private set; }

  /// <summary>
  /// 子ユニットの数.
  /// </summary>
  public int ChildUnitNum { get; private set; }

  /// <summary>
  /// 子ユニット.
  /// </summary>
  public List<ChildUnit> ChildUnitList { get { return _ChildUnitList; } }

  /// <summary>
  /// ボール.
  /// </summary>
  public GameObject BallObject { get; private set; }
  /// <summary>
  /// The Ball component of BallObject, looked up once in Start.
  /// </summary>
  public Ball Ball { get; private set; }

  /// <summary>
  /// 子ユニットが全て射出位置に着いたか（移動中のものがいないか）.
  /// </summary>
  public bool IsPrepareChildUnit
  {
    get
    {
      // A child counts as still moving while its object is active, so an empty list gives true.
      foreach (ChildUnit child in _ChildUnitList)
      {
        if (child.gameObject.activeSelf)
        {
          return false;
        }
      }
      return true;
    }
  }
  #endregion

  #region Private
  /// <summary>
  /// Update定義用.
  /// </summary>
  Action _Update = Utility.Nothing;

  /// <summary>
  /// 子ユニット.
  /// </summary>
  List<ChildUnit> _ChildUnitList = new List<ChildUnit>();

  /// <summary>
  /// 射出の要求があったか.
  /// </summary>
  bool _IsRequestShot;

  /// <summary>
  /// 結果を出したか.
  /// </summary>
  bool _IsResult;
  #endregion

  #region Public
  /// <summary>
  /// 起動時処理.
  /// </summary>
  void Start()
  {
    // Each round begins in Setup with the full time, and UpdateSetup runs first.
    StatusGame = Status.Setup;
    Timer = Define.GAME_SEC;
    _Update = UpdateSetup;

    ParameterManager param = ParameterManager.Instance;

    // サイズのレベルに合わせて、ボールのバージョンを変える
    int version = 1;
    // Scans the thresholds from the highest down and stops at the first one BallSize reaches. With
    // three thresholds and a BallSize that reaches only the second, i = 1 gives version 2. Below
    // every threshold the version stays 1. The range 1..Length matches the prefabs Scenes.Register
    // builds.
    for (int i = Define.BallVersionUpLevel.Length - 1; i >= 0; i--)
    {
      if (param.BallSize >= Define.BallVersionUpLevel[i])
      {
        version = i + 1;
        break;
      }
    }

    // ボール生成
    BallObject = GameObject.Instantiate(Resources.Load<GameObject>(string.Format(Define.PREFAB_BALL, version)));
    Ball = BallObject.GetComponent<Ball>();

    // 個数のレベルに合わせて、子ユニット生成
    ChildUnitNum = Math.Max(param.BallNum - 1, 0);
    if (ChildUnitNum > 0)
    {
      // The prefab is loaded once and copied for every child.
      GameObject prefab = Resources.Load<GameObject>(string.Format(Define.PREFAB_CHILD_UNIT, version));
      for (int i = 0; i < ChildUnitNum; i++)
      {
        _ChildUnitList.Add(GameObject.Instantiate(prefab).GetComponent<ChildUnit>());
      }
    }
  }

  /// <summary>
  /// 毎フレーム処理.
  /// </summary>
  void Update()
  {
    _Update.Invoke();
  }

  /// <summary>
  /// 射出準備（時間切れ、もしくはショットボタン）.
  /// 状態は次の更新で切り替える
  /// </summary>
  public void OnPrepareShot()
  {
    // チュートリアルでは Shot の段に着くまで受け付けない
    if (!IsGame || (TutorialManager.Instance.IsTutorial && TutorialManager.Instance.Type < TutorialCommand.Type.Shot))
    {
      return;
    }
    // Only a flag is set, so several calls in one frame act as one. UpdateGame makes the switch.
    _IsRequestShot = true;
  }

  /// <summary>
  /// 射出（ボールが射出位置に着いた）.
  /// </summary>
  public void OnShot()
  {
    // Once shooting, no per-frame logic runs here, so the timer stops.
    StatusGame = Status.Shot;
    _Update = Utility.Nothing;

    // ステージを壊す
    GameObject.Find(Define.PATH_STAGE_ROOT).BroadcastMessage("SendMessageExplosion");
  }

  /// <summary>
  /// ボールが落ちた.
  /// </summary>
  public void OnDead()
  {
    // Falls are ignored outside Game and after a shot has been requested, so a ball on its way to
    // the shot position is not treated as a failure.
    if (!IsGame || _IsRequestShot)
    {
      return;
    }

    StatusGame = Status.Retry;
    JustShot = false;
    _Update = UpdateRetry;

    UIManager.Instance.OnFailure();
  }

  /// <summary>
  /// 射出したボールが力尽きた.
  /// </summary>
  public void OnResult()
  {
    // The result is handled once per instance, because this class never clears _IsResult.
    if (_IsResult)
    {
      return;
    }
    _IsResult = true;

    ParameterManager.Instance.DecisionParam();
    SoundManager.Instance.StopBgm(0f);
    UIManager.Instance.OnSuccess();
  }

  /// <summary>
  /// もう一度遊ぶ.
  /// </summary>
  public void ResetGame()
  {
    // Reloads the game scene. Its Start then sets up a fresh ball, timer and state.
    SceneManager.LoadScene("game");
  }
  #endregion

  #region Private
  /// <summary>
  /// 準備中.
  /// </summary>
  void UpdateSetup()
  {
    if (StageManager.Instance.IsSetup)
    {
      StatusGame = Status.PreGame;
      _Update = UpdatePreGame;
    }
  }

  /// <summary>
  /// タップ待ち.
  /// </summary>
  void UpdatePreGame()
  {
    if (!UIManager.Instance.IsTap())
    {
      return;
    }

    // チュートリアルの画面タップを終える
    if (TutorialManager.Instance.IsTutorial
      && TutorialManager.Instance.CurrentCmd == TutorialCommand.Cmd.TapScreen)
    {
      // A tap in PreGame also ends a tutorial step that waits for a screen tap.
      TutorialManager.Instance.IsEndAction = true;
    }

    // ゲーム開始
    StatusGame = Status.Game;
    // The full time is restored at the start of play. UpdateRetry does not do this.
    Timer = Define.GAME_SEC;
    _Update = UpdateGame;

    SoundManager.Instance.PlayBgm(SoundManager.Bgm.Game, 0f);
  }

  /// <summary>
  /// 反射中.
  /// </summary>
  void UpdateGame()
  {
    // 射出準備へ
    if (_IsRequestShot)
    {
      StatusGame = Status.PrepareShot;
      JustShot = false;
      // With the Nothing delegate no update runs until OnShot moves on, so the flag stays set and
      // later falls are ignored.
      _Update = Utility.Nothing;

      BallObject.SendMessage("SendMessageShot");
      foreach (ChildUnit child in _ChildUnitList)
      {
        // Inactive children are skipped.
        if (child.gameObject.activeSelf)
        {
          child.gameObject.SendMessage("SendMessageShot");
        }
      }
      return;
    }

    // ジャストは判定位置より下にボールがあり、反射板が出ている間だけ
    if (JustShot)
    {
      Reflection reflection = StageManager.Instance.ReflectionInstance;
      // Just is dropped as soon as the ball rises above the judge line, or the reflector is
      // missing or hidden.
      if (BallObject.transform.position.y > Define.JustShotJudgePosY
        || reflection == null || !reflection.ReflectionObject.activeSelf)
      {
        JustShot = false;
      }
    }

    // 時間経過
    if (!IsPause)
    {
      // A tutorial pause stops only the countdown. Shot requests and the Just check still run.
      Timer -= Time.deltaTime;
    }
    // At zero the shot is requested. In a tutorial before its Shot step the request is refused, so
    // the timer stays at 0 and the request is tried again every frame.
    if (Timer <= 0)
    {
      Timer = 0;
      OnPrepareShot();
    }
  }

  /// <summary>
  /// 落下後のタップ待ち.
  /// </summary>
  void UpdateRetry()
  {
    if (!UIManager.Instance.IsTap())
    {
      return;
    }

    // ボールを戻して、残り時間で再開
    StatusGame = Status.Game;
    _Update = UpdateGame;

    Ball.SetScaleAndSpeed();
    // Turns physics back on for the ball.
    BallObject.GetComponent<Rigidbody2D>().isKinematic = false;
    Ball.UpdateWait();
  }
  #endregion
}
