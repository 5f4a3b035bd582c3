/*
 * Checks the store page's items, prices and balances, purchase requests the market leaves unpaid,
 * restoring purchases, the outfit selector, the revive button at game over, and the store's grant,
 * consume and bundle rules. A market purchase here prints a line and changes no balance. Tests
 * play a paid market by giving items through StoreInventory and, for the revive pack, by raising
 * OnMarketPurchase.
 */
using com.galdeno.santaquest.shared;
using Soomla.Store;
using UnityEngine;
using Xunit;

namespace com.galdeno.santaquest.tests
{
	public sealed class StoreTests
	{
		[Fact]
		public void StorePageShowsEachItemAndTheMarketAnswersUnpaid()
		{
			using (Play play = new Play("Store"))
			{
				string shown = play.Do("show");
				// The Revives label shows the revive currency balance.
				Assert.Contains("Revives: Revives: 0\n", shown);
				Assert.Contains("REVIVES_X30 Name: Revives x30\n", shown);
				Assert.Contains("REVIVES_X30 Description: Stuff to get Santa going again, 30 times\n", shown);
				Assert.Contains("REVIVES_X30 Price: $4.99\n", shown);
				Assert.Contains("SNOW_GLOBE Description: Shake the main menu to let it snow!\n", shown);
				// The first outfit is owned from the start, so its price reads SOLD!.
				Assert.Contains("SANTA_OUTFIT_01 Price: SOLD!\n", shown);
				Assert.Contains("SANTA_OUTFIT_02 Price: $3.99\n", shown);

				// Unpaid requests leave the revive balance at 0 and the bells unbought.
				string bought = play.Do("click Buy REVIVES_X30", "click Buy JINGLE_BELLS");
				Assert.Contains("[store] market: revives_x30 for $4.99 not paid", bought);
				Assert.Contains("[store] market: jingle_bells for $1.99 not paid", bought);
				Assert.Equal(0, SantaQuestStore.Instance.GetBalance(SantaQuestStoreAssets.REVIVES_CURRENCY));
				Assert.False(SantaQuestStore.Instance.IsPurchased(SantaQuestStoreAssets.JINGLE_BELLS));
				// An outfit already owned sends no market request.
				Assert.DoesNotContain("[store]", play.Do("click Buy SANTA_OUTFIT_01"));

				// Test code alone plays a market that was paid earlier, then the player restores.
				StoreInventory.GiveItem(SantaQuestStoreAssets.SANTA_OUTFIT_02.ItemId, 1);
				StoreInventory.GiveItem(SantaQuestStoreAssets.REVIVES_X5.ItemId, 1);
				// After the restore, the given outfit reads SOLD! and the 5-pack shows as five
				// revives.
				Assert.Contains("[store] restore transactions", play.Do("click Restore Purchases"));
				shown = play.Do("show");
				Assert.Contains("SANTA_OUTFIT_02 Price: SOLD!\n", shown);
				Assert.Contains("Revives: Revives: 5\n", shown);
			}
		}

		[Fact]
		public void OutfitSelectorWrapsBothWaysShowsSilhouettesAndKeepsTheChoice()
		{
			string dataPath;
			using (Play play = new Play("Store"))
			{
				dataPath = play.DataPath;
				string shown = play.Do("run 0.1", "show");
				// Only outfit 1 is owned; the others show as silhouettes. Previous from 1 wraps to
				// 5, and the owned outfit shows dim when it is off-centre.
				Assert.Contains("Outfit Left: [outfit 5 silhouette]\nOutfit Center: [outfit 1]\nOutfit Right: [outfit 2 silhouette]\n", shown);
				shown = play.Do("click Previous Outfit", "show");
				Assert.Contains("Outfit Left: [outfit 4 silhouette]\nOutfit Center: [outfit 5 silhouette]\nOutfit Right: [outfit 1 dim]\n", shown);
				shown = play.Do("click Next Outfit", "click Next Outfit", "show");
				Assert.Contains("Outfit Left: [outfit 1 dim]\nOutfit Center: [outfit 2 silhouette]\nOutfit Right: [outfit 3 silhouette]\n", shown);
				play.Do("click Back", "run 1");
			}
			// Reopening on the same data path shows outfit 2 in the centre, so the choice was
			// saved.
			using (Play play = new Play("Store", dataPath))
			{
				Assert.Contains("Outfit Center: [outfit 2 silhouette]\n", play.Do("run 0.1", "show"));
			}
		}

		[Fact]
		public void ReviveAsksTheMarketForFiveThenUsesOneToPlayOn()
		{
			using (Play play = new Play("ReindeerRiding", GameID.ReindeerRiding))
			{
				// Fully tilted, the rider loses every life within 20 seconds.
				Assert.Contains("[games] score", play.Do("tilt 1", "run 20", "tilt 0"));
				string shown = play.Do("show");
				Assert.Contains("Revive: Buy 5 Revives\n", shown);
				Assert.Contains("Revives: Revives: 0\n", shown);
				// With no revives, Revive asks the market for the 5-pack; unpaid, the button stays
				// the same.
				Assert.Contains("[store] market: revives_x5 for $0.99 not paid", play.Do("click Revive"));
				Assert.Contains("Revive: Buy 5 Revives\n", play.Do("show"));

				// Test code alone plays a market that was paid for the 5-pack.
				StoreInventory.GiveItem(SantaQuestStoreAssets.REVIVES_X5.ItemId, 1);
				// The purchase event makes the button offer to use a revive.
				StoreEvents.OnMarketPurchase(SantaQuestStoreAssets.REVIVES_X5, "token", string.Empty, "order");
				shown = play.Do("show");
				Assert.Contains("Revive: Use Revive (5 Left)\n", shown);
				Assert.Contains("Revives: Revives: 5\n", shown);

				// Using one closes game over, resets lives to 3, restarts time and leaves four
				// revives.
				play.Do("click Revive");
				Assert.Empty(Player.Find("Game Over Menu"));
				Assert.Equal("3", Play.Find<UILabel>("Lives").text);
				Assert.Equal(1f, Time.timeScale);
				Assert.Equal(4, SantaQuestStore.Instance.GetBalance(SantaQuestStoreAssets.REVIVES_CURRENCY));
			}
		}

		[Fact]
		public void StoreGrantsTheFirstOutfitAndKeepsBalancesOfPacksAndConsumption()
		{
			using (new Play("Empty"))
			{
				SantaQuestStore store = SantaQuestStore.Instance;
				// Outfit 01 counts as purchased though nothing was bought.
				Assert.True(store.IsPurchased(SantaQuestStoreAssets.SANTA_OUTFIT_01));
				Assert.False(store.IsPurchased(SantaQuestStoreAssets.SANTA_OUTFIT_02));

				store.Grant(SantaQuestStoreAssets.REVIVES_X30);
				Assert.Equal(30, store.GetBalance(SantaQuestStoreAssets.REVIVES_CURRENCY));
				// Consume with no count takes one, so 30 - 1 - 4 = 25; the pack itself keeps no
				// balance.
				store.Consume(SantaQuestStoreAssets.REVIVES_CURRENCY);
				store.Consume(SantaQuestStoreAssets.REVIVES_CURRENCY_ITEM_ID, 4);
				Assert.Equal(25, store.GetBalance(SantaQuestStoreAssets.REVIVES_CURRENCY_ITEM_ID));
				Assert.Equal(0, store.GetBalance(SantaQuestStoreAssets.REVIVES_X30));
			}
		}

		[Fact]
		public void BundleIsEconomicalOnlyWhileItsUnownedContentsCostAtLeastItsPrice()
		{
			using (new Play("Empty"))
			{
				SantaQuestStore store = SantaQuestStore.Instance;
				Assert.True(store.IsEconomical(SantaQuestStoreAssets.SANTA_OUTFIT_06));
				// Outfits 4 and 5 are put in the bundle for this test and the entry is removed in
				// finally, whether or not the asserts pass.
				SantaQuestStoreAssets.bundles[SantaQuestStoreAssets.SANTA_OUTFIT_06] = new[] { SantaQuestStoreAssets.SANTA_OUTFIT_04, SantaQuestStoreAssets.SANTA_OUTFIT_05 };
				try
				{
					Assert.True(store.IsEconomical(SantaQuestStoreAssets.SANTA_OUTFIT_06));
					// Once outfit 5 is owned, the unowned contents cost less than the bundle.
					store.Grant(SantaQuestStoreAssets.SANTA_OUTFIT_05);
					Assert.False(store.IsEconomical(SantaQuestStoreAssets.SANTA_OUTFIT_06));
				}
				finally
				{
					SantaQuestStoreAssets.bundles.Remove(SantaQuestStoreAssets.SANTA_OUTFIT_06);
				}
			}
		}
	}
}
