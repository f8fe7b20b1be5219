/*
 * Restarts the game from the retry button. It does nothing while FadeManager refuses transitions;
 * otherwise it restores normal time and resets the game after a 0.3-second fade to black.
 */
using UnityEngine;
using UnityEngine.UI;

public class Retry : MonoBehaviour {
	public Button ButtonRetry;

	private void Start(){
	}

	private void Update(){
	}

	public void OnTap(){
		if(FadeManager.Instance.CanTransition == false){
			return;
		}

		Time.timeScale = 1.0f;
		UIManager.Instance.IsTapButton = true;

		FadeManager.Instance.BlackOut(  0.3f, () => {
			GameManager.Instance.ResetGame();
		});

		AdRectangle.Hide(AdRectangle.AdType.Result);
		SoundManager.Instance.PlaySe(SoundManager.Se.Decide);
	}
}
