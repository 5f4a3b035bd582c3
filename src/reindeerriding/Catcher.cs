/*
 * A trigger that reports each Catchable it touches to Game.OnCatch, then lets it spawn and remove
 * itself. A lose-life item makes the rider fall, and no catches count while the rider is down.
 */
using UnityEngine;

namespace com.galdeno.santaquest.reindeerriding
{
	public sealed class Catcher : MonoBehaviour
	{
		[SerializeField] private Game game;
		[SerializeField] private Rider rider;

		/******************/
		/* MonoBehaviours */
		/******************/

		private void Start()
		{
			if (game == null)
			{
				game = (Game)FindObjectOfType(typeof(Game));
			}

			if (rider == null)
			{
				rider = (Rider)FindObjectOfType(typeof(Rider));
			}
		}

		private void OnTriggerEnter(Collider other)
		{
			if (rider.hasFallen)
			{
				return;
			}

			Catchable catchable = other.GetComponent<Catchable>();
			if (catchable == null)
			{
				return;
			}

			// Game sees the item before OnCaught destroys it.
			game.OnCatch(catchable);
			catchable.OnCaught();

			if (catchable.type == Catchable.Type.LoseLife)
			{
				rider.Fall();
			}
		}
	}
}
