using UnityEngine;

/// <summary>
/// 失敗演出パネル
/// </summary>
public class Failure : PopupBase
{
  #region Public
  /// <summary>
  /// 毎フレーム処理.
  /// </summary>
  void Update()
  {
    // 表示中にタップされたら閉じる
    if (UI.activeSelf && UIManager.Instance.IsTap())
    {
      OnClose();
    }
  }
  #endregion
}
