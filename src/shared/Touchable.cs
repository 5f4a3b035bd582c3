/*
 * A floating object that drifts along x at its own slightly random speed while bobbing on a sine
 * wave. Start caches the transform, records the base height, picks a starting point in nextTypes
 * and randomises the speed factor, and Update applies the motion. Each call to Next advances
 * through nextTypes and swaps the sprite in three stages. The object is destroyed when the list
 * runs out, or one second after it becomes DoNothing.
 */
using UnityEngine;

namespace com.galdeno.santaquest.shared {

	public sealed class Touchable : MonoBehaviour {

		public enum Type {
			Normal,
			GainLife,
			Slow,
			Bonanza,
			AntiBonanza,
			OmniTarget,
			DoNothing,
			Asbestos,
			Superbreath,
			Hotporridge,
			PerfectPorridge
		}

		public Type type {
			get {
				return _type;
			}
		}

		public enum Temperature {

			TooCold,
			JustRight,
			TooHot,
			LikeUntoHellfire
		}

		[SerializeField]
		private Type _type;

		public Temperature temperature = Temperature.LikeUntoHellfire;

		public Type[] nextTypes;

		public Sprite[] nextSprites;

		public float touchPointsMultiplier = 1f;

		public float velocityX = 2f;

		[SerializeField]
		private float semiAmplitudeY = 0.5f;

		[SerializeField]
		private float wavePeriodX = 2f;

		private int nextIndex = -1;

		private Transform _transform;

		private SpriteRenderer _spriteRenderer;

		private float initialX;

		private float initialY;

		private float speedModifier = 0.5f;

		private SpriteRenderer spriteRenderer { 
			get {
				if ( _spriteRenderer == null ) {
					_spriteRenderer = renderer as SpriteRenderer;
				}
				return _spriteRenderer;
			}
		}

		private void Start() {
			_transform = transform;
			initialY = _transform.position.y;
			if ( nextTypes.Length > 0 ) {
				// Integer Random.Range excludes its maximum, so with four next types this gives -1
				// to 1, and the first Next call lands on index 0 to 2.
				nextIndex = Random.Range( 0, nextTypes.Length - 1 ) - 1;
			}
			// Random.Range(1, 500) gives 1 to 499, so the factor ends between 0.501 and 0.999.
			speedModifier += Random.Range( 1, 500 ) / 1000f;
		}

		private void Update() {
			Vector3 position = _transform.position;
			float x = position.x + Time.deltaTime * velocityX * speedModifier;
			position.x = x;
			// Height follows the new x: with period 2 and semi-amplitude 0.5, y swings 0.5 above
			// and below its start once every 2π × 2, about 12.6 units of x.
			position.y = initialY + Mathf.Sin( x / wavePeriodX ) * semiAmplitudeY;
			_transform.position = position;
		}

		public void SetSortingOrder( int sortingOrder ) {
			if ( spriteRenderer != null ) {
				spriteRenderer.sortingOrder = sortingOrder;
			}
		}

		public void Next() {
			// Once the type is DoNothing, the object just waits for its delayed destroy and
			// ignores further calls.
			if ( type == Type.DoNothing ) {
				return;
			}
			nextIndex++;
			if ( nextTypes.Length > 0 && nextIndex < nextTypes.Length ) {
				_type = nextTypes[nextIndex];
			}
			if ( nextIndex >= nextTypes.Length ) {
				Destroy( gameObject );
				return;
			}
			if ( type == Type.DoNothing ) {
				Invoke( "delayedDestroy", 1f );
			}
			if ( spriteRenderer != null && nextTypes.Length > 0 ) {
				// The sprite stage comes from the index: 0–1 use the first sprite, 2–4 the second,
				// and 5 or more the third, so later stages need three entries in nextSprites.
				switch ( nextIndex ) {

					case 0:
					case 1:
						spriteRenderer.sprite = nextSprites[0];
						break;

					case 2:
					case 3:
					case 4:
						spriteRenderer.sprite = nextSprites[1];
						break;

					default:
						spriteRenderer.sprite = nextSprites[2];
						break;
				}
			}
		}

		private void delayedDestroy() {
			Destroy( gameObject );
		}
	}
}
