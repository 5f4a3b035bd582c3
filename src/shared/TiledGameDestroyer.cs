/*
 * Catches objects that get past the catcher. Every TiledGameItem in the entering object and its
 * children is reported to the game as missed, and then the object is destroyed.
 */
using UnityEngine;

namespace com.galdeno.santaquest.shared {

	public sealed class TiledGameDestroyer : MonoBehaviour {

		[SerializeField]
		private TiledGame game;

		private void Start() {
			if ( game == null ) {
				game = (TiledGame)FindObjectOfType( typeof( TiledGame ) );
			}
		}

		private void OnTriggerEnter( Collider otherCollider ) {
			TiledGameItem[] tiledGameItems = otherCollider.GetComponentsInChildren<TiledGameItem>();
			var count = tiledGameItems.Length;
			for ( var i = 0; i < count; i++ ) {
				game.OnMiss( tiledGameItems[i] );
			}
			Destroy( otherCollider.gameObject );
		}
	}
}
