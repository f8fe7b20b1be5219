using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// ポーズUI操作
/// </summary>
public class Pause : PopupBase
{
  #region Inspector
  /// <summary>
  /// ポーズのボタン
  /// </summary>
  public Button ButtonPause;
  #endregion

  #region Private
  Resume _Resume;
  #endregion

  #region Public
  /// <summary>
  /// 起動時処理.
  /// </summary>
  void Start()
  {
    _Resume = GetComponent<Resume>();
  }

  /// <summary>
  /// 毎フレーム処理.
  /// </summary>
	void Update ()
  {
    ButtonPause.interactable = GameManager.Instance.StatusGame == GameManager.Status.Game;
  }

  /// <summary>
  /// UI表示.
  /// </summary>
  public override void OnOpen()
  {
    base.OnOpen();

    // 時間停止
    Time.timeScale = 0;
  }

  /// <summary>
  /// UI非表示.
  /// </summary>
  public override void OnClose()
  {
    base.OnClose();

    // 時間再開
    Time.timeScale = 1;
  }

  /// <summary>
  /// 再開ボタン押下処理.
  /// </summary>
  public void OnResume()
  {
    OnClose();
    _Resume.OnOpen();
  }
  #endregion
}
