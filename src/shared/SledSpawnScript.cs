/*
 * Spawns a random prefab on a random lane at random intervals between spawnMinInterval and
 * spawnMaxInterval seconds. During the countdown it skips the spawn but still reschedules. The
 * spawn z is offset by the lane index so lanes layer in depth.
 */
using UnityEngine;

namespace com.galdeno.santaquest.shared {

    public sealed class SledSpawnScript : MonoBehaviour {

        public SledGame game;

        public Transform spawnParent;

        public GameObject[] objectPrefabs;

        private Vector3 objPosition;

        private int y_track;

        public float spawnMinInterval = 1.0f;

        public float spawnMaxInterval = 2.0f;


        /// <summary>
        /// Use this for initialization
        /// </summary>
        private void Start() {

            if ( game == null ) {
                game = (SledGame)FindObjectOfType( typeof( SledGame ) );
            }

            objPosition = new Vector3( transform.position.x, 0, 0.04f );

            Spawn();
        }

        private void Spawn() {
            y_track = Random.Range( 0, game.y_positions.Length );
            objPosition.y = game.y_positions[ y_track ];
            // Lane 3 gets z 0.04 - 3 = -2.96. z is reset to 0.04 after each call so the offsets do
            // not build up.
            objPosition.z -= y_track;
            if ( !game.countingDown ) {
                GameObject spawned = (GameObject)Instantiate( objectPrefabs[Random.Range( 0, objectPrefabs.Length )], objPosition, Quaternion.identity );
                spawned.transform.parent = spawnParent;
            }
            objPosition.z = 0.04f;
            Invoke( "Spawn", Random.Range( spawnMinInterval, spawnMaxInterval ) );
        }

        /// <summary>
        /// Update is called once per frame
        /// </summary>
        private void Update() {
        }
    }
}
