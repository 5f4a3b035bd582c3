/*
 * Stand-in for the Unity engine's physics and camera, plain and with no collision response: box
 * colliders are axis-aligned boxes, rigidbodies are integrated each frame (gravity -9.81 on y),
 * and overlapping pairs get the trigger and collision messages. Raycasts hit the nearest box. The
 * camera is orthographic, looking along +z.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		private static int count;

		[NonSerialized]
		internal readonly int id = ++count;

		public bool enabled = true;
		public bool isTrigger;

		internal virtual bool GetBounds(out Vector3 min, out Vector3 max)
		{
			min = max = Vector3.zero;
			return false;
		}

		/// <summary>
		/// The rigidbody on this object or the nearest one above it.
		/// </summary>
		internal Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = t.gameObject.rigidbody;
					if (body != null)
					{
						return body;
					}
				}
				return null;
			}
		}
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		/// <summary>
		/// An axis-aligned box: the object's rotation is left out.
		/// </summary>
		internal override bool GetBounds(out Vector3 min, out Vector3 max)
		{
			Vector3 scale = transform.lossyScale;
			Vector3 middle = transform.TransformPoint(center);
			Vector3 half = new Vector3(Math.Abs(size.x * scale.x), Math.Abs(size.y * scale.y), Math.Abs(size.z * scale.z)) * 0.5f;
			min = middle - half;
			max = middle + half;
			return true;
		}
	}

	public sealed class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool useGravity = true;
		public bool isKinematic;
		public float drag;
		public float mass = 1f;

		[NonSerialized]
		private Vector3 force;
		[NonSerialized]
		private Vector3 torque;

		public void AddForce(Vector3 force)
		{
			this.force += force;
		}

		public void AddTorque(Vector3 torque)
		{
			this.torque += torque;
		}

		internal void Integrate(float deltaTime)
		{
			if (!isKinematic)
			{
				velocity += force * (deltaTime / mass);
				if (useGravity)
				{
					velocity += new Vector3(0f, -9.81f, 0f) * deltaTime;
				}
				velocity = velocity * (1f / (1f + drag * deltaTime));
				// Angular velocity never slows down here because this stub has no angular drag,
				// unlike Unity's Rigidbody, whose angular drag defaults to 0.05.
				angularVelocity += torque * (deltaTime / mass);
				transform.position += velocity * deltaTime;
				Vector3 turn = angularVelocity * (deltaTime * 180f / (float)Math.PI);
				transform.rotation = transform.rotation * Quaternion.Euler(turn.x, turn.y, turn.z);
			}
			force = torque = Vector3.zero;
		}
	}

	public sealed class Collision
	{
		internal Collision(Collider collider)
		{
			this.collider = collider;
		}

		public Collider collider { get; private set; }

		public GameObject gameObject
		{
			get { return collider.gameObject; }
		}

		public Transform transform
		{
			get { return collider.transform; }
		}
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Physics
	{
		private static Dictionary<long, Collider[]> contacts = new Dictionary<long, Collider[]>();

		internal static void Reset()
		{
			contacts.Clear();
		}

		private static List<Collider> ActiveColliders()
		{
			List<Collider> colliders = new List<Collider>();
			foreach (Component component in Player.ActiveComponents(typeof(Collider)))
			{
				if (((Collider)component).enabled)
				{
					colliders.Add((Collider)component);
				}
			}
			return colliders;
		}

		/// <summary>
		/// Moves the rigidbodies, then sends Enter, Stay and Exit for each overlapping pair: trigger
		/// messages where either is a trigger, collision messages where neither is and one has a
		/// rigidbody that is not kinematic.
		/// </summary>
		internal static void Step(float deltaTime)
		{
			foreach (Component body in Player.ActiveComponents(typeof(Rigidbody)))
			{
				((Rigidbody)body).Integrate(deltaTime);
			}

			List<Collider> colliders = ActiveColliders();
			int n = colliders.Count;
			Vector3[] mins = new Vector3[n];
			Vector3[] maxs = new Vector3[n];
			bool[] solid = new bool[n];
			for (int i = 0; i < n; i++)
			{
				solid[i] = colliders[i].GetBounds(out mins[i], out maxs[i]);
			}

			Dictionary<long, Collider[]> current = new Dictionary<long, Collider[]>();
			List<Collider[]> pairs = new List<Collider[]>();
			for (int i = 0; i < n; i++)
			{
				for (int j = i + 1; j < n; j++)
				{
					Collider a = colliders[i];
					Collider b = colliders[j];
					if (!solid[i] || !solid[j] || a.gameObject == b.gameObject || !Overlap(mins[i], maxs[i], mins[j], maxs[j]))
					{
						continue;
					}
					// A pair where either collider is a trigger gets its messages even when
					// neither object has a rigidbody, unlike Unity, which sends trigger messages
					// only when one of them has a rigidbody.
					if (!a.isTrigger && !b.isTrigger && !Moving(a) && !Moving(b))
					{
						continue;
					}
					long key = Key(a, b);
					current[key] = new Collider[] { a, b };
					pairs.Add(current[key]);
				}
			}

			Dictionary<long, Collider[]> previous = contacts;
			contacts = current;
			foreach (Collider[] pair in pairs)
			{
				string stage = previous.ContainsKey(Key(pair[0], pair[1])) ? "Stay" : "Enter";
				Send(pair[0], pair[1], stage);
			}
			foreach (KeyValuePair<long, Collider[]> entry in previous)
			{
				Collider a = entry.Value[0];
				Collider b = entry.Value[1];
				// Only trigger pairs are sent Exit, so solid pairs that stop touching get no
				// OnCollisionExit, unlike Unity, which sends it when they part.
				if (!current.ContainsKey(entry.Key) && a != null && b != null && (a.isTrigger || b.isTrigger))
				{
					Send(a, b, "Exit");
				}
			}
		}

		private static long Key(Collider a, Collider b)
		{
			return ((long)Math.Min(a.id, b.id) << 32) | (long)Math.Max(a.id, b.id);
		}

		private static bool Moving(Collider collider)
		{
			Rigidbody body = collider.attachedRigidbody;
			return body != null && !body.isKinematic;
		}

		private static bool Overlap(Vector3 minA, Vector3 maxA, Vector3 minB, Vector3 maxB)
		{
			return minA.x < maxB.x && minB.x < maxA.x && minA.y < maxB.y && minB.y < maxA.y && minA.z < maxB.z && minB.z < maxA.z;
		}

		private static void Send(Collider a, Collider b, string stage)
		{
			if (a.isTrigger || b.isTrigger)
			{
				Player.SendMessage(a.gameObject, "OnTrigger" + stage, b);
				Player.SendMessage(b.gameObject, "OnTrigger" + stage, a);
			}
			else if (stage != "Exit")
			{
				Player.SendMessage(a.gameObject, "OnCollision" + stage, new Collision(b));
				Player.SendMessage(b.gameObject, "OnCollision" + stage, new Collision(a));
			}
		}

		/// <summary>
		/// The nearest box that the ray enters, triggers included.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			float nearest = float.MaxValue;
			foreach (Collider collider in ActiveColliders())
			{
				Vector3 min;
				Vector3 max;
				float distance;
				if (collider.GetBounds(out min, out max) && Enters(ray, min, max, out distance) && distance < nearest)
				{
					nearest = distance;
					hitInfo.collider = collider;
				}
			}
			return hitInfo.collider != null;
		}

		private static bool Enters(Ray ray, Vector3 min, Vector3 max, out float distance)
		{
			// Starting near at 0 means a ray that begins inside a box hits that box at distance 0,
			// unlike Unity, whose raycasts skip colliders that contain the ray's origin.
			float near = 0f;
			float far = float.MaxValue;
			float[] origin = { ray.origin.x, ray.origin.y, ray.origin.z };
			float[] direction = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] low = { min.x, min.y, min.z };
			float[] high = { max.x, max.y, max.z };
			for (int axis = 0; axis < 3; axis++)
			{
				if (Math.Abs(direction[axis]) < 1e-9f)
				{
					if (origin[axis] < low[axis] || origin[axis] > high[axis])
					{
						distance = 0f;
						return false;
					}
					continue;
				}
				float t1 = (low[axis] - origin[axis]) / direction[axis];
				float t2 = (high[axis] - origin[axis]) / direction[axis];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			distance = near;
			return near <= far;
		}
	}

	/// <summary>
	/// An orthographic camera looking along +z; orthographicSize is half the view's height.
	/// </summary>
	public sealed class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public Color backgroundColor = new Color(0.19f, 0.30f, 0.47f, 0f);

		/// <summary>
		/// The first enabled camera tagged "MainCamera".
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach (Component component in Player.ActiveComponents(typeof(Camera)))
				{
					if (((Camera)component).enabled && component.tag == "MainCamera")
					{
						return (Camera)component;
					}
				}
				return null;
			}
		}

		private float unitsPerPixel
		{
			get { return 2f * orthographicSize / Screen.height; }
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 eye = transform.position;
			float x = eye.x + (position.x - 0.5f * Screen.width) * unitsPerPixel;
			float y = eye.y + (position.y - 0.5f * Screen.height) * unitsPerPixel;
			// The ray always points along world +z from the camera's own depth, whatever the
			// camera's rotation, unlike Unity, which follows the camera's orientation.
			return new Ray(new Vector3(x, y, eye.z), Vector3.forward);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 eye = transform.position;
			return new Vector3(
				0.5f * Screen.width + (position.x - eye.x) / unitsPerPixel,
				0.5f * Screen.height + (position.y - eye.y) / unitsPerPixel,
				position.z - eye.z);
		}
	}
}
