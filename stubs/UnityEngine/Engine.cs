// Unity エンジンのスタンドイン: Time / Input / Application / Screen / Debug / Resources (Unity ではない。ホストが進める時計と入力)
using System;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        internal static float FrameRate => Application.targetFrameRate > 0 ? Application.targetFrameRate : 30;

        public static float timeScale { get; set; } = 1f;
        /// <summary>
        /// This is a fixed step of timeScale divided by the frame rate, 1/30 s by default, not the
        /// measured frame time Unity reports.
        /// </summary>
        public static float deltaTime => timeScale / FrameRate;
        public static float realtimeSinceStartup { get; internal set; }
    }

    // マウスボタン 0 だけ。Host.Press / Release の次のフレームの間だけ Down / Up が真
    public static class Input
    {
        static bool _PressQueued, _ReleaseQueued, _Down, _Up;

        internal static void Press() => _PressQueued = true;
        internal static void Release() => _ReleaseQueued = true;

        internal static void BeginFrame()
        {
            _Down = _PressQueued;
            _Up = _ReleaseQueued;
            _PressQueued = _ReleaseQueued = false;
        }

        internal static void Reset() => _PressQueued = _ReleaseQueued = _Down = _Up = false;

        public static bool GetMouseButtonDown(int button) => button == 0 && _Down;
        public static bool GetMouseButtonUp(int button) => button == 0 && _Up;
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        public static bool isShowingSplashScreen => false;
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        // 環境変数 SKK_DATA のフォルダ、なければ ~/.config/unity3d/SKK (初めて聞かれたときに作る)
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("SKK_DATA");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "SKK");
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed at portrait 1080 by 1920, whatever the display.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    // ホストが登録したプレハブとアセット。知らないパスは null
    public static class Resources
    {
        public static Object Load(string path) => Host.Resources.TryGetValue(path, out Object o) ? o : null;
        public static T Load<T>(string path) where T : Object => Load(path) as T;
    }
}
