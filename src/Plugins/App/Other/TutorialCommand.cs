using System.Collections.Generic;
using UnityEngine;

// チュートリアル用コマンド集
public class TutorialCommand {
	// タイプ
	public enum Type {
		None,
		Splash,
		PreGame,
		Tap,
		Shot,
		Result,
		Result2,
		Boss,
	}
	// ボタン
	public enum Button {
		None,
		Shop,
		Back,
		Retry,
	}
	// コマンド
	public enum Cmd {
		Text,					// テキスト (String)
		TextTap,                // テキスト(Int)
        TextTapOnly,            // テキスト
		TextTapAll,				// テキスト
		TextHide,				// テキストを消す 
		TextFontSize,			// テキスト(Float)
		TextAlignment,			// テキスト(Boolean)
		TextMergin,				// テキストマージン(Float)
		TextSpeed,				// テキスト速度(Float)
		HideSplash,				// 消す時間@スプラッシュ画像(Float)
		ChangeTable,			// 表示切り替え(Enum:Type)
		TapScreen,				// スクリーンをタップさせる
		TapButton,				// ボタンをタップさせる(Enum:Button)
		Reflection,				// 反射を実行する
		Pause,					// ポーズ(boolean)
		WaitShot,				// 撃つまで待つ(boolean)
		WaitResult,				// リザルトまで待つ(Int)
		Point,					// pointを得る(Int)
		PowerUp,				// 走力アップ(Int)
        Save,                   // セーブ(Int)
        ShowAd,                 // 広告を表示させる
		Wait,					// 何秒待つ
	}
	// データ
	public class Data {
		public Cmd Command;
		public object Param;
	}
	/// <summary>
	/// チュートリアル0 
	/// </summary>
	public static List<Data> Tutorial0 = new List<Data>() {
		new Data(){ Command = Cmd.TextTap, Param = 0 },		// まずはタップして
		new Data(){ Command = Cmd.TextTap, Param = 1 },		// まずはタップして1
		new Data(){ Command = Cmd.TextTap, Param = 2 },		// まずはタップして1
		new Data(){ Command = Cmd.TextTap, Param = 3 },		// まずはタップして1
		new Data(){ Command = Cmd.TextTap, Param = 4 },			// テーブルが移動する
		new Data(){ Command = Cmd.TextTap, Param = 5 },			// 準備ができたらタップして
		new Data(){ Command = Cmd.TextTap, Param = 6 },			// 人で変える
		new Data(){ Command = Cmd.TextHide },					// テキストを消す
		new Data(){ Command = Cmd.HideSplash, Param = 1f },		// スプラッシュを消す
		new Data(){ Command = Cmd.ChangeTable, Param = Type.PreGame },	// PreGame
	};
	/// <summary>
	/// チュートリアル1
	/// </summary>
	public static List<Data> Tutorial1 = new List<Data>() {
        new Data(){ Command = Cmd.Wait, Param = 0.5f },         // 0.5秒待つ（PreGameから
		new Data(){ Command = Cmd.TextTap, Param = 0 },		// ストップしました
		new Data(){ Command = Cmd.TextTap, Param = 1 },		// 今からガジェをする
		new Data(){ Command = Cmd.TextTap, Param = 2 },		// 黄色が引くと倍増する
		new Data(){ Command = Cmd.TextTap, Param = 3 },		// 落下防止
		new Data(){ Command = Cmd.TextTap, Param = 4 },		// ボールハジクタイプも変わるよ
		new Data(){ Command = Cmd.TextHide },					// テキストを消す
		new Data(){ Command = Cmd.ChangeTable, Param = Type.Tap },		// Tap
	};
	/// <summary>
	/// チュートリアル2
	/// </summary>
	public static List<Data> Tutorial2 = new List<Data>() {
		new Data(){ Command = Cmd.TapScreen },					// タップする
		new Data(){ Command = Cmd.Reflection },					// 反射を実行する
		new Data(){ Command = Cmd.Pause, Param = true },		// ポーズする
		new Data(){ Command = Cmd.TextTap, Param = 0 },		// 今からガジェを打ちます
		new Data(){ Command = Cmd.TextHide },					// テキストを消す
		new Data(){ Command = Cmd.TapScreen },					// タップする
		new Data(){ Command = Cmd.Pause, Param = false },		// ポーズ解除の
		new Data(){ Command = Cmd.ChangeTable, Param = Type.Shot },		// Shot 遷移
	};
	/// <summary>
	/// チュートリアル3
	/// </summary>
	public static List<Data> Tutorial3 = new List<Data>() {
		new Data(){ Command = Cmd.WaitShot, Param = true },		// ガジェが終わるまでまち
		new Data(){ Command = Cmd.TextTap, Param = 0 },		// お疲れちゃん
		new Data(){ Command = Cmd.TextHide },					// テキストを消す
		new Data(){ Command = Cmd.WaitShot, Param = false },	// ガジェが終わるまでまち
		new Data(){ Command = Cmd.ChangeTable, Param = Type.Result },		// Result
	};
	/// <summary>
	/// チュートリアル4
	/// </summary>
	public static List<Data> Tutorial4 = new List<Data>() {
		new Data(){ Command = Cmd.WaitResult, Param = 1 },		// Result待ち @シーン遷移
        new Data(){ Command = Cmd.Save, Param = 1 },            // セーブ
        new Data(){ Command = Cmd.TextTap, Param = 0 },		// お疲れ
		new Data(){ Command = Cmd.TextTap, Param = 1 },			// これがポイントだ
		new Data(){ Command = Cmd.TextTap, Param = 2 },		// 使って走力アップ
		new Data(){ Command = Cmd.TextHide },					// テキストを消す
		new Data(){ Command = Cmd.ShowAd },						// 広告を表示
		new Data(){ Command = Cmd.Wait, Param = 0.5f },         // 0.5秒待つ 
		new Data(){ Command = Cmd.Point, Param = 1000 },        // ポイントを得る
		new Data(){ Command = Cmd.Wait, Param = 0.5f },         // 0.5秒待つ
		new Data(){ Command = Cmd.TapButton, Param = Button.Shop },// ショップに遷移する
		new Data(){ Command = Cmd.PowerUp, Param = 5 },			// 5回走力アップする
		new Data(){ Command = Cmd.TapButton, Param = Button.Back },// 戻るボタンを押す
		new Data(){ Command = Cmd.TapButton, Param = Button.Retry },	// チュートリアル終了なで次のボタン押して
	};
	/// <summary>
	/// チュートリアル5
	/// </summary>
	public static List<Data> Tutorial5 = new List<Data>() {
		new Data(){ Command = Cmd.WaitResult, Param = 2 },		// Result2待ち @シーン遷移
        new Data(){ Command = Cmd.Save, Param = Define.TUTORIAL_LAST_NO },      // 終了
		new Data(){ Command = Cmd.TextTap, Param = 0 },		// ボス戦に相当できるよ
		new Data(){ Command = Cmd.TextTap, Param = 1 },			// 先手その池
		new Data(){ Command = Cmd.TextHide },					// テキストを消す
		new Data(){ Command = Cmd.ShowAd },						// 広告を表示
	};
	/// <summary>
	/// ボス
	/// </summary>
	public static List<Data> Boss = new List<Data>() {
		new Data(){ Command = Cmd.TextTapAll },		// 相食うことを受けながら
		new Data(){ Command = Cmd.TextHide },					// テキストを消す
		new Data(){ Command = Cmd.ShowAd },						// 広告を表示
	};
}
