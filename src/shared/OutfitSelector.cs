/*
 * Shows a wrap-around carousel of outfits: the selected one in the center and its neighbours on
 * the left and right. Start restores the index from Preferences, the arrow handlers step it, and
 * OnDestroy writes it back, so the choice is saved only when the object is destroyed. A slot shows
 * the silhouette when the outfit's store item is not purchased. Otherwise it shows the normal
 * sprite in the center and dimmed sprites at the sides.
 */
using UnityEngine;

namespace com.galdeno.santaquest.shared
{
	public sealed class OutfitSelector : MonoBehaviour
	{
		[SerializeField]
		private UI2DSprite leftUISprite;
		[SerializeField]
		private UI2DSprite centerUISprite;
		[SerializeField]
		private UI2DSprite rightUISprite;

		[SerializeField]
		private Outfit[] outfits;

		private int selectedOutfitIndex;

		private int prevOutfitIndex
		{
			get
			{
				// Wraps to the end: with 5 outfits, index 0 gives 4, and so does any negative
				// index.
				if (selectedOutfitIndex <= 0)
				{
					return outfits.Length - 1;
				}
				else
				{
					return selectedOutfitIndex - 1;
				}
			}
		}

		private int nextOutfitIndex
		{
			get
			{
				// Wraps to the start: with 5 outfits, index 4, or any larger value, gives 0.
				if (selectedOutfitIndex >= outfits.Length - 1)
				{
					return 0;
				}
				else
				{
					return selectedOutfitIndex + 1;
				}
			}
		}

		private void Start()
		{
			selectedOutfitIndex = Preferences.SelectedOutfitIndex;
			ShowSprites();
		}

		private void OnDestroy()
		{
			Preferences.SelectedOutfitIndex = selectedOutfitIndex;
		}

		public void OnLeftButtonClicked()
		{
			selectedOutfitIndex = prevOutfitIndex;
			ShowSprites();
		}

		public void OnRightButtonClicked()
		{
			selectedOutfitIndex = nextOutfitIndex;
			ShowSprites();
		}

		private void ShowSprites()
		{
			leftUISprite.sprite2D = SpriteForOutfit(outfits[prevOutfitIndex], false);
			centerUISprite.sprite2D = SpriteForOutfit(outfits[selectedOutfitIndex], true);
			rightUISprite.sprite2D = SpriteForOutfit(outfits[nextOutfitIndex], false);
		}

		private Sprite SpriteForOutfit(Outfit outfit, bool selected)
		{
			// Maps the outfit's enum value to its non-consumable store item so ownership can be
			// checked.
			Soomla.Store.NonConsumableItem item;
			switch (outfit.outfitType)
			{
				case Outfit.OutfitType.SANTA_OUTFIT_01:
					item = SantaQuestStoreAssets.SANTA_OUTFIT_01;
					break;
				case Outfit.OutfitType.SANTA_OUTFIT_02:
					item = SantaQuestStoreAssets.SANTA_OUTFIT_02;
					break;
				case Outfit.OutfitType.SANTA_OUTFIT_03:
					item = SantaQuestStoreAssets.SANTA_OUTFIT_03;
					break;
				case Outfit.OutfitType.SANTA_OUTFIT_04:
					item = SantaQuestStoreAssets.SANTA_OUTFIT_04;
					break;
				case Outfit.OutfitType.SANTA_OUTFIT_05:
					item = SantaQuestStoreAssets.SANTA_OUTFIT_05;
					break;
				default:
					// An unmapped outfit type shows no sprite.
					return null;
			}

			if (!SantaQuestStore.Instance.IsPurchased(item))
			{
				return outfit.silhouetteSprite;
			}
			else if (selected)
			{
				return outfit.normalSprite;
			}
			else
			{
				return outfit.dimSprite;
			}
		}
	}
}
