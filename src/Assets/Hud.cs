/*
 * Refreshes the in-game HUD texts from the game and parameter singletons. Start caches the
 * GameManager and fills every text once. Update then chooses by game state: a full refresh of
 * energy, bound count and timer during Game, Retry and PrepareShot, or energy only during Shot.
 * Afterwards it shows or hides the tap-to-start prompt.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Numerics;

/// <summary>
/// ゲーム時のHUD更新.
/// </summary>
public class Hud : MonoBehaviour
{
  #region Inspector
  /// <summary>
  /// エネルギー表示.
  /// </summary>
  public Text TextEnergy;

  /// <summary>
  /// スコア表示.
  /// </summary>
  public Text TextScore;

  /// <summary>
  /// Bound表示.
  /// </summary>
  public Text TextBound;

  /// <summary>
  /// タイマー表示.
  /// </summary>
  public Text TextTime;

  /// <summary>
  /// TapToStart表示用.
  /// </summary>
  public GameObject TextTapToStart;
  #endregion

  #region Private
  /// <summary>
  /// ゲームマネージャー.
  /// </summary>
  GameManager _Game;
  #endregion

  #region Public
  /// <summary>
  /// 起動時処理.
  /// </summary>
	void Start()
  {
    _Game = GameManager.Instance;

    // Both refreshes run once here, so the texts are filled before the first Update.
    UpdateHudGame();
    UpdateHudShot();
  }
	
	/// <summary>
	/// 毎フレーム処理.
	/// </summary>
	void Update ()
  {
    // Any state not listed here leaves all texts at their last values.
    switch (_Game.StatusGame)
    {
      case GameManager.Status.Game:
      case GameManager.Status.Retry:
      case GameManager.Status.PrepareShot:
      UpdateHudGame();
      break;

      case GameManager.Status.Shot:
      UpdateHudShot();
      break;
    }

    // Tap to startの表示切替
    bool view = false;
    switch (GameManager.Instance.StatusGame)
    {
      case GameManager.Status.PreGame:
      case GameManager.Status.Retry:
      view = true;

      // During a tutorial the prompt stays hidden unless the current step is TapScreen, WaitResult
      // or WaitShot.
      if (TutorialManager.Instance.IsTutorial
        && TutorialManager.Instance.CurrentCmd != TutorialCommand.Cmd.TapScreen
        && TutorialManager.Instance.CurrentCmd != TutorialCommand.Cmd.WaitResult
        && TutorialManager.Instance.CurrentCmd != TutorialCommand.Cmd.WaitShot)
      {
        // チュートリアル開始前は非表示にする
        view = false;
      }
      break;
    }

    // SetActive is called only when the wanted state differs from the current one.
    if (view != TextTapToStart.activeSelf)
    {
      TextTapToStart.SetActive(view);
    }
  }
  #endregion

  #region Private
  /// <summary>
  /// ゲーム画面更新.
  /// </summary>
  void UpdateHudGame()
  {
    TextEnergy.text = Utility.GetTextBigValue(Define.TEXT_ENERGY, ParameterManager.Instance.Energy);
    // Shows the sum of both bound counts, e.g. 3 and 2 show as 5.
    TextBound.text = string.Format("{0}", ParameterManager.Instance.BoundNum + ParameterManager.Instance.BoundNumChildUnit);
    // F2 keeps two decimals, so a timer of 12.3456 shows as 12.35.
    TextTime.text = string.Format("{0:F2}", GameManager.Instance.Timer);
  }

  /// <summary>
  /// ショット時画面更新.
  /// </summary>
  void UpdateHudShot()
  {
    TextEnergy.text = Utility.GetTextBigValue(Define.TEXT_ENERGY, ParameterManager.Instance.Energy);
  }
  #endregion
}
