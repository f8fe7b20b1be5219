// Unity エンジンのスタンドイン: GameObject (Unity ではない。スクリプトを動かす最小のランタイム)
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform _transform;
        internal bool _activeSelf = true;
        internal bool asset;   // Host.RegisterPrefab で作られたプレハブ (シーンに居ない)
        internal bool kept;    // DontDestroyOnLoad

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            asset = World.AssetMode > 0;
            _transform = new Transform();
            _transform._go = this;
            components.Add(_transform);
            if (!asset) World.Objects.Add(this);
        }

        public Transform transform => _transform;
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy => !asset && _activeSelf && (_transform._parent == null || _transform._parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            bool was = activeInHierarchy;
            _activeSelf = value;
            ActiveChanged(was);
        }

        // 階層上のアクティブ状態が変わったら OnEnable (初回は Awake も) を送る。非アクティブになればコルーチンを止める
        internal void ActiveChanged(bool was)
        {
            bool now = activeInHierarchy;
            if (was == now) return;
            var all = new List<Component>();
            Collect(all);
            if (now)
            {
                foreach (Component c in all)
                    if (c._go.activeInHierarchy) World.ActivateOrDefer(c);
            }
            else
            {
                // Unlike Unity, deactivation sends no OnDisable. Components are only marked not
                // live, which drops them from the Update and LateUpdate broadcasts.
                foreach (Component c in all) c._live = false;
                foreach (Coroutine co in World.Coroutines) if (!co.owner._go.activeInHierarchy) co.done = true;
                World.Coroutines.RemoveAll(co => co.done);
            }
        }

        internal void Collect<T>(List<T> list)
        {
            foreach (Component c in components) if (c is T t) list.Add(t);
            foreach (Transform child in _transform._children) child._go.Collect(list);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return _transform;
            if (type == typeof(RectTransform))
            {
                if (_transform is RectTransform r) return r;
                // Unity と同じく RectTransform は Transform と入れ替わる
                var rt = new RectTransform();
                rt._go = this;
                rt._localPosition = _transform._localPosition;
                rt._localRotation = _transform._localRotation;
                rt._localScale = _transform._localScale;
                rt._parent = _transform._parent;
                if (rt._parent != null) rt._parent._children[rt._parent._children.IndexOf(_transform)] = rt;
                rt._children.AddRange(_transform._children);
                foreach (Transform child in rt._children) child._parent = rt;
                _transform.destroyed = true;
                components[0] = rt;
                _transform = rt;
                return rt;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c._go = this;
            components.Add(c);
            if (activeInHierarchy) World.ActivateOrDefer(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t) return t;
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components) if (c is T t) list.Add(t);
            return list.ToArray();
        }

        // 自分と全子孫 (非アクティブも) を階層順に
        public T[] GetComponentsInChildren<T>()
        {
            // Unity's parameterless overload skips inactive objects, but this one returns them as
            // well.
            var list = new List<T>();
            Collect(list);
            return list.ToArray();
        }

        public void SendMessage(string methodName) => Deliver(new[] { this }, methodName, new object[0]);

        public void SendMessage(string methodName, object value) => Deliver(new[] { this }, methodName, new object[] { value });

        public void BroadcastMessage(string methodName)
        {
            var all = new List<Transform>();
            Collect(all);
            Deliver(all.ConvertAll(t => t._go).ToArray(), methodName, new object[0]);
        }

        static void Deliver(GameObject[] targets, string methodName, object[] args)
        {
            bool any = false;
            foreach (GameObject go in targets)
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && mb._enabled && World.Send(mb, methodName, args)) any = true;
            }
            if (!any) World.Error($"SendMessage {methodName} has no receiver!");
        }

        // 名前でアクティブなシーンのオブジェクトを探す
        public static GameObject Find(string name)
        {
            foreach (GameObject go in World.Objects.ToArray())
                if (!go.destroyed && go.activeInHierarchy && go.name == name) return go;
            return null;
        }
    }
}
