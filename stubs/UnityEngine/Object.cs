// Unity エンジンのスタンドイン: Object / Component / Behaviour / MonoBehaviour と Instantiate の複製 (Unity ではない。スクリプトを動かす最小のランタイム)
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        string _name;
        internal bool destroyed;

        public string name
        {
            get { return this is Component c && c._go != null ? c._go.name : _name; }
            set { if (this is Component c && c._go != null) c._go.name = value; else _name = value; }
        }

        // Unity と同じく、破棄済みのオブジェクトは null と等しい
        static bool IsNull(Object o) => (object)o == null || o.destroyed;

        public static implicit operator bool(Object exists) => !IsNull(exists);

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        public override string ToString() => $"{name} ({GetType().FullName})";

        // フレームの終わりに破棄する
        public static void Destroy(Object obj)
        {
            if (IsNull(obj) || World.PendingDestroy.Contains(obj)) return;
            World.PendingDestroy.Add(obj);
        }

        /// <summary>
        /// This stub accepts a child and marks the root of its hierarchy as kept, whereas Unity
        /// applies DontDestroyOnLoad only to root objects and logs a warning when it is given a
        /// child.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            Transform t = go.transform;
            while (t._parent != null) t = t._parent;
            t.gameObject.kept = true;
        }

        // 動いている (アクティブな) シーンのオブジェクトから、その型の最初のコンポーネント
        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in World.Objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                    if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public static Object Instantiate(Object original) => Instantiate<Object>(original);

        /// <summary>
        /// In this stub, a null original reaches MemberwiseClone and throws NullReferenceException,
        /// and a destroyed original is still cloned. Unity throws an ArgumentException in both
        /// cases.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            if (original is GameObject g) return (T)(Object)Cloner.Clone(g, out _);
            if (original is Component c)
            {
                Cloner.Clone(c.gameObject, out Dictionary<object, object> map);
                return (T)map[c];
            }
            // Other objects, such as a ScriptableObject, get a shallow MemberwiseClone, so their
            // reference-typed fields stay shared with the original; Unity copies their serialized
            // data instead.
            Object copy = (Object)original.MemberwiseClone();
            copy.name = original.name + "(Clone)";
            return (T)copy;
        }
    }

    // Instantiate: 階層とコンポーネントを複製し、複製内を指す参照は複製側へ付け替える (Unity のシリアライズの範囲)
    static class Cloner
    {
        internal static GameObject Clone(GameObject src, out Dictionary<object, object> map)
        {
            map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            World.Deferring++;
            GameObject root;
            try
            {
                root = CloneTree(src, null, map, pairs);
                root.name = src.name + "(Clone)";
                root.transform.position = src.transform.position;
                root.transform.rotation = src.transform.rotation;
                root.transform.localScale = src.transform.localScale;
                foreach (var (s, d) in pairs) CopyFields(s, d, map);
            }
            finally { World.Deferring--; }
            World.FlushDeferred();
            return root;
        }

        static GameObject CloneTree(GameObject s, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var d = new GameObject(s.name);
            d._activeSelf = s._activeSelf;
            d.tag = s.tag;
            map[s] = d;
            Transform st = s.transform;
            Transform dt = st is RectTransform ? d.AddComponent<RectTransform>() : d.transform;
            if (st is RectTransform srt) { ((RectTransform)dt).offsetMin = srt.offsetMin; ((RectTransform)dt).offsetMax = srt.offsetMax; }
            dt._localPosition = st._localPosition;
            dt._localRotation = st._localRotation;
            dt._localScale = st._localScale;
            if (parent != null) { dt._parent = parent; parent._children.Add(dt); }
            map[st] = dt;
            foreach (Component c in s.components.ToArray())
            {
                if (c is Transform) continue;
                Component n = d.AddComponent(c.GetType());
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (Transform child in st._children.ToArray()) CloneTree(child.gameObject, dt, map, pairs);
            return d;
        }

        static bool IsEngine(Type t) => t.Namespace != null && t.Namespace.StartsWith("UnityEngine");

        static void CopyFields(Component s, Component d, Dictionary<object, object> map)
        {
            if (s is Behaviour sb) ((Behaviour)d)._enabled = sb._enabled;
            for (Type t = s.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                CopyDeclared(t, s, d, map, IsEngine(t));
        }

        static void CopyDeclared(Type t, object s, object d, Dictionary<object, object> map, bool engine)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                // Script fields are copied only when they are public, not readonly, and of a type
                // that Serializable accepts, so a private field is always skipped here; Unity also
                // copies private fields that are marked for serialization.
                if (!engine && (f.IsInitOnly || !f.IsPublic || !Serializable(f.FieldType))) continue;
                f.SetValue(d, Copy(f.GetValue(s), map));
            }
        }

        // Unity がシリアライズする型
        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
            if (IsEngine(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || (t.Namespace != null && t.Namespace.StartsWith("System"))) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object Copy(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
            if (v is Delegate del) return Remap(del, map);
            // This stub copies listeners added at run time into the clone, remapping targets that
            // lie inside the cloned hierarchy; Unity's Instantiate keeps only persistent listeners
            // and drops those added with AddListener.
            if (v is Events.UnityEvent ev)
            {
                var n = (Events.UnityEvent)Activator.CreateInstance(ev.GetType(), true);
                foreach (Events.UnityAction a in ev._calls) n._calls.Add((Events.UnityAction)Remap(a, map));
                return n;
            }
            if (v is Array arr)
            {
                Array n = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) n.SetValue(Copy(arr.GetValue(i), map), i);
                return n;
            }
            Type t = v.GetType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) n.Add(Copy(e, map));
                return n;
            }
            if (!t.IsValueType && t != typeof(string) && !IsEngine(t) && Serializable(t))
            {
                object n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                    ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
                for (Type b = t; b != null && b != typeof(object); b = b.BaseType) CopyDeclared(b, v, n, map, false);
                return n;
            }
            return v;
        }

        static Delegate Remap(Delegate del, Dictionary<object, object> map)
        {
            if (del.Target != null && map.TryGetValue(del.Target, out object target))
                return Delegate.CreateDelegate(del.GetType(), target, del.Method);
            return del;
        }
    }

    public class Component : Object
    {
        internal GameObject _go;
        internal bool _awoken;   // Awake 済み
        internal bool _live;     // OnEnable 済みで、まだ無効化されていない
        internal bool _started;  // Start 済み

        public GameObject gameObject => _go;
        public Transform transform => _go._transform;

        public T GetComponent<T>() => _go.GetComponent<T>();
        public T[] GetComponents<T>() => _go.GetComponents<T>();
        public T[] GetComponentsInChildren<T>() => _go.GetComponentsInChildren<T>();

        // エンジン側コンポーネントの有効化 (Animator の状態リセットなど)
        internal virtual void OnEngineEnable() { }
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (_go == null || _go.asset) return;
                if (!value) _live = false;
                else if (_go.activeInHierarchy) World.ActivateOrDefer(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!_go.activeInHierarchy)
            {
                World.Error($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            World.Coroutines.Add(co);
            co.Advance();
            return co;
        }
    }

    public abstract class PropertyAttribute : Attribute { }

    public class ScriptableObject : Object { }
}
