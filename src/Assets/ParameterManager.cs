/*
 * Holds the player's points, the five ball stat levels and their next-level prices, plus counters
 * for one play. Start loads levels, points and stage state from SaveManager, and calls LevelUp
 * with 0 to derive each price without changing the level. The AddLevel methods raise a level,
 * either by spending points or as a purchase, then write the level and points back and save.
 * DecisionParam closes a play: it applies the point rate, adds the points to both totals, saves,
 * and reports ranking and progress. CalcEnergy and the GetRate and GetBall methods turn levels
 * into energy, speed and size through the Define.Item rates.
 */
using UnityEngine;
using System.Numerics;

/// <summary>
/// パラメーター管理クラス
/// </summary>
public class ParameterManager : Singleton<ParameterManager>
{
  #region Property
  /// <summary>
  /// ランキング
  /// </summary>
  public static int RankingStatic = -1;
  /// <summary>
  /// The value is held in the static field, so every instance shares it. It is -1 until something
  /// assigns it.
  /// </summary>
  public int Ranking { get { return RankingStatic; } }

  /// <summary>
  /// 所持ポイント.
  /// </summary>
  public BigInteger Point { get; set; }

  /// <summary>
  /// プレイ回数.
  /// </summary>
  public int PlayNum { get; set; }

  /// <summary>
  /// 所持ボールレベル.
  /// </summary>
  public int BallSize { get { return _BallLevel[(int)Define.ItemType.Size]; } }
  /// <summary>
  /// The price of the next Size level. It is read from _BallPrice, which LevelUp recomputes.
  /// </summary>
  public BigInteger BallSizePrice { get { return _BallPrice[(int)Define.ItemType.Size]; } }

  /// <summary>
  /// 所持ボールレベル.
  /// </summary>
  public int BallPower { get { return _BallLevel[(int)Define.ItemType.Power]; } }
  public BigInteger BallPowerPrice { get { return _BallPrice[(int)Define.ItemType.Power]; } }

  /// <summary>
  /// 所持ボールレベル.
  /// </summary>
  public int BallNum { get { return _BallLevel[(int)Define.ItemType.Num]; } }
  public BigInteger BallNumPrice { get { return _BallPrice[(int)Define.ItemType.Num]; } }

  /// <summary>
  /// 所持ボールレベル.
  /// </summary>
  public int BallSpeed { get { return _BallLevel[(int)Define.ItemType.Speed]; } }
  public BigInteger BallSpeedPrice { get { return _BallPrice[(int)Define.ItemType.Speed]; } }

  /// <summary>
  /// 所持ボールレベル.
  /// </summary>
  public int BallGrowth { get { return _BallLevel[(int)Define.ItemType.Growth]; } }
  public BigInteger BallGrowthPrice { get { return _BallPrice[(int)Define.ItemType.Growth]; } }

  /// <summary>
  /// エネルギー.
  /// </summary>
  public BigInteger Energy { get; set; }

  /// <summary>
  /// 破壊した回数.
  /// </summary>
  public int BrokeNum { get; set; }

  /// <summary>
  /// ポイント.
  /// </summary>
  public BigInteger GetPoint { get; set; }

  /// <summary>
  /// バウンド回数.
  /// </summary>
  public int BoundNum { get; set; }

  /// <summary>
  /// ジャストバウンド回数.
  /// </summary>
  public int JustBoundNum { get; set; }

  /// <summary>
  /// 子ユニットのバウンド回数.
  /// </summary>
  public int BoundNumChildUnit { get; set; }

  /// <summary>
  /// 子ユニットのジャストバウンド回数.
  /// </summary>
  public int JustBoundNumChildUnit { get; set; }

  /// <summary>
  /// ステージレベル.
  /// </summary>
  public int StageLevel { get; set; }

  /// <summary>
  /// ステージの西暦.
  /// </summary>
  public int StageProgress { get; set; }

  /// <summary>
  /// Both arrays are indexed by Define.ItemType and sized by its Max.
  /// </summary>
  private SaveManager _Save;
  private int[] _BallLevel = new int[(int)Define.ItemType.Max];
  private BigInteger[] _BallPrice = new BigInteger[(int)Define.ItemType.Max];
  #endregion

  #region Public
  /// <summary>
  /// 起動時処理.
  /// </summary>
  void Start ()
  {
    // SaveManager must be ready before this Start, since every saved value is read here.
    _Save = SaveManager.Instance;

    // Points are stored as a string and parsed into a BigInteger.
    PlayNum = _Save.Param.PlayNum;

    // ポイントの計算
    Point = new BigInteger(_Save.Param.Point);

    // 各レベルを設定
    _BallLevel[(int)Define.ItemType.Size] = _Save.Param.BallSize;
    _BallLevel[(int)Define.ItemType.Power] = _Save.Param.BallPower;
    _BallLevel[(int)Define.ItemType.Num] = _Save.Param.BallNum;
    _BallLevel[(int)Define.ItemType.Speed] = _Save.Param.BallSpeed;
    _BallLevel[(int)Define.ItemType.Growth] = _Save.Param.BallGrowth;
    // An increase of 0 leaves the level as loaded and only computes its price.
    LevelUp(Define.ItemType.Size, 0);
    LevelUp(Define.ItemType.Power, 0);
    LevelUp(Define.ItemType.Num, 0);
    LevelUp(Define.ItemType.Speed, 0);
    LevelUp(Define.ItemType.Growth, 0);

    // エネルギーを０で初期化
    Energy = 0;
    // Per-play counters start at zero. DecisionParam and CalcEnergy read them at the end of a
    // play.
    BrokeNum = 0;
    GetPoint = 0;
    BoundNum = 0;
    JustBoundNum = 0;
    BoundNumChildUnit = 0;
    JustBoundNumChildUnit = 0;

    StageLevel = _Save.Param.StageLevel;
    StageProgress = _Save.Param.StageProgress;
  }
	
	/// <summary>
	/// 毎フレーム処理.
	/// </summary>
	void Update ()
  {
  }

  /// <summary>
  /// パラメータを確定する
  /// </summary>
  public void DecisionParam()
  {
    // The saved progress is captured before the save is overwritten, so the progress event fires
    // only when the stage has moved.
    int pre = _Save.Param.StageProgress;

    // プレイ回数加算
    PlayNum++;

    // 獲得ポイントにレートを掛ける
    GetPoint = (GetPoint * (int)(Define.CalcEnergy.RateD * 100)) / 100;

    // ポイント更新
    Point += GetPoint;
    // The lifetime total starts from the saved string and adds this play's scaled points.
    BigInteger total = new BigInteger(_Save.Param.TotalPoint) + GetPoint;

    // セーブデータ更新
    _Save.Param.PlayNum = PlayNum;
    _Save.Param.Point = Point.ToString();
    _Save.Param.TotalPoint = total.ToString();

    _Save.Param.StageLevel = StageLevel;
    _Save.Param.StageProgress = StageProgress;
    // Saving happens before the try, so the data is kept even if reporting throws.
    _Save.Save();

    try
    {
      // ランキング登録
      if (total > 0)
      {
        // The score is capped at RANKING_MAX before the conversion to long. A total of zero or
        // less is not reported.
        if (total <= Define.RANKING_MAX)
        {
          RankingUtility.ReportScore(BigInteger.ToInt64(total));
        }
        else
        {
          RankingUtility.ReportScore(Define.RANKING_MAX);
        }
      }

      // 進行状況更新
      if (GoogleAnalyticsV4.instance != null && pre != StageProgress)
      {
        // Any exception from ranking or analytics is swallowed by the empty catch below.
        GoogleAnalyticsV4.instance.StartSession();
        GoogleAnalyticsV4.instance.LogEvent("Game", "Progress", StageProgress.ToString(), 1);
        GoogleAnalyticsV4.instance.StopSession();
      }
    }
    catch
    {
    }
  }

  /// <summary>
  /// ショップ処理.
  /// </summary>
  public void AddLevelSize(bool purchase = false)
  {
    // A purchase skips the cost. Otherwise the price of the current level is taken from Point.
    if (!purchase)
    {
      // ポイントを使用
      Point -= BallSizePrice;
    }

    // レベルアップ
    LevelUp(Define.ItemType.Size, purchase ? 10 : 1);

    // セーブデータに反映
    _Save.Param.BallSize = BallSize;
    // The level and points are both written back, and saved at once.
    _Save.Param.Point = Point.ToString();
    _Save.Save();
  }

  /// <summary>
  /// ショップ処理.
  /// </summary>
  public void AddLevelPower(bool purchase = false)
  {
    if (!purchase)
    {
      // ポイントを使用
      Point -= BallPowerPrice;
    }

    // レベルアップ
    LevelUp(Define.ItemType.Power, purchase ? 10 : 1);

    // セーブデータに反映
    _Save.Param.BallPower = BallPower;
    _Save.Param.Point = Point.ToString();
    _Save.Save();
  }

  /// <summary>
  /// ショップ処理.
  /// </summary>
  public void AddLevelNum(bool purchase = false)
  {
    if (!purchase)
    {
      // ポイントを使用
      Point -= BallNumPrice;
    }

    // レベルアップ
    LevelUp(Define.ItemType.Num, purchase ? 10 : 1);

    // セーブデータに反映
    _Save.Param.BallNum = BallNum;
    _Save.Param.Point = Point.ToString();
    _Save.Save();
  }

  /// <summary>
  /// ショップ処理.
  /// </summary>
  public void AddLevelSpeed(bool purchase = false)
  {
    if (!purchase)
    {
      // ポイントを使用
      Point -= BallSpeedPrice;
    }

    // レベルアップ
    LevelUp(Define.ItemType.Speed, purchase ? 10 : 1);

    // セーブデータに反映
    _Save.Param.BallSpeed = BallSpeed;
    _Save.Param.Point = Point.ToString();
    _Save.Save();
  }

  /// <summary>
  /// ショップ処理.
  /// </summary>
  public void AddLevelGrowth(bool purchase = false)
  {
    if (!purchase)
    {
      // ポイントを使用
      Point -= BallGrowthPrice;
    }

    // レベルアップ
    LevelUp(Define.ItemType.Growth, purchase ? 10 : 1);

    // セーブデータに反映
    _Save.Param.BallGrowth = BallGrowth;
    _Save.Param.Point = Point.ToString();
    _Save.Save();
  }

  /// <summary>
  /// レベルアップ
  /// </summary>
  /// <param name="type">種類</param>
  public void LevelUp(Define.ItemType type, int up)
  {
    // Define.Item is indexed by the same ItemType value as the level and price arrays.
    int i = (int)type;
    // The price comes from the Pow of the BigInteger type in use, given the price rate, the level
    // minus one and the base price. The price is recomputed after every level change, so the next
    // price follows the new level.
    Define.ItemData data = Define.Item[i];

    // レベルUP
    _BallLevel[i] += up;

    // レートに応じた価格にする
    _BallPrice[i] = BigInteger.Pow(data.PriceRate, _BallLevel[i] - 1, data.Price);
  }

  /// <summary>
  /// エネルギー計算
  /// </summary>
  public void CalcEnergy()
  {
    // The constants used below come from Define.CalcEnergy and from the Power and Growth item
    // data.
    Define.CalcEnergyData cal = Define.CalcEnergy;
    Define.ItemData data = Define.Item[(int)Define.ItemType.Power];
    Define.ItemData dataG = Define.Item[(int)Define.ItemType.Growth];

    // Below level 101 in both Growth and Power, the energy is computed in double. Otherwise the
    // BigInteger path below is used.
    if (BallGrowth < 101 && BallPower < 101)
    {
      // ここから量子コンピュータのエネルギー計算

      // 大砲
      double dPowerGrowth = System.Math.Pow(dataG.PowerRate, BallGrowth - 1) * dataG.Power;
    
      // ボールのパワー
      double dPower = System.Math.Pow(data.PowerRate, BallPower - 1) * data.Power;

      // ボールの速さ
      double dSpeed = GetRateFirstSpeed() * (1 + cal.RateSpeed * BoundNum) * System.Math.Pow(Define.JustShotRate, JustBoundNum);

      // 最終的なエネルギー
      double dTotal =
        dPowerGrowth * BoundNum * cal.RateA     // 大砲の攻撃力
        + dPower * cal.RateB                     // 所持ボールのパワー
        + dSpeed * cal.RateC                   // 所持ボールの速さ
        +
        (
          dPower  // 所持ボールのパワー
          * cal.RateB
          * GameManager.Instance.ChildUnitNum
          * cal.RateChildUnit
        );

      // 誤差を切り上げで削る
      dTotal = System.Math.Ceiling(dTotal * 10) * 0.1f;

      // 代入
      Energy = (ulong)dTotal;
    }
    else
    {
      // ここから量子コンピュータのエネルギー計算

      // 大砲
      BigInteger iPowerGrowth = BigInteger.Pow(dataG.PowerRate.ToString(), BallGrowth - 1, (int)(dataG.Power * 10)) / 10;
    
      // ボールのパワー
      BigInteger iPower = BigInteger.Pow(data.PowerRate.ToString(), BallPower - 1, (int)(data.Power * 10)) / 10;

      // ボールの速さ
      double dSpeed = GetRateFirstSpeed() * (1 + cal.RateSpeed * BoundNum) * System.Math.Pow(Define.JustShotRate, JustBoundNum);

      // 最終的なエネルギー
      BigInteger iTotal = iPowerGrowth * BoundNum * (int)(cal.RateA * 10) / 10
        + iPower * (int)(cal.RateB * 10) / 10                                                                                          // 所持ボールのパワー
        + (int)(dSpeed * 10) / 10 * (int)(cal.RateC * 10) / 10                             // 所持ボールの速さ
        + (
          iPower    // 所持ボールのパワー
          * (int)(cal.RateB * 10)
          * GameManager.Instance.ChildUnitNum
          * (int)(cal.RateChildUnit * 100)
          / 1000);


      // 代入
      Energy = iTotal;
    }
  }

  /// <summary>
  /// ボール進行レート.
  /// </summary>
  public float GetRateFirstSpeed()
  {
    // The speed rate is PowerRate raised to (level minus 1), times Power, so level 1 yields Power
    // itself.
    Define.ItemData data = Define.Item[(int)Define.ItemType.Speed];

    return (float)System.Math.Pow(data.PowerRate, BallSpeed - 1) * data.Power;
  }

  /// <summary>
  /// ボールの移動速度.
  /// </summary>
  public float GetBallFirstSpeed()
  {
    float speed = Define.BallSpeed + GetRateFirstSpeed();
    // The speed is clamped between Define.BallSpeed and Define.BallFirstSpeedMax.
    speed = Mathf.Clamp(speed, Define.BallSpeed, Define.BallFirstSpeedMax);

    return speed;
  }

  /// <summary>
  /// ボールレート
  /// </summary>
  public float GetRateSize()
  {
    Define.ItemData data = Define.Item[(int)Define.ItemType.Size];

    // Same form as GetRateFirstSpeed, using the Size item data.
    return (float)System.Math.Pow(data.PowerRate, BallSize - 1) * data.Power;
  }

  /// <summary>
  /// ボールのサイズ.
  /// </summary>
  public float GetBallSize()
  {
    // Scales the size rate by Define.BallScaling.
    return Define.BallScaling * GetRateSize();
  }

  /// <summary>
  /// パラメーター更新.
  /// </summary>
  public void UpdateParam()
  {
    // 各レベルを設定
    _BallLevel[(int)Define.ItemType.Size] = _Save.Param.BallSize;
    // Only the levels are reloaded from the save data here.
    _BallLevel[(int)Define.ItemType.Power] = _Save.Param.BallPower;
    _BallLevel[(int)Define.ItemType.Num] = _Save.Param.BallNum;
    _BallLevel[(int)Define.ItemType.Speed] = _Save.Param.BallSpeed;
    _BallLevel[(int)Define.ItemType.Growth] = _Save.Param.BallGrowth;
  }
  #endregion
}
