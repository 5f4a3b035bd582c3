/*
 * A reindeer-ride item that, when caught, plays its sound and spawns each listed prefab at its own
 * position and rotation. Spawned objects with a rigidbody keep its velocity. The item then
 * destroys itself.
 */
using UnityEngine;

namespace com.galdeno.santaquest.reindeerriding
{
	public sealed class Catchable : MonoBehaviour
	{
		public enum Type
		{
			Normal,
			LoseLife,
			GainLife
		}

		[SerializeField] private Type _type;
		[SerializeField] private int _id;
		[SerializeField] private AudioSource catchAudio;
		[SerializeField] private Transform[] prefabsToSpawnOnCatch;

		/***********/
		/* Getters */
		/***********/

		public Type type { get { return _type; } }
		public int id { get { return _id; } }

		/******************/
		/* Public methods */
		/******************/

		public void OnCaught()
		{
			if (catchAudio != null)
			{
				catchAudio.Play();
			}

			Transform _transform = transform;
			Vector3 position = _transform.position;
			Quaternion rotation = _transform.rotation;

			foreach (Transform prefab in prefabsToSpawnOnCatch)
			{
				Transform spawned = (Transform)Instantiate(prefab, position, rotation);
				Rigidbody spawnedRigidbody = spawned.rigidbody;
				if (spawnedRigidbody != null)
				{
					// This needs the item's own rigidbody whenever a spawned prefab has one.
					spawnedRigidbody.velocity = rigidbody.velocity;
				}
			}

			Destroy(gameObject);
		}
	}
}
