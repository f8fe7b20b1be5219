/*
 * Shows tutorial messages one character at a time and records taps for TutorialManager to poll.
 * Show loads a message and resets the reveal state. Update then advances a timer by _Speed
 * characters per second and shows that prefix of the message. A release of the left mouse button
 * either finishes the reveal at once or, if the text is already complete, sets IsTap. Rich-text
 * tags are revealed whole so that a partial tag never appears on screen.
 */
using UnityEngine;
using UnityEngine.UI;

// チュートリアルテキスト.
public class TutorialText : MonoBehaviour {
	// ルート.
	public GameObject Root;
	// 矢印.
	public GameObject Arrow;
	// テキスト.
	public Text Text;

	// タップ有効か.
	private bool _IsEnableTap;
	// タップした.
	private bool _IsTap;
	// 表示メッセージ.
	private string _Message;
	// 表示管理タイマ.
	private float _Timer;
	// 表示完了判定.
	private bool _FinishedDisplay;
	// 矢印表示.
	private bool _IsArrow;
	// 表示速度.
	private float _Speed;

	// マージンデフォルト値.
	private float[] DefaultMergin = new float[ 4 ];

	//---------------------------------------------------------------------------
	//! 定義.
	//---------------------------------------------------------------------------
	private const float DefaultSpeed = 25.0f;
	/// <summary>
	/// SetFontSize falls back to this size when given a size of zero or less.
	/// </summary>
	private const int DefaultFontSize = 45;
	private const TextAnchor DefaultAlignment = TextAnchor.MiddleCenter;

	//---------------------------------------------------------------------------
	//! タップ済みどうか.
	//---------------------------------------------------------------------------
	public bool IsTap {
		get { return _IsTap; }
		set { _IsTap = value; }
	}

	//---------------------------------------------------------------------------
	//! 表示完了判定.
	//---------------------------------------------------------------------------
	public bool IsFinishMessage {
		get {
			return _FinishedDisplay;
		}
	}

	//---------------------------------------------------------------------------
	//! 表示しているかどうか.
	//---------------------------------------------------------------------------
	public bool IsShow {
		get {
			return Root.activeSelf;
		}
	}

	//---------------------------------------------------------------------------
	//! 初期化.
	//---------------------------------------------------------------------------
	private void Start() {
		_Speed = DefaultSpeed;
	}
	
	//---------------------------------------------------------------------------
	//! 更新.
	//---------------------------------------------------------------------------
	void Update() {
		// 入力で待たされている時.
		// マウスの左ボタンを押したら.
		if( _IsEnableTap && Input.GetMouseButtonUp( 0 ) ) {
			// コマンドの実行
			if( _FinishedDisplay ) {
				// A tap only counts once the message is fully shown. The first release on
				// scrolling text completes it, and a second release sets the tap flag.
				_IsTap = true;
			} else {
				// 文字が出きっていない時は即時表示.
				_Timer = _Message.Length;
			}
		}
		// 文字が出きっていない時.
		if( !_FinishedDisplay && _Message != null ) {
			// タイマー計算
			_Timer += Time.deltaTime * _Speed;
			// 文字数計算
			var l = ( int )_Timer;

			// 文字表示完了処理.
			if( l >= _Message.Length ) {
				// The count is clamped to the message length, so Substring below never reads past
				// the end.
				l = _Message.Length;
				_FinishedDisplay = true;

				// 矢印表示.
				if( _IsArrow ) {
					Arrow.SetActive( true );
				}
			}
			// When the prefix ends exactly on a '<', the reveal jumps to the next '>' after a
			// later "</" if there is one. For example, with "a<b>bold</b>c" at a count of 2, a='<'
			// at 1, then "</" at 8, then '>' at 11, so the timer becomes 12 and "a<b>bold</b>" is
			// shown. With no "</", it jumps to the end of the opening tag, and with no '>' there
			// is no jump.
			var n = _Message.Substring( 0, l );
			if( n.LastIndexOf( "<" ) >= 0 && n.LastIndexOf( "<" ) == n.Length - 1 ) {
				var a = n.LastIndexOf( "<" );
				a = System.Math.Max( a, _Message.IndexOf( "</", a ) );
				a = _Message.IndexOf( ">", a );
				if( a >= 0 ) {
					_Timer = a+1;
					n = _Message.Substring( 0, (int)_Timer );
				}
			}
			// 表示文字設定.
			Text.text = n;
		}
	}

	//---------------------------------------------------------------------------
	//! テキスト表示.
	//---------------------------------------------------------------------------
	public void Show( string text, bool arrow = false ) {
		Root.SetActive( true );
		Arrow.SetActive( false );
		_Message = text;
		// The timer restarts at 0 so the new message reveals from its first character, and the tap
		// state starts fresh.
		Text.text = string.Empty;
		_Timer = 0.0f;
		_IsEnableTap = true;
		_IsTap = false;
		_FinishedDisplay = false;
		_IsArrow = arrow;
	}

	//---------------------------------------------------------------------------
	//! テキストを非表示.
	//---------------------------------------------------------------------------
	public void Hide() {
		// Tap input is disabled, so Update ignores releases until the next Show.
		Text.text = null;
		_IsEnableTap = false;
		_IsTap = false;
		Root.SetActive( false );
		Arrow.SetActive( false );
		_IsArrow = false;
	}

	//---------------------------------------------------------------------------
	//! タップ誘導.
	//---------------------------------------------------------------------------
	public void SetArrow() {
		Arrow.SetActive( true );
	}

	//---------------------------------------------------------------------------
	//! 文字サイズ設定.
	//---------------------------------------------------------------------------
	public void SetFontSize( int size ) {
		Text.text = string.Empty;
		// A size of zero or less uses DefaultFontSize; the shown text is also cleared.
		Text.fontSize = size <= 0 ? DefaultFontSize : size;
	}

	//---------------------------------------------------------------------------
	//! 文字送り速度設定.
	//---------------------------------------------------------------------------
	public void SetTextSpeed( float speed ) {
		// Speed is in characters per second; zero or less uses DefaultSpeed.
		_Speed = speed <= 0 ? DefaultSpeed : speed;
	}

	//---------------------------------------------------------------------------
	//! 文字配置変更.
	//---------------------------------------------------------------------------
	public void SetTextAlignment( TextAnchor alignment ) {
		Text.alignment = alignment;
	}

	//---------------------------------------------------------------------------
	//! 表示スペース変更.
	//---------------------------------------------------------------------------
	public void SetTextMergin( float[] mergin ) {
		var rect = Text.GetComponent<RectTransform>();
		// The array is read as [0] left, [1] top, [2] right, [3] bottom. A null or short array
		// uses DefaultMergin. Right and top are negated for offsetMax, so {10,20,30,40} gives
		// offsetMin (10,40) and offsetMax (-30,-20).
		if( mergin == null || mergin.Length < 4 ) {
			rect.offsetMin = new Vector2( DefaultMergin[ 0 ], DefaultMergin[ 3 ] );
			rect.offsetMax = new Vector2( -DefaultMergin[ 2 ], -DefaultMergin[ 1 ] );
		} else {
			rect.offsetMin = new Vector2( mergin[ 0 ], mergin[ 3 ] );
			rect.offsetMax = new Vector2( -mergin[ 2 ], -mergin[ 1 ] );
		}
	}
}
