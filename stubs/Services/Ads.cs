// スタンドイン: 広告 SDK (レクタングル, インタースティシャル, 動画リワード)。表示の代わりに出力する。
using System;

/// <summary>
/// レクタングル広告。
/// </summary>
public static class AdRectangle
{
    public enum AdType
    {
        Result,
        Center,
    }

    public static void Show(AdType type)
    {
        Console.WriteLine("[Ads] show rectangle " + type);
    }

    public static void Hide(AdType type)
    {
        Console.WriteLine("[Ads] hide rectangle " + type);
    }
}

/// <summary>
/// インタースティシャル広告。
/// </summary>
public static class AdInterstitial
{
    public static void Show()
    {
        Console.WriteLine("[Ads] show interstitial");
    }
}

/// <summary>
/// 動画リワード広告。Load で一本用意し、Show で再生して報酬を一度渡す。
/// </summary>
public class VideoManager
{
    public static VideoManager Instance { get; } = new VideoManager();

    bool _IsReady;

    public void Load()
    {
        _IsReady = true;
        Console.WriteLine("[Ads] rewarded video loaded");
    }

    public void Show(Action onRewarded)
    {
        if (!_IsReady)
        {
            Console.WriteLine("[Ads] no rewarded video loaded");
            return;
        }
        _IsReady = false;
        Console.WriteLine("[Ads] rewarded video plays");
        onRewarded?.Invoke();
    }
}
