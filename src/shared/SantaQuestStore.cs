/*
 * Wraps the Soomla store behind one persistent singleton that the UI scripts call for balances,
 * ownership checks, market purchases, consumption, grants and restores. The instance is created on
 * first use from the "Soomla" resource prefab and kept across scene loads. Every public operation
 * first runs lazy initialization, which loads SantaQuestStoreAssets into Soomla, hooks event
 * handlers that only log, and grants the first Santa outfit. The UI components subscribe to
 * StoreEvents themselves.
 */
using UnityEngine;
using Soomla;
using Soomla.Store;

namespace com.galdeno.santaquest.shared
{
	public sealed class SantaQuestStore : MonoBehaviour
	{
		private static SantaQuestStore instance = null;
		
		public static SantaQuestStore Instance
		{
			get
			{
				if (instance == null)
				{
					// Assumes the "Soomla" prefab carries a SantaQuestStore component.
					instance = ((GameObject)GameObject.Instantiate(Resources.Load("Soomla"))).GetComponent<SantaQuestStore>();
				}
				
				return instance; 
			}
		}

		private bool isInitialized;
		
		private void EnsureIsInitialized()
		{
			if (!isInitialized)
			{
				SoomlaStore.Initialize(new SantaQuestStoreAssets());
				RegisterEventHandlers();
				// The flag is set before Grant because Grant calls EnsureIsInitialized again; in
				// the other order that call would re-enter this block without end.
				isInitialized = true;
				// Gives SANTA_OUTFIT_01 on the first store use of each run, so the first outfit
				// counts as owned.
				Instance.Grant(SantaQuestStoreAssets.SANTA_OUTFIT_01);
			}
		}
		
		public int GetBalance(VirtualItem item)
		{
			return GetBalance(item.ItemId);
		}
		
		public int GetBalance(string itemID)
		{
			EnsureIsInitialized();
			return StoreInventory.GetItemBalance(itemID);
		}

		public bool IsPurchased(NonConsumableItem item)
		{
			return IsPurchased(item.ItemId);
		}
		
		public bool IsPurchased(string itemID)
		{
			EnsureIsInitialized();
			return StoreInventory.NonConsumableItemExists(itemID);
		}
		
		public void Purchase(PurchasableVirtualItem item)
		{
			// Turns the item into its market product ID, for example "santa_outfit_02"; an item
			// not sold through the market fails this cast.
			Purchase(((PurchaseWithMarket)item.PurchaseType).MarketItem.ProductId);
		}
		
		public void Purchase(string productID)
		{
			EnsureIsInitialized();
			// Every purchase passes an empty payload string.
			SoomlaStore.BuyMarketItem(productID, string.Empty);
		}
		
		public void Consume(VirtualItem item, int amount = 1)
		{
			Consume(item.ItemId, amount);
		}
		
		public void Consume(string itemID, int amount = 1)
		{
			EnsureIsInitialized();
			StoreInventory.TakeItem(itemID, amount);
		}
		
		public void Grant(VirtualItem item, int amount = 1)
		{
			Grant(item.ItemId, amount);
		}
		
		public void Grant(string itemID, int amount = 1)
		{
			EnsureIsInitialized();
			StoreInventory.GiveItem(itemID, amount);
		}
		
		/// <summary>
		/// Returns true for an item that is not a bundle. Otherwise it compares the bundle's price
		/// with the summed prices of its contained items that are not yet owned. Example: a bundle
		/// at 5.99 holding two unowned 3.99 items gives 7.98 and true; with one of them owned the
		/// sum is 3.99 and the result is false.
		/// </summary>
		public bool IsEconomical(NonConsumableItem item)
		{
			if (!SantaQuestStoreAssets.bundles.ContainsKey(item)) return true;
				
			double unpurchasedBundleCostedSeparately = 0.0f;
			foreach (NonConsumableItem containedItem in SantaQuestStoreAssets.bundles[item])
			{
				if (!IsPurchased(containedItem))
				{
					unpurchasedBundleCostedSeparately += ((PurchaseWithMarket)containedItem.PurchaseType).MarketItem.Price;
				}
			}
			
			return ((PurchaseWithMarket)item.PurchaseType).MarketItem.Price <= unpurchasedBundleCostedSeparately;
		}
		
		public void RestorePurchases()
		{
			EnsureIsInitialized();
			SoomlaStore.RestoreTransactions();
		}

		private void Awake()
		{
			// A second copy removes its own component and leaves the first one as the instance.
			if (instance == null || instance == this)
			{
				instance = this;
				DontDestroyOnLoad(gameObject);
			}
			else Destroy(this);
		}

        private void OnDestroy()
		{
			// Handlers are registered only during initialization, so otherwise there is nothing to
			// remove.
			if (isInitialized) UnregisterEventHandlers();
		}

		///////////////////////////////////////////////////////////////////////
		// EVENT HANDLER METHODS
		///////////////////////////////////////////////////////////////////////
		
		private void OnMarketPurchase(PurchasableVirtualItem item, string purchaseToken, string payload, string orderID)
		{
			Debug.Log("IAP: " + ((PurchaseWithMarket)item.PurchaseType).MarketItem.ProductId);
		}

		private void OnMarketPurchaseCancelled(PurchasableVirtualItem item)
		{			
			Debug.Log("IAP cancelled: " + ((PurchaseWithMarket)item.PurchaseType).MarketItem.ProductId);
		}

		private void OnMarketRefund(PurchasableVirtualItem item)
		{
			Debug.Log("IAP refunded: " + ((PurchaseWithMarket)item.PurchaseType).MarketItem.ProductId);
		}
		
		private void OnSoomlaStoreInitialized()
		{
			Debug.Log("Store initialized");
		}
		
		private void RegisterEventHandlers()
		{
			StoreEvents.Initialize();
			StoreEvents.OnMarketPurchase += OnMarketPurchase;
			StoreEvents.OnMarketPurchaseCancelled += OnMarketPurchaseCancelled;
			StoreEvents.OnMarketRefund += OnMarketRefund;
			StoreEvents.OnSoomlaStoreInitialized += OnSoomlaStoreInitialized;
		}
		
		private void UnregisterEventHandlers()
		{
			StoreEvents.OnMarketPurchase -= OnMarketPurchase;
			StoreEvents.OnMarketPurchaseCancelled -= OnMarketPurchaseCancelled;
			StoreEvents.OnMarketRefund -= OnMarketRefund;
			StoreEvents.OnSoomlaStoreInitialized -= OnSoomlaStoreInitialized;
		}
	}
}
