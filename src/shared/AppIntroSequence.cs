/*
 * Plays a splash sequence. After startDelay, each sprite in turn fades in, stays fully visible for
 * opaqueDuration, then fades out. When all sprites are done, the GamesMenu scene is loaded. Awake
 * hides every sprite first so none appears before its turn.
 */
using UnityEngine;
using System.Collections;

namespace com.galdeno.santaquest.shared
{

public sealed class AppIntroSequence : MonoBehaviour
{
	[SerializeField]
	private UI2DSprite[] sprites;
	[SerializeField]
	private float startDelay = 0.25f;
	[SerializeField]
	private float fadeDuration = 0.5f;
	[SerializeField]
	private float opaqueDuration = 2f;

	private void Awake() {
		for (int i = 0, numSprites = sprites.Length; i < numSprites; ++i) {
			UI2DSprite sprite = sprites[i];
			sprite.alpha = 0f;
		}
	}

	/// <summary>
	/// With three sprites and the default values, the total is 0.25 + 3 × (0.5 + 2 + 0.5) = 9.25
	/// seconds, plus up to a frame per fade.
	/// </summary>
	private IEnumerator Start() {
		yield return new WaitForSeconds(startDelay);

		int numSprites = sprites.Length;
		for (int i = 0; i < numSprites; ++i) {
			UI2DSprite sprite = sprites[i];
			yield return StartCoroutine(FadeSprite(sprite, false));
			yield return new WaitForSeconds(opaqueDuration);
			yield return StartCoroutine(FadeSprite(sprite, true));
		}

		// Nothing left to show. Move on to the games menu.
		SceneLoader.LoadSceneIfSafe("GamesMenu", false);
	}

	private IEnumerator FadeSprite(UI2DSprite sprite, bool fadeOut) {
		float timeElapsed = 0f;
		// The last frame may pass fadeDuration; SmoothStep clamps its t to 1, so alpha ends at
		// exactly 0 or 1.
		while (timeElapsed < fadeDuration) {
			timeElapsed += Time.deltaTime;
			float alpha;
			if (fadeOut) {
				alpha = Mathf.SmoothStep(1f, 0f, timeElapsed / fadeDuration);
			} else {
				alpha = Mathf.SmoothStep(0f, 1f, timeElapsed / fadeDuration);
			}
			sprite.alpha = alpha;

			// An attached button gets the same alpha on its default and disabled colours, so its
			// tint follows the sprite's fade.
			UIButton button = sprite.GetComponent<UIButton>();
			if (button != null) {
				Color color = button.defaultColor;
				color.a = alpha;
				button.defaultColor = color;

				color = button.disabledColor;
				color.a = alpha;
				button.disabledColor = color;
			}

			yield return null;
		}
	}

}

}
