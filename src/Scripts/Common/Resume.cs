/*
 * Popup that freezes the game on open and counts down 3, 2, 1 in real time, then closes and
 * restores normal speed.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class Resume : PopupBase {
	private Text _Text;
	private float _ResumeSec;

	private Action _Update = Utility.Nothing;

	private void Start()
	{
		_Text = UI.GetComponent<Text>();
	}

	private void Update()
	{
		_Update();
	}

	private void UpdateResume()
	{
		// Real time keeps running while timeScale is 0.
		if(Time.realtimeSinceStartup - _ResumeSec >= 3.0f){
			OnClose();
			Time.timeScale = 1.0f;
			_Update = Utility.Nothing;
		}
		else{
			// For example, after 0.5 seconds, (int)2.5 + 1 gives 3, and after 2.2 seconds it gives
			// 1.
			_Text.text = string.Format("{0}", (int)(3.0f - (Time.realtimeSinceStartup - _ResumeSec)) + 1);
		}
	}

	public override void OnOpen()
	{
		base.OnOpen();
		Time.timeScale   = 0.0f;
		_Update      = UpdateResume;
		_ResumeSec   = Time.realtimeSinceStartup;
	}
}
