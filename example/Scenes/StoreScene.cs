/*
 * Builds the store screen as a UI scene registered under "Store": a revives label, two columns of
 * buy buttons, a restore-purchases button, an outfit selector and a Back button to "GamesMenu".
 * Each buy button comes from one value of an item-type enum. Labels then hangs name, description
 * and price labels and a click sound under that button, and routes its click to the purchase
 * component's OnNGUIClick.
 */
using System;
using com.galdeno.santaquest.shared;
using UnityEngine;

namespace com.galdeno.santaquest.example
{
	/// <summary>
	/// The store, reached from the games menu: revive packs, the catalogue's items, restoring
	/// purchases, the revive balance and the outfit selector.
	/// </summary>
	public static class StoreScene
	{
		public static void Register()
		{
			Kit.AddScene("Store", true, () =>
			{
				Kit.MainCamera(0f, 0f, 5f);
				Transform ui = Kit.UIRoot();
				Kit.Add<RevivesLabel>(Kit.Obj("Revives", ui, 0f, 320f));

				// Each column starts at 250 and drops 60 per item, so its third button sits at
				// 130. y is reset before the second column so that the two columns line up row by
				// row.
				float y = 250f;
				// There is one button for each value Enum.GetValues returns, so a new ItemType
				// value gets a button with no change here.
				foreach (PurchaseCurrencyButton.ItemType itemType in Enum.GetValues(typeof(PurchaseCurrencyButton.ItemType)))
				{
					UIButton button = ItemButton(ui, itemType.ToString(), -400f, y);
					PurchaseCurrencyButton purchase = Kit.Add<PurchaseCurrencyButton>(button.gameObject, "itemType", itemType, "button", button);
					Labels(purchase, itemType.ToString());
					y -= 60f;
				}
				y = 250f;
				foreach (PurchaseNonConsumableButton.ItemType itemType in Enum.GetValues(typeof(PurchaseNonConsumableButton.ItemType)))
				{
					UIButton button = ItemButton(ui, itemType.ToString(), 200f, y);
					PurchaseNonConsumableButton purchase = Kit.Add<PurchaseNonConsumableButton>(button.gameObject, "itemType", itemType, "button", button);
					Labels(purchase, itemType.ToString());
					y -= 60f;
				}
				UIButton restore = Kit.Button(ui, "Restore Purchases", -400f, -300f);
				Kit.OnClick(restore, Kit.Add<RestorePurchasesButton>(restore.gameObject, "clickAudio", Kit.Click(restore.transform)), "OnNGUIClick");

				OutfitSelector(ui);
				Kit.SceneButton(ui, "Back", "GamesMenu", true).transform.localPosition = new Vector3(-600f, 320f, 0f);
			});
		}

		private static UIButton ItemButton(Transform ui, string itemName, float x, float y)
		{
			return Kit.Button(ui, "Buy " + itemName, x, y);
		}

		/// <summary>
		/// The name, description and price labels under a buy button, and its click sound.
		/// </summary>
		private static void Labels(MonoBehaviour purchase, string itemName)
		{
			// The labels hang under the button, 100, 300 and 500 to its right, and start with
			// empty text.
			Transform button = purchase.transform;
			Kit.Set(purchase,
				"nameLabel", Kit.Label(button, itemName + " Name", string.Empty, 100f, 0f),
				"descriptionLabel", Kit.Label(button, itemName + " Description", string.Empty, 300f, 0f),
				"priceLabel", Kit.Label(button, itemName + " Price", string.Empty, 500f, 0f),
				"clickAudio", Kit.Click(button));
			// This relies on the UIButton that ItemButton put on the same object as the purchase
			// component.
			Kit.OnClick(purchase.GetComponent<UIButton>(), purchase, "OnNGUIClick");
		}

		/// <summary>
		/// The selected outfit in the middle, its neighbours on each side, and the arrows.
		/// </summary>
		private static void OutfitSelector(Transform ui)
		{
			GameObject selector = Kit.Obj("Outfit Selector", ui, 0f, -250f);
			// Casting the index i to OutfitType assumes the enum's values run 0, 1, 2 in order.
			// Art names count from 1, so outfit 0 uses "outfit 1".
			Outfit[] outfits = new Outfit[Enum.GetValues(typeof(Outfit.OutfitType)).Length];
			for (int i = 0; i < outfits.Length; i++)
			{
				outfits[i] = new Outfit();
				outfits[i].outfitType = (Outfit.OutfitType)i;
				outfits[i].normalSprite = Kit.Art("outfit " + (i + 1));
				outfits[i].dimSprite = Kit.Art("outfit " + (i + 1) + " dim");
				outfits[i].silhouetteSprite = Kit.Art("outfit " + (i + 1) + " silhouette");
			}
			OutfitSelector outfitSelector = Kit.Add<OutfitSelector>(selector,
				"leftUISprite", Kit.Add<UI2DSprite>(Kit.Obj("Outfit Left", selector.transform, -150f, 0f)),
				"centerUISprite", Kit.Add<UI2DSprite>(Kit.Obj("Outfit Center", selector.transform)),
				"rightUISprite", Kit.Add<UI2DSprite>(Kit.Obj("Outfit Right", selector.transform, 150f, 0f)),
				"outfits", outfits);
			// The arrows at ±250 sit outside the neighbour sprites at ±150.
			Kit.Button(selector.transform, "Previous Outfit", outfitSelector, "OnLeftButtonClicked", -250f, 0f);
			Kit.Button(selector.transform, "Next Outfit", outfitSelector, "OnRightButtonClicked", 250f, 0f);
		}
	}
}
