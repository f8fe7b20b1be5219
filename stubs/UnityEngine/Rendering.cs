// Unity エンジンのスタンドイン: Camera / Mesh / Material / Sprite / ParticleSystem / AnimationCurve など (Unity ではない。描画はしない)
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // "MainCamera" タグのアクティブなオブジェクトにある、有効な最初のカメラ
        public static Camera main
        {
            get
            {
                foreach (GameObject go in World.Objects.ToArray())
                {
                    if (go.destroyed || go.tag != "MainCamera" || !go.activeInHierarchy) continue;
                    Camera cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled) return cam;
                }
                return null;
            }
        }
    }

    public class Mesh : Object
    {
        public Vector2[] uv { get; set; } = { new Vector2(0f, 0f), new Vector2(1f, 0f), new Vector2(0f, 1f), new Vector2(1f, 1f) };
    }

    public class MeshFilter : Component
    {
        Mesh _mesh;
        public Mesh mesh { get { return _mesh ?? (_mesh = new Mesh { name = "Quad" }); } set { _mesh = value; } }
    }

    public class Material : Object
    {
        internal readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        internal Material() { }
        public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
    }

    public class Renderer : Component
    {
        public Material material { get; set; } = new Material();
    }

    public class MeshRenderer : Renderer { }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    // 有効になってから 1 秒間だけ再生中
    public class ParticleSystem : Component
    {
        [NonSerialized] float _start;
        internal override void OnEngineEnable() => _start = World.GameTime;
        /// <summary>
        /// The system counts as alive for exactly one second after it is enabled, ignoring
        /// duration, looping and particle count, which decide this in Unity.
        /// </summary>
        public bool IsAlive() => World.GameTime - _start < 1f;
    }

    // キーの間を線形補間する曲線
    public class AnimationCurve
    {
        readonly float[] _times, _values;

        public AnimationCurve(float[] times, float[] values) { _times = times; _values = values; }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
            new AnimationCurve(new[] { timeStart, timeEnd }, new[] { valueStart, valueEnd });

        /// <summary>
        /// This stub joins keys with straight lines, while Unity interpolates using each key's
        /// tangents; a curve made by Linear is straight in both.
        /// </summary>
        public float Evaluate(float time)
        {
            if (time <= _times[0]) return _values[0];
            for (int i = 1; i < _times.Length; i++)
                if (time <= _times[i])
                    return Mathf.Lerp(_values[i - 1], _values[i], (time - _times[i - 1]) / (_times[i] - _times[i - 1]));
            return _values[_values.Length - 1];
        }
    }

    public enum TextAnchor
    {
        UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight
    }
}
