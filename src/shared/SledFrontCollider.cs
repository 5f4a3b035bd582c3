/*
 * Decides what happens when the sled runs into something. A collider counts only if it carries a
 * SledMoverScript, is in the sled's current lane, and the countdown is over. Its tag then picks
 * the effect. Gifts score through AddToScore. Obstacles call HitObstacle, and when no net is
 * active they also play crash feedback, swap the kick sprite for the collide sprite for half a
 * second, and may throw out a gift. Each powerup tag calls its matching SledGame method. Anything
 * not tagged snow is destroyed afterwards.
 */
using UnityEngine;

namespace com.galdeno.santaquest.shared {

    public class SledFrontCollider : MonoBehaviour {

        [SerializeField]
        private SledGame game;

        public Transform spawnParent;

        public GameObject[] objectPrefabs;

        /// <summary>
        /// Base points per gift; AddToScore multiplies this by the game's current multiplier.
        /// </summary>
        [SerializeField]
        private int pointsPerPickup = 1000;

        [SerializeField]
        private ParticleSystem itemEffect;

        [SerializeField]
        private ParticleSystem obstacleEffect;
        
        [SerializeField]
        private Animator kick;

        [SerializeField]
        private Animator collide;

        [SerializeField]
        private AudioSource pickupGiftSound;

        [SerializeField]
        private AudioSource pickupPowerupSound;
        
        [SerializeField]
        private AudioSource crashSound;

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
        }

        private void OnTriggerEnter( Collider other ) {

            SledMoverScript sledMoverScript = other.GetComponent<SledMoverScript>();
            if ( sledMoverScript == null ) {
                return;
            }
            // Each mover records its lane index in Start, so objects in other lanes pass by the
            // sled untouched.
            if ( sledMoverScript.y_track != game.y_track ) {
                return;
            }
            if ( game.countingDown ) {
                return;
            }
            if ( other.tag == "item" ) {
                game.AddToScore( pointsPerPickup );
                itemEffect.Play();
                pickupGiftSound.Play();
            } else if ( other.tag == "obstacle" ) {
                game.HitObstacle();

                // HitObstacle returns early while the net is active, and this check skips the
                // crash feedback in that same case.
                if ( !game.isNet ) {

                    obstacleEffect.Play();
                    crashSound.Play();

                    kick.GetComponent<SpriteRenderer>().enabled = false;
                    collide.GetComponent<SpriteRenderer>().enabled = true;
                    // ResetKickAnimation is called by name after 0.5 seconds to restore the two
                    // sprites.
                    Invoke("ResetKickAnimation", 0.5f);

                    // This is checked after HitObstacle has already removed a gift, so a gift is
                    // thrown only if one is left: with 3 gifts the count becomes 2 and one is
                    // thrown, but with 1 gift the count becomes 0 and none is.
                    if ( game.NumGiftsInSled > 0 ) {
                        EjectGift();
                    }
                }
            } else if ( other.tag == "powerup_score" ) {
                game.MultiplierUp();
                itemEffect.Play();
                pickupPowerupSound.Play();
            }

            // These powerup checks stand outside the if/else chain above, but each tests a
            // different tag, so at most one branch runs per contact.
            if ( other.tag == "powerup_speed" ) {
                game.SpeedUp();
                itemEffect.Play();
                pickupPowerupSound.Play();
            }

            if ( other.tag == "powerup_net" ) {
                game.SetNet();
                itemEffect.Play();
                pickupPowerupSound.Play();
            }

            if ( other.tag == "powerup_life" ) {
                // Lives are capped at 3 here, and the label is refreshed even when the cap blocks
                // the gain.
                if ( game.lives < 3 ) {
                    game.lives++;
                }
                game.ShowLives();
                itemEffect.Play();
                pickupPowerupSound.Play();
            }

            // Snow survives contact; every other object that got this far is removed, including
            // untagged ones.
            if ( other.tag != "snow" ) {
                Destroy( other.gameObject );
            }
        }

        /// <summary>
        /// Spawns a random prefab at the sled's x and y with z -10, places it under spawnParent,
        /// and turns on physics so an upward force of 700 tosses it clear.
        /// </summary>
        private void EjectGift() {

            Vector3 position = transform.position;
            position.z = -10;
            GameObject gift = (GameObject)Instantiate( objectPrefabs[Random.Range( 0, objectPrefabs.Length )], position, Quaternion.identity );
            gift.transform.parent = spawnParent;
            gift.GetComponentInChildren<Rigidbody>().isKinematic = false;
            gift.GetComponentInChildren<Rigidbody>().useGravity = true;
            gift.GetComponentInChildren<Rigidbody>().AddForce( new Vector3( 0, 700, 0 ) );
        }

		private void ResetKickAnimation() {
			kick.GetComponent<SpriteRenderer>().enabled = true;
			collide.GetComponent<SpriteRenderer>().enabled = false;
		}
	}
}
