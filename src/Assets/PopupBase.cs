using UnityEngine;

/// <summary>
/// 全てのポップアップの基底クラス
/// </summary>
public class PopupBase : MonoBehaviour
{
  #region Inspector
  /// <summary>
  /// UI.
  /// </summary>
  public GameObject UI;
  #endregion

  #region Public
  /// <summary>
  /// 表示時処理.
  /// </summary>
  public virtual void OnOpen()
  {
    // 自分にメッセージを送る
    gameObject.SendMessage("SendMessageOpenPopup");

    UI.SetActive(true);

    // スタック追加
    UIManager.Instance.StackPopup++;
  }

  /// <summary>
  /// 非表示時処理.
  /// </summary>
  public virtual void OnClose()
  {
    UI.SetActive(false);

    // スタック削除
    UIManager.Instance.StackPopup--;
    if (UIManager.Instance.StackPopup <= 0)
    {
      // 自分にメッセージを送る
      gameObject.SendMessage("SendMessageClosePopup");
    }
  }
  #endregion
}
