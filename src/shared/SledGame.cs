/*
 * Holds the sled game's rules and on-screen state: score, multiplier, lives, gift count, lane
 * heights, and the timed speed, net and multiplier powerups. Collision scripts call AddToScore,
 * HitObstacle and the powerup methods. OnHit and OnMiss apply chain-based scoring for
 * TiledGameItem catches. Update eases the displayed score toward the real one and handles Escape.
 * Pause and Resume work through Time.timeScale and save the previous scale so resuming restores
 * it. Losing the last life opens the game-over menu, pauses, unlocks score achievements and
 * submits the score.
 */
using UnityEngine;
using System.Collections;

namespace com.galdeno.santaquest.shared {

	public sealed class SledGame : Game {

		/// <summary>
		/// Starting lives; Awake copies this into startingLives so OnRevive can restore it.
		/// </summary>
		public int lives = 1;

		public int MaxNumGiftsInSled = 10;

		/// <summary>
		/// Gifts held. AddToScore raises it up to MaxNumGiftsInSled, HitObstacle lowers it, and
		/// other scripts read it to choose which sprites to show.
		/// </summary>
		public int NumGiftsInSled;

		[SerializeField]
		private int basePointsPerCatch = 50;

		[SerializeField]
		private int basePointsPerMiss = 10;

		[SerializeField]
		private int scoreDisplayBaseIncreaseSpeed = 100;

		[SerializeField]
		private int scoreDisplayBaseDecreaseSpeed = 20;

		[SerializeField]
		private int olympianScore = 1000000;

		[SerializeField]
		private int veteranScore = 500000;

		[SerializeField]
		private int competentScore = 250000;

		[SerializeField]
		private float baseSpeed = 50f;

		[SerializeField]
		private float fastSpeed = 100f;

		[SerializeField]
		private float slowDuration = 30f;

		[SerializeField]
		private float slowTimeScale = 0.5f;

		[SerializeField]
		private float netDuration = 10f;

		/// <summary>
		/// Height of each lane, indexed by track. SledSpawnScript places objects at these heights,
		/// and SledMoverScript finds an object's lane by exact equality with them.
		/// </summary>
		public float[] y_positions = new float[] { 4.61f, 2.92f, 1.23f, -0.42f };

		[SerializeField]
		private float speedUpDuration = 10f;

		[SerializeField]
		private float speedUpIncrement = 0.25f;

		[SerializeField]
		private float multiplierDuration = 10f;

		[SerializeField]
		private JohnDunsworth johnDunsworth;

		[SerializeField]
		private AudioClip[] crashVoiceClips;

		[SerializeField]
		private AudioClip[] pickupVoiceClips;

		[SerializeField]
		private SledGameCatcher catcher;

		[SerializeField]
		private UILabel scoreLabel;

		[SerializeField]
		private UILabel multiplierLabel;

		[SerializeField]
		private UILabel livesLabel;

		[SerializeField]
		private UILabel livesUnitLabel;

		[SerializeField]
		private GameObject pausedMenu;

		[SerializeField]
		private GameObject gameOverMenu;

		[SerializeField]
		private GameObject sled;

		[SerializeField]
		private GameObject johnCollide;

		[SerializeField]
		private GameObject johnRun;

		private int startingLives;

		private int score;
	
		/// <summary>
		/// Score shown on the label; it trails score and catches up in Update.
		/// </summary>
		private int displayedScore;

		private int multiplier = 1;

		/// <summary>
		/// Multiplier that sets how fast the displayed score rolls; it is reset to multiplier once
		/// the display has caught up.
		/// </summary>
		private int rolloverMultiplier = 1;

		private int chainLength;

		private int numCatchesSinceStart;

		/// <summary>
		/// Id of the previous catch; a Normal catch with the same id extends the chain. Starts at
		/// int.MinValue.
		/// </summary>
		private int lastCatchableID = int.MinValue;

		private float normalTimeScale;

		private float timeScaleBeforePause;

		public float speed;

		private bool slow;

		private float baseSlowTimeScale;

		private float fastTimeScale;
	
		public bool isNet;

		public int y_track;

		private void Awake() {

			startingLives = lives;

			if ( johnDunsworth == null ) {
				johnDunsworth = (JohnDunsworth)FindObjectOfType( typeof( JohnDunsworth ) );
			}

			if ( catcher == null ) {
				catcher = (SledGameCatcher)FindObjectOfType( typeof( SledGameCatcher ) );
			}

			pausedMenu.SetActive( false );
			gameOverMenu.SetActive( false );
			// Both scales start at whatever time scale is active on load; OnDestroy puts
			// normalTimeScale back.
			fastTimeScale = normalTimeScale = Time.timeScale;
			baseSlowTimeScale = slowTimeScale;
			speed = baseSpeed;

			CountDown();
		}

		protected override void Update() {
			base.Update();
			// The score roll stops while paused (time scale 0) and during the countdown.
			if ( Time.timeScale > 0 && !countingDown ) {
				if ( displayedScore == score ) {
					rolloverMultiplier = multiplier;
				} else {
					float baseScoreDisplaySpeed;
					if ( displayedScore < score ) {
						baseScoreDisplaySpeed = scoreDisplayBaseIncreaseSpeed;
					} else {
						baseScoreDisplaySpeed = scoreDisplayBaseDecreaseSpeed;
					}
					// For example, rising with a base of 100, rollover 2 and a 0.02 s frame gives
					// 4 points per frame.
					float delta = baseScoreDisplaySpeed * rolloverMultiplier * Time.deltaTime;
					// MoveTowards never overshoots, so the display lands exactly on score; it moves at
					// least one point a frame, since the cast drops a smaller step.
					displayedScore = (int)Mathf.MoveTowards( displayedScore, score, Mathf.Max( 1f, delta ) );
					ShowScore();
				}
			}
			// Escape toggles pause through the same path as the on-screen pause button.
			if ( Input.GetKeyUp( KeyCode.Escape ) ) {
				OnPauseButton();
			}
		}
	
		private void OnDestroy() {
			// Stopping the flash coroutines and restoring the time scale here keeps a pause from
			// outlasting this object.
			StopAllCoroutines();
			Time.timeScale = normalTimeScale;
		}

		public void OnPauseButton() {
			// With no lives left, the game-over menu is showing and the game is already paused, so
			// the button does nothing.
			if ( lives < 1 ) {
				return;
			}
			if ( Time.timeScale == 0 ) {
				Resume();
				pausedMenu.SetActive( false );
			} else {
				Pause();
				pausedMenu.SetActive( true );
			}
		}

		public override void Pause() {
			if ( Time.timeScale == 0 ) {
				return;
			}
			// Saved so Resume restores whatever scale was active, not just 1.
			timeScaleBeforePause = Time.timeScale;
			Time.timeScale = 0;
		}

		public override void Resume() {
			if ( Time.timeScale > 0 ) {
				return;
			}
			Time.timeScale = timeScaleBeforePause;
		}

		public override void OnRevive() {
			catcher.enabled = true;
			gameOverMenu.SetActive( false );
			Resume();
			// Restores the lives captured in Awake, after re-enabling the catcher and closing the
			// game-over menu.
			lives = startingLives;
			ShowLives();
		}

		public void OnHit( TiledGameItem item ) {
			int id = item.id;
			// This local holds the multiplier from before this catch. The points below and the
			// rollover update use it, while this.multiplier receives the new value.
			int multiplier = this.multiplier;
			switch ( item.type ) {
				
				case TiledGameItem.Type.LoseLife:
					LoseLife();
					lastCatchableID = id;
					break;

				case TiledGameItem.Type.GainLife:
					lives++;
					ShowLives();
					break;

				case TiledGameItem.Type.Slow:
					StopCoroutine( "SlowDown" );
					StartCoroutine( "SlowDown" );
					break;
				
				default:
					int deltaScore = basePointsPerCatch * multiplier;
					score += deltaScore;
					bool good;
					// chainLength is 0 only before the first catch. After that, repeating the last
					// id adds the chain length to the multiplier and grows the chain (chain 1
					// gives +1, chain 2 gives +2). A new id adds 2 minus the chain length squared
					// and resets the chain to 1 (chain 1 gives +1, chain 2 gives -2, floored at
					// 1). A step counts as good when the change is not negative.
					if ( chainLength < 1 ) {
						good = this.multiplier <= 1;
						this.multiplier = 1;
						chainLength = 1;
					} else if ( id == lastCatchableID ) {
						good = true;
						this.multiplier += chainLength;
						chainLength++;
					} else {
						var deltaMultiplier = 2 - chainLength * chainLength;
						good = deltaMultiplier >= 0;
						this.multiplier += deltaMultiplier;
						if ( this.multiplier < 1 ) {
							this.multiplier = 1;
						}
						chainLength = 1;
					}
					ScoreUp.ShowDeltaScoreAndMultiplier( item.transform.position, deltaScore, this.multiplier, good );
					lastCatchableID = id;
					break;
			}
			numCatchesSinceStart++;
			// Raising rollover with the pre-catch multiplier makes the score display speed up
			// straight away.
			if ( multiplier > rolloverMultiplier ) {
				rolloverMultiplier = multiplier;
			}
			ShowMultiplier();
		}

		public void OnMiss( TiledGameItem item ) {
			switch ( item.type ) {
				case TiledGameItem.Type.Goal:
					LoseLife();
					break;
				case TiledGameItem.Type.LoseLife:
					break;
				default:
					// A miss costs basePointsPerMiss times the multiplier, for example 10 × 3 = 30
					// at 3x. The score is floored at 0, and the multiplier drops by one to a
					// minimum of 1.
					int deltaScore = -basePointsPerMiss * multiplier;
					score += deltaScore;
					if ( score < 0 ) {
						score = 0;
					}
					multiplier--;
					if ( multiplier < 1 ) {
						multiplier = 1;
					}
					Vector3 position = item.transform.position;
					// The popup is lined up with the catcher's x rather than the item's.
					position.x = catcher.transform.position.x;
					ScoreUp.ShowDeltaScoreAndMultiplier( position, deltaScore, multiplier, false );
					ShowMultiplier();
					break;
			}
		}

		private void LoseLife() {
			multiplier = 1;
			ShowMultiplier();
			lives--;
			ShowLives();
			// On the last life: show the exact final score with no roll, pause, unlock
			// achievements and submit the score.
			if ( lives < 1 ) {
				gameOverMenu.SetActive( true );
				displayedScore = score;
				ShowScore();
				Pause();

                // The thresholds are checked independently with strict greater-than, so a score of
                // 600000 unlocks both the competent and veteran achievements.
                if ( score > competentScore ) {
                    SocialHelper.UnlockAchievement(AchievementID.CompetentSledSlider);
                }
                if ( score > veteranScore ) {
                    SocialHelper.UnlockAchievement(AchievementID.VeteranSledSlider);
                }
                if ( score > olympianScore ) {
                    SocialHelper.UnlockAchievement(AchievementID.OlympianSledSlider);
                }
				SocialHelper.SubmitScore( GameID.SledSliding, score );
			}
			// Each sprite blinks 15 times, 0.1 s on and 0.1 s off, for about 3 seconds in total.
			StartCoroutine( FlashSprite( sled ) );
			StartCoroutine( FlashSprite( johnCollide ) );
			StartCoroutine( FlashSprite( johnRun ) );
		}

		public void AddToScore( int amount ) {

			johnDunsworth.SayAnyOne( pickupVoiceClips, false );

			// For example, 1000 points at 3x adds 3000.
			int deltaScore = amount * multiplier;
			score += deltaScore;

			NumGiftsInSled++;
			// The gift count saturates at MaxNumGiftsInSled, which is 10 by default.
			if ( NumGiftsInSled > MaxNumGiftsInSled ) {
				NumGiftsInSled = MaxNumGiftsInSled;
			}

			ShowScore();
		}

		public void HitObstacle() {

			// While the net is active an obstacle has no effect at all.
			if ( isNet ) {
				return;
			}

			johnDunsworth.SayAnyOne( crashVoiceClips, true );

			// A gift in the sled absorbs the hit; only an empty sled costs a life.
			if ( NumGiftsInSled == 0 ) {

				LoseLife();
				ShowLives();

			} else {
				NumGiftsInSled--;
			}
		}

		private void ShowScore() {
			// The label is blue while the display is coming down toward a lower score, and red
			// otherwise.
			if ( displayedScore > score ) {
				scoreLabel.color = Color.blue;
			} else {
				scoreLabel.color = Color.red;
			}
			scoreLabel.text = string.Format( "{0:n0}", displayedScore );
		}

		private void ShowMultiplier() {
			multiplierLabel.text = string.Format( "{0:n0}x", multiplier );
		}

		public void SetNet() {

			johnDunsworth.SayAnyOne( pickupVoiceClips, false );

			isNet = true;
			// Cancelling the pending RemoveNet first means a second net pickup restarts the full
			// netDuration.
			CancelInvoke( "RemoveNet" );
			Invoke( "RemoveNet", netDuration );
		}

		public void RemoveNet() {
			isNet = false;
		}

		public void SpeedUp() {

			johnDunsworth.SayAnyOne( pickupVoiceClips, false );

			speed = fastSpeed;
			// As with the net, a fresh pickup restarts the speed-up timer instead of keeping the
			// old one.
			CancelInvoke( "SpeedResume" );
			Invoke( "SpeedResume", speedUpDuration );
		}

		private void SpeedResume() {
			speed = baseSpeed;
		}

		public void MultiplierUp() {

			johnDunsworth.SayAnyOne( pickupVoiceClips, false );

			if ( multiplier < 4 ) {
				multiplier++;
			}
			// Each pickup schedules its own MultiplierDown without cancelling earlier ones, so two
			// pickups bring the multiplier down by two steps at separate times.
			Invoke( "MultiplierDown", multiplierDuration );
			ShowMultiplier();
		}

		private void MultiplierDown() {
			if ( multiplier > 1 ) {
				multiplier--;
			}
			ShowMultiplier();
		}

		public void ShowLives() {
			livesLabel.text = string.Format( "{0:n0}", lives );
            // The singular word is used only for exactly one life; zero and two or more use the
            // plural.
            livesUnitLabel.text = lives == 1 ? "Life" : "Lives";
		}

		private IEnumerator FlashSprite( GameObject flasher ) {
			// The colour is copied so only its alpha changes, and it ends at alpha 1 so the object
			// is left visible.
			Color colour = flasher.renderer.material.color;
			for ( var i = 0; i < 15; i++ ) {
				colour.a = 1;
				flasher.renderer.material.color = colour;
				yield return new WaitForSeconds( 0.1f );
				colour.a = 0;
				flasher.renderer.material.color = colour;
				yield return new WaitForSeconds( 0.1f );
			}
			colour.a = 1;
			flasher.renderer.material.color = colour;
		}
	}
}
