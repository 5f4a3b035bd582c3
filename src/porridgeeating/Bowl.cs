/*
 * Drives one bowl's score multiplier on its Touchable. The multiplier gets a start value from
 * chance, elapsed level time and power-ups, then rises each frame, faster while the microphone
 * reports blowing. On reaching the maximum it is clamped, and the bowl switches to a reversing
 * phase in which the value falls toward the starting minimum. Every frame the temperature state
 * and sprite tint are recomputed from the new value. Start must run before Update because it
 * caches the Touchable and renderer that Update reads.
 */
using System;
using com.galdeno.santaquest.shared;
using UnityEngine;

namespace com.galdeno.santaquest.porridgeeating
{
	[RequireComponent(typeof (SpriteRenderer))]
	[RequireComponent(typeof (Touchable))]
	public sealed class Bowl : MonoBehaviour
	{
		[SerializeField]
		private HorizontalSpawnAndTouchGame game;

		[SerializeField]
		private MicrophoneBlow microphoneBlow;
		private Touchable touchable;

		private SpriteRenderer spriteRenderer;

		[SerializeField]
		private float maxTouchPointsMultiplier = +1;
		[SerializeField]
		private float minStartingTouchPointsMultiplier = -1;
		[SerializeField]
		private float maxStartingTouchPointsMultiplier;
		[SerializeField]
		private float multiplierChangeRateWhenNotBlowing;
		[SerializeField]
		private float multiplierChangeRateWhenBlowing = 3;
		[SerializeField]
		private Color startTint = Color.red;
		[SerializeField]
		private Color optimalTint = Color.white;
		[SerializeField]
		private Color reverseTint = Color.blue;

		/// <summary>
		/// Set once the multiplier hits the maximum and never cleared here, so from then on the
		/// value only falls.
		/// </summary>
		private bool reversing;
		private Transform _transform;

		void Awake() {
			_transform = this.transform;
		}

		void Start()
		{
			if (game == null)
			{
				game = (HorizontalSpawnAndTouchGame)GameObject.FindObjectOfType(typeof (HorizontalSpawnAndTouchGame));
			}

			if (microphoneBlow == null)
			{
				microphoneBlow = (MicrophoneBlow)GameObject.FindObjectOfType(typeof (MicrophoneBlow));
			}

			touchable = this.GetComponent<Touchable>();
			spriteRenderer = (SpriteRenderer)renderer;
			// This random start can be overwritten below, first by the elapsed-time odds and then
			// by power-ups, so power-ups take precedence.
			touchable.touchPointsMultiplier = UnityEngine.Random.Range(minStartingTouchPointsMultiplier, maxStartingTouchPointsMultiplier);

			if(Time.timeSinceLevelLoad < 30){
				if(UnityEngine.Random.Range(0,5) < 5){
					touchable.touchPointsMultiplier = 1;
				}
			}else if(Time.timeSinceLevelLoad < 60){
				// Between 30 and 60 seconds, three of the five integer outcomes (0, 1, 2) start
				// the bowl at 1.
				if(UnityEngine.Random.Range(0,5) < 3){
				
					touchable.touchPointsMultiplier = 1;
				}
			}

			// The hot power-up is checked first, so if both flags are set the bowl starts at -1.
			if (game.hotporridgePowerup)
			{
				touchable.touchPointsMultiplier = -1;
			}
			else if (game.perfectporridgePowerup)
			{
				touchable.touchPointsMultiplier = 1;
			}
		}

		void Update()
		{
			float multiplierChangeRate;
			if (microphoneBlow.blowing)
			{
				float scaleFactorBasedOnDistance = game.ScaleFactorBasedOnTargetRange(_transform);

				if (game.superbreathPowerup)
				{
					scaleFactorBasedOnDistance = 1;
				}

				// Linear blend weighted by distance. For example, a factor of 0.5 with rates 0 and
				// 3 gives 1.5 per second.
				multiplierChangeRate = (1 - scaleFactorBasedOnDistance) * multiplierChangeRateWhenNotBlowing
					+ scaleFactorBasedOnDistance * multiplierChangeRateWhenBlowing;
			}
			else
			{
				multiplierChangeRate = multiplierChangeRateWhenNotBlowing;
			}

			float touchPoints = touchable.touchPointsMultiplier;
			float changeForThisFrame = multiplierChangeRate * Time.deltaTime;

			if (reversing)
			{
				touchPoints -= changeForThisFrame;
				if (touchPoints < minStartingTouchPointsMultiplier) touchPoints = minStartingTouchPointsMultiplier;
				// Inverted ratio: with min -1 and max 1, a value of 1 gives 0 (optimal tint) and
				// -1 gives 1 (full reverse tint).
				float scaleRatio = 1 - (touchPoints - minStartingTouchPointsMultiplier)
							/ (maxTouchPointsMultiplier - minStartingTouchPointsMultiplier);
				spriteRenderer.color = Color.Lerp(optimalTint, reverseTint, scaleRatio);
				if (touchPoints < 0)
				{
					touchable.temperature = Touchable.Temperature.TooCold;
				}
				else
				{
					touchable.temperature = Touchable.Temperature.JustRight;
				}
			}
			else
			{
				touchPoints += changeForThisFrame;
				// Temperature is judged on the unclamped value. It cannot be too hot here, because
				// anything below 0 already sits under the max.
				if (touchPoints < -0.8f)
				{
					touchable.temperature = Touchable.Temperature.LikeUntoHellfire;
				}
				else if(touchPoints < 0 )
				{
					touchable.temperature = Touchable.Temperature.TooHot;
				}
				else
				{
					touchable.temperature = Touchable.Temperature.JustRight;
				}
				// After clamping, the bowl flips to reversing, so cooling begins on the next
				// frame.
				if (touchPoints > maxTouchPointsMultiplier)
				{
					touchPoints = maxTouchPointsMultiplier;
					reversing = true;
				}
				// With min -1 and max 1, a value of 0 gives 0.5, a tint halfway between start and
				// optimal.
				float scaleRatio = (touchPoints - minStartingTouchPointsMultiplier)
							/ (maxTouchPointsMultiplier - minStartingTouchPointsMultiplier);
				spriteRenderer.color = Color.Lerp(startTint, optimalTint, scaleRatio);
			}
			// Written back once per frame, so other readers of the Touchable see the clamped
			// value.
			touchable.touchPointsMultiplier = touchPoints;
		}
	}
}
