/*
 * Defines the store assets for Soomla: six single-use virtual goods bought through the market and
 * nothing else. Five goods each raise one level by 10 and the last raises every level. No
 * currencies, currency packs or categories are declared. GetGoods hands out the static goods
 * created when the class loads, and GetVersion reports 1.
 */
using Soomla.Store;

/// <summary>
/// アイテムクラス
/// </summary>
public class PurchaseItem : IStoreAssets
{
	/// <summary>
	/// アイテムID
	/// </summary>
	public const string ID_SIZE_UP	= "com.app.spmlegend.sizeup";
	/// <summary>
	/// Each ID constant is passed twice to its good, as the item ID and as the market product ID.
	/// </summary>
	public const string ID_POWER_UP	= "com.app.spmlegend.powerup";
	public const string ID_NUM_UP	= "com.app.spmlegend.numup";
	public const string ID_SPEED_UP	= "com.app.spmlegend.speedup";
	public const string ID_GROWTH_UP= "com.app.spmlegend.growthup";
	public const string ID_ALL_UP	= "com.app.spmlegend.allup";

	/// <summary>
	/// アイテムサイズアップ
	/// </summary>
	public static VirtualGood ItemSizeUp = new SingleUseVG(
		"サイズレベルアップ",
		"サイズレベルを10レベルアップします",
		ID_SIZE_UP,
		new PurchaseWithMarket(
			ID_SIZE_UP,
			120d
		)
	);

	/// <summary>
	/// アイテムパワーアップ
	/// </summary>
	public static VirtualGood ItemPowerUp = new SingleUseVG(
		"エネルギーレベルアップ",
		"エネルギーレベルを10レベルアップします",
		ID_POWER_UP,
		new PurchaseWithMarket(
			ID_POWER_UP,
			120d
		)
	);

	/// <summary>
	/// アイテム個数アップ
	/// </summary>
	public static VirtualGood ItemNumUp = new SingleUseVG(
		"個数レベルアップ",
		"個数レベルを10レベルアップします",
		ID_NUM_UP,
		new PurchaseWithMarket(
			ID_NUM_UP,
			120d
		)
	);

	/// <summary>
	/// アイテムスピードアップ
	/// </summary>
	public static VirtualGood ItemSpeedUp = new SingleUseVG(
		"スピードレベルアップ",
		"スピードレベルを10レベルアップします",
		ID_SPEED_UP,
		new PurchaseWithMarket(
			ID_SPEED_UP,
			120d
		)
	);

	/// <summary>
	/// アイテム成長アップ
	/// </summary>
	public static VirtualGood ItemGrowthUp = new SingleUseVG(
		"装置のレベルアップ",
		"エネルギーレベルを10レベルアップします",
		ID_GROWTH_UP,
		new PurchaseWithMarket(
			ID_GROWTH_UP,
			120d
		)
	);

	/// <summary>
	/// アイテムすべてレベルアップ
	/// </summary>
	public static VirtualGood ItemAllUp = new SingleUseVG(
		"全アイテムのレベルアップ",
		"各アイテムレベルを10レベルアップします",
		ID_ALL_UP,
		new PurchaseWithMarket(
			ID_ALL_UP,
			360d
		)
	);

	//int　バージョン
	public int GetVersion() { return 1; }

	//VirtualCurrency[] 可変通貨
	public VirtualCurrency[] GetCurrencies() {
		// No virtual currencies; goods are bought only with real market prices.
		return new VirtualCurrency[]{
		};
	}

	//VirtualGood[] 商品
	public VirtualGood[] GetGoods() {
		// Returns the six static goods in a fixed order. ItemAllUp is priced at 360, three times
		// the 120 of each single-stat good.
		return new VirtualGood[]{
			PurchaseItem.ItemSizeUp,
			PurchaseItem.ItemPowerUp,
			PurchaseItem.ItemNumUp,
			PurchaseItem.ItemSpeedUp,
			PurchaseItem.ItemGrowthUp,
			PurchaseItem.ItemAllUp,
		};
	}

	//VirtualCurrencyPack[]　通貨パック
	public VirtualCurrencyPack[] GetCurrencyPacks() {
		// No currency packs are offered.
		return new VirtualCurrencyPack[]{
		};
	}

	//VirtualCategory[] 分類
	public VirtualCategory[] GetCategories() {
		// No categories are defined.
		return new VirtualCategory[]{
		};
	}
}
