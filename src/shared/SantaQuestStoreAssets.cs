/*
 * Declares the game's whole Soomla catalogue: one revives currency, four market-bought packs that
 * add to it, and nine market-bought non-consumable items. SantaQuestStore hands an instance to
 * SoomlaStore.Initialize, which reads it through the IStoreAssets getters. UI scripts also use the
 * static fields directly for purchases, balance lookups and name, description and price text. Each
 * item pairs an inventory item ID, used for balances and ownership, with a separate market product
 * ID, used to buy it.
 */
using System.Collections.Generic;
using Soomla.Store;

namespace com.galdeno.santaquest.shared
{
	public sealed class SantaQuestStoreAssets : global::Soomla.Store.IStoreAssets
	{
		/// <summary>
		/// Declared above REVIVES_CURRENCY and the packs because static readonly initializers run
		/// in textual order; placed below them, it would still be null when they read it.
		/// </summary>
		public static readonly string REVIVES_CURRENCY_ITEM_ID = "revives_item";
		public static readonly VirtualCurrency REVIVES_CURRENCY = new VirtualCurrency(
			"Revives",
			"Stuff to get Santa going again",
			REVIVES_CURRENCY_ITEM_ID
		);
		/// <summary>
		/// Adds 5 revives for 0.99, about 0.20 each; the larger packs come to about 0.17 (30 for
		/// 4.99), 0.10 (200 for 19.99) and 0.08 (600 for 49.99) per revive.
		/// </summary>
		public static readonly VirtualCurrencyPack REVIVES_X5 = new VirtualCurrencyPack(
			"Revives x5",
			"Stuff to get Santa going again, 5 times",
			"revives_x5_item",
			5,
			REVIVES_CURRENCY_ITEM_ID,
			new PurchaseWithMarket(
				"revives_x5",
				0.99
			)
		);
		public static readonly VirtualCurrencyPack REVIVES_X30 = new VirtualCurrencyPack(
			"Revives x30",
			"Stuff to get Santa going again, 30 times",
			"revives_x30_item",
			30,
			REVIVES_CURRENCY_ITEM_ID,
			new PurchaseWithMarket(
				"revives_x30",
				4.99
			)
		);
		public static readonly VirtualCurrencyPack REVIVES_X200 = new VirtualCurrencyPack(
			"Revives x200",
			"Stuff to get Santa going again, 200 times",
			"revives_x200_item",
			200,
			REVIVES_CURRENCY_ITEM_ID,
			new PurchaseWithMarket(
				"revives_x200",
				19.99
			)
		);
		public static readonly VirtualCurrencyPack REVIVES_X600 = new VirtualCurrencyPack(
			"Revives x600",
			"Stuff to get Santa going again, 600 times",
			"revives_x600_item",
			600,
			REVIVES_CURRENCY_ITEM_ID,
			new PurchaseWithMarket(
				"revives_x600",
				49.99
			)
		);
		/// <summary>
		/// SantaQuestStore grants this item during initialization, so it counts as owned without a
		/// purchase.
		/// </summary>
		public static readonly NonConsumableItem SANTA_OUTFIT_01 = new NonConsumableItem(
			"Santa Outfit 1",
			"New duds for Santa",
			"santa_outfit_01_item",
			new PurchaseWithMarket(
				"santa_outfit_01",
				3.99
			)
		);
		public static readonly NonConsumableItem SANTA_OUTFIT_02 = new NonConsumableItem(
			"Santa Outfit 2",
			"New duds for Santa",
			"santa_outfit_02_item",
			new PurchaseWithMarket(
				"santa_outfit_02",
				3.99
			)
		);		
		public static readonly NonConsumableItem SANTA_OUTFIT_03 = new NonConsumableItem(
			"Santa Outfit 3",
			"New duds for Santa",
			"santa_outfit_03_item",
			new PurchaseWithMarket(
				"santa_outfit_03",
				3.99
			)
		);
		public static readonly NonConsumableItem SANTA_OUTFIT_04 = new NonConsumableItem(
			"Santa Outfit 4",
			"New duds for Santa",
			"santa_outfit_04_item",
			new PurchaseWithMarket(
				"santa_outfit_04",
				5.99
			)
		);
		public static readonly NonConsumableItem SANTA_OUTFIT_05 = new NonConsumableItem(
			"Santa Outfit 5",
			"New duds for Santa",
			"santa_outfit_05_item",
			new PurchaseWithMarket(
				"santa_outfit_05",
				9.99
			)
		);
		public static readonly NonConsumableItem SANTA_OUTFIT_06 = new NonConsumableItem(
			"Santa Outfit 6",
			"New duds for Santa",
			"santa_outfit_06_item",
			new PurchaseWithMarket(
				"santa_outfit_06",
				9.99
			)
		);
		public static readonly NonConsumableItem DANCE_MUSIC_01 = new NonConsumableItem(
			"Dance Music 1",
			"Move your feet to a new beat!",
			"dance_music_01_item",
			new PurchaseWithMarket(
				"dance_music_01",
				3.99
			)
		);
		public static readonly NonConsumableItem JINGLE_BELLS = new NonConsumableItem(
			"Jingle Bells",
			"Shake the main menu to ring the bells!",
			"jingle_bells_item",
			new PurchaseWithMarket(
				"jingle_bells",
				1.99
			)
		);
		public static readonly NonConsumableItem SNOW_GLOBE = new NonConsumableItem(
			"Snow Globe",
			"Shake the main menu to let it snow!",
			"snow_globe_item",
			new PurchaseWithMarket(
				"snow_globe",
				1.99
			)
		);

		/// <summary>
		/// Maps a bundle item to the items it contains; SantaQuestStore.IsEconomical returns true
		/// for any item not listed here, which with the map empty is every item.
		/// </summary>
		public static readonly Dictionary<NonConsumableItem, NonConsumableItem[]> bundles = new Dictionary<NonConsumableItem, NonConsumableItem[]>
		{
		};

		public int GetVersion()
		{
			return 0;
		}

		public VirtualCurrency[] GetCurrencies()
		{
			return new VirtualCurrency[] {
				REVIVES_CURRENCY
			};
		}

		/// <summary>
		/// No virtual goods or categories are declared; revives are a currency and the other items
		/// are non-consumables.
		/// </summary>
		public VirtualGood[] GetGoods()
		{
			return new VirtualGood[] {
			};
		}

		public VirtualCurrencyPack[] GetCurrencyPacks()
		{
			return new VirtualCurrencyPack[] {
				REVIVES_X5,
				REVIVES_X30,
				REVIVES_X200,
				REVIVES_X600
			};
		}

		public VirtualCategory[] GetCategories()
		{
			return new VirtualCategory[]
			{
			};
		}

		/// <summary>
		/// This set matches the ItemType enum in PurchaseNonConsumableButton; an item added here
		/// needs a matching enum value and switch case there before a button can show it.
		/// </summary>
		public NonConsumableItem[] GetNonConsumableItems()
		{
			return new NonConsumableItem[] {
				SANTA_OUTFIT_01,
				SANTA_OUTFIT_02,
				SANTA_OUTFIT_03,
				SANTA_OUTFIT_04,
				SANTA_OUTFIT_05,
				SANTA_OUTFIT_06,
				DANCE_MUSIC_01,
				JINGLE_BELLS,
				SNOW_GLOBE
			};
		}
	}
}
