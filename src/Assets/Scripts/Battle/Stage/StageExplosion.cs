/*
 * Flies one stage piece outward from the stage center and can put it back. Start records the rest
 * pose and picks random motion values. Update runs whatever _Update holds: a no-op until
 * SendMessageExplosion swaps in UpdateExplosion, and SendMessageRestore swaps the no-op back in.
 */
using UnityEngine;

public class StageExplosion : MonoBehaviour {
    private System.Action _Update = Utility.Nothing;

    private Vector3? _DefaultPos = null;
    private Quaternion _DefaultQuat;

    private Vector3 _Dir;
    private Vector3 _Axis;
    private float _Delay;
    private float _Speed;
    private float _SpeedAngle;
    private float _Angle;

    // Use this for initialization
    void Start () {
        _DefaultPos = transform.localPosition;
        _DefaultQuat = transform.rotation;

        //中心からの距離に応じて移動開始を遅らせる
        _Delay = Vector3.Distance(transform.position, Define.StageCenterPos);

        _Dir = (transform.position - Define.StageCenterPos);
        // Setting z to -5 before normalizing tilts every flight direction toward negative z.
        _Dir.z = -5f;
        _Dir.Normalize();
        _Axis = Vector3.Cross(_Dir, Vector3.up);

        _Angle = Utility.GetRandom(0, 36) * 10f;

        _Speed = Utility.GetRandom(10, 20);
        _SpeedAngle = - 60f - Utility.GetRandom(0, 30);
    }

    // Update is called once per frame
    void Update () {
        _Update();
    }

    private void UpdateExplosion()
    {
        if (_Delay <= 0f)
        {
            _Angle += _SpeedAngle * Time.deltaTime;
            transform.rotation = Quaternion.AngleAxis(_Angle, _Axis);
            transform.position += _Dir * _Speed * Time.deltaTime;
        }
        else
        {
            // The delay falls by 50 units per second, so a piece 10 units from the center starts
            // moving after about 0.2 s.
            _Delay -= Time.deltaTime * 50f;
        }
    }

    private void SendMessageExplosion()
    {
        _Update = UpdateExplosion;
    }

    private void SendMessageRestore()
    {
        // If Start has not run yet, there is no saved pose, so restore does nothing.
        if (!_DefaultPos.HasValue)
        {
            return;
        }

        transform.localPosition = _DefaultPos.Value;
        transform.rotation = _DefaultQuat;

        //中心からの距離に応じて移動開始を遅らせる
        _Delay = Vector3.Distance(transform.position, Define.StageCenterPos);

        _Update = Utility.Nothing;
    }
}
