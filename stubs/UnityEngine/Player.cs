/*
 * Stand-in for the Unity player: the loop that runs the game's scripts. It is not part of Unity's
 * API; it is the small host API that the example and the tests drive. Scenes are registered as
 * builders that make their objects in code, as a scene file would hold them; prefabs and Resources
 * are registered the same way. Each Step is one frame: Start for new behaviours, physics, Update,
 * coroutines and Invoke, then destruction and level loading at the end of the frame. Messages are
 * found by reflection; an exception in a script is printed and the loop goes on, as in Unity.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Player
	{
		/// <summary>
		/// Every Step advances unscaled time by this fixed amount, unlike Unity, where deltaTime is
		/// measured from the real frame time.
		/// </summary>
		public const float frameTime = 1f / 30f;

		/// <summary>
		/// Where the stand-ins print their events, one tagged line each.
		/// </summary>
		public static TextWriter output = Console.Out;

		/// <summary>
		/// Set by Application.Quit.
		/// </summary>
		public static bool quit;

		/// <summary>
		/// How many exceptions the scripts have thrown since Start.
		/// </summary>
		public static int exceptions;

		/// <summary>
		/// The folder behind Application.persistentDataPath, where PlayerPrefs are kept.
		/// </summary>
		public static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify), "santaquest");

		internal static int frameCount;
		internal static double time;
		internal static bool building;
		internal static string pendingLevel;

		private static int prefabDepth;
		private static readonly List<string> sceneNames = new List<string>();
		private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		private static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		private static readonly List<GameObject> objects = new List<GameObject>();
		private static readonly List<Coroutine> coroutines = new List<Coroutine>();
		private static readonly List<Invocation> invocations = new List<Invocation>();
		private static readonly List<Object> pendingDestroys = new List<Object>();
		private static readonly List<Action> nextFrameActions = new List<Action>();
		private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		private sealed class Invocation
		{
			public MonoBehaviour owner;
			public string methodName;
			public double dueTime;
		}

		#region Host API

		public static void Print(string tag, string text)
		{
			output.WriteLine("[" + tag + "] " + text);
		}

		/// <summary>
		/// Registers a scene: the builder makes its objects as the scene file would hold them.
		/// </summary>
		public static void AddScene(string name, Action build)
		{
			if (!scenes.ContainsKey(name))
			{
				sceneNames.Add(name);
			}
			scenes[name] = build;
		}

		/// <summary>
		/// Registers an asset that Resources.Load finds by name.
		/// </summary>
		public static void AddResource(string name, Object asset)
		{
			resources[name] = asset;
		}

		/// <summary>
		/// Makes a prefab: its objects, and those that the build makes, stay out of the scene.
		/// </summary>
		public static GameObject Prefab(string name, Action<GameObject> build)
		{
			prefabDepth++;
			try
			{
				GameObject gameObject = new GameObject(name);
				build(gameObject);
				return gameObject;
			}
			finally
			{
				prefabDepth--;
			}
		}

		/// <summary>
		/// Ends whatever runs, resets time, input and the random seed, and loads the first scene.
		/// What the plugins asked for on the next frame still comes, as it would from a service.
		/// </summary>
		public static void Start(string firstScene)
		{
			Shutdown();
			pendingLevel = null;
			frameCount = 0;
			time = 0;
			quit = false;
			exceptions = 0;
			Time.timeScale = 1f;
			// The seed is reset to 1 on every Start, so each run repeats the same random sequence,
			// unlike Unity, which seeds differently on each launch.
			Random.seed = 1;
			Input.Reset();
			Physics.Reset();
			AudioSource.Reset();
			Microphone.Reset();
			PlayerPrefs.Reload();
			LoadScene(firstScene, false);
		}

		/// <summary>
		/// Destroys every object, as the player does when the application ends.
		/// </summary>
		public static void Shutdown()
		{
			foreach (GameObject gameObject in objects.ToArray())
			{
				if (gameObject.transform.parent == null)
				{
					Destroy(gameObject);
				}
			}
			FlushDestroys();
		}

		/// <summary>
		/// Runs one frame.
		/// </summary>
		public static void Step()
		{
			frameCount++;
			Time.unscaledDeltaTime = frameTime;
			Time.deltaTime = frameTime * Time.timeScale;
			time += Time.deltaTime;
			Time.timeSinceLevelLoad += Time.deltaTime;
			Input.BeginFrame();
			Microphone.Record(frameTime);
			AudioSource.Advance(frameTime);

			// Only Start and Update are sent in a frame; FixedUpdate and LateUpdate, which Unity
			// also sends, are never called by this stub.
			foreach (MonoBehaviour behaviour in Behaviours())
			{
				if (!behaviour.started && IsRunning(behaviour))
				{
					behaviour.started = true;
					object result = Call(behaviour, "Start", null, false);
					if (result is IEnumerator)
					{
						StartCoroutine(behaviour, (IEnumerator)result, null);
					}
				}
			}

			// Physics steps once per frame by the scaled deltaTime and is skipped while timeScale
			// is 0, unlike Unity, which steps in fixed-timestep increments that may run zero or
			// several times per frame.
			if (Time.deltaTime > 0f)
			{
				Physics.Step(Time.deltaTime);
			}

			foreach (MonoBehaviour behaviour in Behaviours())
			{
				if (behaviour.started && IsRunning(behaviour))
				{
					Call(behaviour, "Update", null, false);
				}
			}

			RunCoroutines();
			RunInvocations();
			foreach (Action action in nextFrameActions.ToArray())
			{
				nextFrameActions.Remove(action);
				action();
			}

			Input.EndFrame();
			FlushDestroys();
			if (pendingLevel != null)
			{
				string levelName = pendingLevel;
				pendingLevel = null;
				LoadScene(levelName, true);
			}
		}

		/// <summary>
		/// The active objects whose name starts with the prefix, in creation order.
		/// </summary>
		public static IEnumerable<GameObject> Find(string namePrefix)
		{
			foreach (GameObject gameObject in objects.ToArray())
			{
				if (!gameObject.isDestroyed && gameObject.activeInHierarchy && gameObject.name.StartsWith(namePrefix, StringComparison.Ordinal))
				{
					yield return gameObject;
				}
			}
		}

		/// <summary>
		/// Every live component of the type on an active object, in creation order.
		/// </summary>
		public static IEnumerable<Component> ActiveComponents(Type type)
		{
			foreach (GameObject gameObject in objects.ToArray())
			{
				if (gameObject.isDestroyed || !gameObject.activeInHierarchy)
				{
					continue;
				}
				foreach (Component component in gameObject.components.ToArray())
				{
					if (!component.isDestroyed && type.IsInstanceOfType(component))
					{
						yield return component;
					}
				}
			}
		}

		/// <summary>
		/// Runs the action on the next frame, after the coroutines.
		/// </summary>
		internal static void NextFrame(Action action)
		{
			nextFrameActions.Add(action);
		}

		#endregion

		#region Scenes and resources

		internal static Object LoadResource(string name)
		{
			Object asset;
			if (resources.TryGetValue(name, out asset))
			{
				return asset;
			}
			// A name that was not registered falls back to a .txt file under Resources next to the
			// running program, loaded as a TextAsset. Unity loads from the built Resources folder
			// and has other asset types as well.
			string path = Path.Combine(AppContext.BaseDirectory, "Resources", name + ".txt");
			return File.Exists(path) ? new TextAsset(name, File.ReadAllText(path)) : null;
		}

		private static void LoadScene(string name, bool sendLevelWasLoaded)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build))
			{
				Print("log", "Error: Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}

			foreach (GameObject gameObject in objects.ToArray())
			{
				if (gameObject.transform.parent == null && !gameObject.keepOnLoad)
				{
					Destroy(gameObject);
				}
			}
			FlushDestroys();

			Print("scene", name);
			Time.timeSinceLevelLoad = 0f;
			int firstNew = objects.Count;
			building = true;
			try
			{
				build();
			}
			catch (Exception exception)
			{
				Report(exception);
			}
			finally
			{
				building = false;
			}

			foreach (GameObject gameObject in objects.GetRange(firstNew, objects.Count - firstNew))
			{
				WakeComponents(gameObject);
			}
			if (sendLevelWasLoaded)
			{
				object[] level = { sceneNames.IndexOf(name) };
				foreach (MonoBehaviour behaviour in Behaviours())
				{
					if (behaviour.gameObject.activeInHierarchy)
					{
						Call(behaviour, "OnLevelWasLoaded", level, false);
					}
				}
			}
		}

		#endregion

		#region Objects

		internal static void Register(GameObject gameObject)
		{
			if (prefabDepth > 0)
			{
				gameObject.isPrefab = true;
			}
			else
			{
				objects.Add(gameObject);
			}
		}

		private static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
			foreach (GameObject gameObject in objects)
			{
				foreach (Component component in gameObject.components)
				{
					if (component is MonoBehaviour)
					{
						behaviours.Add((MonoBehaviour)component);
					}
				}
			}
			return behaviours;
		}

		private static bool IsRunning(MonoBehaviour behaviour)
		{
			return !behaviour.isDestroyed && behaviour.awoken && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
		}

		private static IEnumerable<GameObject> Tree(GameObject root)
		{
			yield return root;
			foreach (Transform child in root.transform.children.ToArray())
			{
				foreach (GameObject gameObject in Tree(child.gameObject))
				{
					yield return gameObject;
				}
			}
		}

		internal static Component AddComponent(GameObject gameObject, Type type)
		{
			foreach (RequireComponent requirement in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (!HasComponent(gameObject, requirement.type))
				{
					AddComponent(gameObject, requirement.type);
				}
			}
			Component component = (Component)Activator.CreateInstance(type, true);
			component.owner = gameObject;
			gameObject.components.Add(component);
			if (component is MonoBehaviour && !gameObject.isPrefab && !building && gameObject.activeInHierarchy)
			{
				Wake((MonoBehaviour)component);
			}
			return component;
		}

		private static bool HasComponent(GameObject gameObject, Type type)
		{
			foreach (Component component in gameObject.components)
			{
				if (type.IsInstanceOfType(component))
				{
					return true;
				}
			}
			return false;
		}

		private static void Wake(MonoBehaviour behaviour)
		{
			if (!behaviour.awoken)
			{
				behaviour.awoken = true;
				Call(behaviour, "Awake", null, false);
			}
			if (behaviour.enabled && !behaviour.isOnEnabled && !behaviour.isDestroyed && behaviour.gameObject.activeInHierarchy)
			{
				behaviour.isOnEnabled = true;
				Call(behaviour, "OnEnable", null, false);
			}
		}

		private static void WakeComponents(GameObject gameObject)
		{
			foreach (Component component in gameObject.components.ToArray())
			{
				if (component is MonoBehaviour && !gameObject.isDestroyed && gameObject.activeInHierarchy)
				{
					Wake((MonoBehaviour)component);
				}
			}
		}

		private static void Sleep(MonoBehaviour behaviour)
		{
			StopCoroutines(behaviour, null);
			invocations.RemoveAll(invocation => invocation.owner == (object)behaviour);
			if (behaviour.isOnEnabled)
			{
				behaviour.isOnEnabled = false;
				Call(behaviour, "OnDisable", null, false);
			}
		}

		internal static void SetActive(GameObject gameObject, bool value)
		{
			if (gameObject.active != value)
			{
				bool wasActive = gameObject.activeInHierarchy;
				gameObject.active = value;
				ActiveChanged(gameObject, wasActive);
			}
		}

		/// <summary>
		/// Sends Awake and OnEnable, or OnDisable, down the tree when its activity changed.
		/// </summary>
		internal static void ActiveChanged(GameObject gameObject, bool wasActive)
		{
			bool isActive = gameObject.activeInHierarchy;
			if (isActive == wasActive || gameObject.isPrefab || building)
			{
				return;
			}
			foreach (GameObject member in Tree(gameObject))
			{
				if (isActive)
				{
					WakeComponents(member);
				}
				else
				{
					foreach (Component component in member.components.ToArray())
					{
						if (component is MonoBehaviour)
						{
							Sleep((MonoBehaviour)component);
						}
						else if (component is AudioSource)
						{
							((AudioSource)component).Stop();
						}
					}
				}
			}
		}

		internal static void EnabledChanged(Behaviour behaviour)
		{
			MonoBehaviour monoBehaviour = behaviour as MonoBehaviour;
			if (monoBehaviour == null || !monoBehaviour.awoken || building || !behaviour.gameObject.activeInHierarchy)
			{
				return;
			}
			if (behaviour.enabled && !monoBehaviour.isOnEnabled)
			{
				monoBehaviour.isOnEnabled = true;
				Call(monoBehaviour, "OnEnable", null, false);
			}
			else if (!behaviour.enabled && monoBehaviour.isOnEnabled)
			{
				monoBehaviour.isOnEnabled = false;
				Call(monoBehaviour, "OnDisable", null, false);
			}
		}

		internal static void Destroy(Object obj)
		{
			if ((object)obj == null || obj.isDestroyed || pendingDestroys.Contains(obj))
			{
				return;
			}
			GameObject gameObject = obj as GameObject;
			if (gameObject != null)
			{
				if (gameObject.pendingDestroy)
				{
					return;
				}
				gameObject.pendingDestroy = true;
			}
			pendingDestroys.Add(obj);
		}

		private static void FlushDestroys()
		{
			while (pendingDestroys.Count > 0)
			{
				Object obj = pendingDestroys[0];
				pendingDestroys.RemoveAt(0);
				if (obj is GameObject)
				{
					DestroyNow((GameObject)obj);
				}
				else if (obj is Component && !(obj is Transform))
				{
					DestroyNow((Component)obj);
				}
				else
				{
					obj.isDestroyed = true;
				}
			}
		}

		private static void DestroyNow(GameObject root)
		{
			if (root.isDestroyed)
			{
				return;
			}
			List<GameObject> tree = new List<GameObject>(Tree(root));
			foreach (GameObject gameObject in tree)
			{
				gameObject.pendingDestroy = true;
				foreach (Component component in gameObject.components.ToArray())
				{
					if (component is MonoBehaviour)
					{
						Sleep((MonoBehaviour)component);
					}
				}
			}
			foreach (GameObject gameObject in tree)
			{
				foreach (Component component in gameObject.components.ToArray())
				{
					if (component is MonoBehaviour && ((MonoBehaviour)component).awoken)
					{
						Call((MonoBehaviour)component, "OnDestroy", null, false);
					}
				}
			}
			foreach (GameObject gameObject in tree)
			{
				foreach (Component component in gameObject.components)
				{
					component.isDestroyed = true;
				}
				gameObject.isDestroyed = true;
				objects.Remove(gameObject);
			}
			Transform parent = root.transform.parentTransform;
			if (parent != null)
			{
				parent.children.Remove(root.transform);
			}
		}

		private static void DestroyNow(Component component)
		{
			if (component.isDestroyed)
			{
				return;
			}
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour != null)
			{
				Sleep(behaviour);
				if (behaviour.awoken)
				{
					Call(behaviour, "OnDestroy", null, false);
				}
			}
			component.isDestroyed = true;
			component.gameObject.components.Remove(component);
		}

		#endregion

		#region Instantiate

		/// <summary>
		/// Copies the whole object that the original belongs to, with its children, and returns the
		/// copy's counterpart of the original. References inside the copied tree point at the
		/// copies; serialized fields are copied and the rest keep their initial values.
		/// </summary>
		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = (original is Component) ? ((Component)original).gameObject : (GameObject)original;
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source, copies);
			copy.name = source.name + "(Clone)";
			if (position.HasValue)
			{
				copy.transform.localPosition = position.Value;
				copy.transform.localRotation = rotation.Value;
			}
			foreach (KeyValuePair<Object, Object> pair in copies)
			{
				if (pair.Key is Component && !(pair.Key is Transform))
				{
					CopyFields(pair.Key, pair.Value, copies);
				}
			}
			if (!building && copy.activeInHierarchy)
			{
				foreach (GameObject gameObject in Tree(copy))
				{
					WakeComponents(gameObject);
				}
			}
			return copies[original];
		}

		private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> copies)
		{
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.active = source.active;
			copies[source] = copy;
			copies[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component component in source.components)
			{
				if (!(component is Transform))
				{
					Component componentCopy = (Component)Activator.CreateInstance(component.GetType(), true);
					componentCopy.owner = copy;
					copy.components.Add(componentCopy);
					copies[component] = componentCopy;
				}
			}
			foreach (Transform child in source.transform.children)
			{
				CopyTree(child.gameObject, copies).transform.SetParent(copy.transform);
			}
			return copy;
		}

		private static void CopyFields(object source, object copy, Dictionary<Object, Object> copies)
		{
			for (Type type = source.GetType(); type != null && type != typeof(Component) && type != typeof(object); type = type.BaseType)
			{
				bool engineType = type.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (field.IsDefined(typeof(NonSerializedAttribute), false) || field.IsInitOnly || typeof(Delegate).IsAssignableFrom(field.FieldType))
					{
						continue;
					}
					if (engineType || field.IsPublic || field.IsDefined(typeof(SerializeField), false))
					{
						field.SetValue(copy, Clone(field.GetValue(source), copies));
					}
				}
			}
		}

		private static object Clone(object value, Dictionary<Object, Object> copies)
		{
			if (value == null)
			{
				return null;
			}
			Object obj = value as Object;
			if ((object)obj != null)
			{
				Object copy;
				return copies.TryGetValue(obj, out copy) ? copy : obj;
			}
			Type type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || value is string || (type.IsValueType && type.Assembly == typeof(Object).Assembly))
			{
				return value;
			}
			Array array = value as Array;
			if (array != null)
			{
				Array arrayCopy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					arrayCopy.SetValue(Clone(array.GetValue(i), copies), i);
				}
				return arrayCopy;
			}
			if (value is IList && type.IsGenericType)
			{
				IList listCopy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
				{
					listCopy.Add(Clone(item, copies));
				}
				return listCopy;
			}
			if (type.IsValueType || type.IsDefined(typeof(SerializableAttribute), false))
			{
				object copy = type.IsValueType ? value : Activator.CreateInstance(type, true);
				CopyFields(value, copy, copies);
				return copy;
			}
			return value;
		}

		#endregion

		#region Messages, coroutines and Invoke

		/// <summary>
		/// Calls a method by name, private or public, with its one argument when it takes one.
		/// </summary>
		internal static object Call(MonoBehaviour target, string methodName, object[] arguments, bool required)
		{
			MethodInfo method = FindMethod(target.GetType(), methodName);
			if (method == null)
			{
				if (required)
				{
					Print("log", "Error: " + target.GetType().Name + " has no method " + methodName);
				}
				return null;
			}
			try
			{
				return method.Invoke(target, (method.GetParameters().Length == 0) ? null : arguments);
			}
			catch (TargetInvocationException exception)
			{
				Report(exception.InnerException);
				return null;
			}
		}

		private static MethodInfo FindMethod(Type type, string methodName)
		{
			string key = type.FullName + "." + methodName;
			MethodInfo found;
			if (methods.TryGetValue(key, out found))
			{
				return found;
			}
			for (Type declaring = type; found == null && declaring != null && declaring != typeof(MonoBehaviour); declaring = declaring.BaseType)
			{
				foreach (MethodInfo method in declaring.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Methods with up to one parameter qualify, and a parameterless overload found
					// in the same or a derived type wins. Methods declared on MonoBehaviour itself
					// and its bases are not searched, and a miss is cached as null in the same
					// dictionary.
					if (method.Name == methodName && method.GetParameters().Length <= 1 && (found == null || method.GetParameters().Length == 0))
					{
						found = method;
					}
				}
			}
			methods[key] = found;
			return found;
		}

		internal static void Report(Exception exception)
		{
			exceptions++;
			string where = (exception.StackTrace ?? string.Empty).Split('\n')[0].Trim();
			Print("log", "Exception: " + exception.GetType().Name + ": " + exception.Message + " " + where);
		}

		/// <summary>
		/// Sends a message to every behaviour on the object, enabled or not, as physics does.
		/// </summary>
		internal static void SendMessage(GameObject gameObject, string methodName, object argument)
		{
			if (gameObject.isDestroyed || gameObject.pendingDestroy || !gameObject.activeInHierarchy)
			{
				return;
			}
			object[] arguments = { argument };
			foreach (Component component in gameObject.components.ToArray())
			{
				if (component is MonoBehaviour && !component.isDestroyed)
				{
					Call((MonoBehaviour)component, methodName, arguments, false);
				}
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine coroutine = new Coroutine();
			coroutine.owner = owner;
			coroutine.routine = routine;
			coroutine.methodName = methodName;
			if (routine == null)
			{
				coroutine.done = true;
				return coroutine;
			}
			coroutines.Add(coroutine);
			Advance(coroutine);
			return coroutine;
		}

		private static void Advance(Coroutine coroutine)
		{
			bool running;
			try
			{
				running = coroutine.routine.MoveNext();
			}
			catch (Exception exception)
			{
				Report(exception);
				running = false;
			}
			if (!running)
			{
				coroutine.done = true;
				coroutines.Remove(coroutine);
				return;
			}
			object yielded = coroutine.routine.Current;
			coroutine.resumeFrame = frameCount + 1;
			coroutine.waitFor = yielded as Coroutine;
			WaitForSeconds wait = yielded as WaitForSeconds;
			coroutine.resumeTime = (wait != null) ? time + wait.seconds : 0;
		}

		private static void RunCoroutines()
		{
			foreach (Coroutine coroutine in coroutines.ToArray())
			{
				bool ready = !coroutine.done && frameCount >= coroutine.resumeFrame
					&& time >= coroutine.resumeTime - 1e-6
					&& (coroutine.waitFor == null || coroutine.waitFor.done);
				if (ready && coroutines.Contains(coroutine))
				{
					Advance(coroutine);
				}
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine coroutine in coroutines.ToArray())
			{
				if (coroutine.owner == (object)owner && (methodName == null || coroutine.methodName == methodName))
				{
					coroutine.done = true;
					coroutines.Remove(coroutine);
				}
			}
		}

		internal static void Invoke(MonoBehaviour owner, string methodName, float delay)
		{
			Invocation invocation = new Invocation();
			invocation.owner = owner;
			invocation.methodName = methodName;
			invocation.dueTime = time + delay;
			invocations.Add(invocation);
		}

		internal static void CancelInvoke(MonoBehaviour owner, string methodName)
		{
			invocations.RemoveAll(invocation => invocation.owner == (object)owner && invocation.methodName == methodName);
		}

		private static void RunInvocations()
		{
			foreach (Invocation invocation in invocations.ToArray())
			{
				if (time >= invocation.dueTime - 1e-6 && invocations.Remove(invocation))
				{
					Call(invocation.owner, invocation.methodName, null, true);
				}
			}
		}

		#endregion
	}
}
