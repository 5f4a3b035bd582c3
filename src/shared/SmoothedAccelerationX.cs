/*
 * Smooths the accelerometer's x axis with an exponential moving average, clamps the result to plus
 * or minus maxValueMagnitude, and drops changes that fall below a dead-zone threshold. The owner
 * must call Update once per frame. The getters then return the last smoothed value and its change,
 * either raw or divided by maxValueMagnitude.
 */
using UnityEngine;

namespace com.galdeno.santaquest.shared
{
	/// <summary>
	/// SmoothedAccelerationX uses an alpha filter to smooth out accelerometer input and optionally
	/// ignores input if the relative delta value is too small.
	/// </summary>
	[System.Serializable]
	public sealed class SmoothedAccelerationX
	{
		/// <summary>
		/// The maximum value and value delta magnitude. That is, the +/- range of this smoothed acceleration
		/// value and its +/- delta.
		/// 
		/// e.g., if value is 0 then relativeValue is also 0. If value is maxValueMagnitude then
		/// relativeValue is 1. If value is - maxValueMagnitude then relativeValue is -1.
		/// </summary>
		public float maxValueMagnitude = 1f / 6f;
		
		/// <summary>
		/// Always within plus or minus maxValueMagnitude because Update clamps before storing, so
		/// relativeValue stays between -1 and 1.
		/// </summary>
		private float _value;

		/// <summary>
		/// The alpha value used to smooth out input.
		/// </summary>
		public float valueSmoothingAlpha = 0.1f;

		/// <summary>
		/// The minimum delta value magnitude. That is, smoothed acceleration values with a smaller
		/// magnitude will be ignored, to filter out noise.
		/// </summary>
		public float minDeltaValueMagnitude = 0;
		
		private float _deltaValue;
		
		
		
		#region Accessors

		/// <summary>
		/// Gets the value (i.e., the smoothed accleration value).
		/// </summary>
        public float value
		{
			get
			{
				return _value;
			}
		}

		/// <summary>
		/// Gets the relative value (i.e., the smoothed accleration value relative to its max).
		/// 
		/// e..g, if value is 0 then relativeValue is also 0. If value is maxValueMagnitude then
		/// relativeValue is 1. If value is - maxValueMagnitude then relativeValue is -1.
		/// </summary>
        public float relativeValue
		{
			get
			{
				return _value / maxValueMagnitude;
			}
		}
		
		/// <summary>
		/// Gets the delta value (i.e., the smoothed accleration value's change).
		/// </summary>
        public float deltaValue
		{
			get
			{
				return _deltaValue;
			}
		}

		/// <summary>
		/// Gets the relative delta value (i.e., the smoothed accleration value's change relative to its max).
		/// 
		/// i.e., if deltaValue is 0 then relativeDeltaValue is 0. If deltaValue is maxValueMagnitude then
		/// relativeDeltaValue is 1. If deltaValue is -maxValueMagnitude then relativeDeltaValue is -1.
		/// </summary>
        public float relativeDeltaValue
		{
			get
			{
				return _deltaValue / maxValueMagnitude;
			}
		}
		
		#endregion
		
		
		
		#region Update

        public void Update()
		{
			float currentValue = Input.acceleration.x;
			// Example with alpha 0.1: a previous value of 0 and a reading of 0.5 give 0.05, which
			// is a relativeValue of 0.3 against 1/6. A larger alpha follows the sensor faster.
			float smoothedValue = valueSmoothingAlpha * currentValue + (1f - valueSmoothingAlpha) * _value;
			
			// A previous value of 0.16 and a reading of 1 give 0.244, which is clamped to 1/6.
			smoothedValue = Mathf.Clamp(smoothedValue, -maxValueMagnitude, maxValueMagnitude);
			
			_deltaValue = smoothedValue - value;
			
			// A change smaller than the threshold is discarded rather than accumulated: _value
			// stays where it was and deltaValue reads 0 for this frame.
			if(Mathf.Abs(_deltaValue) >= minDeltaValueMagnitude)
			{
				_value = smoothedValue;
            }
            else
            {
				_deltaValue = 0f;
			}
		}
		
		#endregion
	}
}
