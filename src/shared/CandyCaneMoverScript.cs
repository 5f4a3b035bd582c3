/*
 * Slides an object left at a rate tied to the game's speed and records which lane it started in.
 */
using UnityEngine;

namespace com.galdeno.santaquest.shared
{
    public sealed class CandyCaneMoverScript : MonoBehaviour
    {
        public CandyCaneGame game;
        public int y_track = 0;
        public int id = 0;

        void Start()
        {
            if (game == null)
                game = (CandyCaneGame)FindObjectOfType(typeof(CandyCaneGame));

            float y = transform.position.y;
            for (int i = 0; i < game.y_positions.Length; i++)
            {
                // Needs an exact float match with a lane height; otherwise y_track stays 0.
                if (y == game.y_positions[i])
                {
                    y_track = i;
                    break;
                }
            }
        }

        void Update()
        {
            // At speed 1 this is 40 units per second; at 2, 80.
            transform.position += new Vector3(game.speed * -40f * Time.deltaTime, 0, 0);
        }

        public void OnHit()
        {
            Destroy(gameObject);
        }
    }
}
