/*
 * A catcher in the sled scene that steps between depths on swipes and destroys sled movers it
 * touches. Swipes are ignored during the countdown. An up swipe raises the depth index and a down
 * swipe lowers it, and the zIndex setter clamps the index and moves the transform to that depth.
 */
using UnityEngine;

namespace com.galdeno.santaquest.shared {

	public sealed class SledGameCatcher : MonoBehaviour {

		[SerializeField]
		private SledGame game;

		[SerializeField]
		private float[] zs = new float[] { -2f, 0f, 2f, 4f };

		private int zIndex {
			get {
				return _zIndex;
			}
			set {
				// The clamp keeps the index valid, so extra swipes at either end do nothing: index
				// 3 plus one stays 3, at z 4.
				_zIndex = Mathf.Clamp( value, 0, zs.Length - 1 );
				Vector3 position = _transform.position;
				position.z = zs[_zIndex];
				_transform.position = position;
			}
		}

		private int _zIndex;

		private Swipe swipe;

		private Transform _transform;

		private void Awake() {
			_transform = transform;
			swipe = new Swipe();
		}

		private void Start() {
			if ( game == null ) {
				game = (SledGame)FindObjectOfType( typeof( SledGame ) );
			}
		}

		private void Update() {
			if ( game.countingDown ) {
				return;
			}
			swipe.Update();
			switch ( swipe.value ) {
				case Swipe.Value.Up:
					zIndex++;
					break;
				case Swipe.Value.Down:
					zIndex--;
					break;
			}
		}

		private void OnTriggerEnter( Collider other ) {

			SledMoverScript sledMoverScript = other.GetComponent<SledMoverScript>();
			if ( sledMoverScript == null ) {
				return;
			}
			// The mover's OnHit destroys it, and its OnDestroy also removes its parent.
			sledMoverScript.OnHit();
			Destroy( other.gameObject );
			Destroy( sledMoverScript.gameObject );
		}
	}
}
