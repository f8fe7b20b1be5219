// Unity エンジンのスタンドイン: AudioSource と AudioClip (Unity ではない。音は出さず、再生をスピーカーの行として表示する)
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>
        /// Unity's AudioClip has no public constructor and comes from AudioClip.Create or a loaded
        /// asset, whereas here the name and the length in seconds are passed in directly.
        /// </summary>
        public AudioClip(string name, float length = 1f) { this.name = name; this.length = length; }
        public float length { get; }
    }

    public class AudioBehaviour : Behaviour { }

    // 再生中はクリップの長さ (実時間) が過ぎるまで。loop なら止めるまで
    public class AudioSource : AudioBehaviour
    {
        [NonSerialized] bool _playing, _paused;
        [NonSerialized] float _end, _left;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool playOnAwake { get; set; } = true;
        public bool loop { get; set; }

        public bool isPlaying => _playing && !_paused && enabled && (loop || Time.realtimeSinceStartup < _end);

        public void Play()
        {
            if (!enabled || !gameObject.activeInHierarchy) return;
            Console.WriteLine($"[Speaker] play {(clip != null ? clip.name : "(no clip)")}");
            _playing = true;
            _paused = false;
            _end = Time.realtimeSinceStartup + (clip != null ? clip.length : 0f);
        }

        public void Stop()
        {
            if (isPlaying) Console.WriteLine($"[Speaker] stop {(clip != null ? clip.name : "(no clip)")}");
            _playing = _paused = false;
        }

        public void Pause()
        {
            if (!isPlaying) return;
            _left = _end - Time.realtimeSinceStartup;
            _paused = true;
        }

        public void UnPause()
        {
            if (!_paused) return;
            _end = Time.realtimeSinceStartup + _left;
            _paused = false;
        }
    }
}
