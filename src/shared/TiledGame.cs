/*
 * Runs a round of the catching game on top of Game. It scores item hits and misses, tracks lives
 * and a chain-based multiplier, and rolls a displayed score toward the real one. Touches are
 * raycast into the scene and routed to OnHit. Game speed lives in Time.timeScale, which three
 * parts share: SpeedUp raises it on a steady rhythm, SlowDown lowers it for a while, and Pause and
 * Resume save and restore it. Losing the last life pauses play, unlocks score achievements and
 * submits the score; OnRevive restores lives but keeps the score.
 */
using System.Collections;

using UnityEngine;

namespace com.galdeno.santaquest.shared
{
    public sealed class TiledGame : Game
    {
        /// <summary>
        /// Copy of the inspector lives value, taken in Awake and restored by OnRevive.
        /// </summary>
        private int startingLives;
		
		[SerializeField]
		private int lives = 3;
		
		[SerializeField]
		private int basePointsPerCatch = 50;
		
		[SerializeField]
		private int basePointsPerMiss = 10;
		
		private int score;
		
		private int displayedScore;
		
		[SerializeField]
		private int scoreDisplayBaseIncreaseSpeed = 100; // per second
		
		[SerializeField]
		private int scoreDisplayBaseDecreaseSpeed = 20; // per second
		
		private int multiplier = 1;

		/// <summary>
		/// Speed factor for the rolling display. It is raised to the largest multiplier in effect
		/// during a run of catches and reset to the current multiplier once the display catches up.
		/// </summary>
		private int rolloverMultiplier = 1;
		
		[SerializeField]
		private GameID gameID;
		
		[SerializeField]
		private AchievementID olympianAchievement;
		
		[SerializeField]
		private AchievementID veteranAchievement;
		
		[SerializeField]
		private AchievementID competentAchievement;
		
		[SerializeField]
		private int olympianScore = 1000000;

		[SerializeField]
		private int veteranScore = 500000;

		[SerializeField]
		private int competentScore = 250000;
		
		private int chainLength;
		
		private int lastCatchableID = int.MinValue;
		
		private int numCatchesSinceStart; // useful for debugging, e.g., by setting on Goals

		private float normalTimeScale;

		private float timeScaleBeforePause;

		private bool slow;

		[SerializeField]
		private float slowDuration = 30;
		
		[SerializeField]
		private float slowTimeScale = 1f / 2f;

		private float baseSlowTimeScale;

		[SerializeField]
		private float speedUpInterval = 10;

		[SerializeField]
		private float speedUpIncrement = 0.1f;

		private float fastTimeScale;
		
		[SerializeField]
		private TiledGameCatcher catcher;
		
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
		
		
		
		#region Initialization

        private void Awake()
        {
			startingLives = lives;

			if(catcher == null)
			{
				catcher = (TiledGameCatcher)FindObjectOfType(typeof(TiledGameCatcher));
			}

			pausedMenu.SetActive(false);
			gameOverMenu.SetActive(false);
			
			// Time scale at load: normalTimeScale is restored on destroy, and fastTimeScale is the
			// speed that SpeedUp raises.
			fastTimeScale = normalTimeScale = Time.timeScale;
			baseSlowTimeScale = slowTimeScale;
			
			StartCoroutine("SpeedUp");
        }

		private void Start()
		{
			CountDown();
		}

        #endregion



		#region Update
		
		protected override void Update()
		{
			base.Update();
			
			if(Time.timeScale > 0 && !countingDown)
			{
				if(displayedScore == score)
				{
					rolloverMultiplier = multiplier;
				}
				else
				{
					float baseScoreDisplaySpeed;
					if(displayedScore < score)
					{
						baseScoreDisplaySpeed = scoreDisplayBaseIncreaseSpeed;
					}
					else
					{
						baseScoreDisplaySpeed = scoreDisplayBaseDecreaseSpeed;
					}

					// Example: rising at 100 per second with a rollover multiplier of 4, at 60
					// frames per second, moves the display about 6.7 points per frame.
					float change = baseScoreDisplaySpeed * rolloverMultiplier * Time.deltaTime;

					// At least one point a frame, since the cast drops a smaller step.
					displayedScore = (int)Mathf.MoveTowards(displayedScore, score, Mathf.Max(1f, change));
					
					ShowScore();
				}

				foreach(var touch in Input.touches)
				{
					if(touch.phase != TouchPhase.Began)
					{
						continue;
					}

					var touchPosition = touch.position;

					// Each new touch is raycast from the main camera. Only colliders carrying
					// TiledGameTouchable count, and both this game and the touched object are told
					// of the hit.
					var ray = Camera.main.ScreenPointToRay(touchPosition);
					RaycastHit hitInfo;
					if(Physics.Raycast(ray, out hitInfo))
					{
						var touchable = hitInfo.collider.GetComponent<TiledGameTouchable>();
						if(touchable != null)
						{
							OnHit(touchable);
							touchable.OnHit();
						}
					}
				}
			}
			
			if(Input.GetKeyUp(KeyCode.Escape))
			{
				OnPauseButton();
			}
		}
		
		#endregion



		#region Destroy

		private void OnDestroy()
		{
			StopAllCoroutines();

			// Restores the time scale captured in Awake, so a pause or speed-up does not carry
			// into the next scene.
			Time.timeScale = normalTimeScale;
		}

		#endregion
		
		
		
		#region Pausing

		public void OnPauseButton()
		{
			// Ignored once lives run out, so the game-over pause stays in place.
			if(lives < 1) {
				return;
			}

			if(Time.timeScale == 0)
			{
				Resume();
				pausedMenu.SetActive(false);
			}
			else
			{
				Pause();
				pausedMenu.SetActive(true);
			}
		}

		public override void Pause()
		{
			if(Time.timeScale == 0)
			{
				return;
			}
			
			timeScaleBeforePause = Time.timeScale;

			Time.timeScale = 0;
		}
		
		public override void Resume()
		{
			if(Time.timeScale > 0)
			{
				return;
			}

			Time.timeScale = timeScaleBeforePause;
		}

		#endregion
		
		
		
		#region Catching
		
		public void OnHit(TiledGameItem item)
		{
			var id = item.id;
			
			var previousMultiplier = multiplier;
			switch(item.type)
			{
				case TiledGameItem.Type.LoseLife:
					LoseLife();
					lastCatchableID = id;
					break;
				case TiledGameItem.Type.GainLife:
					lives++;
					ShowLives();
					break;
				case TiledGameItem.Type.Slow:
					// Stopped and restarted by name, so a second pickup restarts the full slow
					// duration.
					StopCoroutine("SlowDown");
					StartCoroutine("SlowDown");
					break;
				default:
					// Points use the multiplier from before this catch: with a multiplier of 3 the
					// catch is worth 150.
					int deltaScore = basePointsPerCatch * previousMultiplier;
					score += deltaScore;
					
					bool multiplierIncreasing;
					if(chainLength < 1)
					{
						multiplierIncreasing = multiplier <= 1;
						multiplier = 1;
						chainLength = 1;
					}
					else if(id == lastCatchableID)
					{
						// Catching the same id as last time extends the chain. The multiplier
						// grows by the chain length, so from 1 it goes 2, 4, 7 while chainLength
						// goes 1, 2, 3.
						multiplierIncreasing = true;
						multiplier += chainLength;
						chainLength++;
					}
					else
					{
						// A new id breaks the chain at a cost of chainLength squared minus 2.
						// After a chain of 1 the multiplier rises by 1, after a chain of 2 it
						// drops by 2, and after a chain of 3 it drops by 7, never going below 1.
						int multiplierDelta = 2 - chainLength * chainLength;
						multiplierIncreasing = multiplierDelta >= 0;
						multiplier += multiplierDelta;
						if(multiplier < 1)
						{
							multiplier = 1;
						}
						chainLength = 1;
					}
					
					ScoreUp.ShowDeltaScoreAndMultiplier(item.transform.position, deltaScore, multiplier, multiplierIncreasing);
					lastCatchableID = id;
					break;
			}
			
			numCatchesSinceStart++;
			
			// Keeps the largest multiplier seen, so the score display rolls up faster after a long
			// chain.
			if(previousMultiplier > rolloverMultiplier)
			{
				rolloverMultiplier = previousMultiplier;
			}
			
			ShowMultiplier();
		}
		
		public void OnMiss(TiledGameItem item)
		{
			switch(item.type)
			{
				case TiledGameItem.Type.Goal:
					LoseLife();
					break;
				case TiledGameItem.Type.LoseLife:
					break;
				default:
					// A miss costs basePointsPerMiss times the current multiplier and lowers the
					// multiplier by one. For example, multiplier 3 loses 30 points and falls to 2,
					// and the score never goes below 0.
					int deltaScore = -basePointsPerMiss * multiplier;
					score += deltaScore;
					if(score < 0)
					{
						score = 0;
					}
					
					multiplier--;
					if(multiplier < 1)
					{
						multiplier = 1;
					}
					
					var deltaScorePosition = item.transform.position;
					deltaScorePosition.x = catcher.transform.position.x;
					ScoreUp.ShowDeltaScoreAndMultiplier(deltaScorePosition, deltaScore, multiplier, false);
					
					ShowMultiplier();
					break;
			}
		}
		
		private void LoseLife()
		{
			multiplier = 1;
			ShowMultiplier();
			lives--;
			ShowLives();
			
			if(lives < 1)
			{
				catcher.enabled = false;
				gameOverMenu.SetActive(true);
				
				// Snaps the display to the final score before pausing, because the rolling update
				// in Update stops once the time scale is 0.
				displayedScore = score;
				ShowScore();

				Pause();
				
				// The thresholds are strict and independent: a score of 600,000 unlocks both the
				// competent and the veteran achievements.
				if(score > competentScore)
				{
					SocialHelper.UnlockAchievement(competentAchievement);
				}
				if(score > veteranScore)
				{
					SocialHelper.UnlockAchievement(veteranAchievement);
				}
				if(score > olympianScore)
				{
					SocialHelper.UnlockAchievement(olympianAchievement);
				}
				
				SocialHelper.SubmitScore(gameID, score);
			}
		}

        private void ShowScore()
		{
			if(displayedScore > score)
			{
				// Blue while the display falls toward a lower score, red while it rises or
				// matches.
				scoreLabel.color = Color.blue;
			}
			else
			{
				scoreLabel.color = Color.red;
			}
			
            scoreLabel.text = string.Format("{0:n0}", displayedScore);
		}
		
		private void ShowMultiplier()
		{
			multiplierLabel.text = string.Format("{0:n0}x", multiplier);
        }
		
		private void ShowLives()
		{
			livesLabel.text = string.Format("{0:n0}", lives);
			
			livesUnitLabel.text = lives == 1 ? "Life" : "Lives";
		}

		#endregion
		
		
		
		#region Revival
		
		public override void OnRevive()
		{
			catcher.enabled = true;

			gameOverMenu.SetActive(false);
			Resume();
			
			lives = startingLives;
			ShowLives();
		}
		
		#endregion
		
		
		
		#region Coroutines

		private IEnumerator SpeedUp()
		{
			while(true) {
				// WaitForSeconds counts scaled time, so multiplying by fastTimeScale keeps each
				// step near speedUpInterval real seconds at the fast speed; for example, 12 scaled
				// seconds at scale 1.2 is 10 real seconds. The wait does not advance while paused.
				yield return new WaitForSeconds(speedUpInterval * fastTimeScale);

				// The slow speed rises in proportion to its starting value: with an increment of
				// 0.1 and a base of 0.5 it gains 0.05 per step, while the fast speed gains 0.1.
				slowTimeScale += speedUpIncrement * baseSlowTimeScale;
				fastTimeScale += speedUpIncrement;
				
				Time.timeScale = slow ? slowTimeScale : fastTimeScale;
				// Pause also modifies value, but we've already scheduled a call to this same function
			}
		}

		private IEnumerator SlowDown()
		{
			slow = true;
			
			Time.timeScale = slowTimeScale;
            // A scaled wait of slowDuration × slowTimeScale lasts about slowDuration real seconds;
            // for example, 15 scaled seconds at 0.5 is 30 real seconds.
            yield return new WaitForSeconds(slowDuration * slowTimeScale);
			
			Time.timeScale = fastTimeScale;
			
			slow = false;
		}
        #endregion
	}
}
