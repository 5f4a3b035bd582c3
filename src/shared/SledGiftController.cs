/*
 * Shows this sprite only while the game's gift count lies in the inclusive range from
 * MinGiftsToShow to MaxGiftsToShow, checked every frame. With the defaults, one or two gifts show
 * it, and zero or three hide it.
 */
using UnityEngine;

namespace com.galdeno.santaquest.shared {

    public class SledGiftController : MonoBehaviour {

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
        }
    }
}
