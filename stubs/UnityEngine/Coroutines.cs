// Unity エンジンのスタンドイン: Coroutine / WaitForEndOfFrame / WWW (Unity ではない。毎フレーム 1 回進むだけのコルーチン)
using System;
using System.Collections;
using System.IO;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator _routine;
        internal bool done;
        internal int lastFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            _routine = routine;
            lastFrame = World.Frame;
        }

        // 毎フレームの再開 (このフレームにもう進んだものは飛ばす)
        internal void Resume()
        {
            if (done || lastFrame == World.Frame) return;
            lastFrame = World.Frame;
            Advance();
        }

        // 次の yield (null, WaitForEndOfFrame, WWW) まで進める。次のフレームに再開
        internal void Advance()
        {
            try { done = !_routine.MoveNext(); }
            catch (Exception e) { Console.Error.WriteLine(e); done = true; }
        }
    }

    public sealed class WaitForEndOfFrame { }

    // ローカルのパスか file:// の URL を同期で読む
    public class WWW : IDisposable
    {
        public WWW(string url)
        {
            string path = url.StartsWith("file:", StringComparison.OrdinalIgnoreCase) ? new Uri(url).LocalPath : url;
            // A missing or unreadable file gives an empty array here, whereas Unity's WWW reports
            // the failure in its error property.
            try { bytes = File.ReadAllBytes(path); }
            catch (IOException) { bytes = new byte[0]; }
        }

        public byte[] bytes { get; }
        public void Dispose() { }
    }
}
