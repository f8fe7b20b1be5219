/*
 * Keeps shared UI state and filters screen taps for the game. Popup and ad-popup changes are
 * requested through setters and applied in the next Update. Alerts go out through
 * Plugins.ShowAlert, and the reply id is routed to the stored decide or cancel callback. IsTap
 * accepts a release only when no ad popup is open, no button was tapped this frame, and the
 * tutorial's current command allows it.
 */
using UnityEngine;
using System;

// UIマネージャ.
public class UIManager : Singleton<UIManager> {
	// 現在情報表示中かどうか.
	private bool _IsPopup;
	// 情報表示を行うかどうかリクエスト.
	private bool _ReqPopup;
	// 広告表示中.
	private bool _IsOpenAdPopup;
	// 広告表示終了リクエスト.
	private bool _ReqCloseAdPopup;

	// 失敗演出パネル.
	private Failure _Failure;
	// 結果演出パネル.
	private ResultPopup _Success;
	// 勝利演出パネル.
	private Result _Result;

	// アラート選択時.
	private Action _Decide;
	// アラートキャンセル選択時.
	private Action _Cancel;

	// 情報ウィンドウ実行中かどうか.
	public bool IsPopup {
		get { return _IsPopup; }
		// The setter only records a request; IsPopup reports the new value after the next Update
		// copies it over.
		set { _ReqPopup = value; }
	}

	// 操作権限.
	public bool IsButtonControl {
		get;
		set;
	}

	// アラート表示中.
	public bool IsShowAlert {
		get;
		private set;
	}

	// 情報画面が噛んでいるかどうか.
	public int StackPopup {
		get;
		set;
	}

	// ボタンタップされた.
	public bool IsTapButton {
		get;
		set;
	}

	// 勝利演出パネル.
	public Result Result {
		get { return _Result; }
	}

	//---------------------------------------------------------------------------
	//! 初期化.
	//---------------------------------------------------------------------------
	private void Start() {
		_IsPopup = false;
		_ReqPopup = false;
		IsButtonControl = false;
		StackPopup = 0;

		// The three panels are looked up on the object named "Canvas", so that object must exist
		// with these components.
		var canvas = GameObject.Find( "Canvas" );
		_Failure = canvas.GetComponent<Failure>();
		_Success = canvas.GetComponent<ResultPopup>();
		_Result = canvas.GetComponent<Result>();
	}

	//---------------------------------------------------------------------------
	//! 更新.
	//---------------------------------------------------------------------------
	void Update() {
		if( _IsPopup != _ReqPopup ) {
			_IsPopup = _ReqPopup;
		}

		// 広告終了処理.
		if( _ReqCloseAdPopup ) {
			_ReqCloseAdPopup = false;
			_IsOpenAdPopup = false;
		}

		// ボタン操作権限.
		if( IsTap() ) {
			// Any tap that IsTap accepts clears IsButtonControl.
			IsButtonControl = false;
		}
	}

	//---------------------------------------------------------------------------
	//! 遅延更新処理.
	//---------------------------------------------------------------------------
	public void LateUpdate() {
		// Clearing this in LateUpdate means a button tap flagged during this frame's Update
		// suppresses IsTap for that frame only.
		IsTapButton = false;
	}

	//---------------------------------------------------------------------------
	//! 敗北演出.
	//---------------------------------------------------------------------------
	public void OnFailure() {
		_Failure.OnOpen();
		SoundManager.Instance.PlaySe( SoundManager.Se.Failure );
	}

	//---------------------------------------------------------------------------
	//! 得点演出.
	//---------------------------------------------------------------------------
	public void OnSuccess() {
		_Success.OnOpen();
	}

	//---------------------------------------------------------------------------
	//! 勝利演出.
	//---------------------------------------------------------------------------
	public void OnResult() {
		_Result.OnShow();
	}

	//---------------------------------------------------------------------------
	//! アラート表示.
	//---------------------------------------------------------------------------
	public void ShowAlert( string msg, string decide, string cancel = null, Action cb_decide = null, Action cb_cancel = null ) {
		IsShowAlert = true;
		_Decide = cb_decide;
		_Cancel = cb_cancel;
		// Cancel and decide are passed to the plugin in that order. The last two arguments name a
		// target object and SendMessageAlert, which receives the reply id.
		Plugins.ShowAlert( null, msg, cancel, decide, "Manager", "SendMessageAlert" );
	}

	//---------------------------------------------------------------------------
	//! アラートコールバック.
	//---------------------------------------------------------------------------
	private void SendMessageAlert( string id ) {
		// Id "0" runs the decide callback and "1" the cancel callback; any other id only clears
		// IsShowAlert.
		IsShowAlert = false;
		
		switch( id ) {
		case "0": // 決定.
			if( _Decide != null ) {
				_Decide();
			}
			break;

		case "1": // キャンセル.
			if( _Cancel != null ) {
				_Cancel();
			}
			break;
		}
	}

	//---------------------------------------------------------------------------
	//! ポップアップ終了時処理.
	//---------------------------------------------------------------------------
	public void CloseAdPopup() {
		// The close takes effect in the next Update, so _IsOpenAdPopup keeps blocking taps for the
		// rest of this frame.
		_ReqCloseAdPopup = true;
	}

	//---------------------------------------------------------------------------
	//! 画面タップ判定.
	//---------------------------------------------------------------------------
	public bool IsTap() {
		// This is true only on the frame the left mouse button is released.
		return Input.GetMouseButtonUp( 0 ) && !_IsOpenAdPopup && !IsTapButton && IsTutorialTap();
	}

	//---------------------------------------------------------------------------
	//! チュートリアルによるタップ抑制.
	//---------------------------------------------------------------------------
	private bool IsTutorialTap() {
		// 許可判定.
		var is_allows = true;

		// チュートリアルが組み込まれている時.
		if( TutorialManager.Instance != null && TutorialManager.Instance.IsTutorial ) {
			// コマンド判定.
			switch( TutorialManager.Instance.CurrentCmd ) {
			// During a tutorial only these four commands let taps through; PowerUp, Point and
			// every text or wait command block them. Without a TutorialManager instance, or
			// outside a tutorial, taps are always allowed.
			case TutorialCommand.Cmd.TapScreen: // 画面をタップ.
			case TutorialCommand.Cmd.TapButton: // ボタンをタップ.
			case TutorialCommand.Cmd.WaitShot: // ボール射出待ち.
			case TutorialCommand.Cmd.WaitResult: // 結果待ち.
				is_allows = true;
				break;

			default: // 上記以外のコマンド.
				is_allows = false;
				break;
			}
		}

		return is_allows;
	}
}
