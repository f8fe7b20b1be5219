using UnityEngine;

/// <summary>
/// デバッグ用ボタンクラス
/// </summary>
public class DebugButton : MonoBehaviour
{
}
