/*
 * Tap handler that asks the game manager to prepare a shot, then locks the button while a game is
 * running.
 */
using UnityEngine;
using UnityEngine.UI;

public class Shot : MonoBehaviour
{
    public Button ButtonShot;

    void Start()
    {
    }

    void Update()
    {
    }

    public void OnTapShot()
    {
        GameManager.Instance.OnPrepareShot();
        if (GameManager.Instance.IsGame)
        {
            ButtonShot.interactable = false;
        }
    }
}
