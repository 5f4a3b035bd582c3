using System;
using com.galdeno.santaquest.shared;
using UnityEngine;
using AudioType = com.galdeno.santaquest.shared.AudioType;

namespace com.galdeno.santaquest.example
{
	/// <summary>
	/// The games menu: a button for each game on a scrolling row, the store button, the audio
	/// settings, achievements, sharing, rating, a link and the shake effects.
	/// </summary>
	public static class GamesMenuScene
	{
		/// <summary>
		/// The distance in UI pixels between two games on the row.
		/// </summary>
		private const float gameSpacing = 250f;

		public static void Register()
		{
			Kit.AddScene("GamesMenu", true, () =>
			{
				Kit.MainCamera(0f, 0f, 5f);
				Transform ui = Kit.UIRoot();
				Kit.Label(ui, "Title", "Games", 0f, 300f);
				Kit.Sound(Kit.Add<PlayAudioOnEnable>(Kit.Obj("Menu Music")).gameObject, AudioType.Music, Kit.Clip("menu music", 120f));

				GameObject loadingSplash = Kit.Obj("Loading Splash", ui);
				Kit.Add<UI2DSprite>(loadingSplash).sprite2D = Kit.Art("loading splash");
				Kit.Sound(loadingSplash, AudioType.SoundEffect, Kit.Clip("sleigh bells", 1f));
				Kit.Add<PlayAudioOnEnable>(loadingSplash);
				Kit.Add<FadeUI2DSpriteOnEnable>(loadingSplash, "fadeOut", false);
				loadingSplash.SetActive(false);

				GameList(ui, loadingSplash);
				Kit.SceneButton(ui, "Store", "Store", false, null, false).transform.localPosition = new Vector3(500f, 300f, 0f);
				Kit.Add<QuitOnAndroidBack>(Kit.Obj("Quit On Back"));
				GameObject gameCenter = Kit.Label(ui, "Game Center", "Game Center", -500f, 300f).gameObject;
				Kit.Add<PlatformSpecificGameObject>(gameCenter, "platform", RuntimePlatform.IPhonePlayer);
			});
		}

		/// <summary>
		/// A button for each game, on a row that the slider or a drag scrolls.
		/// </summary>
		private static void GameList(Transform ui, GameObject loadingSplash)
		{
			Transform gameList = Kit.Obj("Game List", ui).transform;
			string[] sceneNames = new string[Enum.GetValues(typeof(GameID)).Length + 1];
			foreach (GameID gameID in Enum.GetValues(typeof(GameID)))
			{
				sceneNames[(int)gameID] = GameIDUtils.ToSceneName(gameID);
			}
			sceneNames[sceneNames.Length - 1] = "TiledGame";
			for (int i = 0; i < sceneNames.Length; i++)
			{
				LoadSceneOnClick button = Kit.SceneButton(gameList, sceneNames[i], sceneNames[i], false, loadingSplash, true);
				button.transform.localPosition = new Vector3(i * gameSpacing, 0f, 0f);
				button.GetComponent<UI2DSprite>().sprite2D = Kit.Art(sceneNames[i] + " icon");
			}

			GameObject sliderObject = Kit.Obj("Game Slider", ui, 0f, -200f);
			Kit.Add<UISlider>(sliderObject);
			ScrollSlider scrollSlider = Kit.Add<ScrollSlider>(sliderObject,
				"slideAudio", Kit.Click(sliderObject.transform),
				"scrollableContent", gameList,
				"scrollHorizontally", true,
				"horizontal", true,
				"minContentPosition", 0f,
				"maxContentPosition", -(sceneNames.Length - 1) * gameSpacing,
				"lowContentFadePosition", -475f,
				"highContentFadePosition", 475f,
				"contentFadeMargin", 75f);
			sliderObject.GetComponent<UISlider>().onChange.Add(new EventDelegate(scrollSlider, "OnNGUISlider"));
		}
	}
}
