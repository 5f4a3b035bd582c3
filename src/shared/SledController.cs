/*
 * Moves the player's sled between lanes. Each frame a Swipe is polled: an up swipe lowers the
 * shared game.y_track and a down swipe raises it. The track is then clamped into the y_positions
 * range, and the sled is placed at that lane's height.
 */
using UnityEngine;

namespace com.galdeno.santaquest.shared {

    public class SledController : MonoBehaviour {

		[SerializeField]
        private SledGame game;

        private Swipe swipe;

        /// <summary>
        /// Use this for initialization
        /// </summary>
        private void Start() {

            if ( game == null ) {
                game = (SledGame)FindObjectOfType( typeof( SledGame ) );
            }

            swipe = new Swipe();
        }

        /// <summary>
        /// Update is called once per frame
        /// </summary>
        private void Update() {

            swipe.Update();

            switch ( swipe.value ) {

                case Swipe.Value.Up:
                    game.y_track--;
                    break;

                case Swipe.Value.Down:
                    game.y_track++;
                    break;

            }

            // The clamp runs after the swipe, so swiping past the first or last lane leaves the
            // sled on that lane.
            if ( game.y_track < 0 ) {
                game.y_track = 0;
            }

            if ( game.y_track >= game.y_positions.Length ) {
                game.y_track = game.y_positions.Length - 1;
            }

            // Depth drops by one per track, so track 2 gives z = -0.5 - 2 = -2.5 and each lane
            // sits at its own depth.
            transform.position = new Vector3( transform.position.x, game.y_positions[game.y_track], -0.5f - game.y_track );
        }
    }
}
