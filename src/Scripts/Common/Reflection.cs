/*
 * Drives a per-frame state machine held in _Update, which moves from waiting for play to hidden. A
 * tap shows ReflectionObject for 0.3 seconds, and the object is hidden again when the game stops
 * or a popup opens. A tap landing in the last 0.05 seconds of a showing is stored and replayed as
 * soon as the object hides.
 */
using UnityEngine;
using System;

public class Reflection : MonoBehaviour { 
	public GameObject ReflectionObject;

	/// <summary>
	/// Number of seconds ReflectionObject stays active after each accepted tap.
	/// </summary>
	private static readonly float _TimerSec  = 0.3f;
	/// <summary>
	/// Window at the end of a showing in which a tap is stored instead of dropped. For example,
	/// with 0.04 seconds left, 0.04 ≤ 0.05, so _IsNextTap is set and the next UpdateHide reopens at
	/// once.
	/// </summary>
	private static readonly float _NextTapRange = 0.05f;

	private Action _Update;
	private float  _Timer;
	private bool   _IsNextTap;

	void Start() { 
		_Update = UpdateWait;
		// Registers this instance with StageManager so other code can reach it.
		StageManager.Instance.ReflectionInstance = this;
	}

	void Update() { 
		_Update();
	}

	void UpdateWait() {
		//プレイ開始
		if(GameManager.Instance.IsGame){
			_Update = UpdateHide;
		}
	}

	void UpdateHide(){
		//タップ
		if(Input.GetMouseButtonDown(0) || _IsNextTap){
			_IsNextTap = false;

			//チュートリアルアクション
			if(TutorialManager.Instance.IsTutorial){
				// During the tutorial, taps only count while one of these three commands is
				// current.
				if( TutorialManager.Instance.CurrentCmd != TutorialCommand.Cmd.TapScreen && 
					TutorialManager.Instance.CurrentCmd != TutorialCommand.Cmd.WaitShot &&
					TutorialManager.Instance.CurrentCmd != TutorialCommand.Cmd.WaitResult){
					return;
				}

				// A kinematic ball here means the tutorial paused it, so the tap resumes the ball
				// and marks the tutorial step done.
				if( TutorialManager.Instance.CurrentCmd == TutorialCommand.Cmd.TapScreen &&
					GameManager.Instance.BallObject.GetComponent<Rigidbody2D>().isKinematic){
					GameManager.Instance.Ball.TutorialPause(false);
					TutorialManager.Instance.IsEndAction = true;
				}
			}

			_Update   = UpdateShow;
			_Timer    = _TimerSec;
			ReflectionObject.SetActive(true);
			// ReflectionSelf reads this flag to choose the "just" effect and sound.
			GameManager.Instance.JustShot = true;
		}

		// Checked after the tap, so a tap in the same frame still opens before UpdateFinish hides
		// the object on the next frame.
		if(!GameManager.Instance.IsGame || UIManager.Instance.IsPopup){
			_Update = UpdateFinish;
		}
	}

	void UpdateShow(){
		_Timer -= Time.deltaTime;
		if(_Timer <= 0.0f){
			_Update = UpdateHide;
			_Timer = 0.0f;
			ReflectionObject.SetActive(false);
		}

		if(!GameManager.Instance.IsGame || UIManager.Instance.IsPopup){
			_Update = UpdateFinish;
		}
		else if(Input.GetMouseButtonDown(0) && _Timer <= _NextTapRange){
			_IsNextTap = true;
		}
	}

	void UpdateFinish(){
		ReflectionObject.SetActive(false);

		// Returns to the hidden state once play resumes and no popup is shown.
		if(GameManager.Instance.IsGame && !UIManager.Instance.IsPopup){
			_Update = UpdateHide;
		}
	}
}
