/*
 * Keeps spawning random prefabs in random lanes at random gaps between spawnMinInterval and
 * spawnMaxInterval, and gives each item-tagged spawn a trailing checker with the same id. Spawn
 * reschedules itself through Invoke, so the one call in Start keeps it running.
 */
using UnityEngine;

namespace com.galdeno.santaquest.shared
{
    public sealed class CandyCaneSpawnScript : MonoBehaviour
    {
        public CandyCaneGame game;
        public Transform spawnParent;
        public GameObject[] objectPrefabs;
        public float spawnMinInterval = 1;
        public float spawnMaxInterval = 2;
        public GameObject checkerPrefab;

        private Vector3 objPosition;
        private Vector3 checkerPosition;
        private int y_track;
        private GameObject spawned;

        void Start()
        {
            if (game == null)
                game = (CandyCaneGame)FindObjectOfType(typeof(CandyCaneGame));

            objPosition = new Vector3(transform.position.x, 0, 0.04f);
            // The checker starts 2 units right of the gate, so as both move left it follows the
            // gate.
            checkerPosition = new Vector3(objPosition.x + 2, 0, 0);

            Spawn();
        }

        void Spawn()
        {
            if (!game.countingDown)
            {
                // Int Random.Range excludes the top, so lanes 0 to 3 are picked.
                y_track = Random.Range(0, game.y_positions.Length);
                objPosition.y = game.y_positions[y_track];
                // Nearer lanes go further forward: lane 0 ends at z -3.96, lane 3 at -0.96; z is
                // reset below for the next spawn.
                objPosition.z -= (4 - y_track);
                spawned = (GameObject)Instantiate(objectPrefabs[Random.Range(0, objectPrefabs.Length)], objPosition, Quaternion.identity);
                spawned.transform.parent = spawnParent;

                // The float range cast to int gives an id from 1 to 999999; the controller matches
                // gate and checker by it.
                int random_id = (int)Random.Range(1, 1000000f);
                spawned.GetComponent<CandyCaneMoverScript>().id = random_id;
                if (spawned.tag == "item")
                {
                    spawned = (GameObject)Instantiate(checkerPrefab, checkerPosition, Quaternion.identity);
                    spawned.transform.parent = spawnParent;
                    spawned.GetComponent<CandyCaneMoverScript>().id = random_id;
                }

                objPosition.z = 0.04f;
            }
            // Rescheduled even during the countdown, so spawning restarts by itself once it ends.
            Invoke("Spawn", Random.Range(spawnMinInterval, spawnMaxInterval));
        }
    }
}
