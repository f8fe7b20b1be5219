/*
 * Fades a full-screen image to opaque over sec seconds, calls the callback once it is black, then
 * fades back over the same time. Update runs whichever step delegate is current. CanTransition
 * stays false from BlackOut until the fade-in ends, so any BlackOut called in between is ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class FadeManager : Singleton<FadeManager>
{
    //画面を覆うフェード用の画像
    public Image Fade;

    private Action _Update = Utility.Nothing;
    private Action _Callback;
    private float _Sec;
    private float _Timer;

    //フェードしていない（操作を受け付けられる）ときtrue
    public bool CanTransition
    {
        get;
        private set;
    } = true;

    void Start()
    {
        SetAlpha(0f);
    }

    void Update()
    {
        _Update();
    }

    //暗転し、真っ暗になったらコールバックを呼んで、明るく戻す
    public void BlackOut(float sec, Action cb)
    {
        if (!CanTransition)
        {
            return;
        }

        CanTransition = false;
        _Sec = sec;
        _Timer = 0f;
        _Callback = cb;
        _Update = UpdateFadeOut;
    }

    //暗転中
    private void UpdateFadeOut()
    {
        _Timer += Time.deltaTime;
        // With sec at zero or below, the alpha jumps to 1 and the fade-out ends on its first
        // frame.
        SetAlpha(_Sec > 0f ? _Timer / _Sec : 1f);
        if (_Timer < _Sec)
        {
            return;
        }

        SetAlpha(1f);
        _Timer = 0f;
        // The fade-in is set up before the callback runs, so a BlackOut called from inside the
        // callback is ignored because CanTransition is still false.
        _Update = UpdateFadeIn;
        if (_Callback != null)
        {
            _Callback();
        }
    }

    //明転中
    private void UpdateFadeIn()
    {
        _Timer += Time.deltaTime;
        SetAlpha(_Sec > 0f ? 1f - _Timer / _Sec : 0f);
        if (_Timer < _Sec)
        {
            return;
        }

        SetAlpha(0f);
        _Update = Utility.Nothing;
        CanTransition = true;
    }

    //フェード画像の不透明度
    private void SetAlpha(float a)
    {
        Color color = Fade.color;
        color.a = Mathf.Clamp(a, 0f, 1f);
        Fade.color = color;
    }
}
