/*
 * Pauses the Game component while an intro is shown. Once the intro deactivates or the left mouse
 * button is released, it resumes the game, hides the intro and removes itself.
 */
using UnityEngine;

namespace com.galdeno.santaquest.shared
{
	public class PlayGameIntro : MonoBehaviour
	{
		[SerializeField]
		private Game game;
		[SerializeField]
		private GameObject intro;

		private void Start()
		{
			if (game == null)
			{
				game = (Game)FindObjectOfType(typeof(Game));
			}
			game.enabled = false;

			intro.SetActive(true);
		}

		private void Update()
		{
			if (!intro.activeSelf || Input.GetMouseButtonUp(0))
			{
				Dismiss();
			}
		}

		private void Dismiss()
		{
			game.enabled = true;
			intro.SetActive(false);
			Destroy(this);
		}
	}
}
