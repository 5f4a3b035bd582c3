/*
 * Shows this sprite while the gift count lies in the inclusive Min to Max range, but only while
 * the game's net powerup is active. With the defaults, it shows with the net on and one or two
 * gifts.
 */
using UnityEngine;

namespace com.galdeno.santaquest.shared {

    public class SledNetController : MonoBehaviour {

		[SerializeField]
        private SledGame game;

        public int MinGiftsToShow = 1;

        public int MaxGiftsToShow = 2;

        /// <summary>
        /// Use this for initialization
        /// </summary>
        private void Start() {
            if ( game == null ) {
                game = (SledGame)FindObjectOfType( typeof( SledGame ) );
            }
        }

        /// <summary>
        /// Update is called once per frame
        /// </summary>
        private void Update() {
            if ( game.NumGiftsInSled < MinGiftsToShow || game.NumGiftsInSled > MaxGiftsToShow ) {
                GetComponent<SpriteRenderer>().enabled = false;
            } else {
                GetComponent<SpriteRenderer>().enabled = true;
            }

            // This runs after the range check, so it overrides that check.
            if ( !game.isNet ) {
                GetComponent<SpriteRenderer>().enabled = false;
            }
        }
    }
}
