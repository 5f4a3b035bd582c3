/*
 * Spawns floating text labels at world positions and animates them. The static helpers format a
 * score change or a multiplier, then instantiate the "ScoreUp" prefab under the scene's UIRoot at
 * the matching screen spot and set its text and colour. Each spawned instance then rises and fades
 * out over its lifespan before destroying itself.
 */
using UnityEngine;

namespace com.galdeno.santaquest.shared
{
	[RequireComponent(typeof(UILabel))]
	public sealed class ScoreUp : MonoBehaviour
    {
		public float lifespan = 1.0f;
		public float velocityY = 1.0f;

		private float lifespanRemaining;
		
		private Transform _transform;
		private UILabel uiLabel;

		public static void ShowDeltaScoreAndMultiplier(Vector3 position, int deltaScore, int multiplier, bool multiplierIncreasing)
		{
			// On landscape screens (height below width) the two labels sit 0.8 world units above
			// and below the position; on portrait screens they sit 0.5 units away.
			float offsetY = Screen.height < Screen.width ? 0.8f : 0.5f;
			Vector3 offsetVector = new Vector3(0.0f, offsetY);
			
			ShowDeltaScore(position + offsetVector, deltaScore);
			ShowMultiplier(position - offsetVector, multiplier, multiplierIncreasing);
		}
		
		public static void ShowDeltaScore(Vector3 position, int deltaScore)
		{
			// Non-negative changes are red and negative ones blue; "{0:n0}" adds group separators,
			// so 12345 reads "12,345" in a culture that groups with commas.
			if (deltaScore >= 0) Show(position, new object[] { deltaScore }, "{0:n0}", Color.red);
			else Show(position, new object[] { deltaScore }, "{0:n0}", Color.blue);
		}
		
		public static void ShowMultiplier(Vector3 position, int multiplier, bool increasing)
		{
			// Uses the same format with an "x" suffix, so 3 shows as "3x".
			if (increasing) Show(position, new object[] { multiplier }, "{0:n0}x", Color.red);
			else Show(position, new object[] { multiplier }, "{0:n0}x", Color.blue);
		}

		public static void ShowString(Vector3 position, string text, Color color)
		{
			// ShowString shows the text as it is, without formatting any values.
			GameObject gameObject = ((GameObject)GameObject.Instantiate(Resources.Load("ScoreUp")));
			
			position = Camera.main.WorldToScreenPoint(position);
			// Shifts the screen point so the screen centre becomes 0, then DPI-adjusts it to give
			// a position local to the UIRoot; z is zeroed to keep the label in the UI plane.
			position.x = NGUIMath.AdjustByDPI(position.x - 0.5f*Screen.width);
			position.y = NGUIMath.AdjustByDPI(position.y - 0.5f*Screen.height);
			position.z = 0.0f;
			
			Transform gameObjectTransform = gameObject.transform;
			gameObjectTransform.parent = ((UIRoot)GameObject.FindObjectOfType(typeof(UIRoot))).transform;
			gameObjectTransform.localPosition = position;
			gameObjectTransform.localScale = Vector3.one;

			UILabel uiLabel = gameObject.GetComponent<UILabel>();
			
			uiLabel.text = text;
			uiLabel.color = color;
		}

		private static void Show(Vector3 position, object[] values, string format, Color color)
		{
			ShowString(position, string.Format(format, values), color);
		}

		private void Awake()
		{
			_transform = transform;
			uiLabel = GetComponent<UILabel>();
			lifespanRemaining = lifespan;
		}

		private void Update()
		{
			float deltaTime = Time.deltaTime;
			
			Vector3 updatedPosition = _transform.position;
			// Moves the label up by velocityY per second of frame time.
			updatedPosition.y += deltaTime * velocityY;
			_transform.position = updatedPosition;
			
			lifespanRemaining -= deltaTime;
			
			// Destroys the label once its time runs out; until then alpha equals the remaining
			// fraction, so with lifespan 1 it is 0.75 after 0.25 seconds.
			if (lifespanRemaining <= 0.0f) Destroy(gameObject);
			else uiLabel.alpha = lifespanRemaining / lifespan;
		}
	}
}
