/*
 * Runs the upgrade shop screen. UpdateText fills the point total and the level and price labels
 * from ParameterManager, and enables each upgrade button only when the points cover its price.
 * OnTapPurchase either spends points through ParameterManager's AddLevel methods or starts a paid
 * store purchase. A completed purchase arrives in onMarketPurchase, which adds the levels and sets
 * _IsUpdateText so that Update redraws on the next frame. During the PowerUp tutorial command,
 * Update instead enables only the buttons still under level 5. Start must run first, because it
 * caches _Param and builds _ButtonList.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Soomla.Store;

/// <summary>
/// ショップUI操作スクリプト.
/// </summary>
public class GameShop : MonoBehaviour
{
  #region Define
  /// <summary>
	/// ボタン種類定義.
	/// </summary>
	public enum ButtonType
  {
    /// <summary>
    /// These values index _ButtonList, so their order must match the order in which Start adds the
    /// buttons.
    /// </summary>
    Size,
    Power,
    Num,
    Speed,
    Growth,
  }

  /// <summary>
  /// Type定義.
  /// </summary>
  public enum Type
  {
    /// <summary>
    /// Values arrive as an int from OnTapPurchase. The first five spend points, the Purchase
    /// entries start a store purchase for one stat, and All starts one store purchase for every
    /// stat.
    /// </summary>
    Size,
    Power,
    Num,
    Speed,
    Growth,
    PurchaseSize,
    PurchasePower,
    PurchaseNum,
    PurchaseSpeed,
    PurchaseGrowth,
    All,
  }
  #endregion

  #region Inspector
  /// <summary>
  /// 結果UI
  /// </summary>
  public GameObject ShopResult;

  /// <summary>
  /// 所持ポイント表示
  /// </summary>
  public Text TextPointShop;

  /// <summary>
  /// ボタンのテキスト表示
  /// </summary>
  public List<Text> TextList = new List<Text>(10);

  /// <summary>
  /// Text定義
  /// </summary>
  enum TextIndex : int
  {
    /// <summary>
    /// Each stat has a Level and Point pair, and TextList in the inspector must follow this order.
    /// Max equals 10, the initial capacity given to TextList.
    /// </summary>
    SizeLevel,
    SizePoint,
    PowerLevel,
    PowerPoint,
    NumLevel,
    NumPoint,
    SpeedLevel,
    SpeedPoint,
    GrowthLevel,
    GrowthPoint,
    Max
  }
  #endregion

  #region Property
  /// <summary>
  /// サイズ強化課金のペイロード
  /// </summary>
  const string PayloadSize = "size";

  /// <summary>
  /// パワー強化課金のペイロード
  /// </summary>
  const string PayloadPower = "power";

  /// <summary>
  /// 数強化課金のペイロード
  /// </summary>
  const string PayloadNum = "num";

  /// <summary>
  /// 速さ強化課金のペイロード
  /// </summary>
  const string PayloadSpeed = "speed";

  /// <summary>
  /// 大砲強化課金のペイロード
  /// </summary>
  const string PayloadGrowth = "growth";

  /// <summary>
  /// 全部強化課金のペイロード
  /// </summary>
  const string PayloadAll = "all";
  #endregion

  #region Private
  /// <summary>
  /// パラメーター管理.
  /// </summary>
  ParameterManager _Param;

  /// <summary>
  /// テキスト再描画フラグ.
  /// </summary>
  bool _IsUpdateText;

  /// <summary>
  /// 強化ボタン一覧.
  /// </summary>
  List<Button> _ButtonList = new List<Button>();
  #endregion

  #region Public
  /// <summary>
  /// 起動時処理.
  /// </summary>
  private void Start()
  {
    // Every other method reads levels, prices and points through this cached reference, so it must
    // be set before they run.
    _Param = ParameterManager.Instance;

    // ボタン取得
    _ButtonList.Add(TextList[(int)TextIndex.SizeLevel].transform.parent.GetComponent<Button>());
    // Each button is found as the parent of its level Text, so every level Text must sit directly
    // under its Button.
    _ButtonList.Add(TextList[(int)TextIndex.PowerLevel].transform.parent.GetComponent<Button>());
    _ButtonList.Add(TextList[(int)TextIndex.NumLevel].transform.parent.GetComponent<Button>());
    _ButtonList.Add(TextList[(int)TextIndex.SpeedLevel].transform.parent.GetComponent<Button>());
    _ButtonList.Add(TextList[(int)TextIndex.GrowthLevel].transform.parent.GetComponent<Button>());

    // 課金通知イベント登録
    StoreEvents.OnMarketPurchase -= onMarketPurchase;
    // Removing the handler before adding it keeps this instance's handler registered at most once.
    StoreEvents.OnMarketPurchase += onMarketPurchase;
  }

  private void Update()
  {
    // onMarketPurchase only sets the flag, and the labels are redrawn here on the next frame.
    if (_IsUpdateText)
    {
      _IsUpdateText = false;
      UpdateText();
    }

    TutorialManager tutorial = TutorialManager.Instance;
    // While the tutorial is at the PowerUp command, these rules replace the point-based button
    // states that UpdateText skips.
    if (tutorial.IsTutorial && tutorial.CurrentCmd == TutorialCommand.Cmd.PowerUp)
    {
      // For example, with BallSize 3 the Size button is enabled and its Tutorial marker shown. At
      // 5 or above, both are turned off.
      int LimitUp = 5;

      // ボタン押下処理
      _ButtonList[(int)ButtonType.Size].interactable = _Param.BallSize < LimitUp;
      _ButtonList[(int)ButtonType.Power].interactable = _Param.BallPower < LimitUp;
      _ButtonList[(int)ButtonType.Num].interactable = _Param.BallNum < LimitUp;
      _ButtonList[(int)ButtonType.Speed].interactable = _Param.BallSpeed < LimitUp;
      _ButtonList[(int)ButtonType.Growth].interactable = _Param.BallGrowth < LimitUp;
      // Each upgrade button needs a child object named "Tutorial".
      _ButtonList[(int)ButtonType.Size].transform.FindChild("Tutorial").gameObject.SetActive(_Param.BallSize < LimitUp);
      _ButtonList[(int)ButtonType.Power].transform.FindChild("Tutorial").gameObject.SetActive(_Param.BallPower < LimitUp);
      _ButtonList[(int)ButtonType.Num].transform.FindChild("Tutorial").gameObject.SetActive(_Param.BallNum < LimitUp);
      _ButtonList[(int)ButtonType.Speed].transform.FindChild("Tutorial").gameObject.SetActive(_Param.BallSpeed < LimitUp);
      _ButtonList[(int)ButtonType.Growth].transform.FindChild("Tutorial").gameObject.SetActive(_Param.BallGrowth < LimitUp);

      // All five stats must reach the limit before the tutorial step counts as done.
      if (_Param.BallSize >= LimitUp
        && _Param.BallPower >= LimitUp
        && _Param.BallNum >= LimitUp
        && _Param.BallSpeed >= LimitUp
        && _Param.BallGrowth >= LimitUp
        )
      {
        // 上限まで強化したのでチュートリアル終了
        TutorialManager.Instance.IsEndAction = true;
        // This re-enables the Back button that OnShow disabled for the tutorial, and shows its
        // first child.
        ShopResult.transform.FindChild("Back").GetComponent<Button>().interactable = true;
        ShopResult.transform.FindChild("Back").GetChild(0).gameObject.SetActive(true);
      }
    }
  }

  /// <summary>
  /// ショップ表示.
  /// </summary>
  public void OnShow()
  {
    // Labels are refreshed on every show, because points may have changed since the last visit.
    ShopResult.SetActive(true);
    UpdateText();

    // チュートリアル対応
    if (TutorialManager.Instance.IsTapButton(TutorialCommand.Button.Shop))
    {
      // When the tutorial expects the Shop tap, Back is locked until Update sees every stat at the
      // limit.
      ShopResult.transform.FindChild("Back").GetComponent<Button>().interactable = false;
    }
  }

  /// <summary>
  /// ショップ非表示.
  /// </summary>
  public void OnHide()
  {
    ShopResult.SetActive(false);
    // Tells the Result component on the same GameObject that the shop has closed.
    GetComponent<Result>().OnHideShop();
  }

  /// <summary>
  /// 購入ボタン押下.
  /// </summary>
  /// <param name="type">押下されたボタン種類</param>
  public void OnTapPurchase(int type)
  {
    // Values with no matching case change nothing, but the decide sound below still plays.
    switch ((Type)type)
    {
      case Type.Size:
      // Spends the current price and adds one level. UpdateText runs right away to show the new
      // price and button states.
      _Param.AddLevelSize();
      UpdateText();
      break;

      case Type.Power:
      _Param.AddLevelPower();
      UpdateText();
      break;

      case Type.Num:
      _Param.AddLevelNum();
      UpdateText();
      break;

      case Type.Speed:
      _Param.AddLevelSpeed();
      UpdateText();
      break;

      case Type.Growth:
      _Param.AddLevelGrowth();
      UpdateText();
      break;

      case Type.PurchaseSize:
      // Only starts the store flow. Levels change later, in onMarketPurchase, when a matching
      // payload comes back.
      SoomlaStore.BuyMarketItem("com.app.spmlegend.sizeup", PayloadSize);
      break;

      case Type.PurchasePower:
      SoomlaStore.BuyMarketItem("com.app.spmlegend.powerup", PayloadPower);
      break;

      case Type.PurchaseNum:
      SoomlaStore.BuyMarketItem("com.app.spmlegend.numup", PayloadNum);
      break;

      case Type.PurchaseSpeed:
      SoomlaStore.BuyMarketItem("com.app.spmlegend.speedup", PayloadSpeed);
      break;

      case Type.PurchaseGrowth:
      SoomlaStore.BuyMarketItem("com.app.spmlegend.growthup", PayloadGrowth);
      break;

      case Type.All:
      SoomlaStore.BuyMarketItem("com.app.spmlegend.allup", PayloadAll);
      break;
    }

    // Plays for every tap, whether it spends points or starts a store purchase.
    SoundManager.Instance.PlaySe(SoundManager.Se.Decide);
  }
  #endregion

  #region Private
  /// <summary>
  /// 再描画
  /// </summary>
  void UpdateText()
  {
    // Point is a BigInteger, so it is formatted through Utility.GetTextBigValue, not
    // string.Format.
    TextPointShop.text = Utility.GetTextBigValue(Define.TEXT_RESULT_TOTAL_POINT2, _Param.Point);

    // Each pair of lines shows a stat's level and the price of its next level.
    TextList[(int)TextIndex.SizeLevel].text = string.Format(Define.TEXT_SHOP_LV, _Param.BallSize);
    TextList[(int)TextIndex.SizePoint].text = Utility.GetTextBigValue(Define.TEXT_BIG_VALUE, _Param.BallSizePrice);

    TextList[(int)TextIndex.PowerLevel].text = string.Format(Define.TEXT_SHOP_LV, _Param.BallPower);
    TextList[(int)TextIndex.PowerPoint].text = Utility.GetTextBigValue(Define.TEXT_BIG_VALUE, _Param.BallPowerPrice);

    TextList[(int)TextIndex.NumLevel].text = string.Format(Define.TEXT_SHOP_LV, _Param.BallNum);
    TextList[(int)TextIndex.NumPoint].text = Utility.GetTextBigValue(Define.TEXT_BIG_VALUE, _Param.BallNumPrice);

    TextList[(int)TextIndex.SpeedLevel].text = string.Format(Define.TEXT_SHOP_LV, _Param.BallSpeed);
    TextList[(int)TextIndex.SpeedPoint].text = Utility.GetTextBigValue(Define.TEXT_BIG_VALUE, _Param.BallSpeedPrice);

    TextList[(int)TextIndex.GrowthLevel].text = string.Format(Define.TEXT_SHOP_LV, _Param.BallGrowth);
    TextList[(int)TextIndex.GrowthPoint].text = Utility.GetTextBigValue(Define.TEXT_BIG_VALUE, _Param.BallGrowthPrice);

    // Returning here keeps the tutorial's level-5 button states from Update from being
    // overwritten.
    if (TutorialManager.Instance.IsTutorial && TutorialManager.Instance.CurrentCmd == TutorialCommand.Cmd.PowerUp) 
    {
      // チュートリアル時なら上書きしない
      return;
    }

    // ボタン押下処理
    _ButtonList[(int)ButtonType.Size].interactable = _Param.Point >= _Param.BallSizePrice;
    // A button is enabled when the points cover the price. For example, Point 100 with a price of
    // 120 disables it.
    _ButtonList[(int)ButtonType.Power].interactable = _Param.Point >= _Param.BallPowerPrice;
    _ButtonList[(int)ButtonType.Num].interactable = _Param.Point >= _Param.BallNumPrice;
    _ButtonList[(int)ButtonType.Speed].interactable = _Param.Point >= _Param.BallSpeedPrice;
    _ButtonList[(int)ButtonType.Growth].interactable = _Param.Point >= _Param.BallGrowthPrice;
    
  }

  /// <summary>
  /// 課金イベント受取り関数
  /// </summary>
  /// <param name="pvi">Pvi.</param>
  /// <param name="payload">Payload.</param>
  /// <param name="extra">Extra.</param>
  public void onMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra)
  {
    // Matches the payload constants passed to BuyMarketItem. An unknown payload changes nothing,
    // but it is still logged below.
    switch(payload)
    {
      case PayloadSize:
      // Passing true adds 10 levels without spending points.
      _Param.AddLevelSize(true);
      _IsUpdateText = true;
      break;
      case PayloadPower:
      _Param.AddLevelPower(true);
      _IsUpdateText = true;
      break;
      case PayloadNum:
      _Param.AddLevelNum(true);
      _IsUpdateText = true;
      break;
      case PayloadSpeed:
      _Param.AddLevelSpeed(true);
      _IsUpdateText = true;
      break;
      case PayloadGrowth:
      _Param.AddLevelGrowth(true);
      _IsUpdateText = true;
      break;
      case PayloadAll:
      // All grants 10 levels to each of the five stats.
      _Param.AddLevelSize(true);
      _Param.AddLevelPower(true);
      _Param.AddLevelNum(true);
      _Param.AddLevelSpeed(true);
      _Param.AddLevelGrowth(true);
      _IsUpdateText = true;
      break;
    }

    // Each purchase is logged as its own session, using the payload as the event label.
    if (GoogleAnalyticsV4.instance != null)
    {
      GoogleAnalyticsV4.instance.StartSession();
      GoogleAnalyticsV4.instance.LogEvent("Purchase", payload, string.Empty, 1);
      GoogleAnalyticsV4.instance.StopSession();
    }
  }
  #endregion
}
