using System;
using UnityEngine;
using System.Numerics;

/// <summary>
/// 定数定義クラス
/// </summary>
public class Define
{
	/// <summary> パッケージ名 </summary>
	public static readonly string PACKAGE_NAME = "com.app.spmlegend";
	/// <summary> アプリ名 </summary>
	public static readonly string APP_NAME = "SKK";
	/// <summary> アプリID </summary>
	public static readonly string APP_ID = "YOUR_APP_ID";
	/// <summary> バージョン </summary>
	public static readonly string VERSION = "1.0.0";
	/// <summary> セーブファイル </summary>
	public static readonly string SAVE_FILE = Application.persistentDataPath + "/savedata.bin";
	/// <summary> 基準画面幅 </summary>
	public static readonly float BASE_SCREEN_WIDTH = 1080f;
	/// <summary> 基準画面高さ </summary>
	public static readonly float BASE_SCREEN_HEIGHT = 1920f;
	/// <summary> ゲーム時間 </summary>
	public static readonly float GAME_SEC = 15f;
	/// <summary> 動画表示間隔 </summary>
	public static readonly int VIDEO_INTERVAL = 4;
	/// <summary> レビュー表示間隔 </summary>
	public static readonly int REVIEW_INTERVAL = 3;
	/// <summary> レクタングル表示遅延秒数 </summary>
	public static readonly float RECTANGLE_DELAY_SEC = 0.9f;
	/// <summary> タグ名 </summary>
	public static readonly string TAG_NAME_STAGE = "Stage";
	/// <summary>
	/// These strings must match tags registered in the project's tag list; Unity reports an error
	/// when a tag that isn't registered is compared.
	/// </summary>
	public static readonly string TAG_NAME_BALL = "Ball";
	public static readonly string TAG_NAME_REFLECT = "Reflect";
	public static readonly string TAG_NAME_DEADZONE = "DeadZone";
	public static readonly string TAG_NAME_ENEMY = "Enemy";
	/// <summary> ランキングID </summary>
	public static readonly string RANKING_ID = "YOUR_RANKING_ID";
	/// <summary> ランキング最大値 </summary>
	public static readonly long RANKING_MAX = 9223372036854775000L;
	/// <summary> ストアパス </summary>
	public static readonly string STORE_PATH = "https://play.google.com/store/apps/details?id=" + PACKAGE_NAME;
	/// <summary> シェア用テキスト </summary>
	public static readonly string SHARE_APP_NAME = "15秒でイケますか？";
	public static readonly string SHARE_HASH_TAG = "#SKK #精子科学研究所";
	/// <summary>
	/// Each of these takes one argument for {0}, the stage number as the surrounding text shows;
	/// formatting them with no argument throws a FormatException.
	/// </summary>
	public static readonly string SHARE_MESSAGE_HINT = "STAGE{0} 挑戦中！";
	public static readonly string SHARE_MESSAGE_SS = "STAGE{0}";
	public static readonly string SHARE_MESSAGE_CLEAR = "STAGE{0} クリア！";
	/// <summary>
	/// Static readonly fields are initialised in declaration order. Every field concatenated here,
	/// and PACKAGE_NAME inside STORE_PATH, must stay declared above this line. If one is moved
	/// below, it is still null at this point and silently drops out of the text, because C#
	/// concatenation treats null as empty.
	/// </summary>
	public static readonly string SHARE_TWITTER_COMMENT = SHARE_APP_NAME + " " + STORE_PATH + " " + SHARE_HASH_TAG;
	public static readonly string SHARE_LINE_COMMENT = SHARE_APP_NAME + " " + STORE_PATH;
	/// <summary>
	/// Same text as the line comment, but joined by a newline instead of a space.
	/// </summary>
	public static readonly string SHARE_INSTAGRAM_COMMENT = SHARE_APP_NAME + "\n" + STORE_PATH;
	/// <summary> UI表示テキスト </summary>
	public static readonly string TEXT_ENERGY = "{0}{1}";
	/// <summary>
	/// Each of these needs as many arguments as it has placeholders: one for the single {0} texts
	/// and two for the {0}{1} ones.
	/// </summary>
	public static readonly string TEXT_RESULT_PLAYNUM = "{0}";
	public static readonly string TEXT_RESULT_BROKE = "{0}";
	public static readonly string TEXT_RESULT_RANKING = "{0}";
	public static readonly string TEXT_RESULT_TOTAL_POINT2 = "{0}{1}";
	/// <summary>
	/// There is no separator between the two placeholders, unlike the "{0} {1}" that TestUI passes
	/// to Utility.GetTextBigValue.
	/// </summary>
	public static readonly string TEXT_BIG_VALUE = "{0}{1}";
	public static readonly string TEXT_SHOP_LV = "LV.{0}";
	public static readonly string TEXT_REVIEW = "プレイ頂きありがとうございます！よろしければレビューで応援コメントをお願いします。";
	public static readonly string TEXT_REVIEW_YES = "レビューする";
	public static readonly string TEXT_REVIEW_NO = "レビューしない";
	/// <summary> 計測・広告用ID </summary>
	public static readonly int PARTY_TRACK_ID = 0;
	public static readonly string PARTY_TRACK_KEY = "YOUR_PARTY_TRACK_KEY";
	public static readonly string IGA_APP_KEY = string.Empty;
	public static readonly string IGA_HASH_KEY = string.Empty;
	public static readonly string ADG_ID = "YOUR_ADG_ID";
	public static readonly string ADG_RECT_ID = "YOUR_ADG_RECT_ID";
	public static readonly string NEND_KEY = "YOUR_NEND_KEY";
	public static readonly string NEND_ID = "YOUR_NEND_ID";
	public static readonly string ADSTIR_MEDIA_ID = "YOUR_ADSTIR_MEDIA_ID";
	public static readonly int ADSTIR_SPOT = 1;

	/// <summary>有効アイテム情報</summary>
	// NOTE: アイテムパラメータ定義
	public static readonly ItemData[] Item = new ItemData[]{
		
		new ItemData{Price = 20,Power = 1f,PriceRate = "1.3f",PowerRate = 1.08f}, // サイズ
		new ItemData{Price = 33,Power = 1f,PriceRate = "1.3f",PowerRate = 1.2f}, // パワー
		new ItemData{Price = 58,Power = 1f,PriceRate = "1.6f",PowerRate = 1.2f},	// エネルギー
		new ItemData{Price = 26,Power = 1f,PriceRate = "1.3f",PowerRate = 1.05f},	// スピード
		new ItemData{Price = 38,Power = 0.5f,PriceRate = "1.3f",PowerRate = 1.28f},	// グロース
	};
	
	/// <summary>
	/// エネルギー計算式パラメータ
	/// </summary>
	public static readonly CalcEnergyData CalcEnergy = new CalcEnergyData{
		RateA = 1.3f,
		RateB = 3f,
		RateC = 100f,
		RateD = 1f,
		RateSpeed = 0.02f,
		RateSize = 0.3f,
		RateChildUnit = 0.05f,
		RateChildSpeed = 0.4f,
	};
	
	/// <summary>
	/// エネミーデータ
	/// </summary>
	public static readonly EnemyData[] Enemy = new EnemyData[] {
		new EnemyData{ID = 1,Type = 0,Size = 0.9f,Vital = 2L,AppearBalance = 100,AppearLevel = 0,Point = 6L,},
		new EnemyData{ID = 2,Type = 1,Size = 1.1f,Vital = 3L,AppearBalance = 100,AppearLevel = 30,Point = 7L,},
		new EnemyData{ID = 1000,Type = 1000,Size = 1f,Vital = 150L,AppearBalance = 100,AppearLevel = 100,Point = 700L,},
		new EnemyData{ID = 3,Type = 100,Size = 1f,Vital = 5L,AppearBalance = 100,AppearLevel = 101,Point = 16L,},
		new EnemyData{ID = 4,Type = 101,Size = 1.2f,Vital = 6L,AppearBalance = 100,AppearLevel = 175,Point = 22L,},
		new EnemyData{ID = 1100,Type = 1100,Size = 1.1f,Vital = 1376L,AppearBalance = 100,AppearLevel = 250,Point = 4816L,},
		new EnemyData{ID = 5,Type = 200,Size = 1.2f,Vital = 63L,AppearBalance = 100,AppearLevel = 251,Point = 219L,},
		new EnemyData{ID = 6,Type = 201,Size = 1.3f,Vital = 94L,AppearBalance = 100,AppearLevel = 350,Point = 328L,},
		new EnemyData{ID = 1200,Type = 1200,Size = 1.2f,Vital = 20849L,AppearBalance = 100,AppearLevel = 450,Point = 72970L,},
		new EnemyData{ID = 7,Type = 300,Size = 1.2f,Vital = 895L,AppearBalance = 100,AppearLevel = 451,Point = 3133L,},
		new EnemyData{ID = 8,Type = 301,Size = 1.3f,Vital = 1279L,AppearBalance = 100,AppearLevel = 575,Point = 4475L,},
		new EnemyData{ID = 1300,Type = 1300,Size = 1.3f,Vital = 319677L,AppearBalance = 100,AppearLevel = 700,Point = 1118870L,},
		new EnemyData{ID = 9,Type = 400,Size = 1.3f,Vital = 14988L,AppearBalance = 100,AppearLevel = 701,Point = 52457L,},
		new EnemyData{ID = 10,Type = 401,Size = 1.4f,Vital = 20608L,AppearBalance = 100,AppearLevel = 850,Point = 72128L,},
		new EnemyData{ID = 1400,Type = 1400,Size = 1.5f,Vital = 5620366L,AppearBalance = 100,AppearLevel = 1000,Point = 19109244L,},
		new EnemyData{ID = 11,Type = 0,Size = 1.3f,Vital = 249278L,AppearBalance = 100,AppearLevel = 1001,Point = 847544L,},
		new EnemyData{ID = 12,Type = 1,Size = 1.4f,Vital = 342757L,AppearBalance = 100,AppearLevel = 1175,Point = 1165373L,},
		new EnemyData{ID = 1500,Type = 1500,Size = 1.6f,Vital = 109059012L,AppearBalance = 100,AppearLevel = 1350,Point = 370800641L,},
		new EnemyData{ID = 13,Type = 100,Size = 1.3f,Vital = 5058761L,AppearBalance = 100,AppearLevel = 1351,Point = 17199789L,},
		new EnemyData{ID = 14,Type = 101,Size = 1.4f,Vital = 7588142L,AppearBalance = 100,AppearLevel = 1550,Point = 25799683L,},
		new EnemyData{ID = 1600,Type = 1600,Size = 1.8f,Vital = 2529380700L,AppearBalance = 100,AppearLevel = 1750,Point = 8599894380L,},
		new EnemyData{ID = 15,Type = 200,Size = 1.4f,Vital = 112416920L,AppearBalance = 100,AppearLevel = 1751,Point = 370975836L,},
		new EnemyData{ID = 16,Type = 201,Size = 1.5f,Vital = 168625380L,AppearBalance = 100,AppearLevel = 1975,Point = 556463754L,},
		new EnemyData{ID = 1700,Type = 1700,Size = 2.1f,Vital = 63234517500L,AppearBalance = 100,AppearLevel = 2200,Point = 208673907750L,},
		new EnemyData{ID = 17,Type = 300,Size = 1.5f,Vital = 2764251765L,AppearBalance = 100,AppearLevel = 2201,Point = 9122030825L,},
		new EnemyData{ID = 18,Type = 301,Size = 1.6f,Vital = 4146377648L,AppearBalance = 100,AppearLevel = 2450,Point = 13683046237L,},
		new EnemyData{ID = 1800,Type = 1800,Size = 2.4f,Vital = 1727657353125L,AppearBalance = 100,AppearLevel = 2700,Point = 5701269265313L,},
		new EnemyData{ID = 19,Type = 400,Size = 1.7f,Vital = 90466421400L,AppearBalance = 100,AppearLevel = 2701,Point = 298539190620L,},
		new EnemyData{ID = 20,Type = 401,Size = 1.8f,Vital = 135699632100L,AppearBalance = 100,AppearLevel = 2975,Point = 447808785930L,},
		new EnemyData{ID = 1900,Type = 1900,Size = 2.7f,Vital = 62195664712500L,AppearBalance = 100,AppearLevel = 3250,Point = 205245693551250L,},
	};
	
	/// <summary>ボール強化レベル</summary>
	public static readonly int[] BallVersionUpLevel = new int[] { 1, 10, 25, 50, 80 };
	/// <summary>ステージ強化レベル</summary>
	public static readonly int[] StageVersionUpLevel = new int[] { 1, 10, 25, 50, 80 };
	/// <summary>ステージ中心位置</summary>
	public static readonly Vector3 StageCenterPos = new Vector3(10f,0f,18f);
	/// <summary>チュートリアル時に反射中のボール位置</summary>
	public static readonly float TutorialPauseBallPosY = 6.2f;
	/// <summary>チュートリアル時に発射中のボール位置</summary>
	public static readonly float TutorialShotBallPosY = 34f;
	/// <summary> 最大の条件付きステージ </summary>
	public static readonly int MAX_STAGE = 5;
	/// <summary> 最大のボス番号 </summary>
	public static readonly int MAX_BOSS = 10;
	/// <summary> ビデオリワード時の効率 </summary>
	public static readonly int RATE_VIDEO_REWARD = 4;
	/// <summary> チュートリアルの最大ステップ </summary>
	public static readonly int TUTORIAL_LAST_NO = 10;
	/// <summary> UI表示テキストBigValue用リスト </summary>
	public static readonly ValueData[] BigValue = {
		new ValueData("10000","万"),
		new ValueData("100000000","億"),
		new ValueData("1000000000000","兆"),
		new ValueData("10000000000000000","京"),
		new ValueData("100000000000000000000","垓"),
		new ValueData("1000000000000000000000000","秭"),
		new ValueData("10000000000000000000000000000","穣"),
		new ValueData("100000000000000000000000000000000","溝"),
		new ValueData("1000000000000000000000000000000000000","澗"),
		new ValueData("10000000000000000000000000000000000000000","正"),
		new ValueData("100000000000000000000000000000000000000000000","載"),
		new ValueData("1000000000000000000000000000000000000000000000000","極"),
		new ValueData("10000000000000000000000000000000000000000000000000000","恒"),
		new ValueData("100000000000000000000000000000000000000000000000000000000","阿"),
		new ValueData("1000000000000000000000000000000000000000000000000000000000000","那"),
		new ValueData("10000000000000000000000000000000000000000000000000000000000000000","不"),
		new ValueData("100000000000000000000000000000000000000000000000000000000000000000000","無"),
		new ValueData("1000000000000000000000000000000000000000000000000000000000000000000000000","無限大"),
	};
	
	/// <summary> ボール射出時のデフォルトのスピード </summary>
	public static readonly float BallSpeed = 12f;
	
	/// <summary> 最初のボール射出時の最高速度 </summary>
	public static readonly float BallFirstSpeedMax = 60f;
	
	/// <summary> 通常時のボールの最高速度 </summary>
	public static readonly float BallSpeedMax = 140f;
	
	/// <summary> リリース時に飛ばしたの最大スピード </summary>
	public static readonly float MaxReleaseSpeed = 200f;
	
	/// <summary> ステージ最初のボール射出時のボールのスケール倍率 </summary>
	public static readonly float BallScaling = 1.2f;
	
	/// <summary> ステージ最初のボール射出時のボールの最大スケール倍率 </summary>
	public static readonly float BallScalingMax = 4f;
	
	/// <summary> ボール射出時の初速スケール倍率 </summary>
	public static readonly float BallScalingShot = 4f;
	
	/// <summary> 宇宙の卵ボスの放出能力1のリアクション倍率 </summary>
	public static readonly float SmallBossPerformance = 1f;
	
	/// <summary> 宇宙の卵ボスの放出能力2のリアクション倍率 </summary>
	public static readonly float MiddleBossPerformance = 2f;
	
	/// <summary> ジャストショット演出に切り替わった時の銀河へのズーム倍率 </summary>
	public static readonly float JustShotRate = 1.1f;
	
	/// <summary> ジャストショット演出時の停止秒数 </summary>
	public static readonly float JustShotSec = 0.04f;
	
	/// <summary> ジャストショット演出に切り替わる位置 </summary>
	public static readonly float JustShotJudgePosY = 4.7f;

	/// <summary> パワーアップ能力タップ時のパワーアップ倍率 </summary>
	public static readonly float PowerUpTapRate = 0.01f;

	/// <summary> レベルアップ倍率 </summary>
	public static readonly BigInteger LevelupRate = new BigInteger("33000000000");
	
	/// <summary> パワーアップ表示エフェクトテーブル </summary>
	public static readonly int[] PowerUpEffectTable = {
		 10,  8,
		 20,  9,
		 30, 10,
		 40, 11,
		 50, 12,
		 60, 13,
		 70, 14,
		 80, 15,
		 90, 16,
		100, 17
	};

	/// <summary> ステージにしか存在しないエネミーの格納用 </summary>
	public static readonly string PATH_STAGE_ENEMY = "StageUpper";
	/// <summary> エネミープールの格納用 </summary>
	public static readonly string PATH_ENEMY_POOL = "EnemyPool";
	/// <summary> ステージルートの格納先 </summary>
	public static readonly string PATH_STAGE_ROOT = "Stage";
	/// <summary> ステージリソースパス </summary>
	public static readonly string PATH_STAGE_NO = "Stage{0}";
	/// <summary> ボールのプレハブ </summary>
	public static readonly string PREFAB_BALL = "ball{0:00}";
	/// <summary> 塊のプレハブ </summary>
	public static readonly string PREFAB_BLOCK = "Block";
	/// <summary> ブロック2のプレハブ </summary>
	public static readonly string PREFAB_BLOCK2 = "Block2";
	/// <summary> ブロック3のプレハブ </summary>
	public static readonly string PREFAB_BLOCK3 = "Block3";
	/// <summary> 子供ユニットのプレハブ </summary>
	public static readonly string PREFAB_CHILD_UNIT = "childunit{0:00}";
	/// <summary> エネミー0000のプレハブ </summary>
	public static readonly string PREFAB_ENEMY0000 = "Enemy/Em0000";
	/// <summary> エネミー0001のプレハブ </summary>
	public static readonly string PREFAB_ENEMY0001 = "Enemy/Em0001";
	/// <summary> エネミー0100のプレハブ </summary>
	public static readonly string PREFAB_ENEMY0100 = "Enemy/Em0100";
	/// <summary> エネミー0101のプレハブ </summary>
	public static readonly string PREFAB_ENEMY0101 = "Enemy/Em0101";
	/// <summary> エネミー0200のプレハブ </summary>
	public static readonly string PREFAB_ENEMY0200 = "Enemy/Em0200";
	/// <summary> エネミー0201のプレハブ </summary>
	public static readonly string PREFAB_ENEMY0201 = "Enemy/Em0201";
	/// <summary> エネミー0300のプレハブ </summary>
	public static readonly string PREFAB_ENEMY0300 = "Enemy/Em0300";
	/// <summary> エネミー0301のプレハブ </summary>
	public static readonly string PREFAB_ENEMY0301 = "Enemy/Em0301";
	/// <summary> エネミー0400のプレハブ </summary>
	public static readonly string PREFAB_ENEMY0400 = "Enemy/Em0400";
	/// <summary> エネミー0401のプレハブ </summary>
	public static readonly string PREFAB_ENEMY0401 = "Enemy/Em0401";
	/// <summary> エネミー1000のプレハブ </summary>
	public static readonly string PREFAB_ENEMY1000 = "Enemy/Em1000";
	/// <summary> エネミー1100のプレハブ </summary>
	public static readonly string PREFAB_ENEMY1100 = "Enemy/Em1100";
	/// <summary> エネミー1200のプレハブ </summary>
	public static readonly string PREFAB_ENEMY1200 = "Enemy/Em1200";
	/// <summary> エネミー1300のプレハブ </summary>
	public static readonly string PREFAB_ENEMY1300 = "Enemy/Em1300";
	/// <summary> エネミー1400のプレハブ </summary>
	public static readonly string PREFAB_ENEMY1400 = "Enemy/Em1400";
	/// <summary> エネミー1500のプレハブ </summary>
	public static readonly string PREFAB_ENEMY1500 = "Enemy/Em1500";
	/// <summary> エネミー1600のプレハブ </summary>
	public static readonly string PREFAB_ENEMY1600 = "Enemy/Em1600";
	/// <summary> エネミー1700のプレハブ </summary>
	public static readonly string PREFAB_ENEMY1700 = "Enemy/Em1700";
	/// <summary> エネミー1800のプレハブ </summary>
	public static readonly string PREFAB_ENEMY1800 = "Enemy/Em1800";
	/// <summary> エネミー1900のプレハブ </summary>
	public static readonly string PREFAB_ENEMY1900 = "Enemy/Em1900";
	/// <summary> 反射再生エフェクトの格納先 </summary>
	public static readonly string EFT_REFLECTION = "Effect/Reflection";
	/// <summary> 反射ジャスト判定エフェクトの格納先 </summary>
	public static readonly string EFT_REFLECTION_JUST = "Effect/Reflection_best";
	/// <summary> 衝突エフェクトの格納先 </summary>
	public static readonly string EFT_ATTACK = "Effect/PlanetScrape";
	/// <summary> パワーアップ能力対応効果0のエフェクトの格納先 </summary>
	public static readonly string EFT_POWERUP0 = "Effect/powup00";
	/// <summary> パワーアップ能力対応効果1のエフェクトの格納先 </summary>
	public static readonly string EFT_POWERUP1 = "Effect/powup01";
	/// <summary> パワーアップ能力対応効果2のエフェクトの格納先 </summary>
	public static readonly string EFT_POWERUP2 = "Effect/powup02";
	/// <summary> パワーアップ能力対応効果3のエフェクトの格納先 </summary>
	public static readonly string EFT_POWERUP3 = "Effect/powup03";
	/// <summary> パワーアップ能力対応効果4のエフェクトの格納先 </summary>
	public static readonly string EFT_POWERUP4 = "Effect/powup04";
	/// <summary> パワーアップ能力対応効果5のエフェクトの格納先 </summary>
	public static readonly string EFT_POWERUP5 = "Effect/powup05";
	/// <summary> パワーアップ能力対応効果6のエフェクトの格納先 </summary>
	public static readonly string EFT_POWERUP6 = "Effect/powup06";
	/// <summary> パワーアップ能力対応効果7のエフェクトの格納先 </summary>
	public static readonly string EFT_POWERUP7 = "Effect/powup07";
	/// <summary> パワーアップ能力対応効果8のエフェクトの格納先 </summary>
	public static readonly string EFT_POWERUP8 = "Effect/powup08";
	/// <summary> パワーアップ能力対応効果9のエフェクトの格納先 </summary>
	public static readonly string EFT_POWERUP9 = "Effect/powup09";
	/// <summary> ボス戦衝突エフェクトの格納先 </summary>
	public static readonly string EFT_CRASH_BOSS = "Effect/crash_boss";
	/// <summary> エネミー衝突エフェクトの格納先 </summary>
	public static readonly string EFT_CRASH_ENEMY = "Effect/crash_enemy";
	/// <summary> 死亡エフェクトの格納先 </summary>
	public static readonly string EFT_DEAD = "Effect/dead";
	/// <summary> ステージ最初のボール射出時のエフェクトの格納先 </summary>
	public static readonly string EFT_BOOST_FIRST = "Effect/boost_first";
	/// <summary> ボール射出時の初速エフェクトの格納先 </summary>
	public static readonly string EFT_BOOST_SECOND = "Effect/boost_second";
	/// <summary> 壁ヒット時のエフェクトの格納先 </summary>
	public static readonly string EFT_HIT_WALL = "Effect/EffectWall";
	/// <summary> タップ時のエフェクトの格納先 </summary>
	public static readonly string EFT_TAP = "Effect/tap";
	/// <summary> 連続タップ時のエフェクトの格納先 </summary>
	public static readonly string EFT_TAP2 = "Effect/tap2";
	/// <summary> エネミー破壊力に応じたSEの格納先 </summary>
	public static readonly string SOUND_BREAK_ENEMY = "Sound/Se/break_enemy";
	/// <summary> エフェクト格納先ヒエラルキー </summary>
	public static readonly string HIERARCHY_PARTICLE = "Effect";
	/// <summary> ボス破壊時のエフェクト格納先ヒエラルキー </summary>
	public static readonly string HIERARCHY_CRASH_BOSS = "Effect/crash_boss";

	/// <summary> 強化データ項目 </summary>
	public enum ItemType
	{
		/// <summary>
		/// Members follow the order of the Item table above, one entry each; the third entry there
		/// is commented as energy and pairs with Num. A new member needs an Item entry at the same
		/// position.
		/// </summary>
		Size,
		Power,
		Num,
		Speed,
		Growth,
		/// <summary>
		/// Count sentinel, equal to the Item table length (5); it is not an item itself.
		/// </summary>
		Max,
	};

	/// <summary>
	/// 破壊力/売却割合
	/// a = 破壊力倍率値 (1.3)
	/// b = サイズ依存度 (3)
	/// c = スピード依存度 (100)
	/// d = 破壊係数（1）
	/// </summary>
	public class CalcEnergyData
	{
		/// <summary>
		/// a
		/// </summary>
		public float RateA;
		
		/// <summary>
		/// b
		/// </summary>
		public float RateB;
		
		/// <summary>
		/// c
		/// </summary>
		public float RateC;
		
		/// <summary>
		/// d
		/// </summary>
		public float RateD;

		/// <summary> スピード倍率 </summary>
		public float RateSpeed;
		
		/// <summary> サイズ倍率 </summary>
		public float RateSize;

		/// <summary> 子供倍率 </summary>
		public float RateChildUnit;
		
		/// <summary> 子供スピード倍率 </summary>
		public float RateChildSpeed;
	}
	
	/// <summary>
	/// エネミーデータ
	/// </summary>
	public class EnemyData
	{
		/// <summary>
		/// Ordinary rows have ID and Type different, while rows of 1000 and above have them equal.
		/// Ordinary IDs 11 to 20 reuse the Type values of IDs 1 to 10.
		/// </summary>
		public int ID;          // エネミーID
		/// <summary>
		/// The Type values used in the table line up with the four-digit numbers in the
		/// PREFAB_ENEMY paths, e.g. Type 101 with Enemy/Em0101 and Type 1900 with Enemy/Em1900.
		/// </summary>
		public int Type;       // エネミー表示種類
		public float Size;      // エネミー計算用サイズ
		/// <summary>
		/// This is long because table values pass int range from 2529380700 on. The largest,
		/// 62195664712500, is still far below long.MaxValue.
		/// </summary>
		public long Vital;  // 生命力
		public int AppearBalance;     // 出現抽選レート
		/// <summary>
		/// The Enemy rows are sorted by this value. Each row of 1000 and above sits one level under
		/// the next ordinary row, e.g. 1000 at 100 and ID 3 at 101; 1900 at 3250 is the last row.
		/// </summary>
		public int AppearLevel;       // 出現下限レベル
		/// <summary>
		/// In the table Point tracks Vital at a ratio that falls from about 3.5 to 3.3 in later
		/// rows: 20849 gives 72970 (3.5x), and 62195664712500 gives 205245693551250 (3.3x).
		/// </summary>
		public long Point;  // ポイント
	}
	
	/// <summary>
	/// 強化項目情報
	/// </summary>
	public class ItemData
	{
		/// <summary>
		/// Starting price, paired with the PriceRate of the same entry.
		/// </summary>
		public int Price; // 価格値
		public float Power; // 盛る力
		/// <summary>
		/// Held as text, unlike PowerRate, so it has to be converted before any arithmetic.
		/// </summary>
		public string PriceRate; // 価格倍率
		public float PowerRate;	// 強化倍率
	}

	/// <summary> BigValueデータ </summary>
	public class ValueData
	{
		/// <summary>
		/// Threshold for Unit. The BigValue table rises by a factor of 10000 per row, from 10^4 up
		/// to 10^72, in ascending order.
		/// </summary>
		public BigInteger Value;
		public string Unit;

		/// <summary>
		/// Takes decimal text because most thresholds are too big for long. From 10^20 on they pass
		/// long.MaxValue (about 9.22 × 10^18), so they can't be written as integer literals.
		/// </summary>
		public ValueData(string v, string unit)
		{
			Value = new BigInteger(v);
			Unit = unit;
		}
	}
}
