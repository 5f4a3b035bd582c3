/*
 * Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
 * MonoBehaviour and Transform, with only the members the game's scripts call. Lifecycle messages,
 * coroutines, Instantiate and Destroy are carried out by Player, the stand-in's player loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized]
		internal bool isDestroyed;

		[NonSerialized]
		private string objectName;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		/// <summary>
		/// A destroyed object equals null, as in Unity.
		/// </summary>
		public static bool operator ==(Object a, Object b)
		{
			bool aIsNull = (object)a == null || a.isDestroyed;
			bool bIsNull = (object)b == null || b.isDestroyed;
			if (aIsNull || bIsNull)
			{
				return aIsNull && bIsNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return (other == null) ? isDestroyed : ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return name;
		}

		public static Object Instantiate(Object original)
		{
			return Player.Instantiate(original, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Player.Instantiate(original, position, rotation);
		}

		/// <summary>
		/// Destroys a GameObject with its children, or one component, at the end of the frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			Player.Destroy(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject gameObject = (target is Component) ? ((Component)target).gameObject : (GameObject)target;
			gameObject.transform.root.gameObject.keepOnLoad = true;
		}

		/// <summary>
		/// The first component of the type on an active object, in creation order.
		/// </summary>
		public static Object FindObjectOfType(Type type)
		{
			foreach (Component component in Player.ActiveComponents(type))
			{
				return component;
			}
			return null;
		}

		/// <summary>
		/// The returned array is of the asked type, so it can be cast to that type's array.
		/// </summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Component> found = new List<Component>(Player.ActiveComponents(type));
			Array array = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++)
			{
				array.SetValue(found[i], i);
			}
			return (Object[])array;
		}
	}

	public sealed class GameObject : Object
	{
		[NonSerialized]
		internal readonly List<Component> components = new List<Component>();
		[NonSerialized]
		internal bool active = true;
		[NonSerialized]
		internal bool isPrefab;
		[NonSerialized]
		internal bool keepOnLoad;
		[NonSerialized]
		internal bool pendingDestroy;

		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object")
		{
		}

		/// <summary>
		/// A new object joins the scene, or a prefab when made inside Player.Prefab.
		/// </summary>
		public GameObject(string name)
		{
			this.name = name;
			Transform transform = new Transform();
			transform.owner = this;
			components.Add(transform);
			Player.Register(this);
		}

		public Transform transform
		{
			get { return (Transform)components[0]; }
		}

		public bool activeSelf
		{
			get { return active; }
		}

		public bool activeInHierarchy
		{
			get
			{
				Transform parent = transform.parent;
				return active && (parent == null || parent.gameObject.activeInHierarchy);
			}
		}

		public void SetActive(bool value)
		{
			Player.SetActive(this, value);
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public Rigidbody rigidbody
		{
			get { return GetComponent<Rigidbody>(); }
		}

		public AudioSource audio
		{
			get { return GetComponent<AudioSource>(); }
		}

		/// <summary>
		/// Adds the components that the type requires first.
		/// </summary>
		public T AddComponent<T>() where T : Component
		{
			return (T)Player.AddComponent(this, typeof(T));
		}

		public T GetComponent<T>()
		{
			foreach (Component component in components)
			{
				if (component is T && !component.isDestroyed)
				{
					return (T)(object)component;
				}
			}
			return default(T);
		}

		/// <summary>
		/// Searches this object and then its active children, depth first.
		/// </summary>
		public T GetComponentInChildren<T>()
		{
			T[] found = GetComponentsInChildren<T>();
			return (found.Length > 0) ? found[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			List<T> found = new List<T>();
			CollectComponents(this, found);
			return found.ToArray();
		}

		private static void CollectComponents<T>(GameObject gameObject, List<T> found)
		{
			if (!gameObject.activeSelf || gameObject.isDestroyed)
			{
				return;
			}
			foreach (Component component in gameObject.components)
			{
				if (component is T && !component.isDestroyed)
				{
					found.Add((T)(object)component);
				}
			}
			foreach (Transform child in gameObject.transform.children)
			{
				CollectComponents(child.gameObject, found);
			}
		}
	}

	public class Component : Object
	{
		[NonSerialized]
		internal GameObject owner;

		public GameObject gameObject
		{
			get { return owner; }
		}

		public Transform transform
		{
			get { return owner.transform; }
		}

		public override string name
		{
			get { return owner.name; }
			set { owner.name = value; }
		}

		public string tag
		{
			get { return owner.tag; }
			set { owner.tag = value; }
		}

		public Renderer renderer
		{
			get { return owner.renderer; }
		}

		public Rigidbody rigidbody
		{
			get { return owner.rigidbody; }
		}

		public AudioSource audio
		{
			get { return owner.audio; }
		}

		public T GetComponent<T>()
		{
			return owner.GetComponent<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return owner.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return owner.GetComponentsInChildren<T>();
		}
	}

	public class Behaviour : Component
	{
		private bool isEnabled = true;

		/// <summary>
		/// A disabled behaviour gets no Update; changing it sends OnEnable or OnDisable.
		/// </summary>
		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled != value)
				{
					isEnabled = value;
					Player.EnabledChanged(this);
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized]
		internal bool awoken;
		[NonSerialized]
		internal bool isOnEnabled;
		[NonSerialized]
		internal bool started;

		/// <summary>
		/// Runs the routine up to its first yield at once, then once a frame after Update.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Player.StartCoroutine(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			IEnumerator routine = (IEnumerator)Player.Call(this, methodName, null, true);
			return Player.StartCoroutine(this, routine, methodName);
		}

		/// <summary>
		/// Stops the coroutines that were started by this method name.
		/// </summary>
		public void StopCoroutine(string methodName)
		{
			Player.StopCoroutines(this, methodName);
		}

		public void StopAllCoroutines()
		{
			Player.StopCoroutines(this, null);
		}

		/// <summary>
		/// Calls the method after the given time in scaled seconds.
		/// </summary>
		public void Invoke(string methodName, float time)
		{
			Player.Invoke(this, methodName, time);
		}

		public void CancelInvoke(string methodName)
		{
			Player.CancelInvoke(this, methodName);
		}
	}

	public sealed class Transform : Component
	{
		private Vector3 position0 = Vector3.zero;
		private Quaternion rotation0 = Quaternion.identity;
		private Vector3 scale0 = Vector3.one;

		[NonSerialized]
		internal Transform parentTransform;
		[NonSerialized]
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition
		{
			get { return position0; }
			set { position0 = value; }
		}

		public Quaternion localRotation
		{
			get { return rotation0; }
			set { rotation0 = value; }
		}

		public Vector3 localScale
		{
			get { return scale0; }
			set { scale0 = value; }
		}

		public Vector3 lossyScale
		{
			get { return (parentTransform == null) ? scale0 : Vector3.Scale(parentTransform.lossyScale, scale0); }
		}

		public Vector3 position
		{
			get { return (parentTransform == null) ? position0 : parentTransform.TransformPoint(position0); }
			set { position0 = (parentTransform == null) ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return (parentTransform == null) ? rotation0 : parentTransform.rotation * rotation0; }
			set { rotation0 = (parentTransform == null) ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
		}

		/// <summary>
		/// Setting the parent keeps the world position, rotation and scale.
		/// </summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				Vector3 worldScale = lossyScale;
				SetParent(value);
				position = worldPosition;
				rotation = worldRotation;
				scale0 = (value == null) ? worldScale : Vector3.Divide(worldScale, value.lossyScale);
			}
		}

		public Transform root
		{
			get { return (parentTransform == null) ? this : parentTransform.root; }
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			return position + rotation * Vector3.Scale(lossyScale, point);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			return Vector3.Divide(Quaternion.Inverse(rotation) * (point - position), lossyScale);
		}

		/// <summary>
		/// Moves this transform under another without changing its local values.
		/// </summary>
		internal void SetParent(Transform newParent)
		{
			bool wasActive = gameObject.activeInHierarchy;
			if (parentTransform != null)
			{
				parentTransform.children.Remove(this);
			}
			parentTransform = newParent;
			if (newParent != null)
			{
				newParent.children.Add(this);
			}
			Player.ActiveChanged(gameObject, wasActive);
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public readonly Type type;

		public RequireComponent(Type type)
		{
			this.type = type;
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	/// <summary>
	/// A running coroutine; yielding one waits until it ends.
	/// </summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal int resumeFrame;
		internal double resumeTime;
		internal Coroutine waitFor;
	}
}
