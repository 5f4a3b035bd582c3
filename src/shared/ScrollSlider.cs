/*
 * Keeps a slider value in the 0..1 range and the position of a content transform in step, driven
 * by the NGUI slider callback or by a single-finger drag read every frame. ScrollTo is the one
 * path that writes the slider value and moves the content, so the two always agree. Each frame
 * also sets the alpha of every UI2DSprite under the content from its world position. Sprites are
 * fully visible between the low and high fade positions and fade to zero across a margin outside
 * them.
 */
using UnityEngine;

namespace com.galdeno.santaquest.shared {

	/// <summary>
	/// Moves a scrollable object as the user slides an NGUI Slider.  The animated elements are
	/// children of the object being scrolled.
	/// 
	/// This class also controls the alpha of the sprites in that object to create 'fade in/fade out' effects.
	/// </summary>
	[RequireComponent( typeof( UISlider ) )]
	public sealed class ScrollSlider : MonoBehaviour {

		/// <summary>
		/// An audio source to play when the player starts to scroll the item and when the player scrolls to the next item.
		/// </summary>
		public AudioSource slideAudio;

		/// <summary>
		/// The object to be scrolled.  Set this to null to disable scrolling.
		/// </summary>
		public Transform scrollableContent;

		/// <summary>
		/// Whether the NGUI Slider or the scrollable content scrolls horizontally.
		/// </summary>
		public bool scrollHorizontally = false;

		/// <summary>
		/// The position of the content's Transform when the slider is in the 0.0 position.
		/// </summary>
		public float minContentPosition = 0.0f;

		/// <summary>
		/// The position of the content's Transform when the slider is in the 1.0 position.
		/// </summary>
		public float maxContentPosition = 1.0f;

		/// <summary>
		/// The position of the content where the scrolling sprites start fading.
		/// </summary>
		public float lowContentFadePosition = -0.475f;

		/// <summary>
		/// The position of the content where the scrolling sprites have faded out.
		/// </summary>
		public float highContentFadePosition = 0.475f;

		/// <summary>
		/// The amount the content moves from the low fade position to the zero alpha position 
		/// and visa versa.
		/// </summary>
		public float contentFadeMargin = 0.075f;

		/// <summary>
		/// A horizontally oriented slider the user pulls to the right will move
		/// the slider in the negative direction.
		/// 
		/// A vertically oriented slider the user pulls up will move
		/// the slider in the negative direction.
		/// 
		/// Set this to false for the opposite scroll direction behavior. 
		/// </summary>
		public bool scrollOppositeToSwipeDirection = true;

		/// <summary>
		/// Picks which touch axis the drag reads, separately from scrollHorizontally, which picks
		/// the axis the content moves on.
		/// </summary>
		public bool horizontal = false; // which direction the slider is horizontal or vertical

		/// <summary>
		/// The collider that determines the touch point to query the slider value.
		/// </summary>
		public Collider trackCollider;

		/// <summary>
		/// This is the drag distance in inches that sweeps the whole 0..1 range. At 240 DPI and
		/// 2.0, a 240-pixel drag is one inch and changes the value by 0.5.
		/// </summary>
		public float inchesPerFullScroll = 2.0f;

		/// <summary>
		/// The position where the user first touched the screen.
		/// </summary>
		private Vector2 touchDownPosition;

		/// <summary>
		/// The value of the slider when the user first touched the screen.
		/// </summary>
		private float touchDownSliderValue;

		/// <summary>
		/// Shared by all instances and set once in the static constructor, and the drag math
		/// divides by it.
		/// </summary>
		private static float screenDPI;

		/// <summary>
		/// Whether the slider has changed value since the last frame.
		/// </summary>
		private bool dirty = false;

		/// <summary>
		/// The NGUI Slider used to scroll the content.
		/// </summary>
		private UISlider slider;

		/// <summary>
		/// Runs once before the class is first used, so the DPI is sampled a single time and kept
		/// above zero.
		/// </summary>
		static ScrollSlider() {
			// Unity returns 0 for Screen.dpi on web players
			// Approximate by using 240
			screenDPI = Screen.dpi;
			if( screenDPI <= 0.0f ) {
				screenDPI = 240.0f;
			}
		}

		private void Awake() {
			slider = GetComponent<UISlider>();
		}

		private void Start() {
			// Starting at 1.0 places the content at minContentPosition.
			ScrollTo( 1.0f );
		}

		private void Update() {
			ScrollWithDrag();
			SetContentTransparencies();
		}

		/// <summary>
		/// Re-applies the slider's own value through ScrollTo so the content follows the knob. The
		/// sound restarts on every call because Play is not guarded by isPlaying.
		/// </summary>
		public void OnNGUISlider() {
			float scrollValue = slider.value;
			ScrollTo( scrollValue );

			if( slideAudio != null ) {
				slideAudio.Play();
			}
		}

		private void ScrollTo( float value ) {
			slider.value = value;

			if( scrollableContent != null ) {
				// The value is inverted: 1.0 gives minContentPosition and 0.0 gives
				// maxContentPosition. With min 0, max 1 and value 0.25, x = 0 + 0.75 * 1 = 0.75.
				float x = minContentPosition + ( 1.0f - value ) * ( maxContentPosition - minContentPosition );
				// Only one axis is replaced, and the other coordinates keep the content's current
				// world position.
				Vector3 position = scrollableContent.position;
				if( scrollHorizontally ) {
					position.x = x;
				}
				else {
					position.y = x;
				}
				scrollableContent.position = position;
			}
		}

		/// <summary>
		/// Allow the user to scroll items with drag and drop in addition to the slider.
		/// </summary>
		private void ScrollWithDrag() {

			// With no finger or with several fingers, the frame does nothing, so multi-touch never
			// scrolls.
			if( Input.touchCount != 1 ) {
				return;
			}

			Touch touch = Input.touches[ 0 ];
			switch( touch.phase ) {
			case TouchPhase.Began:
				// The anchor is recorded once per touch, and later phases measure from it, so the
				// drag offset is absolute from touch-down rather than summed per frame.
				touchDownPosition = touch.position;
				touchDownSliderValue = slider.value;
				break;
			// Moved, Stationary, Ended and Canceled all land here and re-apply the offset from the
			// anchor.
			default: 
				Vector2 touchDeltaPosition = touch.position - touchDownPosition;

				float touchDeltaSliderValue;
				if( horizontal ) {
					touchDeltaSliderValue = touchDeltaPosition.x;
				}
				else {
					touchDeltaSliderValue = touchDeltaPosition.y;
				}
				touchDeltaSliderValue = touchDeltaSliderValue / screenDPI / inchesPerFullScroll;

				if( scrollOppositeToSwipeDirection ) {
					// Starting at 0.8 with a drag worth 0.5, this gives 0.3. The other branch
					// would give 1.3 before clamping.
					touchDeltaSliderValue = touchDownSliderValue - touchDeltaSliderValue;
				}
				else {
					touchDeltaSliderValue = touchDownSliderValue + touchDeltaSliderValue;
				}

				// Keeps the value in the slider's 0..1 range however far the finger travels.
				touchDeltaSliderValue = Mathf.Clamp01( touchDeltaSliderValue );

				ScrollTo( touchDeltaSliderValue );

				break;
			}
		}

		/// <summary>
		/// Set the alphas of the children of the scrollable content so alphas are 1.0 for some range
		/// of position that it is near the first position of the slider.
		/// </summary>
		private void SetContentTransparencies() {
			if( scrollableContent == null ) {
				return;
			}

			// Fetched every frame, so sprites added or removed under the content are picked up.
			var sprites = scrollableContent.GetComponentsInChildren<UI2DSprite>();
			foreach( var sprite in sprites ) {
				float position;
				if( scrollHorizontally ) {
					position = sprite.transform.position.x;
				}
				else {
					position = sprite.transform.position.y;
				}
		
				// These are 3 linear scales for fading icons in and out as they touch the outer columns
				// of the swiper.
								
				float alpha;
				// With low -0.475 and margin 0.075, positions at or below -0.55 are hidden. A
				// sprite at -0.5 gets (-0.5 + 0.475 + 0.075) / 0.075 ≈ 0.67.
				if( position <= lowContentFadePosition - contentFadeMargin ) {
					alpha = 0.0f;
				}
				else if( position < lowContentFadePosition ) {
					// low content margin
					alpha = ( position - lowContentFadePosition + contentFadeMargin ) / contentFadeMargin;
				}
				else if( position <= highContentFadePosition ) {
					// The bounds are inclusive, so a sprite exactly on either fade position is
					// fully opaque.
					alpha = 1.0f;
				}
				else if( position < highContentFadePosition + contentFadeMargin ) {
					// high content margin
					alpha = ( highContentFadePosition + contentFadeMargin - position ) / contentFadeMargin;
				}
				else {
					alpha = 0f;
				}

				sprite.alpha = alpha;
			}
		}

	}
}
