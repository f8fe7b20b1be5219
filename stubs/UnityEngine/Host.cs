// Unity エンジンのスタンドイン: ホスト (プレイヤーとテスト) が世界を組み立ててフレームを進める入口 (Unity にはない。シーンとプレハブの登録, フレーム, 入力, クリック)
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        static readonly Dictionary<string, Action> _Scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Object> Resources = new Dictionary<string, Object>();

        public static void RegisterScene(string name, Action build) => _Scenes[name] = build;

        // プレハブはアセット: シーンに居ず、メッセージも受けない
        public static void RegisterPrefab(string path, Action<GameObject> build)
        {
            World.AssetMode++;
            try
            {
                var go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
                build(go);
                Resources[path] = go;
            }
            finally { World.AssetMode--; }
        }

        public static void RegisterResource(string path, Object asset) => Resources[path] = asset;

        public static void Boot(string scene)
        {
            foreach (GameObject go in World.Objects) World.MarkDestroyed(go);
            World.Objects.Clear();
            World.Deferred.Clear();
            World.PendingDestroy.Clear();
            World.Coroutines.Clear();
            World.PendingScene = null;
            World.Frame = 0;
            World.GameTime = 0f;
            Physics2DWorld.Reset();
            Input.Reset();
            Soomla.Store.SoomlaStore.Forget();
            Time.timeScale = 1f;
            Time.realtimeSinceStartup = 0f;
            Application.targetFrameRate = -1;
            BuildScene(scene);
        }

        internal static void BuildScene(string name)
        {
            if (!_Scenes.TryGetValue(name, out Action build))
            {
                World.Error($"Scene '{name}' couldn't be loaded because it has not been registered");
                return;
            }
            World.Deferring++;
            try { build(); }
            finally { World.Deferring--; }
            World.FlushDeferred();
        }

        // 1 フレーム: Start, FixedUpdate と物理, Update, アニメーター, コルーチン, LateUpdate, 破棄, シーン切り替え
        public static void Step()
        {
            World.Frame++;
            Input.BeginFrame();
            Time.realtimeSinceStartup += 1f / Time.FrameRate;
            World.GameTime += Time.deltaTime;
            World.RunStarts();
            if (Time.timeScale != 0f)
            {
                // FixedUpdate and physics run exactly once per frame here. Unity runs them as many
                // times as fixedDeltaTime fits into the elapsed time, which can be zero or
                // several.
                World.Broadcast("FixedUpdate");
                Physics2DWorld.Step();
            }
            World.Broadcast("Update");
            foreach (Animator a in World.Live<Animator>()) a.Tick(Time.deltaTime);
            foreach (Coroutine co in World.Coroutines.ToArray())
            {
                if (co.owner.destroyed || !co.owner._go.activeInHierarchy) co.done = true;
                else co.Resume();
            }
            World.Coroutines.RemoveAll(co => co.done);
            World.Broadcast("LateUpdate");
            World.ProcessDestroys();
            if (World.PendingScene != null)
            {
                string scene = World.PendingScene;
                World.PendingScene = null;
                foreach (GameObject go in World.Objects.ToArray())
                    if (go._transform._parent == null && !go.kept) World.DestroyNow(go);
                BuildScene(scene);
            }
        }

        public static void Frames(int n)
        {
            for (int i = 0; i < n; i++) Step();
        }

        public static void Press() => Input.Press();
        public static void Release() => Input.Release();

        public static bool Click(UI.Button b)
        {
            if (b == null || !b.gameObject.activeInHierarchy || !b.enabled || !b.interactable) return false;
            try { b.onClick.Invoke(); }
            catch (Exception e) { Console.Error.WriteLine(e); }
            return true;
        }

        public static IEnumerable<GameObject> Roots => World.Objects.Where(go => go._transform._parent == null).ToArray();
    }

    // シーンの全オブジェクトと、フレームをまたぐ状態
    static class World
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Component> Deferred = new List<Component>();
        internal static readonly List<Object> PendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static int Deferring;
        internal static int AssetMode;
        internal static string PendingScene;
        internal static int Frame;
        internal static float GameTime;

        static readonly Dictionary<(Type, string, Type), MethodInfo> _Methods = new Dictionary<(Type, string, Type), MethodInfo>();

        internal static void Error(string message) => Console.Error.WriteLine(message);

        // Awake (初回のみ) と OnEnable。シーン構築中や複製中は、全体ができてから作成順に
        internal static void ActivateOrDefer(Component c)
        {
            if (Deferring > 0) Deferred.Add(c);
            else Activate(c);
        }

        internal static void Activate(Component c)
        {
            if (c.destroyed || !c._go.activeInHierarchy) return;
            if (!c._awoken)
            {
                c._awoken = true;
                if (c is MonoBehaviour) Send(c, "Awake");
            }
            if (c._live || c.destroyed || !c._go.activeInHierarchy || (c is Behaviour b && !b._enabled)) return;
            c._live = true;
            c.OnEngineEnable();
            if (c is MonoBehaviour) Send(c, "OnEnable");
        }

        internal static void FlushDeferred()
        {
            if (Deferring > 0) return;
            Component[] list = Deferred.ToArray();
            Deferred.Clear();
            foreach (Component c in list) Activate(c);
        }

        internal static List<T> Live<T>() where T : Component
        {
            var list = new List<T>();
            foreach (GameObject go in Objects.ToArray())
                foreach (Component c in go.components)
                    if (c is T t && c._live) list.Add(t);
            return list;
        }

        internal static void RunStarts()
        {
            for (bool again = true; again;)
            {
                again = false;
                foreach (MonoBehaviour mb in Live<MonoBehaviour>())
                    if (!mb._started && mb._live && !mb.destroyed)
                    {
                        mb._started = true;
                        again = true;
                        Send(mb, "Start");
                    }
            }
        }

        internal static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in Live<MonoBehaviour>())
                if (mb._started && mb._live && !mb.destroyed) Send(mb, message);
        }

        // 名前でメソッドを探して呼ぶ (可視性を問わず、最も派生したクラスの宣言)。例外は Unity と同じく表示して続ける
        internal static bool Send(Component c, string name, params object[] args)
        {
            Type argType = args.Length == 0 ? typeof(void) : args[0]?.GetType() ?? typeof(object);
            var key = (c.GetType(), name, argType);
            if (!_Methods.TryGetValue(key, out MethodInfo m))
                _Methods[key] = m = FindMethod(c.GetType(), name, args);
            if (m == null) return false;
            try
            {
                m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e) { Console.Error.WriteLine(e); }
            return true;
        }

        static MethodInfo FindMethod(Type type, string name, object[] args)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length != args.Length) continue;
                    if (ps.Length == 1 && (args[0] == null ? ps[0].ParameterType.IsValueType : !ps[0].ParameterType.IsInstanceOfType(args[0]))) continue;
                    return m;
                }
            return null;
        }

        internal static void ProcessDestroys()
        {
            while (PendingDestroy.Count > 0)
            {
                Object[] list = PendingDestroy.ToArray();
                PendingDestroy.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object o)
        {
            // Unlike Unity, no OnDisable or OnDestroy is sent, because objects are only flagged
            // and unlinked. Destroying a Transform is silently ignored, where Unity reports an
            // error.
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                go._transform._parent?._children.Remove(go._transform);
                go._transform._parent = null;
                MarkDestroyed(go);
                Objects.RemoveAll(x => x.destroyed);
            }
            else if (o is Transform) { }
            else if (o is Component c)
            {
                c._go.components.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        internal static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) { c.destroyed = true; c._live = false; }
            foreach (Transform child in go._transform._children) MarkDestroyed(child._go);
        }
    }
}
