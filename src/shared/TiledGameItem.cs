/*
 * A catchable item with a serialized type and id, exposed read-only. On a hit it plays its sound
 * unless it is already playing, spawns one random prefab from its list, and destroys itself.
 */
using UnityEngine;

namespace com.galdeno.santaquest.shared {
	public class TiledGameItem : MonoBehaviour {

		public enum Type {

			Normal,
			Goal,
			LoseLife,
			GainLife,
			Slow
		}

		public Type type {
			get {
				return _type;
			}
		}

		public int id {
			get {
				return _id;
			}
		}


		[SerializeField]
		private Type _type;

		[SerializeField]
		private int _id;

		[SerializeField]
		private AudioSource audioToPlayOnHit;

		[SerializeField]
		private Transform[] prefabsToSpawnOnHit;
	
		public void OnHit() {
			if ( audioToPlayOnHit != null && !audioToPlayOnHit.isPlaying ) {
				audioToPlayOnHit.Play();
			}
			var count = prefabsToSpawnOnHit.Length;
			if ( count > 0 ) {
				var transformToSpawn = prefabsToSpawnOnHit[Random.Range( 0, count )];
				// Spawned at the prefab's own stored position, not at the item's.
				Instantiate( transformToSpawn );
			}
			Destroy( gameObject );
		}
	}
}
