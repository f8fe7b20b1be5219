/*
 * Checks the shop on the result screen: buying upgrades with points, in-app purchases that only
 * reach the store until a purchase event arrives, and prices that grow per level and switch off
 * buttons the player can't afford. ToShop plays one zero-second round to reach the shop. Each
 * reads one value per item in the order of Items, so expected arrays follow Size, Power, Num,
 * Speed, Growth.
 */
using System.Collections.Generic;
using Soomla.Store;
using Xunit;

/// <summary>ショップ: ポイントでの強化, 課金はストア任せ, 価格と押せないボタン</summary>
public class ShopTests : Play
{
    const string Shop = "Canvas/Result/Shop/";
    /// <summary>
    /// Each name is both a button and the prefix of its Level and Price children.
    /// </summary>
    static readonly string[] Items = { "Size", "Power", "Num", "Speed", "Growth" };

    [Fact]
    public void PointsBuyEachUpgradeAndInAppPurchasesWaitForTheStore()
    {
        // 100000 points is far more than the first level of all five items costs.
        Boot("game", save => save.Param.Point = "100000");
        ToShop();
        foreach (string item in Items)
        {
            Run("click " + Shop + item);
            Assert.Equal("LV.2", Text(Shop + item + "/Level"));
        }

        // 課金ボタンはストアへ頼むだけ (未払い)
        Output();
        foreach (string item in Items)
        {
            Run("click " + Shop + "Buy" + item);
        }
        Run("click " + Shop + "BuyAll");
        string store = Output();
        foreach (string id in new[] { "sizeup (size)", "powerup (power)", "numup (num)", "speedup (speed)", "growthup (growth)", "allup (all)" })
        {
            Assert.Contains("[Store] BuyMarketItem com.app.spmlegend." + id + ": not paid", store);
        }
        // Still LV.2: the buy requests did not change any level.
        Assert.Equal("LV.2", Text(Shop + "Size/Level"));

        // 支払いが済んだ通知 (ストアの代わりにテストが出す) で全部 +10
        StoreEvents.OnMarketPurchase(PurchaseItem.ItemAllUp, "all", new Dictionary<string, string>());
        // Gives the purchase event a frame to reach the shop text.
        Run("wait 0.1");
        foreach (string item in Items)
        {
            Assert.Equal("LV.12", Text(Shop + item + "/Level"));
        }

        // 次の起動で読まれるセーブ: 20 + 33 + 58 + 26 + 38 ポイントを使った
        Boot("title");
        SaveManager.Parameter saved = SaveManager.Instance.Param;
        // 20 + 33 + 58 + 26 + 38 = 175, and 100000 − 175 = 99825.
        Assert.Equal("99825", saved.Point);
        Assert.Equal(new[] { 12, 12, 12, 12, 12 }, new[] { saved.BallSize, saved.BallPower, saved.BallNum, saved.BallSpeed, saved.BallGrowth });
    }

    [Fact]
    public void PricesGrowPerLevelAndUnaffordableButtonsAreOff()
    {
        // 価格 = floor(基本価格 × 倍率^(レベル-1)): Size 20×1.3^9, Power 33×1.3^19, Num 58×1.6^29, Speed 26×1.3^49, Growth 38×1.3
        Boot("game", save => {
            save.Param.Point = "5000";
            save.Param.BallSize = 10;
            save.Param.BallPower = 20;
            save.Param.BallNum = 30;
            save.Param.BallSpeed = 50;
            save.Param.BallGrowth = 2;
        });
        ToShop();
        // Example: 20 × 1.3^9 ≈ 212.09 gives "212", and 38 × 1.3 = 49.4 gives "49".
        Assert.Equal(new[] { "212", "4824", "4818万", "995.8万", "49" }, Each(p => Text(Shop + p + "/Price")));
        // With 5000 points, Size, Power and Growth are affordable; Num and Speed are not.
        Assert.Equal(new[] { true, true, false, false, true }, Each(p => On(Shop + p)));

        // Power を買うと残り 176: Size (212) は押せなくなり、Power は 33×1.3^20 に上がる
        Run("click " + Shop + "Power");
        Assert.Equal("LV.21", Text(Shop + "Power/Level"));
        // 33 × 1.3^20 ≈ 6271.7 gives "6271".
        Assert.Equal("6271", Text(Shop + "Power/Price"));
        // 5000 − 4824 = 176, so only Growth at 49 is still affordable.
        Assert.Equal(new[] { false, false, false, false, true }, Each(p => On(Shop + p)));
    }

    static T[] Each<T>(System.Func<string, T> read) => System.Array.ConvertAll(Items, p => read(p));

    // 一回遊んで結果画面からショップを開く
    static void ToShop()
    {
        Run("tap");
        PlayOut();
        OpenResult();
        Run("click Canvas/Result/Default/Shop");
        Assert.True(Shown("Canvas/Result/Shop"));
    }
}
