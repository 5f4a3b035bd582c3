/*
 * Fades a sprite's alpha each time this component is enabled. It uses the assigned sprite or,
 * failing that, one on the same object. By default it fades out and counts real time, so it still
 * runs while timeScale is zero.
 */
using UnityEngine;
using System.Collections;

namespace com.galdeno.santaquest.shared
{

public sealed class FadeUI2DSpriteOnEnable : MonoBehaviour
{
	public UI2DSprite sprite;
	public float fadeDuration = 1f;
	public bool fadeOut = true;
	public bool runInUnscaledTime = true;

	private void OnEnable() {
		if (sprite == null) {
			sprite = GetComponent<UI2DSprite>();
		}
		if (sprite != null) {
			StartCoroutine(FadeSprite());
		}
	}

	private IEnumerator FadeSprite() {
		float timeElapsed = 0f;
		// With fadeDuration at zero or below, the loop never runs and alpha is left unchanged.
		while (timeElapsed < fadeDuration) {
			if (runInUnscaledTime) {
				timeElapsed += Time.unscaledDeltaTime;
			} else {
				timeElapsed += Time.deltaTime;
			}

			float alpha;
			if (fadeOut) {
				alpha = Mathf.SmoothStep(1f, 0f, timeElapsed / fadeDuration);
			} else {
				alpha = Mathf.SmoothStep(0f, 1f, timeElapsed / fadeDuration);
			}
			sprite.alpha = alpha;

			yield return null;
		}
	}

}

}
