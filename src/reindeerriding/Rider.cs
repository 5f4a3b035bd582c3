/*
 * Animates a rider on the reindeer and lets it fall off. Update cycles arm and blink sprites at
 * fixed rates. HandleInput, called by the reindeer each running frame, picks the calm, medium or
 * panic arms and face from the instability value and triggers Fall at full instability. Falling
 * detaches the rider and hands it to physics, and when the object is destroyed it reports to the
 * game, which then takes a life.
 */
using UnityEngine;

using com.galdeno.santaquest.shared;

namespace com.galdeno.santaquest.reindeerriding
{

  public sealed class Rider : MonoBehaviour
  {

    [SerializeField] private JohnDunsworth johnDunsworth = null;
    [SerializeField] private AudioClip[] fallVoiceClips = null;
    [SerializeField] private Game game = null;
    [SerializeField] private Transform torso = null;
    [SerializeField] private float torsoTiltScale = 4;
    [SerializeField] private float maxTorsoTiltMagnitudeDegrees = 30;
    [SerializeField] private SpriteRenderer armsRenderer = null;
    [SerializeField] private SpriteRenderer faceRenderer = null;
    [SerializeField] private SpriteRenderer blinkRenderer = null;
    [SerializeField] private Sprite[] calmArms = null;
    [SerializeField] private Sprite[] mediumArms = null;
    [SerializeField] private Sprite[] panicArms = null;
    [SerializeField] private float armsFPS = 10.0f;
    private Sprite[] currArms;
    private int armsIndex;
    private float timeToNextArms;
    [SerializeField] private Sprite calmFace = null;
    [SerializeField] private Sprite mediumFace = null;
    [SerializeField] private Sprite panicFace = null;
    [SerializeField] private Sprite[] blinks = null;
    [SerializeField] private float blinkFPS = 10.0f;
    private int blinkIndex;
    private float timeToNextBlink;
    private bool _hasFallen;

    public bool hasFallen
    {
      get { return _hasFallen; }
    }

    private void Start()
    {
      if (johnDunsworth == null)
        johnDunsworth = (JohnDunsworth)FindObjectOfType(typeof(JohnDunsworth));
      if (game == null)
        game = (Game)FindObjectOfType(typeof(Game));

      currArms = calmArms;
      // Frame timers: at 10 frames per second each sprite shows for 0.1 seconds.
      timeToNextArms = 1.0f / armsFPS;
      timeToNextBlink = 1.0f / blinkFPS;
    }

    private void Update()
    {
      float deltaTime = Time.deltaTime;

      timeToNextArms -= deltaTime;
      if (timeToNextArms <= 0)
      {
        // Adding the interval instead of resetting it keeps the frame rate steady when a frame
        // overshoots.
        timeToNextArms += 1.0f / armsFPS;
        armsIndex += 1;
        // This wrap also covers a switch to a shorter arm set, since HandleInput replaces currArms
        // without resetting the index.
        if (armsIndex >= currArms.Length)
          armsIndex = 0;
        armsRenderer.sprite = currArms[armsIndex];
      }

      timeToNextBlink -= deltaTime;
      if (timeToNextBlink <= 0)
      {
        timeToNextBlink += 1.0f / blinkFPS;
        blinkIndex += 1;
        if (blinkIndex >= blinks.Length)
          blinkIndex = 0;
        blinkRenderer.sprite = blinks[blinkIndex];
      }
    }

    private void OnDestroy()
    {
      // Destruction, not the fall itself, is what the game counts as a lost life.
      game.OnRiderDestroyed(this);
    }

    public void HandleInput(float smoothedAccelerationXRelativeValue, float instability)
    {
      // Once fallen, arms and face stay as they last were.
      if (_hasFallen)
        return;

      Sprite newFace;
      // With the reindeer's default limit of 75°, instability above 0.1 means a tilt past 7.5°,
      // above 0.4 means past 30°, and 1 is reached at 75°.
      if (instability > 0.4f)
      {
        currArms = panicArms;
        newFace = panicFace;
        if (instability >= 1)
          Fall();
      }
      else if (instability > 0.1f)
      {
        currArms = mediumArms;
        newFace = mediumFace;
      }
      else
      {
        currArms = calmArms;
        newFace = calmFace;
      }
      faceRenderer.sprite = newFace;
    }

    public void Fall()
    {
      // The guard ensures the fall voice plays and the Rigidbody is added only once.
      if (_hasFallen)
        return;

      johnDunsworth.SayAnyOne(fallVoiceClips, true);
      _hasFallen = true;
      // Unparenting stops the rider following the reindeer's rotation, and the added Rigidbody
      // then moves it under physics with some drag.
      transform.parent = null;
      Rigidbody rigidbody = gameObject.AddComponent<Rigidbody>();
      rigidbody.drag = 0.5f;
    }

  }

}
