/*
 * Runs the reindeer-riding round. Each unpaused frame after the countdown, it handles a pending
 * rider death, adds time-based score while the rider is still seated, counts down to bonus lives
 * and spawns falling prefabs at random intervals. Rider and catch objects report back through
 * OnRiderDestroyed, OnCatch and OnMiss, which raise the death flag or change score, multiplier and
 * lives. Update turns the death flag into a life loss on a later running frame. Pause and Resume
 * share the saved time scale. Game over pauses the game, disables the reindeer and submits the
 * score, and OnRevive then restores the starting lives.
 */
using UnityEngine;

using com.galdeno.santaquest.shared;

namespace com.galdeno.santaquest.reindeerriding
{

  /// <summary>
  /// Main game implementation.
  /// </summary>
  public sealed class Game : com.galdeno.santaquest.shared.Game
  {

    [SerializeField] private JohnDunsworth johnDunsworth = null;
    [SerializeField] private AudioClip[] goodCatchVoiceClips = null;
    [SerializeField] private Reindeer reindeer = null;
    [SerializeField] private GameObject pausedMenu = null;
    [SerializeField] private GameObject gameOverMenu = null;


    /// <summary>
    /// Current lives. Awake copies the inspector value to startingLives so OnRevive can refill to
    /// it.
    /// </summary>
    [SerializeField] private int lives = 3;
    [SerializeField] private bool awardBonusLivesForScore = true;
    [SerializeField] private float pointsPerBonusLife = 300000;
    private int startingLives;
    /// <summary>
    /// Reduced by every awarded point and topped up by pointsPerBonusLife, so any overshoot carries
    /// into the count for the next life.
    /// </summary>
    private float pointsToNextBonusLife;
    /// <summary>
    /// Set by OnRiderDestroyed and consumed in Update, so a death is only processed while time is
    /// running and the countdown is over.
    /// </summary>
    private bool riderJustDied = false;

    /// <summary>
    /// Used to ensure accurate score calculation over time even if a float
    /// isn't represented precisely.
    /// </summary>
    private float scoreBeforeRounding = 0;
    /// <summary>
    /// Scales both time-based points and catch points. It grows by one per normal catch and drops
    /// back to one on a miss.
    /// </summary>
    private int multiplier = 1;
    [SerializeField] private float pointsPerSecond = 1000;
    [SerializeField] private int pointsPerPudding = 7000;
    private int score;
    [SerializeField] private UILabel scoreLabel = null;
    [SerializeField] private UILabel multiplierLabel = null;
    [SerializeField] private UILabel livesLabel = null;
    [SerializeField] private UILabel livesUnitLabel = null;
    [SerializeField] private int olympianScore = 1000000;
    [SerializeField] private int veteranScore = 500000;
    [SerializeField] private int competentScore = 250000;

    /// <summary>
    /// Captured in Awake and restored in OnDestroy, because Time.timeScale is global and would
    /// otherwise stay at zero after leaving the scene while paused.
    /// </summary>
    private float normalTimeScale;
    private float timeScaleBeforePause;
    [SerializeField] private float minTimeBetweenSpawnings = 2;
    [SerializeField] private float maxTimeBetweenSpawnings = 4;

    [SerializeField] private Transform spawnParent = null;
    [SerializeField] private Rigidbody[] spawnPrefabs = null;
    [SerializeField] private float minSpawnXMagnitude = 1.1f;
    [SerializeField] private float maxSpawnXMagnitude = 2.1f;
    [SerializeField] private float spawningHeight = 12.0f;
    private float timeToNextSpawning;

    private void Awake()
    {
      if (johnDunsworth == null)
        johnDunsworth = (JohnDunsworth)FindObjectOfType(typeof(JohnDunsworth));
      if (reindeer == null)
        reindeer = (Reindeer)FindObjectOfType(typeof(Reindeer));

      pausedMenu.SetActive(false);
      gameOverMenu.SetActive(false);
      startingLives = lives;
      normalTimeScale = Time.timeScale;
      // Both helpers add to counters that start at zero, so these calls set the first bonus-life
      // target and the first spawn delay.
      ResetPointsToNextBonusLife();
      ResetTimeToNextSpawning();
    }

    private void Start()
    {
      CountDown();
    }

    protected override void Update()
    {
      base.Update();

      // Nothing advances while paused (time scale zero) or during the countdown, but the Escape
      // check below still runs so the player can unpause.
      if (Time.timeScale > 0 && !countingDown)
      {
        if (riderJustDied)
        {
          riderJustDied = false;
          lives -= 1;
          ShowLives();
          // At game over the reindeer stops updating, the menu is shown and time freezes.
          // Achievement thresholds are strict, so a score of 600,000 unlocks the competent and
          // veteran ones but not the olympian one.
          if (lives < 1)
          {
            reindeer.enabled = false;
            gameOverMenu.SetActive(true);
            Pause();
            if (score > competentScore)
              SocialHelper.UnlockAchievement(AchievementID.CompetentReindeerRider);
            if (score > veteranScore)
              SocialHelper.UnlockAchievement(AchievementID.VeteranReindeerRider);
            if (score > olympianScore)
              SocialHelper.UnlockAchievement(AchievementID.OlympianReindeerRider);
            SocialHelper.SubmitScore(GameID.ReindeerRiding, score);
          }
          else
          {
            // With lives left, the reindeer is set upright and given a fresh rider.
            reindeer.OnNewLife();
          }
        }

        float deltaTime = Time.deltaTime;

        if (!reindeer.rider.hasFallen)
        {
          // At 60 frames per second with multiplier 3, each frame adds about 0.0167 × 1000 × 3 =
          // 50 points. The float total keeps the fractions, and score is its truncation.
          float deltaScore = deltaTime * pointsPerSecond * multiplier;
          scoreBeforeRounding += deltaScore;
          score = (int)scoreBeforeRounding;
          ShowScore();

          if (awardBonusLivesForScore)
          {
            pointsToNextBonusLife -= deltaScore;
            if (pointsToNextBonusLife <= 0)
            {
              ResetPointsToNextBonusLife();
              lives += 1;
              ShowLives();
            }
          }
        }

        // Spawning keeps running after the rider has fallen, as long as time is moving.
        timeToNextSpawning -= deltaTime;
        if (timeToNextSpawning <= 0)
        {
          ResetTimeToNextSpawning();

          // The int overload of Range excludes its upper bound, so every prefab index is valid.
          // The x magnitude gets a random sign, so with the defaults x lies in [-2.1, -1.1] or
          // [1.1, 2.1] and never near the centre.
          int spawnPrefabIndex = Random.Range(0, spawnPrefabs.Length);
          float spawnX = Random.Range(minSpawnXMagnitude, maxSpawnXMagnitude);
          if (Random.value < 0.5f)
            spawnX = -spawnX;
          Vector3 spawnPosition = new Vector3(spawnX, spawningHeight, 0);
          Rigidbody newSpawn = (Rigidbody)Instantiate(spawnPrefabs[spawnPrefabIndex], spawnPosition, Quaternion.identity);
          newSpawn.transform.parent = spawnParent;
        }
      }

      // Escape toggles pause the same way as the on-screen button.
      if (Input.GetKeyUp(KeyCode.Escape))
        OnPauseButton();
    }

    private void OnDestroy()
    {
      StopAllCoroutines();
      Time.timeScale = normalTimeScale;
    }

    public void OnPauseButton()
    {
      // Ignored at game over, so the pause toggle cannot restart time behind the game-over menu.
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
      // Returning early when already paused keeps timeScaleBeforePause from being overwritten with
      // zero.
      if (Time.timeScale == 0)
        return;

      timeScaleBeforePause = Time.timeScale;
      Time.timeScale = 0;
    }

    public override void Resume()
    {
      // Restores only when time is stopped, so calling it on a running game leaves the current
      // time scale alone.
      if (Time.timeScale > 0)
        return;

      Time.timeScale = timeScaleBeforePause;
    }

    /// <summary>
    /// Undoes the game-over state: it re-enables the reindeer, hides the menu, restarts time,
    /// refills lives to the starting count and gives a new rider. Score and multiplier are kept.
    /// </summary>
    public override void OnRevive()
    {
      reindeer.enabled = true;
      gameOverMenu.SetActive(false);
      Resume();
      lives = startingLives;
      ShowLives();
      reindeer.OnNewLife();
    }

    /// <summary>
    /// Only raises a flag. Update performs the life loss on its next running frame.
    /// </summary>
    public void OnRiderDestroyed(Rider rider)
    {
      riderJustDied = true;
    }

    public void OnCatch(Catchable catchable)
    {
      switch (catchable.type)
      {
      case Catchable.Type.Normal:
        johnDunsworth.SayAnyOne(goodCatchVoiceClips, false);
        // The current multiplier applies before it grows: with multiplier 2 a catch gives 7000 × 2
        // = 14,000 points and the multiplier becomes 3. The points go straight into
        // scoreBeforeRounding and the bonus-life countdown, and the displayed score catches up on
        // the next seated frame.
        int deltaScore = pointsPerPudding * multiplier;
        scoreBeforeRounding += deltaScore;
        pointsToNextBonusLife -= deltaScore;
        multiplier += 1;
        ShowMultiplier();
        ScoreUp.ShowDeltaScoreAndMultiplier(catchable.transform.position, deltaScore, multiplier, true);
        break;
      // A life pickup neither scores nor changes the multiplier.
      case Catchable.Type.GainLife:
        johnDunsworth.SayAnyOne(goodCatchVoiceClips, false);
        lives += 1;
        ShowLives();
        break;
      default:
        break;
      }
    }

    public void OnMiss(Catchable catchable)
    {
      switch (catchable.type)
      {
      // Missing a normal item resets the multiplier, and other types are ignored.
      case Catchable.Type.Normal:
        multiplier = 1;
        ShowMultiplier();
        Vector3 position = catchable.transform.position;
        position.y = 0; // place at floor
        ScoreUp.ShowMultiplier(position, multiplier, false);
        break;
      default:
        break;
      }
    }

    private void ResetPointsToNextBonusLife()
    {
      // Adding to a value at or below zero keeps the excess: at -200 the next target becomes
      // 299,800.
      pointsToNextBonusLife += pointsPerBonusLife;
    }

    private void ResetTimeToNextSpawning()
    {
      // Adding rather than assigning keeps the overshoot from the frame that reached zero, so the
      // spacing stays on schedule.
      timeToNextSpawning += Random.Range(minTimeBetweenSpawnings, maxTimeBetweenSpawnings);
    }

    private void ShowScore()
    {
      scoreLabel.text = string.Format("{0:n0}", score);
    }

    private void ShowMultiplier()
    {
      multiplierLabel.text = string.Format("{0:n0}x", multiplier);
    }

    private void ShowLives()
    {
      livesLabel.text = string.Format("{0:n0}", lives);
      // The singular unit is used only for exactly one life.
      livesUnitLabel.text = (lives == 1) ? "Life" : "Lives";
    }

  }

}
