/*
 * Runs a rhythm-tapping minigame: touchables spawn on horizontal lanes, slide toward a target
 * column, and are graded by their distance from targetX when tapped. Spawning follows either a
 * random timer or a queue of commands parsed from a resource, and the queue is reloaded with a 20%
 * speed-up whenever it runs dry. Update drives spawning, the animated score counter, the meter
 * bar, tap raycasts and the auto-firing of show/hide markers, gated on a nonzero Time.timeScale
 * and the base class's countingDown flag. OnTouch and OnMiss share the score, multiplier, chain
 * and meter state; a meter drop below zero costs a life, and zero lives ends the game. Powerups
 * toggle timed modes through coroutines started by name, and game speed is the global
 * Time.timeScale, mirrored into the music pitch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace com.galdeno.santaquest.shared
{
    public sealed class DancingGame : Game
    {
        /// <summary>
        /// When left unset, Awake finds it with a scene search. OnTouch uses it to voice how well
        /// the player is dancing.
        /// </summary>
        [SerializeField] private JohnDunsworth johnDunsworth = null;
        /// <summary>
        /// These voice pools are chosen in OnTouch by the clamped meter after a hit: above 400
        /// bodacious, above 250 jive, above 10 slow, otherwise lame.
        /// </summary>
        [SerializeField] private AudioClip[] lameDanceVoiceClips;
        [SerializeField] private AudioClip[] slowDanceVoiceClips;
        [SerializeField] private AudioClip[] jiveDanceVoiceClips;
        [SerializeField] private AudioClip[] bodaciousDanceVoiceClips;
        
        [SerializeField] private GameObject pausedMenu;
        [SerializeField] private GameObject gameOverMenu;
        /// <summary>
        /// Serialized starting lives. Awake copies this into startingLives so OnRevive can restore
        /// it after misses have counted it down.
        /// </summary>
        [SerializeField] private int lives = 3;
        private int startingLives = 3;
        [SerializeField] private int basePointsPerHit = 50;
        /// <summary>
        /// A miss or an empty tap costs basePointsPerMiss times the current multiplier, and score
        /// is floored at zero.
        /// </summary>
        [SerializeField] private int basePointsPerMiss = 10;
        private int score = 0;

        /// <summary>
        /// Checked at game over with strict greater-than, each threshold independently, so a score
        /// of 600000 unlocks both the competent and the veteran achievements.
        /// </summary>
        [SerializeField] private int olympianScore = 1000000;
        [SerializeField] private int veteranScore = 500000;
        [SerializeField] private int competentScore = 250000;

        /// <summary>
        /// Random spawn gaps, in scaled seconds; ResetTimeToNextSpawningRandomly adds a value drawn
        /// from this range.
        /// </summary>
        [SerializeField] private float minTimeBetweenSpawnings = 0.5f;
        [SerializeField] private float maxTimeBetweenSpawnings = 2f;
        [SerializeField] private float minTimeBetweenPowerupSpawnings = 10f;
        [SerializeField] private float maxTimeBetweenPowerupSpawnings = 15f;
        /// <summary>
        /// The first powerup comes after 12 scaled seconds; later gaps are drawn from the powerup
        /// min/max range.
        /// </summary>
        private float timeToNextPowerupSpawning = 12f;
        /// <summary>
        /// Countdown to the next spawn. It can end a frame slightly negative, and the resets add to
        /// it, so the overshoot carries into the next gap.
        /// </summary>
        private float timeToNextSpawning = 0;

        /// <summary>
        /// Resource path for the spawn script. If it is empty or parsing yields null, commands
        /// stays null and spawning uses the random timer.
        /// </summary>
        [SerializeField] private string commandsPath;
        private Queue<HorizontalSpawnAndTouchCommand> commands;
        /// <summary>
        /// Lane positions, indexed randomly or by a command. A command's track is used directly as
        /// an index into spawnYs, so it must be below spawnYs.Length.
        /// </summary>
        [SerializeField] private float[] spawnXs = { -11f };
        [SerializeField] private float[] spawnYs = { 2f, 4f, 6f, 8f };
        /// <summary>
        /// Column the touchables slide toward; hit grading and the optional point scaling measure
        /// distance from it along x.
        /// </summary>
        [SerializeField] private float targetX = 4f;
        [SerializeField] private float targetFalloffWidth = 5f;
        [SerializeField] private Transform spawnParent;
        /// <summary>
        /// In command mode, entries 0 and 1 serve Spawn0 and Spawn1 and entry 2 serves Show and
        /// Hide, so this array then needs at least three prefabs.
        /// </summary>
        [SerializeField] private DanceTouchable[] normalTouchablePrefabs;
        [SerializeField] private DanceTouchable[] bonanzaTouchablePrefabs;
        [SerializeField] private DanceTouchable[] antiBonanzaTouchablePrefabs;
        [SerializeField] private DanceTouchable[] powerupTouchablePrefabs;
        /// <summary>
        /// When set, points are scaled by ScaleFactorBasedOnTargetRange. Taps more than
        /// targetFalloffWidth from the target then score nothing and reset the chain.
        /// </summary>
        [SerializeField] private bool useTargetXToScalePoints = false;
        
        /// <summary>
        /// Value shown on the score label; Update moves it toward score over several frames instead
        /// of jumping.
        /// </summary>
        private int displayedScore = 0;
        /// <summary>
        /// Counting speeds in points per second. Both are multiplied by rolloverMultiplier, so
        /// large gains catch up faster.
        /// </summary>
        [SerializeField] private int scoreDisplayBaseIncreaseSpeed = 100;
        [SerializeField] private int scoreDisplayBaseDecreaseSpeed = 20;
        
        /// <summary>
        /// SetMusicPitch keeps its pitch equal to Time.timeScale, so the track speeds up and slows
        /// down with the game. musicTime holds the playback position across a pause.
        /// </summary>
        [SerializeField] private AudioSource musicToScaleToSpeed;
        private float musicTime;
        


        [SerializeField] private Animator multiplierAnimator;
        /// <summary>
        /// multiplier scales points per hit and grows with chainLength. rolloverMultiplier speeds
        /// the score counter and holds the largest recent touch multiplier until the display
        /// catches up.
        /// </summary>
        private int multiplier = 1;
        private int rolloverMultiplier = 1;
        private int chainLength = 0;

        /// <summary>
        /// normalTimeScale is the scale at Awake and is restored on destroy. fastTimeScale is the
        /// unslowed speed that SlowDown returns to, and it rises 20% each time the command queue
        /// reloads.
        /// </summary>
        private float normalTimeScale;
        private float timeScaleBeforePause;
        [SerializeField] private float slowDuration = 30f;
        [SerializeField] private float slowTimeScale = 0.5f;
        private bool slow = false;
        [SerializeField] private float speedUpInterval = 10f;
        [SerializeField] private float speedUpIncrement = 0.1f;
        private float baseSlowTimeScale;
        private float fastTimeScale;

        /// <summary>
        /// Selects the prefab pool for SpawnOneTouchableRandomly; the timed coroutines switch it
        /// and later set it back to Normal.
        /// </summary>
        private SpawnMode spawnMode = SpawnMode.Normal;
        [SerializeField] private float bonanzaDuration = 20f;
        [SerializeField] private float antiBonanzaDuration = 20f;
        [SerializeField] private float omniTargetDuration = 20f;
        private bool omniTarget = false;

        [SerializeField] private UILabel scoreLabel;
        [SerializeField] private UILabel multiplierLabel;
        [SerializeField] private UILabel livesLabel;
        [SerializeField] private UILabel livesUnitLabel;
        /// <summary>
        /// This bar is scaled vertically to meterValue / maxMeterValue, so a meter of 250 shows
        /// half height.
        /// </summary>
        [SerializeField] private SpriteRenderer meterLevel;
        private float maxMeterValue = 500f;
        private float meterValue = 0f;
        /// <summary>
        /// Hit grading uses targetDistance, which is targetX minus the touchable's x, checked in
        /// the order past, perfect, near, far. Each band adds its meter value. A miss subtracts 150
        /// times missMultiplier.
        /// </summary>
        private float hit_perfect = 100f;
        private float hit_perfect_distance = 0.5f;
        private float hit_near = 40f;
        private float hit_near_distance = 2f;
        private float hit_far = 10f;
        private float hit_far_distance = 4f;
        private float hit_past = -40f;
        private float hit_past_distance = -1f;
        private float miss = -150f;
        private float missMultiplier = 1f;
        /// <summary>
        /// Set while a Hide marker is in effect, so touchables spawned afterwards start with their
        /// renderer off.
        /// </summary>
        private bool invisibilityOn = false;
        /// <summary>
        /// Show and Hide markers in flight. Update fires each one once it reaches targetX, and
        /// Remove drops one from the list.
        /// </summary>
        private List<DanceTouchable> showHides = new List<DanceTouchable>();
        private AudioSource clickBell;

        private enum SpawnMode
        {
            Normal, Bonanza, AntiBonanza
        }

        private void Awake()
        {
            if (johnDunsworth == null)
            {
                johnDunsworth = (JohnDunsworth) FindObjectOfType(typeof(JohnDunsworth));
            }
            pausedMenu.SetActive(false);
            gameOverMenu.SetActive(false);
            startingLives = lives;

            if (!String.IsNullOrEmpty(commandsPath))
            {
                commands = HorizontalSpawnAndTouchCommand.parseFromResource(commandsPath);
            }
            // A null queue, from an empty path or a null parse result, selects random spawning,
            // since Update repeats this null check every frame.
            if (commands == null)
            {
                ResetTimeToNextSpawningRandomly();
            }
            else
            {
                // In command mode this runs the script up to its first Wait, spawning any leading
                // commands at once.
                ResetTimeToNextSpawningByCommand();
            }
            
            // Captured after setup, so the unslowed speed and the value OnDestroy restores both
            // start from the load-time scale. baseSlowTimeScale keeps the configured slow speed.
            fastTimeScale = normalTimeScale = Time.timeScale;
            baseSlowTimeScale = slowTimeScale;
        }
        
        private void Start()
        {
            // Update skips all gameplay while the base class's countingDown flag is set.
            CountDown();
            clickBell = GetComponent<AudioSource>();
        }

        /// <summary>
        /// Lets the music start only on the first frame that gameplay actually runs.
        /// </summary>
        bool gameStartedPastInitialCountdown = false;
        protected override void Update()
        {
            base.Update();
            // Gameplay runs only while unpaused and not counting down. The Escape check sits
            // outside this block so it still works when Time.timeScale is zero.
            if (UnityEngine.Time.timeScale > 0 && !countingDown)
            {
                if (!gameStartedPastInitialCountdown)
                {
                    gameStartedPastInitialCountdown = true;
                    musicToScaleToSpeed.Play();
                }
                if (commands == null)
                {
                    SpawnTouchablesRandomly();
                }
                else
                {
                    SpawnTouchablesByCommand();
                }
                SpawnPowerup();

                if (displayedScore != score)
                {
                    float speed = 0;
                    if (displayedScore < score)
                    {
                        speed = scoreDisplayBaseIncreaseSpeed * rolloverMultiplier;
                    }
                    else
                    {
                        speed = scoreDisplayBaseDecreaseSpeed * rolloverMultiplier;
                    }
                    // At least one point a frame, since the cast drops a smaller step.
                    float toMove = speed * Time.deltaTime;
                    displayedScore = (int)Mathf.MoveTowards(displayedScore, score, Mathf.Max(1f, toMove));
                    ShowScore();
                }
                else
                {
                    // Once the display has caught up, the counting speed falls back to the live
                    // multiplier.
                    rolloverMultiplier = multiplier;
                }


                meterLevel.transform.localScale = new Vector3(1, meterValue / maxMeterValue, 1);

                // Show/Hide markers trigger themselves when they cross the target column, applying
                // their visibility change without a tap.
                for (int i = 0; i < showHides.Count; i++)
                {
                    if (showHides[i].gameObject.transform.position.x >= targetX)
                    {
                        OnTouch(showHides[i]);
                        showHides.Remove(showHides[i]);
                    }
                }

                // Only touches that begin this frame count, so a held finger does not score
                // repeatedly. A ray that hits a collider without a DanceTouchable does nothing; a
                // ray that hits nothing counts as an empty tap.
                foreach (Touch touch in Input.touches)
                {
                    if (touch.phase != TouchPhase.Began)
                    {
                        continue;
                    }
                    Vector2 touchPosition = touch.position;
                    Ray touchRay = Camera.main.ScreenPointToRay(touchPosition);
                    RaycastHit touchRayHit;
                    if (Physics.Raycast(touchRay, out touchRayHit))
                    {
                        var touchable = touchRayHit.collider.GetComponent<DanceTouchable>();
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

            if (Input.GetKeyUp(KeyCode.Escape))
            {
                OnPauseButton();
            }
        }

        /// <summary>
        /// Time.timeScale is global, so it is put back to the load-time value when this game is
        /// destroyed.
        /// </summary>
        private void OnDestroy()
        {
            StopAllCoroutines();
            Time.timeScale = normalTimeScale;
        }

        /// <summary>
        /// Subtracts scaled frame time. When the timer is due, it adds a fresh random gap to the
        /// remainder and spawns one powerup.
        /// </summary>
        private void SpawnPowerup()
        {
            timeToNextPowerupSpawning -= Time.deltaTime;
            if (timeToNextPowerupSpawning <= 0)
            {
                timeToNextPowerupSpawning += UnityEngine.Random.Range(minTimeBetweenPowerupSpawnings, maxTimeBetweenPowerupSpawnings);
                SpawnOnePowerupRandomly();
            }
        }
        private void SpawnTouchablesRandomly()
        {
            timeToNextSpawning -= Time.deltaTime;
            if (timeToNextSpawning <= 0)
            {
                ResetTimeToNextSpawningRandomly();
                SpawnOneTouchableRandomly();
            }
        }
        /// <summary>
        /// Adds rather than assigns: if the timer reached -0.1, a drawn gap of 1.0 leaves 0.9,
        /// which keeps the average rate steady.
        /// </summary>
        private void ResetTimeToNextSpawningRandomly()
        {
            timeToNextSpawning += UnityEngine.Random.Range(minTimeBetweenSpawnings, maxTimeBetweenSpawnings);
        }

        /// <summary>
        /// When the timer expires, the reset call both spawns the commands due now and sets the
        /// next wait.
        /// </summary>
        private void SpawnTouchablesByCommand()
        {
            timeToNextSpawning -= Time.deltaTime;
            if (timeToNextSpawning <= 0)
            {
                ResetTimeToNextSpawningByCommand();
            }
        }
        /// <summary>
        /// Dequeues commands and spawns each Hide, Show, Spawn0 or Spawn1 immediately, until a Wait
        /// adds its duration to the timer and returns. For Spawn0, Spawn1, Wait 0.5, both
        /// touchables appear in one frame and the next batch follows 0.5 scaled seconds later. If
        /// the queue empties before a Wait, the script reloads with no wait added, so the timer
        /// stays expired and the next frame starts the new pass.
        /// </summary>
        private void ResetTimeToNextSpawningByCommand()
        {
            while (commands.Count > 0)
            {
                HorizontalSpawnAndTouchCommand command = commands.Dequeue();
                DanceTouchable prefab = null;
                int spawnx = 0;
                int spawny = 0;
                switch (command.type)
                {
                    case HorizontalSpawnAndTouchCommand.CommandType.Wait:
                        timeToNextSpawning += command.duration;
                        return;
                    case HorizontalSpawnAndTouchCommand.CommandType.Hide:
                        prefab = normalTouchablePrefabs[2];
                        // Only the lane comes from the command; the starting x is drawn at random
                        // from spawnXs.
                        spawnx = UnityEngine.Random.Range(0, spawnXs.Length);
                        spawny = command.track;
                        SpawnOneHide(prefab, spawnx, spawny);
                        break;
                    case HorizontalSpawnAndTouchCommand.CommandType.Show:
                        prefab = normalTouchablePrefabs[2];
                        spawnx = UnityEngine.Random.Range(0, spawnXs.Length);
                        spawny = command.track;
                        SpawnOneShow(prefab, spawnx, spawny);
                        break;
                    case HorizontalSpawnAndTouchCommand.CommandType.Spawn0:
                        prefab = normalTouchablePrefabs[0];
                        spawnx = UnityEngine.Random.Range(0, spawnXs.Length);
                        spawny = command.track;
                        SpawnOneTouchable(prefab, spawnx, spawny);
                        break;
                    case HorizontalSpawnAndTouchCommand.CommandType.Spawn1:
                        prefab = normalTouchablePrefabs[1];
                        spawnx = UnityEngine.Random.Range(0, spawnXs.Length);
                        spawny = command.track;
                        SpawnOneTouchable(prefab, spawnx, spawny);
                        break;
                }
            }
            ResetCommands();
        }
        /// <summary>
        /// Each completed pass speeds the game by 20%, so a time scale of 1 becomes 1.2, then 1.44.
        /// fastTimeScale moves with it, so a later SlowDown returns to the faster speed, and the
        /// music pitch follows.
        /// </summary>
        private void ResetCommands()
        {
            Time.timeScale *= 1.2f;
            fastTimeScale *= 1.2f;
            SetMusicPitch();
            commands = HorizontalSpawnAndTouchCommand.parseFromResource(commandsPath);
        }

        /// <summary>
        /// Returns when no powerup prefabs are set. Otherwise it picks a random prefab, lane and
        /// starting x and places the object like SpawnOneTouchable, without checking
        /// invisibilityOn.
        /// </summary>
        private void SpawnOnePowerupRandomly()
        {
            int numPrefabs = powerupTouchablePrefabs.Length;
            if (numPrefabs < 1)
            {
                return;
            }
            var prefab = powerupTouchablePrefabs[UnityEngine.Random.Range(0, numPrefabs)];
            int spawnIndexX = UnityEngine.Random.Range(0, spawnXs.Length);
            int spawnIndexY = UnityEngine.Random.Range(0, spawnYs.Length);
            
            float spawnX = spawnXs[spawnIndexX];
            float spawnY = spawnYs[spawnIndexY];
            Vector3 spawnPosition = new Vector3(spawnX, spawnY, 0);
            var obj = (DanceTouchable)(Instantiate(prefab, spawnPosition, Quaternion.identity));
            obj.SetSortingOrder(spawnYs.Length - spawnIndexY);
            var objVelocityX = obj.velocityX;
            if (spawnX > 0)
            {
                if (objVelocityX > 0)
                {
                    obj.velocityX = -objVelocityX;
                }
            }
            else
            {
                if (objVelocityX < 0)
                {
                    obj.velocityX = -objVelocityX;
                }
            }
            obj.transform.parent = spawnParent;
        }

        /// <summary>
        /// Picks the pool by spawnMode, then a random prefab, lane and starting x. The chosen pool
        /// must not be empty.
        /// </summary>
        private void SpawnOneTouchableRandomly()
        {
            DanceTouchable[] prefabs;
            switch (spawnMode)
            {
                case SpawnMode.Bonanza:
                    {
                        prefabs = bonanzaTouchablePrefabs;
                        break;
                    }
                case SpawnMode.AntiBonanza:
                    {
                        prefabs = antiBonanzaTouchablePrefabs;
                        break;
                    }
                default:
                    {
                        prefabs = normalTouchablePrefabs;
                        break;
                    }

            }
            var prefab = prefabs[UnityEngine.Random.Range(0, prefabs.Length)];
            int spawnIndexX = UnityEngine.Random.Range(0, spawnXs.Length);
            int spawnIndexY = UnityEngine.Random.Range(0, spawnYs.Length);
            SpawnOneTouchable(prefab, spawnIndexX, spawnIndexY);
        }

        /// <summary>
        /// Places a touchable like SpawnOneTouchable, then marks it as a Show marker and registers
        /// it in showHides, so Update fires it at the target column.
        /// </summary>
        private void SpawnOneShow(DanceTouchable touchablePrefab, int xIndex, int yIndex)
        {
            float spawnX = spawnXs[xIndex];
            float spawnY = spawnYs[yIndex];
            Vector3 spawnPosition = new Vector3(spawnX, spawnY, 0);
            var obj = (DanceTouchable)(Instantiate(touchablePrefab, spawnPosition, Quaternion.identity));
            obj.SetSortingOrder(spawnYs.Length - yIndex);
            var objVelocityX = obj.velocityX;
            if (spawnX > 0)
            {
                if (objVelocityX > 0)
                {
                    obj.velocityX = -objVelocityX;
                }
            }
            else
            {
                if (objVelocityX < 0)
                {
                    obj.velocityX = -objVelocityX;
                }
            }
            obj.transform.parent = spawnParent;
            obj._type = DanceTouchable.Type.Show;
            showHides.Add(obj);
        }
        /// <summary>
        /// Hide counterpart of SpawnOneShow: when it fires, spawned touchables are made invisible.
        /// </summary>
        private void SpawnOneHide(DanceTouchable touchablePrefab, int xIndex, int yIndex)
        {
            float spawnX = spawnXs[xIndex];
            float spawnY = spawnYs[yIndex];
            Vector3 spawnPosition = new Vector3(spawnX, spawnY, 0);
            var obj = (DanceTouchable)(Instantiate(touchablePrefab, spawnPosition, Quaternion.identity));
            obj.SetSortingOrder(spawnYs.Length - yIndex);
            var objVelocityX = obj.velocityX;
            if (spawnX > 0)
            {
                if (objVelocityX > 0)
                {
                    obj.velocityX = -objVelocityX;
                }
            }
            else
            {
                if (objVelocityX < 0)
                {
                    obj.velocityX = -objVelocityX;
                }
            }
            obj.transform.parent = spawnParent;
            obj._type = DanceTouchable.Type.Hide;
            showHides.Add(obj);
        }

        /// <summary>
        /// Places a touchable at the indexed lane and starting x. Sorting order is spawnYs.Length
        /// minus the lane index, so with four lanes the lowest lane (index 0) gets 4 and draws over
        /// the top lane's 1. Velocity is flipped as needed so objects starting right of zero move
        /// left and all others move right.
        /// </summary>
        private void SpawnOneTouchable(DanceTouchable touchablePrefab, int xIndex, int yIndex)
        {
            float spawnX = spawnXs[xIndex];
            float spawnY = spawnYs[yIndex];
            Vector3 spawnPosition = new Vector3(spawnX, spawnY, 0);
            var obj = (DanceTouchable) (Instantiate(touchablePrefab, spawnPosition, Quaternion.identity));
            obj.SetSortingOrder(spawnYs.Length - yIndex);
            var objVelocityX = obj.velocityX;
            if (spawnX > 0)
            {
                if (objVelocityX > 0)
                {
                    obj.velocityX = -objVelocityX;
                }
            }
            else
            {
                if (objVelocityX < 0)
                {
                    obj.velocityX = -objVelocityX;
                }
            }
            obj.transform.parent = spawnParent;
            // While a Hide is in effect, new spawns start hidden to match the ones SetSpawnVisible
            // already switched off.
            if (invisibilityOn)
            {
                obj.renderer.enabled = false;
            }
        }

        /// <summary>
        /// Toggles every renderer under spawnParent, nested ones included, and records the state so
        /// later spawns follow it.
        /// </summary>
        private void SetSpawnVisible(bool visible)
        {
            Renderer[] renderers = spawnParent.GetComponentsInChildren<Renderer>();
            foreach (Renderer renderer in renderers)
            {
                renderer.enabled = visible;
            }
            invisibilityOn = !visible;
        }

        /// <summary>
        /// Ignored once lives reach zero, so the pause menu cannot replace the game-over menu.
        /// Otherwise it toggles pause depending on whether time is stopped.
        /// </summary>
        public void OnPauseButton()
        {
            if (lives < 1)
            {
                return;
            }
            if (Time.timeScale == 0)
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

        /// <summary>
        /// Returns early if already paused, so timeScaleBeforePause is not overwritten with zero.
        /// It saves the music position; SetMusicPitch then sets the pitch to zero, since the time
        /// scale is now zero.
        /// </summary>
        public override void Pause()
        {
            if (Time.timeScale == 0)
            {
                return;
            }
            timeScaleBeforePause = Time.timeScale;
            Time.timeScale = 0;
            if (musicToScaleToSpeed != null)
            {
                musicTime = musicToScaleToSpeed.time;
            }
            SetMusicPitch();
        }

        /// <summary>
        /// Restores the saved time scale. Playback restarts and then seeks to the saved position,
        /// so the music continues where Pause left it, at the restored pitch.
        /// </summary>
        public override void Resume()
        {
            if (Time.timeScale > 0)
            {
                return;
            }
            Time.timeScale = timeScaleBeforePause;
            if (musicToScaleToSpeed != null)
            {
                musicToScaleToSpeed.Play();
                musicToScaleToSpeed.time = musicTime;
            }
            SetMusicPitch();
        }

        /// <summary>
        /// Refills lives to the starting count and sets the meter to half (250 of 500), so the next
        /// miss lowers the meter without costing a life at once.
        /// </summary>
        public override void OnRevive()
        {
            gameOverMenu.SetActive(false);
            lives = startingLives;
            meterValue = 0.5f * maxMeterValue;
            ShowLives();
            Resume();
        }
        
        /// <summary>
        /// Returns 1 at the target, falling linearly to 0 at targetFalloffWidth away. With targetX
        /// 4 and width 5, x 1.5 is 2.5 away and gets 0.5, while x 10 gets 0. The omniTarget flag
        /// forces 1 at every position.
        /// </summary>
        public float ScaleFactorBasedOnTargetRange(Transform aTransform)
        {
            if (omniTarget)
            {
                return 1f;
            }
            float distance = Mathf.Abs(aTransform.position.x - targetX);
            if (distance > targetFalloffWidth)
            {
                return 0f;
            }
            return 1f - (distance / targetFalloffWidth);
        }

        public void Remove(DanceTouchable touchable)
        {
            if (showHides.Contains(touchable))
            {
                showHides.Remove(touchable);                
            }
        }

        /// <summary>
        /// Handles a touchable that got away untapped; only Normal touchables are penalized, and
        /// nothing happens during the countdown.
        /// </summary>
        public void OnMiss(DanceTouchable touchable)
        {
            if (countingDown)
            {
                return;
            }
            switch (touchable.type)
            {
                case DanceTouchable.Type.Normal:
                {
                    int scoreDelta = -basePointsPerMiss * multiplier;
                    score += scoreDelta;
                    if (score < 0)
                    {
                        score = 0;
                    }
                    multiplier = 1;
                    var position = touchable.transform.position;
                    // Puts the penalty popup at x 6 or -6, on the side where the touchable was.
                    position.x = position.x > 0 ? 6f : -6f;
                    ScoreUp.ShowDeltaScoreAndMultiplier(position, scoreDelta, multiplier, false);
                    ShowMultiplier();
                    chainLength = 0;
                    // With missMultiplier 1, a miss drops the meter by 150. Only a drop below zero
                    // costs a life and resets the meter to zero. A meter at 250 survives one miss
                    // (100 left), and the next miss costs a life.
                    meterValue += miss * missMultiplier;
                    if (meterValue < 0)
                    {
                        meterValue = 0f;
                        lives--;
                    }
                    ShowLives();
                    // At game over the counter snaps to the final score, time stops, the
                    // achievement tiers are checked and the score is submitted. OnPauseButton's
                    // lives check keeps this pause from being undone.
                    if (lives < 1)
                    {
                        gameOverMenu.SetActive(true);
                        displayedScore = score;
                        ShowScore();
                        Pause();

                        if (score > competentScore)
                        {
                            SocialHelper.UnlockAchievement(AchievementID.CompetentSantaDancer);
                        }
                        if (score > veteranScore)
                        {
                            SocialHelper.UnlockAchievement(AchievementID.VeteranSantaDancer);
                        }
                        if (score > olympianScore)
                        {
                            SocialHelper.UnlockAchievement(AchievementID.OlympianSantaDancer);
                        }
                        SocialHelper.SubmitScore(GameID.SantaDancing, score);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Applies one tap or an auto-fired marker. The point multiplier is the chain multiplier
        /// times the touchable's own, optionally scaled by distance from the target. Powerup and
        /// marker types apply their effect and skip scoring; every other type is graded by
        /// distance.
        /// </summary>
        private void OnTouch(DanceTouchable touchable)
        {
            if (countingDown)
            {
                return;
            }
            float touchPointsMultiplier = multiplier * touchable.touchPointsMultiplier;
            if (useTargetXToScalePoints)
            {
                // Under omni target the range factor is 1, so every hit counts as on the target,
                // keeping both multipliers.
                touchPointsMultiplier *= ScaleFactorBasedOnTargetRange(touchable.transform);
            }
            
            switch (touchable.type)
            {
                case DanceTouchable.Type.GainLife:
                {
                    lives += 1;
                    ShowLives();
                    break;
                }
                case DanceTouchable.Type.Slow:
                {
                    // Coroutines are started by name so the same name can stop a running one.
                    // Restarting resets the effect to its full duration instead of stacking.
                    StopCoroutine("SlowDown");
                    StartCoroutine("SlowDown");
                    break;
                }

                case DanceTouchable.Type.Bonanza:
                {
                    // Stopping both mode coroutines leaves a single timer, so the mode picked up
                    // last decides when spawning returns to Normal.
                    StopCoroutine("HaveAntiBonanza");
                    StopCoroutine("HaveBonanza");
                    StartCoroutine("HaveBonanza");
                    break;
                }
                case DanceTouchable.Type.AntiBonanza:
                {
                    StopCoroutine("HaveBonanza");
                    StopCoroutine("HaveAntiBonanza");
                    StartCoroutine("HaveAntiBonanza");
                    break;
                }
                case DanceTouchable.Type.OmniTarget:
                {
                    StopCoroutine("HaveOmniTarget");
                    StartCoroutine("HaveOmniTarget");
                    break;
                }
                case DanceTouchable.Type.Hide:
                {
                    SetSpawnVisible(false);
                    break;
                }
                case DanceTouchable.Type.Show:
                {
                    SetSpawnVisible(true);
                    break;
                }
                default:
                {
                    clickBell.Play();
                    // The distance is positive while a right-moving touchable is still short of
                    // the target. With targetX 4: x 3.7 gives 0.3, a perfect hit (+100 meter); x
                    // 2.5 gives 1.5, near (+40); x 1 gives 3, far (+10). x 5.5 gives -1.5, past
                    // (-40 meter and no points). From 4 or more away, neither meter nor points
                    // change.
                    float targetDistance = targetX - touchable.transform.position.x;
                    float actualHitMeter = 0f;

                    if (targetDistance < hit_past_distance)
                    {
                        meterValue += hit_past;
                    }
                    else if (targetDistance < hit_perfect_distance)
                    {
                        meterValue += hit_perfect;
                        actualHitMeter = hit_perfect;

                    }
                    else if (targetDistance < hit_near_distance)
                    {
                        meterValue += hit_near;
                        actualHitMeter = hit_near;
                    }
                    else if (targetDistance < hit_far_distance)
                    {
                        meterValue += hit_far;
                        actualHitMeter = hit_far;
                    }
                    // Clamped to the range 0 to 500 before the voice and the animator use it.
                    if (meterValue > maxMeterValue)
                    {
                        meterValue = maxMeterValue;
                    }
                    else if (meterValue < 0)
                    {
                        meterValue = 0;
                    }

                    
                    if (meterValue > 400)
                    {
                        johnDunsworth.SayAnyOne(bodaciousDanceVoiceClips);
                    }
                    else if (meterValue > 250)
                    {
                        johnDunsworth.SayAnyOne(jiveDanceVoiceClips);
                    }
                    else if (meterValue > 10)
                    {
                        johnDunsworth.SayAnyOne(slowDanceVoiceClips);
                    }
                    else
                    {
                        johnDunsworth.SayAnyOne(lameDanceVoiceClips);
                    }

                    // The animator receives the truncated meter level under the parameter name
                    // multiplier.
                    multiplierAnimator.SetInteger("multiplier", (int)meterValue);

                    // For a near hit with chain multiplier 3, touchable multiplier 1 and no target
                    // scaling, the delta is 40 * 3 = 120.
                    int scoreDelta = (int)(actualHitMeter * touchPointsMultiplier);
                    score += scoreDelta;
                    if (score < 0)
                    {
                        score = 0;
                    }
                    bool multiplierIncreasing;
                    // Any positive multiplier extends the chain, even on a past hit that scored
                    // nothing. The increase is the integer square root of the chain length before
                    // the hit, so starting from 1, successive hits add 0, 1, 1, 1, 2, giving 1, 2,
                    // 3, 4, 6. A zero multiplier, such as a hit outside the falloff with target
                    // scaling on, resets it to 1.
                    if (touchPointsMultiplier > 0)
                    {
                        multiplierIncreasing = true;
                        multiplier += (int)Mathf.Sqrt(chainLength);
                        chainLength++;
                    }
                    else
                    {
                        multiplierIncreasing = false;
                        multiplier = 1;
                        chainLength = 0;
                    }

                    ScoreUp.ShowDeltaScoreAndMultiplier(touchable.transform.position, scoreDelta, multiplier, multiplierIncreasing);
                    break;
                }
            }
            // Raises the score counter's speed to this touch's multiplier, truncated; Update
            // lowers it again once the display catches up.
            if (touchPointsMultiplier > rolloverMultiplier)
            {
                rolloverMultiplier = (int)touchPointsMultiplier;
            }
            ShowMultiplier();
            // Lets the touchable react to the touch; this also runs for powerups and markers.
            touchable.Next();
        }

        /// <summary>
        /// A tap that hit no collider costs basePointsPerMiss times the multiplier and breaks the
        /// chain, without changing the meter or lives.
        /// </summary>
        private void OnTouchNothing()
        {
            score -= basePointsPerMiss * multiplier;
            if (score < 0)
            {
                score = 0;
            }
            multiplier = 1;
            ShowMultiplier();
            chainLength = 0;
        }

        private void ShowScore()
        {
            // Blue while the counter falls toward a lower score; red while it rises or has
            // settled.
            if (displayedScore > score)
            {
                scoreLabel.color = Color.blue;
            }
            else
            {
                 scoreLabel.color = Color.red;
            }
            scoreLabel.text = String.Format("{0:n0}", displayedScore);
        }

        private void ShowMultiplier()
        {
            multiplierLabel.text = String.Format("{0:n0}x", multiplier);
        }

        private void ShowLives()
        {
            livesLabel.text = String.Format("{0:n0}", lives);
            livesUnitLabel.text = lives == 1 ? "Life" : "Lives";
        }

        /// <summary>
        /// Waits speedUpInterval * fastTimeScale scaled seconds, which is about speedUpInterval
        /// real seconds at that speed; 10 * 1.2 = 12 scaled seconds lasts 10 real seconds at scale
        /// 1.2. Each pass raises fastTimeScale by speedUpIncrement and slowTimeScale by the same
        /// fraction of the base slow speed, then applies whichever one is active.
        /// </summary>
        private IEnumerator SpeedUp()
        {
            while (true)
            {
                yield return new WaitForSeconds(speedUpInterval * fastTimeScale);
                slowTimeScale += speedUpIncrement * baseSlowTimeScale;
                fastTimeScale += speedUpIncrement;
                Time.timeScale = slow ? slowTimeScale : fastTimeScale;
                SetMusicPitch();
            }
        }

        /// <summary>
        /// Waits slowDuration * slowTimeScale scaled seconds; at scale 0.5 that is 15 scaled
        /// seconds, lasting 30 real seconds. It returns to fastTimeScale rather than a saved value,
        /// so any rise in fastTimeScale during the slowdown applies on return.
        /// </summary>
        private IEnumerator SlowDown()
        {
            slow = true;
            Time.timeScale = slowTimeScale;
            SetMusicPitch();
            yield return new WaitForSeconds(slowDuration * slowTimeScale);
            Time.timeScale = fastTimeScale;
            SetMusicPitch();
            slow = false;
        }

        /// <summary>
        /// Keeps the music pitch equal to the time scale; while paused, both are zero.
        /// </summary>
        private void SetMusicPitch()
        {
            if (musicToScaleToSpeed != null)
            {
                musicToScaleToSpeed.pitch = Time.timeScale;
            }
        }

        /// <summary>
        /// Bonanza spawning lasts bonanzaDuration scaled seconds, then goes back to Normal.
        /// </summary>
        private IEnumerator HaveBonanza()
        {
            spawnMode = SpawnMode.Bonanza;
            yield return new WaitForSeconds(bonanzaDuration);
            spawnMode = SpawnMode.Normal;
        }

        private IEnumerator HaveAntiBonanza()
        {
            spawnMode = SpawnMode.AntiBonanza;
            yield return new WaitForSeconds(antiBonanzaDuration);
            spawnMode = SpawnMode.Normal;
        }

        /// <summary>
        /// ScaleFactorBasedOnTargetRange returns 1 for omniTargetDuration scaled seconds.
        /// </summary>
        private IEnumerator HaveOmniTarget()
        {
            omniTarget = true;
            yield return new WaitForSeconds(omniTargetDuration);
            omniTarget = false;
        }
    }
}
