// Unity エンジンのスタンドイン: AndroidJavaObject / AndroidJavaClass (Unity ではない。端末の代わりに呼び出しを表示するだけ)
using System;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal readonly string className;

        /// <summary>
        /// Unlike Unity, this only prints the call and creates no Java object. Call&lt;T&gt; and
        /// GetStatic return default, except for AndroidJavaObject, which yields a fresh
        /// placeholder.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Console.WriteLine($"[Android] new {className}({Args(args)})");
        }

        internal AndroidJavaObject(string className, bool quiet) { this.className = className; }

        static string Args(object[] args) => args == null ? "" : string.Join(", ", args.Select(a =>
            a is string s ? "\"" + s + "\"" : a is AndroidJavaObject o ? o.className : a?.ToString() ?? "null"));

        static T Result<T>(string name) => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(name, true) : default(T);

        public void Call(string methodName, params object[] args) =>
            Console.WriteLine($"[Android] {className}.{methodName}({Args(args)})");

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return Result<ReturnType>(className + "." + methodName);
        }

        public void CallStatic(string methodName, params object[] args) => Call(methodName, args);

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) => Call<ReturnType>(methodName, args);

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            Console.WriteLine($"[Android] {className}.{fieldName}");
            return Result<FieldType>(className + "." + fieldName);
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true)
        {
            Console.WriteLine($"[Android] class {className}");
        }
    }
}
