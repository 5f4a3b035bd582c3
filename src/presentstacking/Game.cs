/*
 * Runs the present-stacking rules on top of the shared Game base. Catchable reports catches
 * through OnCatch and Destroyer reports misses through OnMiss; these update score, multiplier and
 * lives, while Update rolls the shown score toward the real one and turns touched falling presents
 * into others. Global Time.timeScale holds the game speed: SpeedUp raises it steadily, SlowDown
 * lowers it for a while, and Pause/Resume save and restore it. Bonanza only flips the Catcher's
 * prefab set. Once the stack passes seven presents, the bottom one is removed each catch so the
 * stack stays the same height.
 */
using System.Collections;
using com.galdeno.santaquest.shared;
using shared = com.galdeno.santaquest.shared;
using UnityEngine;

namespace com.galdeno.santaquest.presentstacking
{
	/// <summary>
	/// Game-specific customization of behaviors defined in 
	/// com.galdeno.santaquest.shared.Game
	/// </summary>
	public sealed class Game : com.galdeno.santaquest.shared.Game
	{
		/************************/
		/* MonoBehaviour fields */
		/************************/

		[SerializeField] private Catcher catcher;
		[SerializeField] private UILabel scoreLabel;
		[SerializeField] private UILabel multiplierLabel;
		[SerializeField] private UILabel livesLabel;
		[SerializeField] private UILabel livesUnitLabel;
		[SerializeField] private int lives = 3;
		[SerializeField] private int basePointsPerCatch = 50;
		[SerializeField] private int basePointsPerMiss = 10;
		[SerializeField] private int evasiveMultiplier = 20;
		[SerializeField] private int scoreDisplayBaseIncreaseSpeed = 100;
		[SerializeField] private int scoreDisplayBaseDecreaseSpeed = 20;
		[SerializeField] private GameObject pausedMenu;
		[SerializeField] private GameObject gameOverMenu;
		[SerializeField] private JohnDunsworth johnDunsworth;
		[SerializeField] private AudioClip[] goodCatchVoiceClips;
		[SerializeField] private AudioClip[] badCatchVoiceClips;
		[SerializeField] private int olympianScore = 1000000;
		[SerializeField] private int veteranScore = 500000;
		[SerializeField] private int competentScore = 250000;

		/***********/
		/* Locals */
		/**********/

		private int multiplier = 1;
		private int startingLives;
		private int score;
		private int displayedScore;
		/// <summary>
		/// This speeds the score roll-up. It is reset to the current multiplier once the shown
		/// score catches up, and raised by a large catch.
		/// </summary>
		private int rolloverMultiplier = 1;
		private int chainLength;
		/// <summary>
		/// Catching the same id as the previous catch extends a chain.
		/// </summary>
		private int lastCatchableID = int.MinValue;
		private int numCatchesSinceStart;

		private float normalTimeScale;
		private float timeScaleBeforePause;
        private bool slow;

		[SerializeField] private float slowDuration = 30f;
		[SerializeField] private float slowTimeScale = 0.5f;
		[SerializeField] private float speedUpInterval = 10f;
		[SerializeField] private float speedUpIncrement = 0.1f;
		private float baseSlowTimeScale;
		private float fastTimeScale;
		[SerializeField] private float bonanzaDuration = 20f;
        
		
		/******************/
		/* MonoBehaviours */
		/******************/


		private void Awake()
		{
			startingLives = lives;

			if (johnDunsworth == null)
			{
				johnDunsworth = (JohnDunsworth)FindObjectOfType(typeof(JohnDunsworth));
			}

			if (catcher == null)
			{
				catcher = (Catcher)FindObjectOfType(typeof(Catcher));
			}
			pausedMenu.SetActive(false);
			gameOverMenu.SetActive(false);
			// save for use when variable Time.timeScale is modified
			fastTimeScale = normalTimeScale = Time.timeScale;
			baseSlowTimeScale = slowTimeScale;

			StartCoroutine("SpeedUp");
		}

        private void Start()
        {
            CountDown();
        }

        protected override void Update()
		{
			base.Update();
			// Score roll-up and touches are skipped while paused or counting down. The Escape
			// check below is outside this block so the game can still be resumed.
			if (Time.timeScale > 0f && !countingDown)
			{
				if (displayedScore == score)
				{
					rolloverMultiplier = multiplier;
				}
				else
				{
					float speed =
						(displayedScore < score) ? scoreDisplayBaseIncreaseSpeed : scoreDisplayBaseDecreaseSpeed;
					// For example, with the increase speed of 100, a roll-over multiplier of 4 and
					// a frame of 0.02 seconds, the shown score moves 8 points.
					float maxDelta = speed * rolloverMultiplier * Time.deltaTime;
					// At least one point a frame, since the cast drops a smaller step.
					displayedScore =
						(int)Mathf.MoveTowards(displayedScore, score, Mathf.Max(1f, maxDelta));
					ShowScore();
				}
				foreach (Touch touch in Input.touches)
				{
					if (touch.phase == TouchPhase.Began)
					{
						Vector2 touchPoint = touch.position;
						Ray touchRay = Camera.main.ScreenPointToRay(touchPoint);
                     
						RaycastHit hitInfo;
						if (Physics.Raycast(touchRay, out hitInfo))
						{
							Catchable catchable = hitInfo.collider.GetComponent<Catchable>();
							// Only presents still falling, which still have a rigidbody, respond
							// to touch.
							if (catchable != null && catchable.rigidbody != null)
							{
								OnTouch(catchable);
							}
						}
					}
				}
                
			}

            
			if (Input.GetKeyUp(KeyCode.Escape))
			{
				OnPauseButton();
			}
		}

        
		private void OnDestroy()
		{  
			StopAllCoroutines();
			Time.timeScale = normalTimeScale;
		}

		/*******************/
		/* public methods */
		/*******************/

		// hook APIs

		public void OnPauseButton()
		{
			// The game-over screen has no pause toggle.
			if (lives < 1)
			{
				return;
			}
            
			if (Time.timeScale == 0f)//paused, resume
			{
				Resume();
				pausedMenu.SetActive(false);
			}
			else //unpaused, pause
			{
				Pause();
				pausedMenu.SetActive(true);
			}
		}

		public override void Pause()
		{
			// Without this guard, a second Pause would save 0 and Resume could not restore the
			// speed.
			if (Time.timeScale == 0f)
			{
				return;
			}
			timeScaleBeforePause = Time.timeScale;
			Time.timeScale = 0f;
		}

		public override void Resume()
		{
			if (Time.timeScale > 0f)
			{
				return;
			}
			// This restores whichever slow or sped-up scale was active, not the starting one.
			Time.timeScale = timeScaleBeforePause;
		}

		public override void OnRevive()
		{
			catcher.enabled = true;
			gameOverMenu.SetActive(false);
			Resume();
			lives = startingLives;
			ShowLives();
		}

		// app events

		public void OnCatch(Catchable catchable)
		{
			int id = catchable.id;
			// The multiplier before this catch sets the points. The chain rules below only affect
			// later catches.
			int thisMultiplier = multiplier;

			switch (catchable.type)
			{
				case Catchable.Type.LoseLife:
					johnDunsworth.SayAnyOne(badCatchVoiceClips, false);
					multiplier = 1;
					lives--;
					ShowLives();
					if (lives < 1)
					{
						catcher.enabled = false;
						gameOverMenu.SetActive(true);
						displayedScore = score;
						ShowScore();
						Pause();

						// Each threshold is checked on its own with a strict greater-than, so a
						// high score unlocks every lower achievement too.
						if (score > competentScore)
						{
							SocialHelper.UnlockAchievement(AchievementID.CompetentPresentStacker);
						}
						if (score > veteranScore)
						{
							SocialHelper.UnlockAchievement(AchievementID.VeteranPresentStacker);
						}
						if (score > olympianScore)
						{
							SocialHelper.UnlockAchievement(AchievementID.OlympianPresentStacker);
						}
						SocialHelper.SubmitScore(GameID.PresentStacking, score);
					}
					// A later normal catch extends the chain only if it shares this id.
					lastCatchableID = id;
					break;

				case Catchable.Type.GainLife:
					johnDunsworth.SayAnyOne(goodCatchVoiceClips, false);
					lives++;
					ShowLives();
					break;

                case Catchable.Type.Slow:
                    johnDunsworth.SayAnyOne(goodCatchVoiceClips, false);
                    StopCoroutine("SlowDown");
                    // Stopping by name first restarts the slow-down timer instead of running two
                    // copies.
                    StartCoroutine("SlowDown");
                    break;
                case Catchable.Type.Bonanza:
                    johnDunsworth.SayAnyOne(goodCatchVoiceClips, false);
                    StopCoroutine("HaveBonanza");
                    StartCoroutine("HaveBonanza");
                    break;
				default:
					johnDunsworth.SayAnyOne(goodCatchVoiceClips, false);
					if (catchable.type == Catchable.Type.Evasive)
					{
						thisMultiplier *= evasiveMultiplier;
					}
					// For example, a multiplier of 3 on an evasive present gives 50 × 3 × 20 =
					// 3000 points.
					int deltaScore = basePointsPerCatch * thisMultiplier;
					score += deltaScore;
					bool multiplierIncreasing;
					// The first scoring catch lands here. chainLength is never set back below 1
					// afterwards.
					if (chainLength < 1)
					{
						multiplierIncreasing = multiplier <= 1;
						multiplier = 1;
						chainLength = 1;
					}
					else if (id == lastCatchableID)
					{
						multiplierIncreasing = true;
						// Repeated ids grow the multiplier by the chain length. Starting from 1,
						// it goes 2, 4, 7 while chainLength goes 2, 3, 4.
						multiplier += chainLength;
						++chainLength;
					}
					else
					{
						// Breaking a chain costs more the longer it was. A chain of 1 gives +1, 2
						// gives -2 and 3 gives -7, and the result is floored at 1.
						int deltaMultiplier = 2 - (chainLength * chainLength);
						multiplierIncreasing = deltaMultiplier >= 0;
						multiplier += deltaMultiplier;
						if (multiplier < 1)
						{
							multiplier = 1;
						}
						chainLength = 1;
					}
					ScoreUp.ShowDeltaScoreAndMultiplier(catchable.transform.position, deltaScore, multiplier,
						multiplierIncreasing);
					lastCatchableID = id;
					break;
			}

			++numCatchesSinceStart;
			// Later presents draw over earlier ones, and the order never drops below 5.
			catchable.renderer.sortingOrder = Mathf.Max(numCatchesSinceStart, 5);
			if (thisMultiplier > rolloverMultiplier)
			{
				// An evasive catch can raise this twenty-fold, so the shown score catches up
				// faster.
				rolloverMultiplier = thisMultiplier;
			}

			ShowMultiplier();

			// This runs for every catch type. From the sixth catch, the catcher sinks one unit per
			// catch to keep the top in reach.
			if (numCatchesSinceStart > 7)
			{
				Transform catcherTransform = catcher.transform;
				// The bottom present sits directly under the catcher, and the next one up under
				// it. Both must exist, or the code below meets a null.
				Transform grandparentTransform = FindChildCatchableTransform(catcherTransform);
				Transform parentTransform = FindChildCatchableTransform(grandparentTransform);
				// Reparenting keeps the world position, so the stack stays in place before the
				// bottom present is destroyed.
				parentTransform.parent = catcherTransform;
				catcher.targetY--;
				grandparentTransform.parent = null;
				Destroy(grandparentTransform.gameObject);
			}
			else if (numCatchesSinceStart > 5)
			{
				catcher.targetY--;
			}
		}

		public void OnMiss(Catchable catchable)
		{
			// Missing a lose-life present costs nothing.
			if (catchable.type != Catchable.Type.LoseLife)
			{
				// For example, a miss at multiplier 3 costs 10 × 3 = 30 points, floored at a score
				// of 0, and the multiplier drops to 2.
				int deltaScore = -(basePointsPerMiss * multiplier);
				score += deltaScore;
				if (score < 0)
				{
					score = 0;
				}
				multiplier--;
				if (multiplier < 1)
				{
					multiplier = 1;
				}
				Vector3 missingPosition = catchable.transform.position;
				// The score popup is shown at ground level, where the miss happened.
				missingPosition.y = 0f;
				ScoreUp.ShowDeltaScoreAndMultiplier(missingPosition, deltaScore, multiplier, false);
				ShowMultiplier();
			}
		}

		/*******************/
		/* Private methods */
		/*******************/

		private void OnTouch(Catchable catchable)
		{
			Catchable[] prefabsToSpawn = catchable.catchablePrefabsToSpawnOnTouch;
			int numToSpawn = prefabsToSpawn.Length;

			if (numToSpawn > 0)
			{
				Transform catchableTransform = catchable.transform;

				int prefabIndex = Random.Range(0, numToSpawn);
				Catchable prefab = prefabsToSpawn[prefabIndex];
				// A null entry in the list just removes the touched present without a replacement.
				if (prefab != null)
				{
					Catchable spawnedCatchable =
						(Catchable)Instantiate(prefab, catchableTransform.position, catchableTransform.rotation);
					// The replacement keeps the falling speed of the present it replaces.
					spawnedCatchable.rigidbody.velocity = catchable.rigidbody.velocity;
				}
				
				Destroy(catchable.gameObject);
			}
		}

		private void ShowScore()
		{
			// Blue means the shown score is rolling down after a miss; red covers rising or
			// settled scores.
			if (displayedScore > score)
			{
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
			livesUnitLabel.text = (lives == 1) ? "Life" : "Lives";
		}

		// coroutine
		private IEnumerator SpeedUp()
		{
			while (true)
			{
				// WaitForSeconds counts scaled time. Multiplying by the current speed keeps the
				// real wait near speedUpInterval: at 1.5 it waits 15 scaled seconds, which is 10
				// real ones.
				yield return new WaitForSeconds(speedUpInterval * fastTimeScale);

				// The slow speed rises in proportion to its base. With 0.1 and 0.5, it rises by
				// 0.05 per step.
				slowTimeScale += speedUpIncrement * baseSlowTimeScale;

				fastTimeScale += speedUpIncrement;
				// The increase applies at once to whichever mode is active.
				Time.timeScale = slow ? slowTimeScale : fastTimeScale;
			}
		}

		// coroutine
		private IEnumerator SlowDown()
		{
			slow = true;
			Time.timeScale = slowTimeScale;
			// This is also scaled by the current speed so the slow-down lasts about slowDuration
			// real seconds.
			yield return new WaitForSeconds(slowDuration * slowTimeScale);
			Time.timeScale = fastTimeScale;
			slow = false;
		}

		// coroutine
		private IEnumerator HaveBonanza()
		{
			catcher.bonanza = true;
		    // This wait is in scaled time, so a bonanza lasts longer in real time while slowed.
		    yield return new WaitForSeconds(bonanzaDuration);
			catcher.bonanza = false;
		}

        
		/// <summary>
		/// Returns the first direct child that has a Catchable, or null if there is none.
		/// </summary>
		private Transform FindChildCatchableTransform(Transform parent)
		{
			int numChildren = parent.childCount;
			for (int i = 0; i < numChildren; i++)
			{
				Transform child = parent.GetChild(i);
				if (child.GetComponent<Catchable>() != null)
				{
					return child;
				}
			}
			return null;
		}
	}
}
