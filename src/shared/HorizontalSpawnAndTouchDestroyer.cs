/*
 * Removes every object whose collider enters this trigger. When that object carries a Touchable,
 * it first reports a miss to the game.
 */
using UnityEngine;

namespace com.galdeno.santaquest.shared
{
	public sealed class HorizontalSpawnAndTouchDestroyer : MonoBehaviour
	{
	
		[SerializeField]
		private HorizontalSpawnAndTouchGame game;
	
		private void Start() {
			// Falls back to the first HorizontalSpawnAndTouchGame found in the scene when none is
			// assigned.
			if (game == null) {
				game = (HorizontalSpawnAndTouchGame)FindObjectOfType(typeof(HorizontalSpawnAndTouchGame));
			}
		}
	
		private void OnTriggerEnter(Collider otherCollider) {
			Touchable touchable = otherCollider.GetComponent<Touchable>();
			if (touchable != null) {
				game.OnMiss(touchable);
			}
			// Runs for every collider that enters, Touchable or not.
			Destroy(otherCollider.gameObject);
		}
	
	}

}
