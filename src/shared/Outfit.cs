/*
 * Serializable data pairing an outfit type with its normal, dimmed and silhouette sprites for
 * display in the outfit picker.
 */
using UnityEngine;

namespace com.galdeno.santaquest.shared
{
	[System.Serializable]
	public sealed class Outfit
	{
		public OutfitType outfitType;

		public Sprite normalSprite;
		public Sprite dimSprite;
		public Sprite silhouetteSprite;

		public enum OutfitType
		{
			SANTA_OUTFIT_01,
			SANTA_OUTFIT_02,
			SANTA_OUTFIT_03,
			SANTA_OUTFIT_04,
			SANTA_OUTFIT_05
		}
	}
}
