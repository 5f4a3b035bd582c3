/*
 * Runs a tap-the-bowl arcade round in which touchables spawn at fixed X positions and rows of Y,
 * travel sideways, and are scored when tapped. Each Update counts the spawn timers down, either at
 * random or by stepping a queue of parsed commands. It also eases the displayed score toward the
 * real score and raycasts each new touch into OnTouch or OnTouchNothing. Power-up touches set
 * flags and start coroutines or Invoke timers that change the spawn pool, time scale, target width
 * or burn protection, and later restore them. Misses reported through OnMiss cost points and
 * lives, and at zero lives the round pauses and the score and achievements are submitted.
 * Time.timeScale is shared state, written by SpeedUp, SlowDown, Pause and Resume, and the music
 * pitch follows it each time.
 */
namespace com.galdeno.santaquest.shared
{
	using UnityEngine;
	using System.Collections;
	using System.Collections.Generic;

	public sealed class HorizontalSpawnAndTouchGame : Game
	{
		const float tooHot = 0.8f;
		
		[SerializeField]
		int lives = 3;
		[SerializeField]
		int basePointsPerHit = 50;
		[SerializeField]
		int basePointsPerMiss = 10;
		[SerializeField]
		int olympianScore = 1000000;
		[SerializeField]
		int veteranScore = 500000;
		[SerializeField]
		int competentScore = 250000;
		
		[SerializeField]
		AudioSource eatPorridgeSound,  emptyBowlSound;
		[SerializeField]
		JohnDunsworth johnDunsworth;
		[SerializeField]
		AudioClip[] coldPorridgeVoiceClips, goodPorridgeVoiceClips, hotPorridgeVoiceClips, burningPorridgeVoiceClips;
		
		/// <summary>
		/// Copy of the inspector lives taken in Awake, so OnRevive can restore the starting count.
		/// </summary>
		int startingLives;
		int score;
		[SerializeField]
		GameID gameID;
		[SerializeField]
		AchievementID olympianAchievement, veteranAchievement, competentAchievement;

		/// <summary>
		/// Scaled seconds left before the next random spawn or command step. It is decreased by
		/// deltaTime and then added to rather than overwritten, so overshoot carries over: at -0.1
		/// with a 1.0 draw, the next wait is 0.9.
		/// </summary>
		float timeToNextSpawning;

		[SerializeField]
		string commandsPath;
		
		/// <summary>
		/// Stays null unless commandsPath is set; when not null it replaces random spawning
		/// entirely, though power-ups still spawn at random.
		/// </summary>
		Queue<HorizontalSpawnAndTouchCommand> commands;
		
		[SerializeField]
		float minTimeBetweenSpawnings = .5f;
		[SerializeField]
		float maxTimeBetweenSpawnings = 2f;
		
		[SerializeField]
		float minTimeBetweenPowerupSpawnings = 10f;
		[SerializeField]
		float maxTimeBetweenPowerupSpawnings = 15f;
		
		/// <summary>
		/// The first power-up comes after this fixed delay; later delays are drawn from the min and
		/// max range.
		/// </summary>
		float timeToNextPowerupSpawning = 12f;
		
		[SerializeField]
		Transform spawnParent;
		[SerializeField]
		Touchable[] normalTouchablePrefabs, bonanzaTouchablePrefabs, antiBonanzaTouchablePrefabs, powerupTouchablePrefabs;
		/// <summary>
		/// The sign of each X sets travel direction in SpawnOneTouchable: positive X forces a
		/// negative velocity, anything else a positive one.
		/// </summary>
		[SerializeField]
		float[] spawnXs = { -11 };
		/// <summary>
		/// A row index also sets sorting order as spawnYs.Length minus the index, so index 0
		/// receives the highest value.
		/// </summary>
		[SerializeField]
		float[] spawnYs = { 2f, 4f, 6f, 8f };

		[SerializeField]
		float targetX = 4f;
		[SerializeField]
		float targetFalloffWidth = 5f;
		/// <summary>
		/// Inspector falloff width saved in Awake so the super breath reset can restore it after
		/// widening it to 10.
		/// </summary>
		float baseTargetFalloffWidth;
		[SerializeField]
		bool useTargetXToScalePoints = false;
		
		/// <summary>
		/// Streak multiplier applied to hit and miss points; it goes back to 1 on any miss, empty
		/// tap or zero-value hit.
		/// </summary>
		int multiplier = 1;
		/// <summary>
		/// Scales how fast displayedScore catches up. It is raised to a hit's point factor and
		/// drops back to multiplier once the display has caught up.
		/// </summary>
		int rolloverMultiplier = 1;
		
		/// <summary>
		/// Lags behind score and is moved toward it a little each frame, so the label counts up or
		/// down.
		/// </summary>
		int displayedScore = 0;
		
		[SerializeField]
		int scoreDisplayBaseIncreaseSpeed = 100;
		[SerializeField]
		int scoreDisplayBaseDecreaseSpeed = 20;

		/// <summary>
		/// While set, touches are ignored and the burn sprites show; it clears after
		/// burnedCountDown runs out in scaled seconds.
		/// </summary>
		bool _burned;
		float burnedCountDown = 2f;
		
		/// <summary>
		/// Time scale at Awake, put back in OnDestroy so a destroyed round does not leave the scene
		/// sped up, slowed or paused.
		/// </summary>
		float normalTimeScale;
		/// <summary>
		/// Written only by Pause, and only when not already paused, so Resume and OnRevive return
		/// to the speed in force before the pause.
		/// </summary>
		float timeScaleBeforePause;

		[SerializeField]
		AudioSource musicToScaleToSpeed;
		
		[SerializeField]
		float slowDuration = 30f;
		[SerializeField]
		float slowTimeScale = .5f;
		[SerializeField]
		float speedUpInterval = 10f;
		[SerializeField]
		float speedUpIncrement = .1f;
		bool slow = false;
		/// <summary>
		/// slowTimeScale grows with each speed-up; this base value sets how much it grows per step.
		/// </summary>
		float baseSlowTimeScale;
		float fastTimeScale;
		
		[SerializeField]
		float bonanzaDuration = 20f;
		[SerializeField]
		float antiBonanzaDuration = 20f;
		[SerializeField]
		float omniTargetDuration = 20f;
		
		enum SpawnMode
		{
			Normal,
			Bonanza,
			AntiBonanza
		}
		
		SpawnMode spawnMode = SpawnMode.Normal;
		
		bool omniTarget;

		[SerializeField]
		GameObject pausedMenu, gameOverMenu;
		
		[SerializeField]
		UILabel scoreLabel, multiplierLabel, livesLabel,livesUnitLabel;
		
		[SerializeField]
		Animator multiplierAnimator;
		
		/// <summary>
		/// Number of consecutive scoring hits; each hit adds its current value to multiplier before
		/// it grows.
		/// </summary>
		int chainLength;
		
    [SerializeField]
    GameObject burnAnim,flameAnim;
    
    public bool asbestosMouthPowerup;
    
    public bool superbreathPowerup;
    
    public bool hotporridgePowerup = true;
    
    public bool perfectporridgePowerup;

    [SerializeField]
    UI2DSprite AsbestosMouth_icon,SuperBreath_icon,HotPorridge_icon,PerfectPorridge_icon;

		void Awake()
		{
			if (johnDunsworth == null)
			{
				johnDunsworth = (JohnDunsworth)FindObjectOfType(typeof(JohnDunsworth));
			}
			
			pausedMenu.SetActive(false);
			gameOverMenu.SetActive(false);

			startingLives = lives;
			baseTargetFalloffWidth = targetFalloffWidth;
			
			// Commands are parsed only when a path is set, so an empty path leaves commands null
			// and selects random spawning below.
			if (!string.IsNullOrEmpty(commandsPath))
			{
				ResetCommands();
			}
			
			if (commands == null)
			{
				ResetTimeToNextSpawningRandomly();
			}
			else
			{
				ResetTimeToNextSpawningByCommand();
			}

			// Both values start from the scene's current time scale: fastTimeScale grows over
			// time, while normalTimeScale stays fixed for OnDestroy.
			fastTimeScale = normalTimeScale = Time.timeScale;
			baseSlowTimeScale = slowTimeScale;
			
			// SpeedUp loops for the component's lifetime and is stopped only in OnDestroy.
			StartCoroutine("SpeedUp");
			
      if(flameAnim!=null)flameAnim.GetComponent<SpriteRenderer>().enabled=false;
      
      // Power-up icons start hidden and are shown only while their power-up is active.
      if(AsbestosMouth_icon!=null)AsbestosMouth_icon.enabled=false;
      if(SuperBreath_icon!=null)SuperBreath_icon.enabled=false;
      if(HotPorridge_icon!=null)HotPorridge_icon.enabled=false;
      if(PerfectPorridge_icon!=null)PerfectPorridge_icon.enabled=false;

    }
		
		void Start()
		{
			CountDown();
		}

    protected override void Update()
		{
			base.Update();
			
			// deltaTime is scaled, so the 2-second burn lasts longer in real time while slowed.
			if (_burned)
			{
				burnedCountDown -= Time.deltaTime;
				burnAnim.GetComponent<SpriteRenderer>().enabled = true;
        flameAnim.GetComponent<SpriteRenderer>().enabled = true;
        flameAnim.GetComponent<Animator>().Play(0);
				if (burnedCountDown < 0f)
				{
					_burned = false;
					burnedCountDown = 2f;
          burnAnim.GetComponent<SpriteRenderer>().enabled = false;
          flameAnim.GetComponent<SpriteRenderer>().enabled = false;
				}
			}
			
			// Nothing spawns, no touches are read and the score display does not move while paused
			// or while the base class is counting down.
			if (Time.timeScale > 0f && !countingDown)
			{
				if (commands == null)
				{
					SpawnTouchablesRandomly();
				}
				else
				{
					SpawnTouchablesByCommand();
				}
				
				SpawnPowerup();
				
				if (displayedScore == score)
				{
					rolloverMultiplier = multiplier;
				}
				else
				{
					//display score is moving toward score
					//so the multiplier gets bigger
					int baseScoreDisplaySpeed;
					
					if (displayedScore < score)
					{
						baseScoreDisplaySpeed = scoreDisplayBaseIncreaseSpeed;
					}
					else
					{
						baseScoreDisplaySpeed = scoreDisplayBaseDecreaseSpeed;
					}
					
					// Example: base speed 100, rollover multiplier 4 and deltaTime 0.02 give 8
					// points per frame.
					float scoreDisplaySpeed = baseScoreDisplaySpeed * rolloverMultiplier * Time.deltaTime;
					// The cast truncates, so the display moves at least 1 point a frame to advance at
					// all.
					displayedScore = (int)Mathf.MoveTowards(displayedScore, score, Mathf.Max(1f, scoreDisplaySpeed));
					
					ShowScore();
				}
				
				// Only touches that began this frame count, so a held finger scores once.
				foreach (Touch touch in Input.touches)
				{
					if (touch.phase != TouchPhase.Began)
					{
						continue;
					}
					
					Vector2 touchPosition = touch.position;
					
					Ray ray = Camera.main.ScreenPointToRay(touchPosition);
					
					RaycastHit raycastHit;
					
					// A ray that hits a collider without a Touchable does nothing; only a ray that
					// hits nothing at all counts as an empty tap.
					if (Physics.Raycast(ray, out raycastHit))
					{
						Touchable touchable = raycastHit.collider.GetComponent<Touchable>();
						if (touchable != null)
						{
							OnTouch(touchable);
						}
					}
          else
					{
						OnTouchNothing();
					}
				}
			}
			
			// Escape is read outside the pause check so it can also unpause.
			if (Input.GetKeyUp(KeyCode.Escape))
			{
				OnPauseButton();
			}
		}
		
		void OnDestroy()
		{
			StopAllCoroutines();
			Time.timeScale = normalTimeScale;
		}
		
		void SpawnPowerup()
		{
			timeToNextPowerupSpawning -= Time.deltaTime;
			
			if (timeToNextPowerupSpawning <= 0f)
			{
				// Adds to the remaining time so overshoot carries over, as with the normal spawn
				// timer.
				timeToNextPowerupSpawning += Random.Range(minTimeBetweenPowerupSpawnings, maxTimeBetweenPowerupSpawnings);
				
				SpawnOnePowerupRandomly();
			}
		}
		
		void SpawnTouchablesRandomly()
		{
			timeToNextSpawning -= Time.deltaTime;
			
			if (timeToNextSpawning <= 0f)
			{
				ResetTimeToNextSpawningRandomly();
				SpawnOneTouchableRandomly();
			}
		}
		
		void ResetTimeToNextSpawningRandomly()
		{
			timeToNextSpawning += Random.Range(minTimeBetweenSpawnings, maxTimeBetweenSpawnings);
		}
		
		void SpawnTouchablesByCommand()
		{
			timeToNextSpawning -= Time.deltaTime;
			
			if (timeToNextSpawning <= 0f)
			{
				ResetTimeToNextSpawningByCommand();
			}
		}
		
		/// <summary>
		/// Runs commands in order in a single frame until a Wait sets the timer and returns. Hide,
		/// Show and Spawn do not consume time, so several may run in one frame.
		/// </summary>
		void ResetTimeToNextSpawningByCommand()
		{
			while (commands.Count > 0)
			{
				HorizontalSpawnAndTouchCommand command = commands.Dequeue();
				
				switch (command.type)
				{
					case HorizontalSpawnAndTouchCommand.CommandType.Wait:
						timeToNextSpawning += command.duration;
						
						//stop here so we can wait
						return;
					
					case HorizontalSpawnAndTouchCommand.CommandType.Hide:
						SetSpawnVisible(false);
						break;
					
					case HorizontalSpawnAndTouchCommand.CommandType.Show:
						SetSpawnVisible(true);
						break;
					
					// Spawn0 and Spawn1 use the first and second normal prefab, take the row
					// straight from the command's track and pick X at random.
					case HorizontalSpawnAndTouchCommand.CommandType.Spawn0:
					{
						Touchable touchablePrefab = normalTouchablePrefabs[0];
						int xIndex = Random.Range(0, spawnXs.Length);
						int yIndex = command.track;
						SpawnOneTouchable(touchablePrefab, xIndex, yIndex);
						break;
					}
					
					case HorizontalSpawnAndTouchCommand.CommandType.Spawn1:
					{
						Touchable touchablePrefab = normalTouchablePrefabs[1];
						int xIndex = Random.Range(0, spawnXs.Length);
						int yIndex = command.track;
						SpawnOneTouchable(touchablePrefab, xIndex, yIndex);
						break;
					}
				}
			}
			
			// Reached only when the queue empties without a Wait; the script is re-parsed and
			// starts over. If it holds no Wait at all, the timer stays at or below zero and the
			// whole script runs again the next frame.
			ResetCommands();
		}
		
		void ResetCommands()
		{
			commands = HorizontalSpawnAndTouchCommand.parseFromResource(commandsPath);
		}
		
		void SpawnOnePowerupRandomly()
		{
			int numPrefabs=powerupTouchablePrefabs.Length;
			
			// An empty power-up pool skips the spawn, but the timer has already been reset, so the
			// next try comes after another full interval.
			if (numPrefabs < 1)
			{
				return;
			}
		
					// Uses the same placement, sorting and direction rule as SpawnOneTouchable,
					// with a random row.
					Touchable touchablePrefab = powerupTouchablePrefabs[Random.Range(0, numPrefabs)];
					
					
					int xIndex = Random.Range(0, spawnXs.Length);
					int yIndex = Random.Range(0, spawnYs.Length);
					
					float spawnX = spawnXs[xIndex];
					float spawnY = spawnYs[yIndex];
					var position = new Vector3(spawnX, spawnY, 0f);
					
					Touchable newTouchable = (Touchable)Instantiate(touchablePrefab, position, Quaternion.identity);
					
					newTouchable.SetSortingOrder(spawnYs.Length - yIndex);
					
					float velocityX = newTouchable.velocityX;
					
					if (spawnX > 0f)
					{
						if (velocityX > 0f)
						{
							newTouchable.velocityX = -velocityX;
						}
					}
					else if (velocityX < 0f)
					{
						newTouchable.velocityX = -velocityX;
					}
					
					newTouchable.transform.parent = spawnParent;
					
			Debug.Log("powerup spawn");
		}
		
		void SpawnOneTouchableRandomly()
		{
			Touchable[] touchablePrefabs;
			
			// The current spawn mode chooses the prefab pool; the Bonanza and AntiBonanza
			// coroutines set it for a limited time.
			switch (spawnMode)
			{
				case SpawnMode.Bonanza:
					touchablePrefabs = bonanzaTouchablePrefabs;
					break;
				
				case SpawnMode.AntiBonanza:
					touchablePrefabs = antiBonanzaTouchablePrefabs;
					break;
				
				default:
					touchablePrefabs = normalTouchablePrefabs;
					break;
			}
			
			Touchable touchablePrefab = touchablePrefabs[Random.Range(0, touchablePrefabs.Length)];
			
			int xIndex = Random.Range(0, spawnXs.Length);
			int yIndex = Random.Range(0, spawnYs.Length);
			
			SpawnOneTouchable(touchablePrefab, xIndex, yIndex);
		}
		
		void SpawnOneTouchable(Touchable touchablePrefab, int xIndex, int yIndex)
		{
			float spawnX = spawnXs[xIndex];
			float spawnY = spawnYs[yIndex];
			var position = new Vector3(spawnX, spawnY, 0f);
			
			Touchable newTouchable = (Touchable)Instantiate(touchablePrefab, position, Quaternion.identity);
			
			newTouchable.SetSortingOrder(spawnYs.Length - yIndex);
			
			float velocityX = newTouchable.velocityX;
			
			// Forces travel toward the other side: for example, X -11 with velocityX -3 becomes 3,
			// while X 11 with velocityX 3 becomes -3.
			if (spawnX > 0f)
			{
				if (velocityX > 0f)
				{
					newTouchable.velocityX = -velocityX;
				}
			}
			else if (velocityX < 0f)
			{
				newTouchable.velocityX = -velocityX;
			}
			
			newTouchable.transform.parent = spawnParent;
		}
		
		void SetSpawnVisible(bool visible)
		{
			// Affects only renderers already under spawnParent, so touchables spawned after a Hide
			// are still visible.
			Renderer[] renderers = spawnParent.GetComponentsInChildren<Renderer>();
			
			foreach (var renderer in renderers)
			{
				renderer.enabled = visible;
			}
		}
		
		public void OnPauseButton()
		{
			if (lives < 1)
			{
				//cannot unpause from the game over menu
				return;
			}
			
			// Time scale 0 is read as paused; the pause menu is toggled along with it.
			if (Time.timeScale == 0f)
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
			// The guard keeps a second Pause from storing 0 as the speed to resume to.
			if (Time.timeScale == 0f)
			{
				return;
			}
			
			timeScaleBeforePause = Time.timeScale;
			Time.timeScale = 0f;
			
			SetMusicPitch();
		}
		
		public override void Resume()
		{
			// Returns early unless the time scale is 0, so calling Resume while running leaves the
			// current speed in place.
			if (Time.timeScale > 0f)
			{
				return;
			}
			
			Time.timeScale = timeScaleBeforePause;
			
			SetMusicPitch();
		}
		
		public override void OnRevive()
		{
			// Restores starting lives and resumes at the speed saved when the game-over Pause ran.
			gameOverMenu.SetActive(false);
			lives = startingLives;
			ShowLives();
			Resume();
		}
		
		public float ScaleFactorBasedOnTargetRange(Transform aTransform)
		{
			if (omniTarget)
			{
				return 1f;
			}
			
			// Linear falloff from 1 at targetX to 0 at the falloff width. With targetX 4 and width
			// 5, x 6.5 gives 1 - 2.5/5 = 0.5, and x 10 gives 0.
			float absDistance = Mathf.Abs(aTransform.position.x - targetX);
			
			if (absDistance > targetFalloffWidth)
			{
				return 0f;
			}
			
			return 1f - absDistance / targetFalloffWidth;
		}
		
		public void OnMiss(Touchable touchable)
		{
			switch (touchable.type)
			{
				// Only Normal bowls that leave the screen cost points and a life.
				case Touchable.Type.Normal:
					// e.g., Touchable.Type.GainLife, Touchable.Type.Slow, et cetera, do not count as misses.
					
					int deltaScore = -basePointsPerMiss * multiplier;
					
					score += deltaScore;
					
					if (score < 0)
					{
						score = 0;
					}
					
					// Reset before the popup, so it shows a multiplier of 1 beside the penalty
					// computed with the old value.
					multiplier = 1;
					
					Vector3 screenSpace = touchable.transform.position;
					
					// Moves the popup's X to ±6 on the bowl's side so it stays in view.
					screenSpace.x = (screenSpace.x > 0f) ? 6f : -6f;
					
					ScoreUp.ShowDeltaScoreAndMultiplier(screenSpace, deltaScore, multiplier, false);
					
					ShowMultiplier();
					
					chainLength = 0;
					
					--lives;
					ShowLives();
					
					if (lives < 1)
					{
						gameOverMenu.SetActive(true);
						
						displayedScore = score;
						ShowScore();
						
						Pause();
						
						// The thresholds are separate strict checks, so a score above the highest
						// unlocks all three achievements.
						if (score > competentScore)
						{
							SocialHelper.UnlockAchievement(competentAchievement);
						}
						if (score > veteranScore)
						{
							SocialHelper.UnlockAchievement(veteranAchievement);
						}
						
						if (score > olympianScore)
						{
							SocialHelper.UnlockAchievement(olympianAchievement);
						}
						SocialHelper.SubmitScore(gameID, score);
						
					}
					break;
				
				default:
					break;
			}
		}
		
		void OnTouch(Touchable touchable)
		{
			// While burned, a touch has no effect at all and the touchable is not advanced.
			if (_burned)
			{
				return;
			}
			
			// Computed before the type switch, so it also feeds the rollover update after power-up
			// touches.
			float touchPointMultiplier = multiplier * touchable.touchPointsMultiplier;
			
			if (useTargetXToScalePoints)
			{
				// Under omni target the range factor is 1, so every hit counts as on the target and
				// the streak and bowl multipliers stand.
				touchPointMultiplier *= ScaleFactorBasedOnTargetRange(touchable.transform);
			}
			
			switch (touchable.type)
			{
				case Touchable.Type.GainLife:
					++lives;
					ShowLives();
					break;
				
				case Touchable.Type.Slow:
					StopCoroutine("SlowDown");
					StartCoroutine("SlowDown");
					break;
				
				case Touchable.Type.Bonanza:
					StopCoroutine("HaveAntiBonanza");
					StopCoroutine("HaveBonanza");
					StartCoroutine("HaveBonanza");
					break;
				
				case Touchable.Type.AntiBonanza:
					StopCoroutine("HaveBonanza");
					StopCoroutine("HaveAntiBonanza");
					StartCoroutine("HaveAntiBonanza");
					break;
				
				case Touchable.Type.OmniTarget:
					StopCoroutine("HaveOmniTarget");
					StartCoroutine("HaveOmniTarget");
					break;
				
				case Touchable.Type.Asbestos:
					asbestosMouthPowerup=true;
          AsbestosMouth_icon.enabled=true;
					// A second pickup within 10 seconds cancels the pending reset and starts a new one.
					CancelInvoke("ResetAsbestosmouthPowerup");
					Invoke("ResetAsbestosmouthPowerup",10f);
					ScoreUp.ShowString(touchable.transform.position, "Asbestos Mouth Powerup", Color.yellow);
					
					break;
				
				case Touchable.Type.Superbreath:
					superbreathPowerup=true;
					targetFalloffWidth = 10;
          SuperBreath_icon.enabled=true;
					CancelInvoke("ResetSuperbreathPowerup");
					Invoke("ResetSuperbreathPowerup",10f);
					ScoreUp.ShowString(touchable.transform.position, "Super Breath Powerup", Color.yellow);
					break;
				
				case Touchable.Type.Hotporridge:
					hotporridgePowerup = true;
          HotPorridge_icon.enabled=true;
					CancelInvoke("ResetHotporridgePowerup");
					Invoke("ResetHotporridgePowerup",10f);
					ScoreUp.ShowString(touchable.transform.position, "Hot Porridge Powerup", Color.yellow);
					break;
				
				case Touchable.Type.PerfectPorridge:
          perfectporridgePowerup=true;
          PerfectPorridge_icon.enabled=true;
					CancelInvoke("ResetPerfectporridgePowerup");
					Invoke("ResetPerfectporridgePowerup",10f);
					ScoreUp.ShowString(touchable.transform.position, "Perfect Powerup", Color.yellow);
					break;
				
				// Every other type is a bowl: it triggers a voice line by temperature, then
				// scores.
				default:
					
					switch (touchable.temperature)
					{
						case Touchable.Temperature.LikeUntoHellfire:
							// Asbestos mouth turns the hottest bowl into a plain hot-bowl line
							// without the burn.
							if(asbestosMouthPowerup){
								johnDunsworth.SayAnyOne(hotPorridgeVoiceClips, false);
							}else{
								_burned = true;
								johnDunsworth.SayAnyOne(burningPorridgeVoiceClips);
							}
							break;
						
						case Touchable.Temperature.TooHot:
							johnDunsworth.SayAnyOne(hotPorridgeVoiceClips, false);
							break;
						
						case Touchable.Temperature.TooCold:
							johnDunsworth.SayAnyOne(coldPorridgeVoiceClips, false);
							break;
						
						default:
							johnDunsworth.SayAnyOne(goodPorridgeVoiceClips, false);
							break;
						
					}
					
					// Truncated to int: base 50 with multiplier 3, bowl factor 2 and range factor
					// 0.5 gives 150.
					int deltaScore = (int)(basePointsPerHit * touchPointMultiplier);
					score += deltaScore;
					
					if (score < 0)
					{
						score = 0;
					}
					
					bool deltaPlus;
					
					// A factor of zero, such as a hit outside the target range, counts as a break
					// in the streak. Streak growth from 1 runs 1, 2, 4, 7, because each hit adds
					// the chain length before it grows.
					if (touchPointMultiplier > 0f)
					{
						deltaPlus = true;
						multiplier += chainLength;
						++chainLength;
					}
					else
					{
						deltaPlus = false;
						multiplier = 1;
						chainLength = 0;
					}
					
					ScoreUp.ShowDeltaScoreAndMultiplier(touchable.transform.position, deltaScore, multiplier, deltaPlus);
					
					Debug.Log("multiplier: " + touchable.touchPointsMultiplier);
					if (touchable.type == Touchable.Type.DoNothing)
					{
						emptyBowlSound.Play();
					}
					else
					{
						eatPorridgeSound.Play();
					}
					break;
				
			}
			
			// Raises the display catch-up speed to this hit's factor, truncated, until the
			// displayed score reaches the score.
			if (touchPointMultiplier > rolloverMultiplier)
			{
				rolloverMultiplier = (int)touchPointMultiplier;
			}
			
			ShowMultiplier();
			
			touchable.Next();
		}
		
		void ResetHotporridgePowerup()
		{
			hotporridgePowerup = false;
      HotPorridge_icon.enabled=false;
		}

		void ResetPerfectporridgePowerup()
		{
			perfectporridgePowerup = false;
      PerfectPorridge_icon.enabled=false;
		}

		/// <summary>
		/// Besides the flag and icon, puts back the falloff width saved in Awake.
		/// </summary>
		void ResetSuperbreathPowerup()
		{
			superbreathPowerup = false;
      SuperBreath_icon.enabled=false;
			targetFalloffWidth = baseTargetFalloffWidth;
		}
		
		void ResetAsbestosmouthPowerup()
		{
			asbestosMouthPowerup = false;
      AsbestosMouth_icon.enabled=false;
		}

		void OnTouchNothing()
		{
			// Same penalty as a missed bowl, but no life is lost and no popup is shown.
			score -= basePointsPerMiss * multiplier;
			
			if (score < 0)
			{
				score = 0;
			}
			
			multiplier = 1;
			ShowMultiplier();
			
			chainLength = 0;
		}
		
		void ShowScore()
		{
			// Blue while the display is counting down toward a lower score, red otherwise.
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
		
		void ShowMultiplier()
		{
			multiplierLabel.text = string.Format("{0:n0}x", multiplier);
			
			if (multiplierAnimator != null)
			{
				multiplierAnimator.SetInteger("multiplier", multiplier);
			}
		}
		
		void ShowLives()
		{
			livesLabel.text = string.Format("{0:n0}", lives);
			// Singular only for exactly one life; zero and more use the plural.
			livesUnitLabel.text = (lives==1)? "Life" : "Lives";
		}
		
		IEnumerator SpeedUp()
		{
			while (true)
			{
				// WaitForSeconds uses scaled time, so multiplying by fastTimeScale keeps each step
				// near speedUpInterval real seconds: at 1.5, 15 scaled seconds pass in 10 real
				// ones. While paused, scaled time stops, so no speed-up is applied.
				yield return new WaitForSeconds(speedUpInterval * fastTimeScale);
				// Slow speed grows in proportion to its base: with base 0.5 and increment 0.1,
				// slow gains 0.05 while fast gains 0.1.
				slowTimeScale += speedUpIncrement * baseSlowTimeScale;
				fastTimeScale += speedUpIncrement;
				// Applies whichever speed matches the current slow state, so a speed-up during a
				// slow-down does not end it.
				Time.timeScale = (slow) ? slowTimeScale : fastTimeScale;
				SetMusicPitch();
			}
		}
		
		IEnumerator SlowDown()
		{
			slow = true;
			Time.timeScale = slowTimeScale;
			SetMusicPitch();
			// Scaled by slowTimeScale so the slow-down lasts about slowDuration real seconds: 30 ×
			// 0.5 = 15 scaled seconds, which take 30 real seconds at 0.5.
			yield return new WaitForSeconds(slowDuration * slowTimeScale);
			Time.timeScale = fastTimeScale;
			SetMusicPitch();
			slow = false;
		}

		void SetMusicPitch()
		{
			if (musicToScaleToSpeed != null)
			{
				musicToScaleToSpeed.pitch = Time.timeScale;
			}
		}
		
		/// <summary>
		/// OnTouch stops both spawn-mode coroutines before starting one, so the last mode picked
		/// runs its full duration, which is counted in scaled seconds.
		/// </summary>
		IEnumerator HaveBonanza()
		{
			spawnMode = SpawnMode.Bonanza;
			yield return new WaitForSeconds(bonanzaDuration);
			spawnMode = SpawnMode.Normal;
		}
		
		IEnumerator HaveAntiBonanza()
		{
			spawnMode = SpawnMode.AntiBonanza;
			yield return new WaitForSeconds(antiBonanzaDuration);
			spawnMode = SpawnMode.Normal;
		}
		
		/// <summary>
		/// Sets the flag that makes ScaleFactorBasedOnTargetRange return 1 for the duration.
		/// </summary>
		IEnumerator HaveOmniTarget()
		{
			omniTarget = true;
			yield return new WaitForSeconds(omniTargetDuration);
			omniTarget = false;
		}
	}
}
