/*
 * Shows the current revives balance on its label, for example "Revives: 7" for a balance of 7. It
 * reads the balance from the store on start and on enable. For the revives currency it takes the
 * new balance straight from currency change events. After a successful restore of transactions it
 * reads the balance again.
 */
using UnityEngine;
using Soomla;
using Soomla.Store;

namespace com.galdeno.santaquest.shared
{
	[RequireComponent(typeof(UILabel))]
	public sealed class RevivesLabel : MonoBehaviour
	{
		private UILabel uiLabel;

		private void Awake()
		{
			uiLabel = GetComponent<UILabel>();
		}
	
		private void Start()
		{
			StoreEvents.OnCurrencyBalanceChanged += OnCurrencyBalanceChanged;
			StoreEvents.OnRestoreTransactionsFinished += OnRestoreTransactionsFinished;
			ConfigureComponents();
		}
		
		private void OnEnable()
		{
			ConfigureComponents();	
		}
		
		private void OnDestroy()
		{
			StoreEvents.OnCurrencyBalanceChanged -= OnCurrencyBalanceChanged;
			StoreEvents.OnRestoreTransactionsFinished -= OnRestoreTransactionsFinished;
		}
		
		private void ConfigureComponents()
		{
			ConfigureComponents(SantaQuestStore.Instance.GetBalance(SantaQuestStoreAssets.REVIVES_CURRENCY));
		}
		
		private void ConfigureComponents(int numRevives)
		{
			uiLabel.text = "Revives: " + numRevives;
		}
		
		private void OnCurrencyBalanceChanged(VirtualCurrency currency, int balance, int amountAdded)
		{
			if (currency.ItemId == SantaQuestStoreAssets.REVIVES_CURRENCY_ITEM_ID) ConfigureComponents(balance);
		}
		
		private void OnRestoreTransactionsFinished(bool success)
		{
			// A failed restore leaves the shown count unchanged.
			if (success) ConfigureComponents();
		}
	}
}
