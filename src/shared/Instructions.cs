/*
 * Shows an instructions overlay the first time a game is played, and again whenever Activate is
 * called; a click or Escape hides it. Activate swaps the camera background, deactivates game roots
 * that are active and records them, starts the actor's intro and forces normal time. Deactivate
 * undoes each of these steps.
 */
namespace com.galdeno.santaquest.shared
{
	using UnityEngine;
	using System.Collections.Generic;
	
	public sealed class Instructions : MonoBehaviour
	{
		[SerializeField]
		GameID gameID;
		[SerializeField]
		GameObject[] gameRoots;
		[SerializeField]
		Color backgroundColor = new Color32(107, 139, 139, 255);
		
		List<GameObject> gameRootsToReactivate = new List<GameObject>();
		
		[SerializeField]
		JohnDunsworth johnDunsworth;
		
		Color previousBackgroundColor;
		float previousTimeScale = 1f;
		
		void Start()
		{
			if (johnDunsworth == null)
			{
				johnDunsworth = (JohnDunsworth)FindObjectOfType(typeof(JohnDunsworth));
			}
			previousBackgroundColor = Camera.main.backgroundColor;
			
			if (Preferences.GetPlayedGame(gameID))
			{
				Deactivate();
			}
			else
			{
				Activate();
			}
			
			// Marked after the check, so the first Start still shows the overlay and later ones
			// skip it.
			Preferences.SetPlayedGame(gameID);
		}
		
		void Update()
		{
			if (Input.GetMouseButtonUp(0) || Input.GetKeyUp(KeyCode.Escape))
			{
				Deactivate();
			}
		}
		
		public void Activate()
		{
			Camera main = Camera.main;
			previousBackgroundColor = main.backgroundColor;
			main.backgroundColor = backgroundColor;
			
			foreach (GameObject gameRoot in gameRoots)
			{
				// Only roots active at this moment are recorded, so Deactivate does not switch on
				// roots that were already off.
				if (gameRoot.activeSelf)
				{
					gameRoot.SetActive(false);
					gameRootsToReactivate.Add(gameRoot);
				}
			}
			
			gameObject.SetActive(true);

			if (johnDunsworth != null)
			{
				johnDunsworth.StartIntro();
			}
			
			// Time is forced to 1 so the intro runs even if the game was paused or sped up; the
			// old value comes back on Deactivate.
			previousTimeScale = Time.timeScale;
			Time.timeScale = 1f;
		}
		
		public void Deactivate()
		{
			// Called from Start even when never activated; previousBackgroundColor then holds the
			// camera's own colour, read in Start.
			Camera.main.backgroundColor = previousBackgroundColor;
			foreach (GameObject gameRoot in gameRootsToReactivate)
			{
				gameRoot.SetActive(true);
			}
			gameRootsToReactivate.Clear();
			
			gameObject.SetActive(false);
			if (johnDunsworth != null)
			{
				johnDunsworth.StopIntro();
			}
			
			Time.timeScale = previousTimeScale;
		}
	}
}
