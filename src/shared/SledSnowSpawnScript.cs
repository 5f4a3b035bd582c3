/*
 * Spawns a random snow prefab at this spawner's x and y every SpawnInterval seconds. It does so
 * only after something has left the spawner's trigger since the last spawn. Spawn reschedules
 * itself through Invoke, and the trigger callbacks set the readiness flag.
 */
using UnityEngine;

namespace com.galdeno.santaquest.shared {

    public sealed class SledSnowSpawnScript : MonoBehaviour {

        public SledGame game;

        public Transform spawnParent;

        public GameObject[] objectPrefabs;

        public float SpawnInterval = 0.5f;

        private bool readyToSpawn = true;

        private Vector3 objPosition;

        /// <summary>
        /// Use this for initialization
        /// </summary>
        private void Start() {

            if ( game == null ) {
                game = (SledGame)FindObjectOfType( typeof( SledGame ) );
            }

            // Every snow piece uses z 0.1.
            objPosition = new Vector3( transform.position.x, transform.position.y, 0.1f );

            Spawn();
        }

        private void Spawn() {

            if ( readyToSpawn ) {
                GameObject snow = (GameObject)Instantiate( objectPrefabs[Random.Range( 0, objectPrefabs.Length )], objPosition, Quaternion.identity );
                snow.transform.parent = spawnParent;

                // Cleared right after spawning, so nothing more appears until OnTriggerExit fires.
                readyToSpawn = false;
            }

            Invoke( "Spawn", SpawnInterval );
        }

        private void OnTriggerStay( Collider other ) {
            readyToSpawn = false;
        }

        private void OnTriggerExit( Collider other ) {
            readyToSpawn = true;
        }
    }
}
