using UnityEngine;
using System;

/// <summary>
/// タイマー
/// </summary>
public class Timer : MonoBehaviour {
	float _Timer;
	Action _Callback;
	void Start () {
	}
	void Update () {
		_Timer -= Time.deltaTime;
		if ( _Timer <= 0 ) {
			_Callback();
			Destroy( gameObject );
		}
	}
	/// <summary>
	/// セットタイマー
	/// </summary>
	/// <param name="sec">Sec.</param>
	public void Set( float sec, Action cb ) {
		_Timer = sec;
		_Callback = cb;
	}
}
