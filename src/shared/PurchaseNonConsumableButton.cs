/*
 * Drives a shop button for one non-consumable store item: the inspector-chosen itemType selects an
 * asset, and the button's labels, price text and enabled state follow whether the store reports
 * that item as owned. The state is rebuilt on enable and on start. It is rebuilt again whenever
 * the store raises a market purchase, a refund or a finished restore, so the button flips to sold
 * or back to buyable without a scene reload. Clicks start a market purchase only while the item is
 * unowned.
 */
using com.galdeno.santaquest.shared;
using UnityEngine;

using Soomla;
using Soomla.Store;

namespace com.galdeno.santaquest.shared
{
	public sealed class PurchaseNonConsumableButton : MonoBehaviour
	{	
		public enum ItemType
		{
			SANTA_OUTFIT_01,
			SANTA_OUTFIT_02,
			SANTA_OUTFIT_03,
			SANTA_OUTFIT_04,
			SANTA_OUTFIT_05,
			SANTA_OUTFIT_06,
			DANCE_MUSIC_01,
			JINGLE_BELLS,
			SNOW_GLOBE
		}
		public ItemType itemType;
		
		public UIButton button;
		public UILabel nameLabel;
		public UILabel descriptionLabel;
		public UILabel priceLabel;
		public AudioSource clickAudio;

		/// <summary>
		/// Maps the enum to the matching static asset; an enum value without a case yields null.
		/// </summary>
		private NonConsumableItem item
		{
			get 
			{
				switch (itemType)
				{
					case ItemType.SANTA_OUTFIT_01: return SantaQuestStoreAssets.SANTA_OUTFIT_01;
					case ItemType.SANTA_OUTFIT_02: return SantaQuestStoreAssets.SANTA_OUTFIT_02;
					case ItemType.SANTA_OUTFIT_03: return SantaQuestStoreAssets.SANTA_OUTFIT_03;
					case ItemType.SANTA_OUTFIT_04: return SantaQuestStoreAssets.SANTA_OUTFIT_04;
					case ItemType.SANTA_OUTFIT_05: return SantaQuestStoreAssets.SANTA_OUTFIT_05;
					case ItemType.SANTA_OUTFIT_06: return SantaQuestStoreAssets.SANTA_OUTFIT_06;
					case ItemType.DANCE_MUSIC_01: return SantaQuestStoreAssets.DANCE_MUSIC_01;
					case ItemType.JINGLE_BELLS: return SantaQuestStoreAssets.JINGLE_BELLS;
					case ItemType.SNOW_GLOBE: return SantaQuestStoreAssets.SNOW_GLOBE;
				}
				return null;
			}
		}
		private bool alreadyPurchased = false;

		/// <summary>
		/// Subscribes here and unsubscribes in OnDestroy; Unity calls OnEnable before Start, so the
		/// first configuration runs twice.
		/// </summary>
		private void Start()
		{
			StoreEvents.OnMarketPurchase += OnMarketPurchase;
			StoreEvents.OnMarketRefund += OnMarketRefund;
			StoreEvents.OnRestoreTransactionsFinished += OnRestoreTransactionsFinished;
			ConfigureComponents();
		}

		private void OnEnable()
		{
			ConfigureComponents();
		}

		private void OnDestroy()
		{
			StoreEvents.OnMarketPurchase -= OnMarketPurchase;
			StoreEvents.OnMarketRefund -= OnMarketRefund;
			StoreEvents.OnRestoreTransactionsFinished -= OnRestoreTransactionsFinished;
		}

		public void OnNGUIClick()
		{
			// A click on an owned item does nothing, not even the sound.
			if (!alreadyPurchased)
			{
				SantaQuestStore.Instance.Purchase(item);
				if (clickAudio != null) clickAudio.Play();
			}
		}
		
		/// <summary>
		/// Asks the store for ownership each time instead of trusting alreadyPurchased, so
		/// re-enabling the button after a purchase made elsewhere still shows the right state.
		/// </summary>
		private void ConfigureComponents()
		{
			ConfigureComponents(SantaQuestStore.Instance.IsPurchased(item));
		}
		
		private void ConfigureComponents(bool purchased)
		{
			PurchasableVirtualItem pvi = item;
			if (purchased)
			{
				alreadyPurchased = true;
				button.isEnabled = false;
				if (priceLabel != null) priceLabel.text = "SOLD!";
			}
			else
			{
				alreadyPurchased = false;
				button.isEnabled = true;
				// Assumes the item is bought through the market; for SANTA_OUTFIT_04, priced 5.99,
				// this shows "$5.99".
				if (priceLabel != null) priceLabel.text = "$" + ((PurchaseWithMarket)pvi.PurchaseType).MarketItem.Price;
			}
			
			if (nameLabel != null) nameLabel.text = pvi.Name;
			if (descriptionLabel != null) descriptionLabel.text = pvi.Description;
		}

		private void OnMarketPurchase(PurchasableVirtualItem purchasedItem, string purchaseToken, string payload, string orderID)
		{
			// Only the button whose own item was bought reacts; buttons for other items keep their
			// state.
			if (purchasedItem == item) ConfigureComponents(true);
		}
		
		private void OnMarketRefund(PurchasableVirtualItem purchasedItem)
		{
			if (purchasedItem == item) ConfigureComponents(false);
		}
		
		private void OnRestoreTransactionsFinished(bool success)
		{
			if (success) ConfigureComponents();
		}
	}
}
