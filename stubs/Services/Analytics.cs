// スタンドイン: Google Analytics v4, Partytrack, IGAWorks (解析・計測 SDK)。呼び出しを表示するだけ。
using System;
using UnityEngine;

/// <summary>
/// Google Analytics。シーンをまたいで一つだけ生きる。
/// </summary>
public class GoogleAnalyticsV4 : MonoBehaviour
{
    public static GoogleAnalyticsV4 instance;

    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void StartSession()
    {
        Console.WriteLine("[Analytics] StartSession");
    }

    public void StopSession()
    {
        Console.WriteLine("[Analytics] StopSession");
    }

    /// <summary>
    /// LogEvent only prints its four arguments here, whereas the Google Analytics plugin sends them
    /// as an event hit.
    /// </summary>
    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Console.WriteLine("[Analytics] LogEvent " + eventCategory + " / " + eventAction + " / " + eventLabel + " / " + value);
    }
}

/// <summary>
/// Partytrack (インストール計測)。
/// </summary>
public static class Partytrack
{
    public static void start(int app_id, string app_key)
    {
        Console.WriteLine("[Partytrack] start " + app_id + " " + app_key);
    }
}

namespace IgaworksUnityAOS
{
    /// <summary>
    /// IGAWorks (計測)。
    /// </summary>
    public class IgaworksUnityPluginAOS
    {
        public static void InitPlugin()
        {
            Console.WriteLine("[Igaworks] InitPlugin");
        }

        public static class Common
        {
            public static void startApplication()
            {
                Console.WriteLine("[Igaworks] startApplication");
            }

            public static void startSession()
            {
                Console.WriteLine("[Igaworks] startSession");
            }
        }
    }
}
