/*
 * Jitters this object in X and Y within ±0.1 units of where it stood, keeping Z, for a set time,
 * then puts it back and runs an optional callback. StartShake records the rest position, fixes the
 * random bounds and swaps the per-frame delegate from Utility.Nothing to UpdateShake. UpdateShake
 * counts the remaining time down by frame time and, once it runs out, restores the position and
 * the idle delegate before calling the callback.
 */
using UnityEngine;

public class Shake : MonoBehaviour
{
    /// <summary>
    /// Half-width of the jitter box; e.g. a rest position of y=2 gives y drawn from 1.9 to 2.1.
    /// </summary>
    private static readonly float _Range = 0.1f;
    /// <summary>
    /// Default duration in seconds, used when StartShake is given a negative timer.
    /// </summary>
    public float ShakeTime = 0f;
    private float _LifeTime = 0f;
    private Vector3 _SavePosition;
    public Vector3 SavePosition
    {
        set
        {
            // Setting this recomputes only the Y bounds; the X bounds keep the values set by the
            // last StartShake.
            _SavePosition = value;
            _LowRangeY = _SavePosition.y - _Range;
            _MaxRangeY = _SavePosition.y + _Range;
        }
        get
        {
            return _SavePosition;
        }
    }
    private float _LowRangeX;
    private float _MaxRangeX;
    private float _LowRangeY;
    private float _MaxRangeY;

    void Start()
    {
        _LifeTime = 0f;
        // Idle until StartShake swaps in UpdateShake.
        _Update = Utility.Nothing;
    }

    void Update()
    {
        _Update();
    }

    private void UpdateShake()
    {
        // Checked before the countdown, so the frame on which time runs out still jitters and the
        // restore comes one frame later; a zero duration restores on the first frame.
        if (_LifeTime <= 0f)
        {
            //揺れ終わり
            transform.position = _SavePosition;
            _LifeTime = 0f;
            _Update = Utility.Nothing;
            // Runs after the delegate is reset, so the callback may call StartShake again to chain
            // another shake.
            if (_Callback != null)
            {
                _Callback();
            }
        }
        else if (_LifeTime > 0f)
        {
            _LifeTime -= Time.deltaTime;

            float x = Random.Range(_LowRangeX, _MaxRangeX);
            float y = Random.Range(_LowRangeY, _MaxRangeY);
            transform.position = new Vector3(x, y, transform.position.z);
        }
    }

    private System.Action _Update;
    private System.Action _Callback;

    public void StartShake(System.Action cb = null, float timer = -1f)
    {
        _Update = UpdateShake;
        _SavePosition = transform.position;
        _LowRangeY = _SavePosition.y - _Range;
        _MaxRangeY = _SavePosition.y + _Range;
        _LowRangeX = _SavePosition.x - _Range;
        _MaxRangeX = _SavePosition.x + _Range;

        // A negative timer means use ShakeTime; zero is accepted and ends the shake on the next
        // frame.
        if (timer >= 0f)
        {
            _LifeTime = timer;
        }
        else
        {
            _LifeTime = ShakeTime;
        }
        _Callback = cb;
    }
}
