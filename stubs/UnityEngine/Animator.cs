// Unity エンジンのスタンドイン: Animator と、ホストが与える仮のコントローラー (Unity ではない。状態名と経過時間だけ)
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // ホスト用の仮コントローラー: 入口の状態、パラメーターの初期値と「パラメーター == 値 → 状態」の遷移 (どの状態からでも)
    public class AnimatorController : Object
    {
        internal readonly string entry;
        internal readonly Dictionary<string, int> defaults = new Dictionary<string, int>();
        internal readonly List<(string parameter, int value, string to)> transitions = new List<(string, int, string)>();

        public AnimatorController(string entryState) { entry = entryState; name = entryState; }

        public AnimatorController AddParameter(string parameter, int defaultValue)
        {
            defaults[parameter] = defaultValue;
            return this;
        }

        public AnimatorController AddTransition(string parameter, int value, string toState)
        {
            transitions.Add((parameter, value, toState));
            return this;
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string _name;

        internal AnimatorStateInfo(string name, float time) { _name = name; normalizedTime = time; }

        public float normalizedTime { get; }
        public bool IsName(string name) => name == _name || name == "Base Layer." + _name;
    }

    public class Animator : Behaviour
    {
        AnimatorController _controller;
        [NonSerialized] Dictionary<string, int> _params = new Dictionary<string, int>();
        [NonSerialized] string _state = "";
        [NonSerialized] float _time;

        public AnimatorController runtimeAnimatorController
        {
            get { return _controller; }
            set { _controller = value; OnEngineEnable(); }
        }

        public int GetInteger(string name) => _params.TryGetValue(name, out int v) ? v : 0;
        public void SetInteger(string name, int value) => _params[name] = value;
        public void SetBool(string name, bool value) => _params[name] = value ? 1 : 0;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(_state, _time);

        // 有効になるたび入口の状態とパラメーターの初期値から
        internal override void OnEngineEnable()
        {
            _params = _controller == null ? new Dictionary<string, int>() : new Dictionary<string, int>(_controller.defaults);
            _state = _controller?.entry ?? "";
            _time = 0f;
        }

        // 毎フレーム: 経過時間 (1 秒で 1) を進め、条件の合う遷移へ
        internal void Tick(float dt)
        {
            // Time here grows by 1 per second, whereas Unity's normalizedTime counts loops of the
            // state's clip. Transitions fire at once, from any state, with no exit time or
            // blending.
            _time += dt;
            if (_controller == null) return;
            foreach (var t in _controller.transitions)
                if (GetInteger(t.parameter) == t.value && t.to != _state)
                {
                    _state = t.to;
                    _time = 0f;
                    break;
                }
        }
    }
}
