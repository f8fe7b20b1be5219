// スタンドイン: Plugins (端末ネイティブのダイアログと画面情報)。ダイアログは出力し、アラートは決定ボタンで答える。
using System;
using UnityEngine;

public static class Plugins
{
    /// <summary>
    /// レビュー依頼ダイアログ。
    /// </summary>
    public static void ShowReviewAndPlusOne(string message, string yes, string no)
    {
        Console.WriteLine("[Phone] review dialog: " + message + " [" + yes + "] [" + no + "]");
    }

    /// <summary>
    /// アラート。決定が押されたとして gameObjectName の methodName に "0" を送る ("1" はキャンセル)。
    /// </summary>
    public static void ShowAlert(string title, string message, string cancel, string decide, string gameObjectName, string methodName)
    {
        Console.WriteLine("[Phone] alert: " + (title != null ? title + ": " : "") + message + " [" + cancel + "] [" + decide + "] -> " + decide);
        GameObject target = GameObject.Find(gameObjectName);
        if (target != null)
        {
            target.SendMessage(methodName, "0");
        }
    }

    public static float GetDensity()
    {
        return 1f;
    }

    public static float GetScreenScale()
    {
        return 1f;
    }
}
