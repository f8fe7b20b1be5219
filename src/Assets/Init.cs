/*
 * Runs the title scene as a chain of per-frame states held in _Update. Start sets up the tracking,
 * analytics and store plugins and enters the splash state. Once Unity's splash screen ends,
 * ranking auth begins and a coroutine may ask for a review. The logo state then waits until _Timer
 * reaches ShowSec and loads the "game" scene. _Timer is never reset between states, so splash time
 * counts toward the logo wait.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System;

/// <summary>
/// タイトルシーン.
/// </summary>
public class Init : MonoBehaviour
{
  #region Private
  /// <summary>
  /// 表示時間.
  /// </summary>
  static readonly float ShowSec = 2f;

  /// <summary>
  /// Update定義用.
  /// </summary>
  Action _Update = Utility.Nothing;

  /// <summary>
  /// 経過時間.
  /// </summary>
  float _Timer;
  #endregion

  #region Public
  /// <summary>
  /// Awake.
  /// </summary>
  void Awake()
  {
  }

  /// <summary>
  /// 起動時処理.
  /// </summary>
  void Start()
  {
    _Update = UpdateUnitySplash;
    // Caps the frame rate at 30 frames per second.
    Application.targetFrameRate = 30;

    // 初期化
    Partytrack.start(Define.PARTY_TRACK_ID, Define.PARTY_TRACK_KEY);

    IgaworksUnityAOS.IgaworksUnityPluginAOS.InitPlugin();
    IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.startApplication();
    IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.startSession();

    Soomla.Store.SoomlaStore.Initialize(new PurchaseItem());
  }

  /// <summary>
  /// 毎フレーム処理.
  /// </summary>
	void Update ()
  {
    _Update.Invoke();
  }
  #endregion

  #region Private
  /// <summary>
  /// Unityのスプラッシュ表示中の更新
  /// </summary>
  void UpdateUnitySplash()
  {
    _Timer += Time.deltaTime;

    if (!Application.isShowingSplashScreen)
    {
      // The handler is added only once, because _Update is replaced right after; each reported
      // rank is stored in ParameterManager.RankingStatic.
      RankingUtility.CallbackRanking += (int rank) => { ParameterManager.RankingStatic = rank; };

      RankingUtility.Auth();

      // Clearing _Update keeps this branch from running again while WaitReview is pending.
      _Update = Utility.Nothing;
      StartCoroutine(WaitReview());
    }
  }

  /// <summary>
  /// レビューへ誘導する.
  /// </summary>
  /// <returns></returns>
  IEnumerator WaitReview()
  {
    // レビューへ誘導する
    if (SaveManager.Instance.Config.IsReview == false
      && SaveManager.Instance.Param.BallSize >= 10)
    {
      // Counts down on each launch that reaches here; e.g. a count of 1 drops to 0, shows the
      // prompt and resets to REVIEW_INTERVAL.
      SaveManager.Instance.Config.ReviewInterval--;
      if (SaveManager.Instance.Config.ReviewInterval <= 0)
      {
        SaveManager.Instance.Config.ReviewInterval = Define.REVIEW_INTERVAL;

        // レビュー要請
        Plugins.ShowReviewAndPlusOne(Define.TEXT_REVIEW, Define.TEXT_REVIEW_YES, Define.TEXT_REVIEW_NO);
      }
      // Saved whether or not the prompt was shown, so the lowered count persists.
      SaveManager.Instance.Save();
    }

    yield return new WaitForEndOfFrame();
    _Update = UpdateLogo;
  }

  /// <summary>
  /// ロゴ表示更新
  /// </summary>
  void UpdateLogo()
  {
    _Timer += Time.deltaTime;

    // If the splash already lasted ShowSec or longer, the scene loads on the first logo frame.
    if (_Timer >= Init.ShowSec)
    {
      // Cleared so LoadScene is not called again on later frames before the scene switches.
      _Update = Utility.Nothing;

      SceneManager.LoadScene("game");
    }
  }
  #endregion
}
