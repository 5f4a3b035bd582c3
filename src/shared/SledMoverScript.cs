/*
 * Moves a spawned object left at game.speed times 40 units per second and records which lane it is
 * on. Destroying it also destroys its parent.
 */
using UnityEngine;

namespace com.galdeno.santaquest.shared {

	public sealed class SledMoverScript : MonoBehaviour {

		public SledGame game;

		public int y_track;

		/// <summary>
		/// Use this for initialization
		/// </summary>
		private void Start() {
			if ( game == null ) {
				game = (SledGame)FindObjectOfType( typeof( SledGame ) );
			}

			float y_pos = transform.position.y;

			// The comparison is exact, so a y that matches no lane height leaves y_track at 0.
			for ( int i = 0; i < game.y_positions.Length; i++ ) {
				if ( y_pos == game.y_positions[i] ) {
					y_track = i;
					break;
				}
			}
		}

		void Update() {
			transform.position = transform.position + new Vector3( game.speed * -40.0f * Time.deltaTime, 0, 0 );
		}

		public void OnHit() {
			Destroy( gameObject );
		}

		private void OnDestroy() {
			Destroy( transform.parent.gameObject );
		}
	}
}
