/*
 * Loads a named scene when the object is clicked through NGUI or, if enabled, when Escape is
 * released. A click first sets the loading flag on every LoadSceneOnClick in the scene, so further
 * clicks on any of them are ignored. A coroutine then optionally shows a loading splash, plays the
 * click sound to its end and hands the scene name to SceneLoader.
 */
using UnityEngine;
using System.Collections;

namespace com.galdeno.santaquest.shared
{
	public sealed class LoadSceneOnClick : MonoBehaviour
	{
		public string sceneName;
		public bool loadOnEscapeOrAndroidBack;
		public bool showInterstitial;
		public AudioSource clickAudio;

		public GameObject loadingSplash;
		[HideInInspector]
		public bool isAnySceneLoadingOnClick;
		public ScreenOrientation loadingSplashOrientation = ScreenOrientation.LandscapeRight;

		private void Update()
		{
			if (loadOnEscapeOrAndroidBack)
			{
				if (Input.GetKeyUp(KeyCode.Escape))
				{
					OnNGUIClick();
				}
			}
		}

		public void OnNGUIClick()
		{
			if (isAnySceneLoadingOnClick)
			{
				return;
			}

			// Flags all instances, including this one, so only the first click across every button
			// starts a load.
			LoadSceneOnClick[] allButtons = (LoadSceneOnClick[])FindObjectsOfType(typeof(LoadSceneOnClick));
			int length = allButtons.Length;
			for (int i = 0; i < length; i++)
			{
				allButtons[i].isAnySceneLoadingOnClick = true;
			}

			StartCoroutine(PlayAudioAndLoadScene());
		}

		private IEnumerator PlayAudioAndLoadScene()
		{
			if (loadingSplash != null)
			{
				AdHelper.HideBannerAd();

				JohnDunsworth johnDunsworth = (JohnDunsworth)FindObjectOfType(typeof(JohnDunsworth));
				if (johnDunsworth != null)
				{
					johnDunsworth.gameObject.SetActive(false);
				}
				loadingSplash.SetActive(true);
				// The splash is shown in its own configured orientation, landscape right by
				// default.
				Screen.orientation = loadingSplashOrientation;
			}
			if (clickAudio != null)
			{
				clickAudio.Play();
				// Waits frame by frame until the click sound finishes, so the load starts after
				// it.
				while (clickAudio.isPlaying)
				{
					yield return null;
				}
			}

			SceneLoader.LoadSceneIfSafe(sceneName, showInterstitial);
		}
	}
}
