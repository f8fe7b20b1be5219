// Unity エンジンのスタンドイン: Coroutine / WaitForEndOfFrame / WWW (Unity ではない。毎フレーム 1 回進むだけのコルーチン)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        internal bool done;
        internal int lastFrame;
        Coroutine _waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            _stack.Push(routine);
            lastFrame = World.Frame;
        }

        // 毎フレームの再開 (このフレームにもう進んだもの、待っているコルーチンが終わっていないものは飛ばす)
        internal void Resume()
        {
            if (done || lastFrame == World.Frame) return;
            if (_waitFor != null && !_waitFor.done) return;
            _waitFor = null;
            lastFrame = World.Frame;
            Advance();
        }

        // 次の yield まで進める。入れ子の IEnumerator はその場で子として走らせる
        internal void Advance()
        {
            while (_stack.Count > 0)
            {
                IEnumerator top = _stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Console.Error.WriteLine(e); done = true; return; }
                if (!more) { _stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator sub) { _stack.Push(sub); continue; }
                if (y is Coroutine co) _waitFor = co;
                return;   // null, WaitForEndOfFrame, WWW: 次のフレームに再開
            }
            done = true;
        }
    }

    public sealed class WaitForEndOfFrame { }

    // ローカルのパスか file:// の URL を同期で読む
    public class WWW : IDisposable
    {
        public WWW(string url)
        {
            string path = url.StartsWith("file:", StringComparison.OrdinalIgnoreCase) ? new Uri(url).LocalPath : url;
            try { bytes = File.ReadAllBytes(path); }
            catch (IOException) { bytes = new byte[0]; }
        }

        public byte[] bytes { get; }
        public void Dispose() { }
    }
}
