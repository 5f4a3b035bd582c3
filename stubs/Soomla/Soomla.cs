/*
 * Stand-in for the Soomla store plugin. The item classes and IStoreAssets hold the catalogue as
 * the game declares it. StoreInventory keeps real balances in PlayerPrefs: giving a currency
 * pack adds its amount to its currency, and balance changes of a currency are raised. The market
 * is not reached: every purchase answers unpaid (cancelled) and changes nothing, and a restore
 * restores nothing. StoreEvents' members are public static delegates, as in the plugin.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store
{
	public abstract class VirtualItem
	{
		protected VirtualItem(string name, string description, string itemId)
		{
			Name = name;
			Description = description;
			ItemId = itemId;
		}

		public string Name { get; private set; }
		public string Description { get; private set; }
		public string ItemId { get; private set; }
	}

	public abstract class PurchasableVirtualItem : VirtualItem
	{
		protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId)
		{
			PurchaseType = purchaseType;
		}

		public PurchaseType PurchaseType { get; private set; }
	}

	public class VirtualCurrency : VirtualItem
	{
		public VirtualCurrency(string name, string description, string itemId)
			: base(name, description, itemId)
		{
		}
	}

	public class VirtualCurrencyPack : PurchasableVirtualItem
	{
		public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType)
		{
			CurrencyAmount = currencyAmount;
			CurrencyItemId = currencyItemId;
		}

		public int CurrencyAmount { get; private set; }
		public string CurrencyItemId { get; private set; }
	}

	public class VirtualGood : PurchasableVirtualItem
	{
		public VirtualGood(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType)
		{
		}
	}

	public class NonConsumableItem : PurchasableVirtualItem
	{
		public NonConsumableItem(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType)
		{
		}
	}

	public class VirtualCategory
	{
	}

	public abstract class PurchaseType
	{
	}

	public class MarketItem
	{
		public MarketItem(string productId, double price)
		{
			ProductId = productId;
			Price = price;
		}

		public string ProductId { get; private set; }
		public double Price { get; private set; }
	}

	public class PurchaseWithMarket : PurchaseType
	{
		public PurchaseWithMarket(string productId, double price)
		{
			MarketItem = new MarketItem(productId, price);
		}

		public MarketItem MarketItem { get; private set; }
	}

	public interface IStoreAssets
	{
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
		NonConsumableItem[] GetNonConsumableItems();
	}

	public static class StoreEvents
	{
		public static Action<PurchasableVirtualItem, string, string, string> OnMarketPurchase = delegate { };
		public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled = delegate { };
		public static Action<PurchasableVirtualItem> OnMarketRefund = delegate { };
		public static Action<bool> OnRestoreTransactionsFinished = delegate { };
		public static Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged = delegate { };
		public static Action OnSoomlaStoreInitialized = delegate { };

		/// <summary>
		/// This stub's Initialize is empty, whereas in the plugin this call sets up the listener
		/// through which the native store's events reach these delegates.
		/// </summary>
		public static void Initialize()
		{
		}
	}

	public static class SoomlaStore
	{
		internal static readonly Dictionary<string, VirtualItem> items = new Dictionary<string, VirtualItem>();

		public static void Initialize(IStoreAssets storeAssets)
		{
			items.Clear();
			List<VirtualItem> all = new List<VirtualItem>();
			all.AddRange(storeAssets.GetCurrencies());
			all.AddRange(storeAssets.GetGoods());
			all.AddRange(storeAssets.GetCurrencyPacks());
			all.AddRange(storeAssets.GetNonConsumableItems());
			foreach (VirtualItem item in all)
			{
				items[item.ItemId] = item;
			}
			StoreEvents.OnSoomlaStoreInitialized();
		}

		/// <summary>
		/// The market is not reached, so the purchase is cancelled unpaid.
		/// </summary>
		public static void BuyMarketItem(string productId, string payload)
		{
			foreach (VirtualItem item in items.Values)
			{
				PurchasableVirtualItem purchasable = item as PurchasableVirtualItem;
				PurchaseWithMarket market = (purchasable == null) ? null : purchasable.PurchaseType as PurchaseWithMarket;
				if (market != null && market.MarketItem.ProductId == productId)
				{
					Player.Print("store", "market: " + productId + " for $" + market.MarketItem.Price + " not paid");
					StoreEvents.OnMarketPurchaseCancelled(purchasable);
					return;
				}
			}
			Player.Print("store", "market: no product " + productId);
		}

		public static void RestoreTransactions()
		{
			Player.Print("store", "restore transactions: none to restore");
			StoreEvents.OnRestoreTransactionsFinished(true);
		}
	}

	public static class StoreInventory
	{
		private const string BALANCE_KEY_PREFIX = "soomla.balance.";

		public static int GetItemBalance(string itemId)
		{
			return PlayerPrefs.GetInt(BALANCE_KEY_PREFIX + itemId, 0);
		}

		public static bool NonConsumableItemExists(string itemId)
		{
			return GetItemBalance(itemId) > 0;
		}

		/// <summary>
		/// A currency pack gives its amount of its currency; other items gain the amount.
		/// </summary>
		public static void GiveItem(string itemId, int amount)
		{
			VirtualItem item;
			SoomlaStore.items.TryGetValue(itemId, out item);
			VirtualCurrencyPack pack = item as VirtualCurrencyPack;
			if (pack != null)
			{
				GiveItem(pack.CurrencyItemId, pack.CurrencyAmount * amount);
				return;
			}
			// An id not in the catalogue still gets a balance in PlayerPrefs in this stub, unlike
			// the plugin's StoreInventory, which throws VirtualItemNotFoundException for an
			// unknown item.
			ChangeBalance(itemId, item, amount);
		}

		public static void TakeItem(string itemId, int amount)
		{
			VirtualItem item;
			SoomlaStore.items.TryGetValue(itemId, out item);
			ChangeBalance(itemId, item, -amount);
		}

		private static void ChangeBalance(string itemId, VirtualItem item, int amount)
		{
			int balance = GetItemBalance(itemId) + amount;
			PlayerPrefs.SetInt(BALANCE_KEY_PREFIX + itemId, balance);
			PlayerPrefs.Save();
			// Only currencies raise a balance event in this stub; the plugin also reports balance
			// changes of goods through OnGoodBalanceChanged.
			if (item is VirtualCurrency)
			{
				StoreEvents.OnCurrencyBalanceChanged((VirtualCurrency)item, balance, amount);
			}
		}
	}
}
