/*
 * Runs a scripted tutorial as a table-driven command interpreter. Start picks a command table from
 * the saved tutorial number and calls Run, or other code calls RunBoss; both wait one frame and
 * then call ExecCommand. ExecCommand reads the entry at _Progress in the table for the current
 * Type, applies its side effect and installs a _Result predicate. Update polls that predicate
 * every frame and runs the next command as soon as it returns true. Gameplay-driven steps finish
 * when other code sets IsEndAction, and a table read that throws ends the sequence.
 */
using UnityEngine;
using System;
using System.Collections;

// チュートリアルマネージャ.
public class TutorialManager : Singleton<TutorialManager> {
	// テキストパネル.
	public TutorialText TextPanel;
	// スプラッシュ画像.
	public GameObject Splash;

	// スクリプト進行.
	private int _Progress;
	// チュートリアルコマンド実行中.
	private TutorialCommand.Cmd _Cmd;
	// チュートリアルパラメタ.
	private object _Param;
	// チュートリアル対象ボタン.
	private TutorialCommand.Button _Button;
	// チュートリアル進行チェック.
	private Action _Update;
	// １つ前のコマンド終了チェック.
	private Func<bool> _Result;
	// 汎用タイマ.
	private float _Timer;
	// 汎用距離.
	private float _Dist;
	// 画面に表示しているオブジェクト.
	private GameObject _ViewObject;
	// タップ誘導.
	private GameObject _TapNavi;
	// ボス戦の種類.
	private int _BossIndex;

	// チュートリアルかどうか.
	public bool IsTutorial {
		get;
		set;
	}
	// コマンド終了したかどうか.
	public bool IsEndAction {
		get;
		set;
	}

	// 進行中のコマンド.
	public TutorialCommand.Cmd CurrentCmd {
		get { return _Cmd; }
	}

	// 進行中のコマンドパラメタ.
	public object CurrentParam {
		get { return _Param; }
	}

	// 進行中の種類.
	public TutorialCommand.Type Type {
		get;
		set;
	}

	//---------------------------------------------------------------------------
	//! 初期化
	//---------------------------------------------------------------------------
	void Start() {
		IsTutorial = false;
		Type = TutorialCommand.Type.None;

		// Any saved number other than 0, 1 or 2 leaves IsTutorial false, so Run is never called
		// here and the button checks below treat play as normal.
		switch( SaveManager.Instance.Config.TutorialNo ) {
		case 0:
			IsTutorial = true; // チュートリアル実行.
			Type = TutorialCommand.Type.Splash;
			Splash.SetActive( true );
			Run();
			break;

		case 1:
			IsTutorial = true; // チュートリアル実行.
			Type = TutorialCommand.Type.Result;
			Run();
			break;

		case 2:
			IsTutorial = true; // チュートリアル実行.
			Type = TutorialCommand.Type.Result2;
			Run();
			break;
		}
	}

	//---------------------------------------------------------------------------
	//! 更新.
	//---------------------------------------------------------------------------
	void Update() {
		// 更新処理.
		if( _Update != null ) {
			// The command predicate is checked after this, so a command installed by ExecCommand
			// is first polled on the following frame.
			_Update();
		}
		// コマンド終了判定.
		if( _Result != null && _Result() ) {
			// 次のコマンド実行.
			ExecCommand();
		}
	}

	//---------------------------------------------------------------------------
	//! チュートリアル実行.
	//---------------------------------------------------------------------------
	public void Run() {
		// チュートリアル実行.
		if( IsTutorial ) {
			// Run does nothing unless IsTutorial is already set, so Type must be chosen before it
			// is called.
			TextPanel.gameObject.SetActive( true );
			StartCoroutine( StartCommand() );
		}
	}

	//---------------------------------------------------------------------------
	//! ボス戦チュートリアル実行.
	//---------------------------------------------------------------------------
	public void RunBoss( int index ) {
		// _Progress is not reset here, so the boss table starts at whatever _Progress holds. It is
		// 0 after an earlier table ran past its end, because the catch in ExecCommand resets it.
		Type = TutorialCommand.Type.Boss;
		_BossIndex = index;
		TextPanel.gameObject.SetActive( true );
		StartCoroutine( StartCommand() );
	}
	//---------------------------------------------------------------------------
	//! コマンド用コルーチン.
	//---------------------------------------------------------------------------
	private IEnumerator StartCommand() {
		// １フレーム待ち.
		yield return new WaitForEndOfFrame();
		// Running after WaitForEndOfFrame makes the first command start once the current frame has
		// finished, not inside Start or the caller.
		ExecCommand();
	}

	//---------------------------------------------------------------------------
	//! コマンド実行処理.
	//---------------------------------------------------------------------------
	private void ExecCommand() {
		// コマンド取得.
		TutorialCommand.Data command = null;
		// This stays null for the Boss table; TextTapAll loads its own strings from TextBoss by
		// _BossIndex.
		string[] tutorial_text = null;
		try {
			// チュートリアルの種類別に分岐
			switch( Type ) {
			case TutorialCommand.Type.Splash:
				// The post-increment reads the current entry and then advances, so after the first
				// command of a table _Progress is 1.
				command = TutorialCommand.Tutorial0[ _Progress++ ];
				tutorial_text = TutorialMessage.Text0;
				break;

			case TutorialCommand.Type.PreGame:
				command = TutorialCommand.Tutorial1[ _Progress++ ];
				tutorial_text = TutorialMessage.Text1;
				break;

			case TutorialCommand.Type.Tap:
				command = TutorialCommand.Tutorial2[ _Progress++ ];
				tutorial_text = TutorialMessage.Text2;
				break;

			case TutorialCommand.Type.Shot:
				command = TutorialCommand.Tutorial3[ _Progress++ ];
				tutorial_text = TutorialMessage.Text3;
				break;

			case TutorialCommand.Type.Result:
				command = TutorialCommand.Tutorial4[ _Progress++ ];
				tutorial_text = TutorialMessage.Text4;
				break;

			case TutorialCommand.Type.Result2:
				command = TutorialCommand.Tutorial5[ _Progress++ ];
				tutorial_text = TutorialMessage.Text5;
				break;

			case TutorialCommand.Type.Boss:
				command = TutorialCommand.Boss[ _Progress++ ];
				break;

			default: 
				return;
			}				
		} catch {
			// Any exception while reading the table ends the sequence, for example an index past
			// the last entry. Progress returns to 0 and both delegates are cleared so Update stops
			// stepping, while IsTutorial and Type keep their values.
			_Progress = 0;
			_Update = null;
			_Result = null;
			return;
		}

		// コマンドパラメタ取得.
		_Cmd = command.Command;
		_Param = command.Param;
		// _Button holds a target only during a TapButton step and is None otherwise, which is what
		// IsActiveButton compares against.
		_Button = _Cmd == TutorialCommand.Cmd.TapButton ? ( TutorialCommand.Button )_Param : TutorialCommand.Button.None;
		_Result = null;
		_Update = null;
		// Clearing this before the new predicate is installed stops a flag set during an earlier
		// step from finishing this one at once.
		IsEndAction = false;
		switch( _Cmd ) {
		case TutorialCommand.Cmd.TextTap: // テキスト表示＋タップ待ち表示.			

			// With a null param no new text is shown, and the step waits on the panel's existing
			// tap flag.
			if( _Param != null ) {
				TextPanel.Show( tutorial_text[ ( int )_Param ], true );
			}
			_Result = delegate() {
				return TextPanel.IsTap;
			};
			break;

		case TutorialCommand.Cmd.Text: // テキスト表示.
			// The param is an index into the current table's message array.
			TextPanel.Show( tutorial_text[ ( int )_Param ], false );
			_Result = delegate() {
				return TextPanel.IsFinishMessage;
			};
			break;

		case TutorialCommand.Cmd.TextHide: // テキスト非表示.
			TextPanel.Hide();
			_Result = delegate() {
				return true;
			};
			break;

		case TutorialCommand.Cmd.Wait: // 時間待ち.
			_Timer = 0.0f;
			_Result = delegate() {
				_Timer += Time.deltaTime;
				// The param is in seconds and the timer sums frame times. With 1.5, the step ends
				// on the first frame where the total reaches 1.5.
				var t = ( float )_Param;
				if( _Timer >= t ) {
					return true;
				}
				return false;
			};
			break;

		case TutorialCommand.Cmd.TextTapOnly: // タップ誘導表示.
			_Timer = 0.0f;
			// The tap flag is reset so that only a tap made after this step starts counts. The
			// step ends once the current message is fully shown and then tapped.
			TextPanel.IsTap = false;
			TextPanel.SetArrow();

			_Result = delegate() {
				return TextPanel.IsFinishMessage && TextPanel.IsTap;
			};
			break;

		case TutorialCommand.Cmd.TextTapAll: // テキスト表示.
			// The closure captures index, so each accepted tap shows the next boss line. With 3
			// lines, taps move index 0→1→2, and the third tap makes index 3, which ends the step.
			var index = 0;
			tutorial_text = TutorialMessage.TextBoss[ _BossIndex ];
			TextPanel.Show( tutorial_text[ index ], true );

			_Result = delegate() {
				if( TextPanel.IsTap ) { // タップ判定.
					index++;
					if( index >= tutorial_text.Length ) {
						return true;
					}
					TextPanel.Show( tutorial_text[ index ], true );
				}
				return false;
			};
			break;

		case TutorialCommand.Cmd.HideSplash:
			// The timer falls from 1 by deltaTime divided by the param, and it is used directly as
			// alpha because Lerp(0,1,t) clamps t. With a param of 2 the splash fades out over 2
			// seconds, then it is deactivated.
			_Timer = 1.0f;
            _Result = delegate () {
				_Timer -= Time.deltaTime * ( 1.0f / ( float )_Param );
				var color = Splash.GetComponent<UnityEngine.UI.Image>().color;
				color.a = Mathf.Lerp( 0.0f, 1.0f, _Timer );
				Splash.GetComponent<UnityEngine.UI.Image>().color = color;
				if( _Timer <= 0.0f ) {
					Splash.SetActive( false );
					return true;
				}
				return false;
			};
			break;

		case TutorialCommand.Cmd.ChangeTable: // テーブル変更.
			// The param becomes the new Type, and progress restarts at 0. The predicate returns
			// true, so the first entry of the new table runs on the next frame.
			_Progress = 0;
			Type = ( TutorialCommand.Type )( int )_Param;
			_Result = delegate() {
				return true;
			};
			break;

		case TutorialCommand.Cmd.Reflection: // 反射.
			_Result = delegate() {
				// The step completes once the ball's Rigidbody2D is kinematic.
				var rigid = GameManager.Instance.BallObject.GetComponent<Rigidbody2D>();
				return rigid.isKinematic;
			};
			break;

		case TutorialCommand.Cmd.Pause: // ゲーム中断.
			GameManager.Instance.IsPause = ( bool )_Param;
			_Result = delegate() {
				return true;
			};
			break;

		case TutorialCommand.Cmd.TapScreen: // 判定位置タップ.
		case TutorialCommand.Cmd.TapButton: // アイテムのボタン.
		case TutorialCommand.Cmd.WaitShot: // 射出待ち.
		case TutorialCommand.Cmd.WaitResult: // 結果待ち.
		case TutorialCommand.Cmd.PowerUp: // 射出完了待ち.
			// These steps wait for code outside this class to set IsEndAction.
			_Result = delegate() {
				return IsEndAction;
			};
			break;

		case TutorialCommand.Cmd.Point:
			// The param is the point amount passed to the result panel; the step then waits for
			// IsEndAction like the steps above.
			UIManager.Instance.Result.StartAddPoint( (int)_Param);
			_Result = delegate () {
				return IsEndAction;
			};
			break;

		case TutorialCommand.Cmd.Save: // チュートリアル進行度保存.
			// The param is stored as the saved tutorial number, and Start uses it to choose the
			// table on the next launch.
			SaveManager.Instance.Config.TutorialNo = (int)_Param;
            SaveManager.Instance.Save();
			_Result = delegate() {
				return true;
			};
			break;

		case TutorialCommand.Cmd.ShowAd: // 広告表示.
			AdRectangle.Show( AdRectangle.AdType.Result );
			_Result = delegate() {
				return true;
			};
			break;

		case TutorialCommand.Cmd.TextFontSize: // テキストサイズ.
			TextPanel.SetFontSize( ( int )_Param );
			_Result = delegate() {
				return true;
			};
			break;

		case TutorialCommand.Cmd.TextAlignment: // 文字配置.
			// The param is stored as an int and converted to a TextAnchor value.
			TextPanel.SetTextAlignment( ( TextAnchor )( int )_Param );
			_Result = delegate() {
				return true;
			};
			break;

		case TutorialCommand.Cmd.TextMergin: // 表示スペース調整.
			// The param is a float array of margins, read in the order SetTextMergin expects.
			TextPanel.SetTextMergin( ( float[] )_Param );
			_Result = delegate() {
				return true;
			};
			break;

		case TutorialCommand.Cmd.TextSpeed: // テキストスクロール速度.
			TextPanel.SetTextSpeed( ( float )_Param );
			_Result = delegate () {
				return true;
			};
			break;
		}
	}

	//---------------------------------------------------------------------------
	//! ボタンアクティブ判定.
	//---------------------------------------------------------------------------
	public bool IsActiveButton( TutorialCommand.Button button ) {
		// Outside a tutorial every button is active. Inside one, only the button of the current
		// TapButton step is active, or a None argument when no TapButton step is running.
		if( !IsTutorial ) {
			return true;
		}
		if( _Button == button ) {
			return true;
		}
		return false;
	}

	//---------------------------------------------------------------------------
	//! ボタンタップ判定.
	//---------------------------------------------------------------------------
	public bool IsTapButton( TutorialCommand.Button button ) {
		if( !IsTutorial ) {
			return false;
		}
		// This returns true only while a TapButton step whose param matches the given button is
		// current.
		if( CurrentCmd != TutorialCommand.Cmd.TapButton ) {
			return false;
		}
		if( ( int )CurrentParam != ( int )button ) {
			return false;
		}
		return true;
	}

	//---------------------------------------------------------------------------
	//! 字幕が表示中かどうか.
	//---------------------------------------------------------------------------
	public bool IsShowText() {
		if( !IsTutorial ) {
			return false;
		}
		// The result comes from whether the panel's Root object is active.
		return TextPanel.IsShow;
	}
}
