/*
 * Moves the catcher from smoothed tilt input and tilts the stack with it. It also spawns falling
 * presents at random intervals and positions. Nothing happens during the countdown or while time
 * is paused. The public bonanza flag and targetY let Game switch the prefab set and make the
 * catcher sink as the stack grows.
 */
using shared = com.galdeno.santaquest.shared;
using UnityEngine;

namespace com.galdeno.santaquest.presentstacking
{
	public sealed class Catcher : MonoBehaviour
	{
		[SerializeField] private Game game;
		[SerializeField] private shared.SmoothedAccelerationX smoothedAccelerationX;
		[SerializeField] private float maxPositionMagnitude = 3f;
		[SerializeField] private float stackTiltScale = 4f;
		[SerializeField] private float maxStackTiltMagnitudeDegrees = 15f;
		[SerializeField] private float minTimeBetweenSpawnings = 0.25f;
		[SerializeField] private float maxTimeBetweenSpawnings = 1f;
		[SerializeField] private float catchablesSpawningHeight = 12f;
		[SerializeField] private Transform spawnParent;
        [SerializeField] private Catchable[] normalCatchablePrefabs;
        [SerializeField] private Catchable[] bonanzaCatchablePrefabs;
		[SerializeField] private float sinkSpeed = 2f;
		public bool bonanza;

		private Transform _transform;
		private float timeToNextSpawning;
		public float targetY;
        

		/******************/
		/* MonoBehaviours */
		/******************/

		private void Start()
		{
			_transform = transform;
			if (game == null)
			{
				game = (Game)FindObjectOfType(typeof(Game));
			}
			ResetTimeToNextSpawning();
			// The starting height is the first sink target. Game lowers it by one per catch once
			// the stack gets tall.
			targetY = _transform.position.y;
		}

		private void Update()
		{
			if (game.countingDown)
			{
				return;
			}
           
			// Pausing sets timeScale to 0, so spawning and movement freeze with it.
			if (Time.timeScale > 0){
				SpawnCatchables();
				HandleInput();
			}
		}

		/*******************/
		/* Private methods */
		/*******************/

		private void SpawnCatchables()
		{
			timeToNextSpawning -= Time.deltaTime;
			if (timeToNextSpawning <= 0)
            {
				ResetTimeToNextSpawning();

				// get random spawned object
				Catchable[] catchablePrefabs = (bonanza ? bonanzaCatchablePrefabs : normalCatchablePrefabs);
				int catchablesLength = catchablePrefabs.Length;
				// The integer Random.Range excludes its upper bound, so the index is always valid.
				// The chosen array must not be empty.
				int prefabIndex = Random.Range(0, catchablesLength);

				// spawn it
				float positionX = Random.Range(-maxPositionMagnitude, maxPositionMagnitude);
				float positionY = catchablesSpawningHeight;
				Vector3 position = new Vector3(positionX, positionY, 0f);
				Catchable spawnedCatchable =
					(Catchable)Instantiate(catchablePrefabs[prefabIndex], position, Quaternion.identity);
				spawnedCatchable.transform.parent = spawnParent;
			}
		}

		private void HandleInput() //the logic for the sinking the hands when the boxes are caught.
		{
			smoothedAccelerationX.Update();
			Vector3 pos = _transform.position;

			// X is set outright rather than added to the current position, so the input maps
			// directly to a spot scaled by maxPositionMagnitude.
			float posX = smoothedAccelerationX.relativeValue * maxPositionMagnitude;
			// The catcher sinks at most sinkSpeed units per second toward targetY. At the default
			// of 2, a one-unit drop takes half a second.
			float posY = Mathf.MoveTowards(pos.y, targetY, Time.deltaTime * sinkSpeed);

			// Tilt follows the change in smoothed input. A deltaValue of 0.02 gives 4 × 90 × 0.02
			// = 7.2 degrees, while 0.1 gives 36, which is clamped to 15.
			float rotZ = stackTiltScale * 90f * smoothedAccelerationX.deltaValue;
			rotZ = Mathf.Clamp(rotZ, -maxStackTiltMagnitudeDegrees, maxStackTiltMagnitudeDegrees);

			_transform.position = new Vector3(posX, posY, 0f);

			// Only the first child is tilted, so the catcher needs at least one child.
			_transform.GetChild(0).eulerAngles = new Vector3(0f, 0f, rotZ);
		}

		private void ResetTimeToNextSpawning()
		{
			// The interval is added rather than assigned, so any overshoot past zero carries over.
			// At -0.05, a draw of 0.5 leaves 0.45.
			timeToNextSpawning +=
				Random.Range(minTimeBetweenSpawnings, maxTimeBetweenSpawnings);
		}
	}
}
