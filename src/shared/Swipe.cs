/*
 * Turns input into a swipe direction that lasts one frame. A swipe is either an arrow-key release
 * or a single touch that ends more than a quarter inch from where it began, measured along its
 * dominant axis. Update must run every frame: value holds a direction only on the frame the key or
 * touch ends, and the start point is recorded only on the Began frame.
 */
using UnityEngine;

namespace com.galdeno.santaquest.shared
{
    /// <summary>
    /// <para>Swipe detects when a swipe has ocurred.</para>
    /// 
    /// <para>Instantiate a Swipe in a scripting context to a type that is always updated, e.g., an Update method.</para>
    /// </summary>
    public sealed class Swipe
    {
        public enum Value
        {
            None = 0,
            Up = 1,
            Down = 2,
            Left = 3,
            Right = 4,
        }
		
		private const float swipeLengthInches = 1f / 4f;
		
		private Value _value;
		
		/// <summary>
		/// Computed once, when Swipe is first used. If the dpi is not reported (0 or less), 240 is
		/// assumed, giving 0.25 × 240 = 60 pixels.
		/// </summary>
		private static float swipeLengthPixels;
		
		private Vector2 touchDownPosition;



        #region Static initialization

		static Swipe()
		{
			float dpi = Screen.dpi;
			if(dpi <= 0f)
			{
				dpi = 240f;
			}
			
			swipeLengthPixels = swipeLengthInches * dpi;
        }

        #endregion



        #region Accessors

        /// <summary>
        /// Gets the swipe value (i.e., None, Up, Down, Left, Right).
        /// </summary>
        public Value value
        {
            get
            {
                return _value;
            }
        }

        #endregion


        
		#region Update

        /// <summary>
        /// Arrow-key releases are checked first and override touch input in the same frame; any
        /// touch count other than one clears the value.
        /// </summary>
        public void Update()
        {
// Desktop implementation (for testing purposes)
            if(Input.GetKeyUp(KeyCode.UpArrow))
            {
                _value = Value.Up;
                return;
            }

            if(Input.GetKeyUp(KeyCode.DownArrow))
            {
                _value = Value.Down;
                return;
            }

            if(Input.GetKeyUp(KeyCode.LeftArrow))
            {
                _value = Value.Left;
                return;
            }

            if(Input.GetKeyUp(KeyCode.RightArrow))
            {
                _value = Value.Right;
                return;
            }

// Mobile implementation
            if(Input.touchCount != 1)
            {
                _value = Value.None;
                return;
            }

            // With exactly one touch, the Began phase records the start point, and every phase
            // other than Ended reports None.
            var touch = Input.touches[0];
            if(touch.phase != TouchPhase.Ended)
            {
                if(touch.phase == TouchPhase.Began)
                {
                    touchDownPosition = touch.position;
                }

                _value = Value.None;
                return;
            }

            var positionDelta = touch.position - touchDownPosition;
            var deltaX = positionDelta.x;
            var deltaY = positionDelta.y;

            // The larger axis picks the direction, and a tie goes vertical. At 240 dpi a delta of
            // (100, -30) is Right, while (40, 10) is under 60 pixels and gives None.
            if(Mathf.Abs(deltaX) > Mathf.Abs(deltaY))
            {
                if(deltaX > swipeLengthPixels)
                {
                    _value = Value.Right;
                    return;
                }
                else if(deltaX < -swipeLengthPixels)
                {
                    _value = Value.Left;
                    return;
                }
            }
            else
            {
                if(deltaY > swipeLengthPixels)
                {
                    _value = Value.Up;
                    return;
                }
                else if(deltaY < -swipeLengthPixels)
                {
                    _value = Value.Down;
                    return;
                }
            }

            _value = Value.None;
        }

		#endregion
    }
}
