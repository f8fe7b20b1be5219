/*
 * Toggle button for sound: at start it reads the saved IsSound flag to choose the icon, and each
 * accepted click flips the flag, swaps the icon, saves the config and sets the BGM volume
 * multiplier to 1 or 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundSetting : MonoBehaviour
{
    public Sprite BgmOn;
    public Sprite BgmOff;

    public Image ImageMusic;

    private bool _IsOn = true;

    void Start ()
    {
        SaveManager.Instance.Load();

        _IsOn = SaveManager.Instance.Config.IsSound;

        ImageMusic.sprite = _IsOn ? BgmOn : BgmOff;
    }

    void Update ()
    {
    }

    //ボタン押したら呼ぶ
    public void OnClick()
    {
        // Clicks are ignored while a scene fade blocks transitions.
        if (!FadeManager.Instance.CanTransition ) {
            return;
        }

        _IsOn = !_IsOn;

        ImageMusic.sprite = _IsOn ? BgmOn : BgmOff;

        SaveManager.Instance.Config.IsSound = _IsOn;
        SaveManager.Instance.Save();

        // Only BGM is changed here; SoundManager.PlaySe reads the saved IsSound flag itself.
        SoundManager.Instance.BgmConfigVolume = _IsOn ? 1f : 0f;
    }
}
