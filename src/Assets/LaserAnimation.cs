using UnityEngine;
using System;

/// <summary>
/// レーザーのアニメーション操作
/// </summary>
public class LaserAnimation : MonoBehaviour
{
  #region Public
  /// <summary>
  /// レーザー種類.
  /// </summary>
  public int Type;
  #endregion

  #region Private
  /// <summary>
  /// Update定義用.
  /// </summary>
  Action _Update;
  #endregion

  #region Public
  /// <summary>
  /// 起動時処理.
  /// </summary>
  void Start()
  {
    _Update = UpdateSetParam;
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
  /// レーザー情報を設定
  /// </summary>
  void UpdateSetParam()
  {
    if (GetComponent<Animator>().GetInteger("Type") == Type)
    {
      _Update = Utility.Nothing;
    }
    else
    {
      GetComponent<Animator>().SetInteger("Type", Type);
    }
  }
  #endregion
}
