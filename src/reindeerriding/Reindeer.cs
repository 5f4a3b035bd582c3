/*
 * Rocks the reindeer with torque from smoothed sideways acceleration, plus occasional random kicks
 * that grow as its buck animation speeds up over time. It then turns its tilt into an instability
 * value for the carried rider. It owns the current Rider and creates a new child rider in
 * OnNewLife, both at start and whenever the game grants a new life.
 */
using UnityEngine;

using com.galdeno.santaquest.shared;

namespace com.galdeno.santaquest.reindeerriding
{

  [RequireComponent(typeof(Rigidbody))]
  public sealed class Reindeer : MonoBehaviour
  {

    [SerializeField] private Game game = null;
    [SerializeField] private SmoothedAccelerationX smoothedAccelerationX = null;
    [SerializeField] private Animation buckAnimation = null;

    private float bounceSpeedScale = 1;
    [SerializeField] private float bounceSpeedScaleChangePerSecond = 0.01f;
    [SerializeField] private float maxInputTorqueScale = 0.5f;
    [SerializeField] private float baseMaxRandomTorqueScale = 0.03125f;
    [SerializeField] private float minRandomTorqueInterval = 1;
    [SerializeField] private float maxRandomTorqueInterval = 2;
    private float timeToNextRandomTorque;
    [SerializeField] private float maxAngleBeforeFall = 75;
    [SerializeField] private Rider riderPrefab = null;
    private Rider _rider;
    private Transform _transform;
    private Rigidbody _rigidbody;

    public Rider rider
    {
      get { return _rider; }
    }

    void Start()
    {
      _transform = transform;
      _rigidbody = rigidbody;
      if (game == null)
        game = (Game)FindObjectOfType(typeof(Game));
      // Components are cached first because OnNewLife uses them.
      OnNewLife();
    }

    void Update()
    {
      if (game.countingDown)
        return;

      if (Time.timeScale > 0)
      {
        float deltaTime = Time.deltaTime;
        // Grows linearly: with the default 0.01 per second, after 100 seconds the buck plays twice
        // as fast and random torque can reach twice its base size.
        bounceSpeedScale += deltaTime * bounceSpeedScaleChangePerSecond;
        foreach (AnimationState animationState in buckAnimation)
          animationState.speed = bounceSpeedScale;

        // The smoother is advanced here each frame before its relative value is read.
        smoothedAccelerationX.Update();
        float relativeAccelerationX = smoothedAccelerationX.relativeValue;
        // Input torque has the opposite sign to the smoothed acceleration and is scaled by
        // maxInputTorqueScale.
        float torque = -maxInputTorqueScale * relativeAccelerationX;
        timeToNextRandomTorque -= deltaTime;
        if (timeToNextRandomTorque <= 0)
        {
          ResetTimeToNextRandomTorque();
          float maxRandomTorque = baseMaxRandomTorqueScale * bounceSpeedScale;
          torque += Random.Range(-maxRandomTorque, maxRandomTorque);
        }
        _rigidbody.AddTorque(torque * Vector3.forward);

        // Euler z runs from 0 to 360, so it is mapped to -180 to 180: 350° becomes -10°.
        // Instability is the tilt as a fraction of maxAngleBeforeFall, clamped to [0, 1], so 30°
        // gives 0.4.
        float z = _transform.eulerAngles.z;
        if (z > 180)
          z -= 360;
        float instability = Mathf.Clamp01(Mathf.Abs(z) / maxAngleBeforeFall);

        _rider.HandleInput(relativeAccelerationX, instability);
      }
    }

    public void OnNewLife()
    {
      // Resets tilt and spin so the new rider starts level.
      _transform.rotation = Quaternion.identity;
      _rigidbody.angularVelocity = Vector3.zero;
      _rider = (Rider)Instantiate(riderPrefab);
      _rider.transform.parent = _transform;
      _rider.transform.localPosition = new Vector3(0, -0.1f, 0);
      ResetTimeToNextRandomTorque();
    }

    private void ResetTimeToNextRandomTorque()
    {
      timeToNextRandomTorque = Random.Range(minRandomTorqueInterval, maxRandomTorqueInterval);
    }

  }

}
