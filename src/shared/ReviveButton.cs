/*
 * Offers one button that either spends a revive or, when none are left, buys the five-revive pack.
 * The revives balance decides both the label and what a click does. The balance is read on start
 * and on enable, then tracked through currency balance change events.
 */
using UnityEngine;
using Soomla;
using Soomla.Store;

namespace com.galdeno.santaquest.shared
{
	[RequireComponent(typeof(UILabel))]
	public sealed class ReviveButton : MonoBehaviour
	{
		public AudioSource clickAudio;

		private Game game;
		private UILabel uiLabel;
		
		private bool outOfRevives = false;
		
		private void Awake()
		{
			// Looks up the scene's Game once; clicks that spend a revive call its OnRevive.
			game = (Game)GameObject.FindObjectOfType(typeof(Game));
			uiLabel = GetComponent<UILabel>();
		}

		private void Start()
		{
			StoreEvents.OnCurrencyBalanceChanged += OnCurrencyBalanceChanged;
			ConfigureComponents();
		}
		
		private void OnEnable()
		{
			ConfigureComponents();
		}
		
		private void OnDestroy()
		{
			StoreEvents.OnCurrencyBalanceChanged -= OnCurrencyBalanceChanged;
		}
		
		public void OnNGUIClick()
		{
			if (outOfRevives)
			{
				SantaQuestStore.Instance.Purchase(SantaQuestStoreAssets.REVIVES_X5);
			}
			else
			{
				SantaQuestStore.Instance.Consume(SantaQuestStoreAssets.REVIVES_CURRENCY);
				game.OnRevive();
			}
			
			if (clickAudio != null) clickAudio.Play();
		}
		
		private void ConfigureComponents()
		{
			ConfigureComponents(SantaQuestStore.Instance.GetBalance(SantaQuestStoreAssets.REVIVES_CURRENCY));
		}
		
		private void ConfigureComponents(int numRevives)
		{
			// A balance of 0 gives "Buy 5 Revives"; a balance of 3 gives "Use Revive (3 Left)".
			if (numRevives < 1)
			{
				outOfRevives = true;
				uiLabel.text = "Buy 5 Revives";
			}
			else
			{
				outOfRevives = false;
				uiLabel.text = "Use Revive (" + numRevives + " Left)";
			}
		}
		
		private void OnCurrencyBalanceChanged(VirtualCurrency currency, int balance, int amountAdded)
		{
			// Compares item ID strings, so balance changes of other currencies leave the button
			// alone.
			if (currency.ItemId == SantaQuestStoreAssets.REVIVES_CURRENCY_ITEM_ID) ConfigureComponents(balance);
		}
	}
}
