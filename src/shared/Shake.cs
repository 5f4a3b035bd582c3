/*
 * Detects shaking from the accelerometer. The owner must call Update once per frame. A frame whose
 * acceleration differs from the previous frame's by at least minDeltaMagnitude starts shaking, and
 * shaking lasts holdDuration seconds after the last such frame.
 */
using UnityEngine;

namespace com.galdeno.santaquest.shared
{
	/// <summary>
	/// Shake reports whether the device is being shaken.
	/// </summary>
	[System.Serializable]
	public sealed class Shake
	{
		/// <summary>
		/// The smallest change in acceleration between two frames, in g, that counts as a jolt.
		/// </summary>
		public float minDeltaMagnitude = 1.5f;

		/// <summary>
		/// How long, in seconds, shaking lasts after the last jolt.
		/// </summary>
		public float holdDuration = 0.5f;

		private Vector3 previousAcceleration = new Vector3(0f, 0f, -1f);

		private float holdTimeRemaining;



		#region Accessors

		/// <summary>
		/// Gets whether the device is being shaken.
		/// </summary>
		public bool isShaking
		{
			get
			{
				return holdTimeRemaining > 0f;
			}
		}

		#endregion



		#region Update

		public void Update()
		{
			Vector3 acceleration = Input.acceleration;
			Vector3 deltaAcceleration = acceleration - previousAcceleration;
			previousAcceleration = acceleration;

			if(deltaAcceleration.magnitude >= minDeltaMagnitude)
			{
				holdTimeRemaining = holdDuration;
			}
			else
			{
				holdTimeRemaining -= Time.deltaTime;
			}
		}

		#endregion
	}
}
