// スタンドイン: Soomla Store (課金 SDK)。商品を記録して表示し、購入は常に未払いで答える。
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Soomla.Store
{
    /// <summary>
    /// ストアに登録する商品一式 (ゲーム側が実装する)。
    /// </summary>
    public interface IStoreAssets
    {
        int GetVersion();
        VirtualCurrency[] GetCurrencies();
        VirtualGood[] GetGoods();
        VirtualCurrencyPack[] GetCurrencyPacks();
        VirtualCategory[] GetCategories();
    }

    public abstract class VirtualItem
    {
        public string Name { get; }
        public string ItemId { get; }

        protected VirtualItem(string name, string itemId)
        {
            Name = name;
            ItemId = itemId;
        }
    }

    public abstract class PurchasableVirtualItem : VirtualItem
    {
        public PurchaseType PurchaseType { get; }

        protected PurchasableVirtualItem(string name, string itemId, PurchaseType purchaseType) : base(name, itemId)
        {
            PurchaseType = purchaseType;
        }
    }

    public abstract class VirtualGood : PurchasableVirtualItem
    {
        protected VirtualGood(string name, string itemId, PurchaseType purchaseType) : base(name, itemId, purchaseType)
        {
        }
    }

    /// <summary>
    /// 一回使い切りの商品。
    /// </summary>
    public class SingleUseVG : VirtualGood
    {
        /// <summary>
        /// The description argument is dropped in this stub, whereas Soomla keeps it on the item.
        /// </summary>
        public SingleUseVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, itemId, purchaseType)
        {
        }
    }

    /// <summary>
    /// This stub leaves the class empty and outside VirtualItem, whereas in Soomla a currency is a
    /// VirtualItem with a name, description and item id.
    /// </summary>
    public class VirtualCurrency
    {
    }

    public class VirtualCurrencyPack
    {
    }

    public class VirtualCategory
    {
    }

    public abstract class PurchaseType
    {
    }

    /// <summary>
    /// ストア (Google Play) での購入。
    /// </summary>
    public class PurchaseWithMarket : PurchaseType
    {
        public string ProductId { get; }
        public double Price { get; }

        public PurchaseWithMarket(string productId, double price)
        {
            ProductId = productId;
            Price = price;
        }
    }

    public static class SoomlaStore
    {
        static IStoreAssets _Assets;

        // Host.Boot は新しいアプリの起動: 登録を忘れる
        internal static void Forget() => _Assets = null;

        /// <summary>
        /// 商品を登録する。二度目は断る (Soomla と同じ)。
        /// </summary>
        public static bool Initialize(IStoreAssets storeAssets)
        {
            if (_Assets != null)
            {
                Console.WriteLine("[Store] Initialize refused: already initialized");
                return false;
            }
            _Assets = storeAssets;
            Console.WriteLine("[Store] Initialize version " + storeAssets.GetVersion());
            // Only the goods are read and printed here, whereas Soomla also registers the
            // currencies, packs and categories it is given.
            foreach (VirtualGood good in storeAssets.GetGoods())
            {
                PurchaseWithMarket market = good.PurchaseType as PurchaseWithMarket;
                Console.WriteLine("[Store] good " + good.ItemId + " " + good.Name + (market != null ? " " + market.Price.ToString(CultureInfo.InvariantCulture) : ""));
            }
            return true;
        }

        /// <summary>
        /// 購入要求。支払いは起きないので StoreEvents.OnMarketPurchase は呼ばない。
        /// </summary>
        public static void BuyMarketItem(string productId, string payload)
        {
            Console.WriteLine("[Store] BuyMarketItem " + productId + " (" + payload + "): not paid");
        }
    }

    public static class StoreEvents
    {
        /// <summary>
        /// 購入完了の通知 (このスタンドインからは呼ばれない)。
        /// </summary>
        public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
    }
}
