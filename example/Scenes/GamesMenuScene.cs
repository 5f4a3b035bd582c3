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
				AudioSettings(Kit.Obj("Audio Settings Panel", ui, -500f, 0f).transform);
				Extras(Kit.Obj("Extras Panel", ui, 500f, 0f).transform);
			});
		}

		/// <summary>
		/// The master mute button, and a mute button and a volume slider for each audio type.
		/// </summary>
		private static void AudioSettings(Transform panel)
		{
			UIButton master = Kit.Button(panel, "Master Audio", 0f, 150f);
			Kit.OnClick(master, Kit.Add<MasterAudioButton>(master.gameObject,
				"normalSprite", Kit.Art("sound on"),
				"muteSprite", Kit.Art("sound off"),
				"clickAudio", Kit.Click(master.transform)), "OnNGUIClick");

			string[] names = { "Music", "Sound Effect", "Voice" };
			AudioType[] audioTypes = { AudioType.Music, AudioType.SoundEffect, AudioType.Voice };
			for (int i = 0; i < audioTypes.Length; i++)
			{
				float y = 50f - i * 100f;
				UIButton mute = Kit.Button(panel, names[i] + " Mute", -100f, y);
				Kit.OnClick(mute, Kit.Add<SlaveAudioButton>(mute.gameObject,
					"audioType", audioTypes[i],
					"normalSprite", Kit.Art(names[i].ToLowerInvariant() + " on"),
					"muteSprite", Kit.Art(names[i].ToLowerInvariant() + " off"),
					"clickAudio", Kit.Click(mute.transform)), "OnNGUIClick");

				GameObject sliderObject = Kit.Obj(names[i] + " Volume", panel, 100f, y);
				Kit.Add<UISlider>(sliderObject);
				SlaveAudioSlider slider = Kit.Add<SlaveAudioSlider>(sliderObject,
					"audioType", audioTypes[i],
					"volumeLabel", Kit.Label(panel, names[i] + " Volume Percent", "100", 250f, y),
					"slideAudio", Kit.Click(sliderObject.transform));
				sliderObject.GetComponent<UISlider>().onChange.Add(new EventDelegate(slider, "OnNGUISlider"));
			}
		}

		/// <summary>
		/// Achievements, sharing, rating, the movie's site, and the shake effects.
		/// </summary>
		private static void Extras(Transform panel)
		{
			UIButton achievements = Kit.Button(panel, "Achievements", 0f, 150f);
			Kit.OnClick(achievements, Kit.Add<ShowAchievementsOnClick>(achievements.gameObject, "clickAudio", Kit.Click(achievements.transform)), "OnNGUIClick");

			GameObject share = Kit.Obj("Share", panel, 0f, 50f);
			ShareButtons shareButtons = Kit.Add<ShareButtons>(share, "clickAudio", Kit.Click(share.transform), "imageTexture", new Texture2D(64, 64));
			Kit.Button(share.transform, "Share Android", shareButtons, "Share_Android", -150f, 0f);
			Kit.Button(share.transform, "Share Mail", shareButtons, "ShareViaMail_iOS", -50f, 0f);
			Kit.Button(share.transform, "Share Twitter", shareButtons, "ShareViaTwitter_iOS", 50f, 0f);
			Kit.Button(share.transform, "Share Facebook", shareButtons, "ShareViaFacebook_iOS", 150f, 0f);

			UIButton rate = Kit.Button(panel, "Rate", 0f, -50f);
			Kit.OnClick(rate, Kit.Add<RateButton>(rate.gameObject, "clickAudio", Kit.Click(rate.transform)), "OnNGUIClick");
			UIButton site = Kit.Button(panel, "Movie Site", 0f, -150f);
			Kit.OnClick(site, Kit.Add<OpenURLOnClick>(site.gameObject, "url", "http://www.movie.example/santa.html"), "OnNGUIClick");

			GameObject menuShake = Kit.Obj("Menu Shake");
			Kit.Add<MainMenuShake>(menuShake,
				"bellsAudio", Kit.Sound(Kit.Obj("Bells", menuShake.transform), AudioType.SoundEffect, Kit.Clip("jingle bells", 3f)),
				"snowParticleSystem", Kit.Add<ParticleSystem>(Kit.Obj("Snow", menuShake.transform)),
				"shake", new Shake());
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
				"scrollOppositeToSwipeDirection", false,
				"minContentPosition", 0f,
				"maxContentPosition", -(sceneNames.Length - 1) * gameSpacing,
				"lowContentFadePosition", -475f,
				"highContentFadePosition", 475f,
				"contentFadeMargin", 75f);
			sliderObject.GetComponent<UISlider>().onChange.Add(new EventDelegate(scrollSlider, "OnNGUISlider"));
		}
	}
}
