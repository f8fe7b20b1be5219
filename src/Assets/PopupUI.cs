using UnityEngine;

/// <summary>
/// ポップアップUI.
/// </summary>
public class PopupUI : MonoBehaviour
{
  #region Public
  /// <summary>
  /// ポップアップ背景
  /// </summary>
  public GameObject PopupBg;
  #endregion

  #region Public
  /// <summary>
  /// 起動時処理.
  /// </summary>
	void Start()
  {
    // 初期化
    UIManager.Instance.IsPopup = false;
  }

  /// <summary>
  /// 毎フレーム処理.
  /// </summary>
	void Update ()
  {
  }
  #endregion

  #region MessageReciever
  /// <summary>
  /// ポップアップが開かれた時.
  /// </summary>
  void SendMessageOpenPopup()
  {
    // UIに情報をもたせる
    PopupBg.SetActive(true);
    UIManager.Instance.IsPopup = true;
  }

  /// <summary>
  /// ポップアップが閉じられた時.
  /// </summary>
  void SendMessageClosePopup()
  {
    // UIに情報をもたせる
    PopupBg.SetActive(false);
    UIManager.Instance.IsPopup = false;
  }
  #endregion
}
