/*
 * Runs a lane-walking round: it tracks score, a catch multiplier, lives and timed powerups, and
 * drifts the player between lanes on its own. Update rolls the shown score toward the real one
 * and, every 1 to 1.5 seconds unless the straight powerup is on, moves one lane using queued
 * swipes and picks a new random lean. Catchers and controllers report contacts through OnHit,
 * OnMiss, AddToScore and the powerup starters, and LoseLife ends the round by pausing time and
 * submitting the score. Pause and Resume work through Time.timeScale, which OnDestroy puts back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace com.galdeno.santaquest.shared
{
    public sealed class CandyCaneGame : Game
    {
        [SerializeField]
        private JohnDunsworth johnDunsworth;
        [SerializeField]
        private int lives = 3;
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
        private AudioClip[] wellDoneVoiceClips;
        [SerializeField]
        private AudioClip[] dizzyVoiceClips;

        /// <summary>
        /// Scales score gains and losses; every path that lowers it clamps it at 1.
        /// </summary>
        private int multiplier = 1;
        /// <summary>
        /// Speeds the score counter; it holds the highest multiplier seen while the count is
        /// catching up and drops back once the shown score matches.
        /// </summary>
        private int rolloverMultiplier = 1;
        private int startingLives;
        private int score;
        /// <summary>
        /// Value on the label, rolled toward score by Update rather than jumping.
        /// </summary>
        private int displayedScore;
        /// <summary>
        /// Catches of the same id in a row; it is 0 only before the first catch.
        /// </summary>
        private int chainLength;
        private int lastCatchableID = int.MinValue;
        private int numCatchesSinceStart;
       
        private float normalTimeScale;
        private float timeScaleBeforePause;
       
        private bool slow;
        [SerializeField]
        private float slowDuration = 30f;
        private float baseSlowTimeScale;
        [SerializeField]
        private float slowTimeScale = 0.5f;
        private float fastTimeScale;
        [SerializeField]
        private float speedUpInterval = 10f;
        [SerializeField]
        private float speedUpIncrement = 0.1f; 
        
        [SerializeField]
        private CandyCaneGameCatcher catcher;

        [SerializeField]
        private UILabel scoreLabel;
        [SerializeField]
        private UILabel multiplierLabel;
        [SerializeField]
        private UILabel livesLabel;
        [SerializeField]
        private UILabel livesUnitLabel;
        [SerializeField]
        private GameObject John;

        [SerializeField]
        private GameObject pausedMenu;
        [SerializeField]
        private GameObject gameOverMenu;

        /// <summary>
        /// Player's lane, an index into y_positions that Move and Update keep inside the array.
        /// </summary>
        public int y_track = 0;
        public float speed = 1;
        public float normal_speed = 1;
        public float high_speed = 2;
        /// <summary>
        /// Lane heights shared with the controller, movers and spawner; movers find their lane by
        /// exact match with these values.
        /// </summary>
        public float[] y_positions = new float[]{-1, 0.7f, 2.3f, 3.9f};

        public bool speed_powerup = false;
        public bool multiplier_powerup = false;
        public bool straight_powerup = false;

        public int missedGatesPerLife = 3;
        public int missedGatesCounter = 0;
        private float powerupDuration = 10;

        /// <summary>
        /// Net swipe direction saved up while the straight powerup is off; only its sign is applied
        /// when the action delay runs out.
        /// </summary>
        private int cumulativeDelayedActionDirection = 0;
        /// <summary>
        /// Random lean of -1, 0 or 1, shown by the controller's animator and added at the next
        /// delay expiry.
        /// </summary>
        public int currentDirection = 0;
        private float minActionDelay = 1;
        private float maxActionDelay = 1.5f;
        private float currentActionDelay = 1.25f;

        void Awake()
        {
            startingLives = lives;
            
            if (johnDunsworth == null)
                johnDunsworth = (JohnDunsworth)FindObjectOfType(typeof(JohnDunsworth));
            if(catcher == null)
                catcher = (CandyCaneGameCatcher)FindObjectOfType(typeof(CandyCaneGameCatcher));

            pausedMenu.SetActive(false);
            gameOverMenu.SetActive(false);

            fastTimeScale = normalTimeScale = Time.timeScale;
            baseSlowTimeScale = slowTimeScale;
        }

        void Start()
        {
            CountDown();
        }
        protected override void Update()
        {
            base.Update();

            // All rolling and drifting stops while paused or during the countdown.
            if (Time.timeScale > 0 && !countingDown)
            {
                if (displayedScore == score)
                {
                    // Once the shown score has caught up, the counter speed drops back to the
                    // current multiplier.
                    rolloverMultiplier = multiplier;
                }
                else
                {
                    float speed;
                    if (displayedScore < score)
                        speed = scoreDisplayBaseIncreaseSpeed;
                    else
                        speed = scoreDisplayBaseDecreaseSpeed;
                    // At an increase speed of 100 with a multiplier of 3, the counter climbs about
                    // 300 points per second, and at least one point a frame, since the cast drops a
                    // smaller step.
                    float delta = speed * rolloverMultiplier * Time.deltaTime;
                    displayedScore = (int)Mathf.MoveTowards(displayedScore, score, Mathf.Max(1f, delta));
                    ShowScore();
                }

                if (straight_powerup == false)
                {
                    currentActionDelay -= Time.deltaTime;
                    if (currentActionDelay < 0)
                    {
                        // Example: two up swipes (+2) plus a lean of -1 leave +1, so the player
                        // moves one lane up; one up swipe against a -1 lean cancels out and
                        // nothing moves.
                        Move(currentDirection);

                        if (cumulativeDelayedActionDirection > 0)
                        {
                            y_track++;
                        }
                        else if (cumulativeDelayedActionDirection < 0)
                        {
                            y_track--;
                        }
                        cumulativeDelayedActionDirection = 0;

                        if (y_track < 0)
                        {
                            y_track = 0;
                        }

                        if(y_track >= y_positions.Length)
                        {
                            y_track = y_positions.Length-1;
                        }

                        // Int Random.Range excludes 3, so the new lean is -1, 0 or 1; the next
                        // delay is a float between 1 and 1.5 seconds.
                        currentDirection = Random.Range(0, 3) - 1;
                        currentActionDelay = Random.Range(minActionDelay, maxActionDelay);
                    }
                }
                else
                {
                    currentDirection = 0;
                }
            }

            // Escape is checked outside the pause test so it can also unpause.
            if (Input.GetKeyUp(KeyCode.Escape))
                OnPauseButton();
        }
        public void Move(int dir)
        {
            // With the straight powerup a swipe moves the lane at once; otherwise it is queued for
            // Update's next drift step.
            if (straight_powerup)
            {
                y_track += dir;
                if (y_track < 0) y_track = 0;
                if (y_track >= y_positions.Length) y_track = y_positions.Length-1;
            }
            else
            {
                cumulativeDelayedActionDirection += dir;
            }
        }

        public void StartStraightPowerup()
        {
            johnDunsworth.SayAnyOne(wellDoneVoiceClips);

            straight_powerup = true;
            currentDirection = 0;
            // Each powerup ends through Invoke after powerupDuration. Picking up the same powerup
            // again cancels the earlier resume, so it cannot end the newer one.
            CancelInvoke("StraightResume");
            Invoke("StraightResume", powerupDuration);
        }
        void StraightResume()
        {
            straight_powerup = false;
        }
        
        public void StartSpeedUp()
        {
            johnDunsworth.SayAnyOne(wellDoneVoiceClips);

            // Movers and the scroller read speed every frame; the end always restores
            // normal_speed, not the value before the pickup.
            speed = high_speed;
            speed_powerup = true;
            Debug.Log("Powerup begins! current Speed: "+speed);
            CancelInvoke("SpeedResume");
            Invoke("SpeedResume", powerupDuration);
        }
        void SpeedResume()
        {
            speed = normal_speed; 
            speed_powerup = false;
            Debug.Log("Powerup ends! current Speed: " + speed);
        }
        
        /// <summary>
        /// Each pickup raises the multiplier by one up to 4 and schedules its own undo without
        /// cancelling earlier ones, so two pickups from 1 give 3 and later fall back to 1 one step
        /// at a time.
        /// </summary>
        public void Start1UpPowerup()
        {
            johnDunsworth.SayAnyOne(wellDoneVoiceClips);

            multiplier++;
            if(multiplier > 4)
            {
                multiplier = 4;
            }
            ShowMultiplier();
            Invoke("Resume1Up", powerupDuration);
        }
        void Resume1Up()
        {
            multiplier--;
            if(multiplier < 1)
            {
                multiplier = 1;
            }
            ShowMultiplier();
        }

        /// <summary>
        /// Sets the multiplier straight to 4; when it ends the multiplier returns to 1 whatever
        /// else raised it meanwhile.
        /// </summary>
        public void StartMultiplierPowerup()
        {
            johnDunsworth.SayAnyOne(wellDoneVoiceClips);

            multiplier_powerup = true;
            multiplier = 4;
            ShowMultiplier();
            CancelInvoke("MultiplierResume");
            Invoke("MultiplierResume", powerupDuration);
        }
        void MultiplierResume()
        {
            multiplier = 1;
            multiplier_powerup = false;
            ShowMultiplier();
        }

        void OnDestroy()
        {
            StopAllCoroutines();
            // Puts back the time scale read in Awake, so a pause here does not outlive this
            // object.
            Time.timeScale = normalTimeScale;
        }

        public void OnPauseButton()
        {
            // Ignored once the round is over, so the pause toggle cannot restart time behind the
            // game-over menu.
            if (lives < 1)
                return;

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
        public override void Pause()
        {
            // A second Pause would otherwise save 0 as the scale to return to, and Resume could
            // never restart time.
            if (Time.timeScale == 0)
                return;

            timeScaleBeforePause = Time.timeScale;
            Time.timeScale = 0;
        }
        public override void Resume()
        {
            if (Time.timeScale > 0)
                return;

            Time.timeScale = timeScaleBeforePause;
        }
        /// <summary>
        /// Restores the starting lives rather than adding to what is left, and unpauses the time
        /// frozen by LoseLife.
        /// </summary>
        public override void OnRevive()
        {
            catcher.enabled = true;
            gameOverMenu.SetActive(false);
            Resume();
            lives = startingLives;
            ShowLives();
        }

        public void OnHit(TiledGameItem item)
        {
            int itemId = item.id;
            // This catch scores with the multiplier from before the chain update below, and
            // rollover also uses this earlier value.
            int multiplier = this.multiplier;
            switch (item.type)
            {
                case TiledGameItem.Type.LoseLife:
                    LoseLife();
                    
                    // make it so the rolling multiplier doesn't roll here
                    lastCatchableID = itemId;
                    
                    break;
                case TiledGameItem.Type.GainLife:
                    lives++;
                    ShowLives();
                    break;
                case TiledGameItem.Type.Slow:
                    StopCoroutine("SlowDown");
                    StartCoroutine("SlowDown");
                    break;
                default: // normal catchable
                    int newScore = basePointsPerCatch * multiplier;
                    score += newScore;
                    
                    bool nextMultiplierIsPositive;
                    // First catch of the run: the multiplier resets to 1 and the chain starts.
                    if(chainLength < 1)
                    {
                        nextMultiplierIsPositive = (this.multiplier <= 1);
                        this.multiplier = 1;
                        chainLength = 1;
                    }
                    else if (itemId == lastCatchableID)
                    {
                        // Another catch from the same id extends the chain: from chain 1 the
                        // multiplier gains 1 and from chain 2 it gains 2, so 1 becomes 2 then 4.
                        nextMultiplierIsPositive = true;
                        this.multiplier += chainLength;
                        chainLength++;
                    }
                    else
                    {
                        // A new id ends the chain: chain 1 gives +1, chain 2 gives -2, chain 3
                        // gives -7, clamped so the multiplier stays at least 1.
                        int deltaMultiplier = 2 - (chainLength * chainLength);
                        nextMultiplierIsPositive = (deltaMultiplier >= 0);
                        this.multiplier += deltaMultiplier;
                        if (this.multiplier < 1)
                            this.multiplier = 1;
                        chainLength = 1;
                    }
                    
                    ScoreUp.ShowDeltaScoreAndMultiplier(item.transform.position, newScore, this.multiplier, nextMultiplierIsPositive);
                    lastCatchableID = itemId;

                    break;
            }

            // Counts every hit, whatever its type.
            numCatchesSinceStart++;

            if (multiplier > rolloverMultiplier)
                rolloverMultiplier = multiplier;

            ShowMultiplier();
        }

        public void OnMiss(TiledGameItem item)
        {
            switch (item.type)
            {
                case TiledGameItem.Type.Goal: // non-catchable goal
                    LoseLife();
                    break;
                case TiledGameItem.Type.LoseLife:
                    break;
                default: // normal catchable
                    // Example: base 10 at multiplier 3 costs 30 points, never taking the score
                    // below 0, and the multiplier then drops by one.
                    int newScore = -basePointsPerMiss * multiplier;
                    score += newScore;
                    if (score < 0)
                        score = 0;

                    multiplier--;
                    if (multiplier < 1)
                        multiplier = 1;

                    Vector3 position = item.transform.position;
                    // Shows the popup in the catcher's column rather than where the item is.
                    position.x = catcher.transform.position.x;
                    ScoreUp.ShowDeltaScoreAndMultiplier(position, newScore, multiplier, false);
                    ShowMultiplier();
                    break;
            }
        }

        public void LoseLife()
        {
            johnDunsworth.SayAnyOne(dizzyVoiceClips, true);

            multiplier = 1;
            ShowMultiplier();
            lives--;
            ShowLives();
            // Reaching 0 lives ends the round: the counter snaps to the final score and time stays
            // paused until OnRevive.
            if (lives < 1)
            {
                catcher.enabled = false;
                gameOverMenu.SetActive(true);

                displayedScore = score;
                ShowScore();

                Pause();
                // Thresholds are strict and checked separately, so a score above the highest one
                // unlocks all three.
                if (score > competentScore)
                {
                    SocialHelper.UnlockAchievement(AchievementID.CompetentCandyCaneWalker);
                }
                if (score > veteranScore)
                {
                    SocialHelper.UnlockAchievement(AchievementID.VeteranCandyCaneWalker);
                }
                if (score > olympianScore)
                {
                    SocialHelper.UnlockAchievement(AchievementID.OlympianCandyCaneWalker);
                }
                SocialHelper.SubmitScore(GameID.CandyCaneWalking, score);
            }
            else
            {
                StartCoroutine(FlashSprite(John));
            }
        }

        public void AddToScore(int amount)
        {
            johnDunsworth.SayAnyOne(wellDoneVoiceClips);

            // Only score changes here; the label keeps showing the old rolled value, in red, until
            // Update counts up to it.
            score += amount * multiplier;
            ShowScore();
        }

        private void ShowScore()
        {
            // Blue while the counter rolls down after a loss, red otherwise.
            if (displayedScore > score)
            {
                scoreLabel.color = Color.blue;
            }
            else
            {
                scoreLabel.color = Color.red;
            }
            scoreLabel.text = string.Format("{0:n0}", (displayedScore));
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

        private IEnumerator FlashSprite(GameObject flasher)
        {
            Color colour = flasher.renderer.material.color;
            // Fifteen on-off cycles of 0.1 seconds each way flash the sprite for about 3 seconds,
            // ending fully opaque.
            for (int i = 0; i < 15; i++)
            {
                colour.a = 1f;
                flasher.renderer.material.color = colour;
                yield return new WaitForSeconds(0.1f);

                colour.a = 0f;
                flasher.renderer.material.color = colour;

                yield return new WaitForSeconds(0.1f);
            }

            colour.a = 1f;
            flasher.renderer.material.color = colour;
        }
    }
}
