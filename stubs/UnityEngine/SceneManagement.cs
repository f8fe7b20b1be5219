// Unity エンジンのスタンドイン: UnityEngine.SceneManagement (Unity ではない。ホストが登録したシーンをフレームの終わりに組み直す)
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // フレームの終わりに DontDestroyOnLoad 以外のルートを破棄し、登録されたシーンを組み立てる
        public static void LoadScene(string sceneName) => World.PendingScene = sceneName;
    }
}
