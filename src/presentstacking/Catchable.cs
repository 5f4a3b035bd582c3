/*
 * Drives one falling present. An evasive present gets random sideways pushes each frame. A present
 * that lands on the current top of the stack from high enough attaches itself there. On a catch it
 * drops its rigidbody, is parented one unit above the old top, takes over the isTop flag and calls
 * Game.OnCatch, so the stack grows as a chain of parented Catchables.
 */
using com.galdeno.santaquest.shared;
using UnityEngine;

namespace com.galdeno.santaquest.presentstacking
{
	public sealed class Catchable : MonoBehaviour
	{
		public enum Type
		{
			Normal,
			LoseLife,
			GainLife,
            Slow,
            Bonanza,
			Evasive
		}

		private const float maxEvasiveForcePerSecond = 5000f;
		private const float maxEvasiveX = 2.5f;

		[SerializeField] private Type _type;
		[SerializeField] private Game game;
		[SerializeField] private int _id;
		[SerializeField] private AudioSource catchAudio;
		[SerializeField] private AudioSource fumbleAudio;
		/// <summary>
		/// Only a Catchable with this flag set can receive a catch. Each catch moves the flag to
		/// the newly caught present.
		/// </summary>
		[SerializeField] private bool isTop;
		[SerializeField] private Catchable[] _catchablePrefabsToSpawnOnTouch;

		private Transform _transform;

		/***********/
		/* Getters */
		/***********/

		public Type type { get { return _type; } }
		public int id { get { return _id; } }
		public Catchable[] catchablePrefabsToSpawnOnTouch { get { return _catchablePrefabsToSpawnOnTouch; } }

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
		}

		private void Update()
		{
			// A caught present has no rigidbody, so it stops drifting once it joins the stack.
			if (type == Type.Evasive && rigidbody != null)
			{
				float x = _transform.position.x;
				float min;
				float max;
				// Near an edge the force range is cut to one sign, which pushes the present back
				// toward the middle. For example, at x = -3 the push is drawn from [0, 5000],
				// rightward only.
				if (x < -maxEvasiveX)
				{
					min = 0;
					max = maxEvasiveForcePerSecond;
				}
				else if (x > maxEvasiveX)
				{
					min = -maxEvasiveForcePerSecond;
					max = 0;
				}
				else
				{
					min = -maxEvasiveForcePerSecond;
					max = maxEvasiveForcePerSecond;
				}
				// Scaling by deltaTime keeps the push roughly constant per second. At 60 fps a
				// full-range draw gives about 83 units in one frame.
				Vector3 force = Time.deltaTime * Random.Range(min, max) * Vector3.right;
				rigidbody.AddForce(force);
			}
		}

		private void OnCollisionEnter(Collision collision)
		{
			HandleCollision(collision);
		}

		private void OnCollisionStay(Collision collision)
		{
			// This also runs on every physics step of ongoing contact, not only on the first
			// touch.
			HandleCollision(collision);
		}

		/*******************/
		/* Private methods */
		/*******************/

		private void HandleCollision(Collision collision)
		{
			// Both objects in a contact get this call. The one already in the stack has no
			// rigidbody, so the falling one does the work.
			if (rigidbody == null)
			{
				return;
			}

			// handle catches
			Catchable otherCatchable = collision.gameObject.GetComponent<Catchable>();
			if (otherCatchable == null || !otherCatchable.isTop)
			{
				return;
			}
			Transform catcher = collision.transform;

			float heightDiff = _transform.position.y - catcher.position.y;
			// A present less than 0.8 units above the top, such as one striking its side, counts
			// as a fumble and is not caught.
			if (heightDiff < 0.8f)
			{
				if (fumbleAudio != null && !fumbleAudio.isPlaying)
				{
					fumbleAudio.Play();
				}
				return;
			}

			if (catchAudio != null && !catchAudio.isPlaying)
			{
				catchAudio.Play();
			}

			// (re)parent so that we respond to the catcher's movements
			gameObject.layer = 0;//Layers.Default
			// Without a rigidbody the present follows its parent instead of physics, and the
			// rigidbody checks above then skip it.
			Destroy(rigidbody);
			_transform.parent = catcher;
			// This places it one unit up in the old top's local space. Game relies on that spacing
			// when it lowers the catcher by one per catch.
			_transform.localPosition = Vector3.up;
			_transform.localRotation = Quaternion.identity;

			otherCatchable.isTop = false;
			isTop = true;

			game.OnCatch(this);
		}
	}
}
