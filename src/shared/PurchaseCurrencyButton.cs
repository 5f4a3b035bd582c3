/*
 * Buys one of four revive packs through SantaQuestStore on an NGUI click and fills the button's
 * name, description and price labels from that store item. The item is looked up from itemType on
 * each access, and the labels are refreshed in Start and on every enable. Any label left
 * unassigned is skipped.
 */
using UnityEngine;

namespace com.galdeno.santaquest.shared
{
	public sealed class PurchaseCurrencyButton : MonoBehaviour
	{
		public enum ItemType
		{
			REVIVES_X5,
			REVIVES_X30,
			REVIVES_X200,
			REVIVES_X600
		}

		public ItemType itemType;

		public UIButton button;
		public UILabel nameLabel;
		public UILabel descriptionLabel;
		public UILabel priceLabel;

		public AudioSource clickAudio;

		private Soomla.Store.VirtualCurrencyPack item
		{
			get
			{
				switch (itemType)
				{
					case ItemType.REVIVES_X5:
						return SantaQuestStoreAssets.REVIVES_X5;
					case ItemType.REVIVES_X30:
						return SantaQuestStoreAssets.REVIVES_X30;
					case ItemType.REVIVES_X200:
						return SantaQuestStoreAssets.REVIVES_X200;
					case ItemType.REVIVES_X600:
						return SantaQuestStoreAssets.REVIVES_X600;
					default:
						return null;
				}
			}
		}

		private void Start()
		{
			ConfigureComponents();
		}

		private void OnEnable()
		{
			ConfigureComponents();
		}

		public void OnNGUIClick()
		{
			// The purchase request is made before the click sound plays.
			SantaQuestStore.Instance.Purchase(item);

			if (clickAudio != null)
			{
				clickAudio.Play();
			}
		}

		private void ConfigureComponents()
		{
			var item = this.item;

			if (priceLabel != null)
			{
				// The price is read from the pack's market purchase type and shown after a literal
				// dollar sign.
				priceLabel.text = "$" + ((Soomla.Store.PurchaseWithMarket)item.PurchaseType).MarketItem.Price;
			}
			if (nameLabel != null)
			{
				nameLabel.text = item.Name;
			}
			if (descriptionLabel != null)
			{
				descriptionLabel.text = item.Description;
			}
		}
	}
}
