/*
 * Scrolls this object's texture sideways in step with the sled game's speed. It adds speed times
 * frame time to a wrapped offset each frame and writes it to the material's main texture offset.
 * Start stores the instance in the static current and finds a SledGame if none was assigned.
 */
using UnityEngine;

namespace com.galdeno.santaquest.shared {

    public class BackgroundScrollerScript : MonoBehaviour {

        public SledGame game;

        public float speed;

        public static BackgroundScrollerScript current;

        /// <summary>
        /// Horizontal texture offset; one is subtracted once it passes 1, so 1.3 becomes 0.3.
        /// </summary>
        private float pos;

        /// <summary>
        /// Use this for initialization
        /// </summary>
        void Start() {

            current = this;

            if ( game == null ) {
                game = (SledGame)FindObjectOfType( typeof( SledGame ) );
            }
        }

        /// <summary>
        /// Update is called once per frame
        /// </summary>
        private void Update() {
        
            float gameSpeed = game.speed;
            pos += gameSpeed * Time.deltaTime;
            if ( pos > 1f ) {
                pos--;
            } 
            renderer.material.mainTextureOffset = new Vector2( pos, 0 );
        }
    }
}
