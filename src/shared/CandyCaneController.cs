/*
 * Moves a player sprite between the game's lanes on swipes and reacts to the gates and powerups it
 * touches. Swipes go to CandyCaneGame.Move, and each frame the sprite is placed at the lane the
 * game reports, with its animator given the game's current direction. On trigger contact it
 * scores, counts misses or starts a powerup, then destroys the touched mover.
 */
using UnityEngine;

namespace com.galdeno.santaquest.shared
{
    public class CandyCaneController : MonoBehaviour
    {
        [SerializeField]
        private CandyCaneGame game;
        [SerializeField]
        private int pointsPerGate = 2000;
        [SerializeField]
        private AudioSource touchPowerupGate;
        [SerializeField]
        private AudioSource touchRegularGate;

        private Swipe swipe;
        /// <summary>
        /// Id of the last gate passed; a checker carrying a different id counts as a miss.
        /// </summary>
        private int mostRecentGateId = 0;

        void Start()
        {
            if (game == null)
                game = (CandyCaneGame)FindObjectOfType(typeof(CandyCaneGame));

            swipe = new Swipe();
        }

        void Update()
        {
            swipe.Update();
            switch (swipe.value)
            {
                case Swipe.Value.Up:
                    game.Move(1);
                    break;
                case Swipe.Value.Down:
                    game.Move(-1);
                    break;
            }

            // Depth follows the lane: lane 3 sits at z -0.5, lane 0 at z -3.5.
            gameObject.transform.position = new Vector3(gameObject.transform.position.x, game.y_positions[game.y_track], -0.5f - (3 - game.y_track));
            gameObject.GetComponent<Animator>().SetInteger("direction", game.currentDirection);
        }

        void OnTriggerEnter(Collider other)
        {
            if (game.countingDown)
                return;

            CandyCaneMoverScript moverScript = other.GetComponent<CandyCaneMoverScript>();
            if (moverScript == null) { return; }
            switch (other.tag)
            {
                case "checker":
                    // The spawner gives a gate and its trailing checker the same id, so a matching
                    // id means the gate was hit before its checker arrived.
                    if (mostRecentGateId != moverScript.id)
                    {
                        game.missedGatesCounter++;
                        // With missedGatesPerLife at 3, the third miss costs a life and the
                        // counter starts over.
                        if (game.missedGatesCounter >= game.missedGatesPerLife)
                        {
                            game.missedGatesCounter = 0;
                            game.LoseLife();
                        }
                        ScoreUp.ShowString(other.transform.position, "MISS", Color.yellow);
                    }
                    Debug.Log("catcher # " + moverScript.id);
                    touchPowerupGate.Play();
                    break;
                case "item":
                    mostRecentGateId = moverScript.id;
                    game.AddToScore(pointsPerGate);
                    touchRegularGate.Play();
                    Debug.Log("hit gate# " + moverScript.id);
                    break;
                case "powerup_multiplier":
                    game.Start1UpPowerup();
                    touchPowerupGate.Play();
                    break;
                case "powerup_score":
                    game.StartMultiplierPowerup();
                    touchPowerupGate.Play();
                    break;
                case "powerup_speed":
                    game.StartSpeedUp();
                    touchPowerupGate.Play();
                    break;
                case "powerup_straight":
                    game.StartStraightPowerup();
                    touchPowerupGate.Play();
                    break;
            }
            // Every contact that reaches here, including tags not listed above, destroys the
            // touched mover.
            moverScript.OnHit();
        }
    }
}
