/*
 * A trigger volume that destroys every object entering it. It first reports any Catchable to
 * Game.OnMiss, so missed presents are penalised.
 */
using UnityEngine;

namespace com.galdeno.santaquest.presentstacking
{
	public sealed class Destroyer : MonoBehaviour
	{
		[SerializeField] private Game game;

		/******************/
		/* MonoBehaviours */
		/******************/

		private void Start()
		{
			if (game == null)
			{
				game = (Game)FindObjectOfType(typeof(Game));
			}
		}

		private void OnTriggerEnter(Collider otherCollider)
		{
			Catchable catchable = otherCollider.GetComponent<Catchable>();
			if (catchable != null)
			{
				game.OnMiss(catchable);
			}
			Destroy(otherCollider.gameObject);
		}
	}
}
