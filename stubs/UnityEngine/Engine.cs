// Stand-in for the Unity engine: the player loop (messages, frames, deferred destruction, scene loading). Not Unity API.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> SceneObjects = new List<GameObject>();
		internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
		internal static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		private static readonly List<Object> DestroyQueue = new List<Object>();
		private static readonly Dictionary<(Type, string), MethodInfo> Messages = new Dictionary<(Type, string), MethodInfo>();
		private static string _pendingScene;

		internal static int Frame;
		internal static int PrefabDepth;
		// > 0 while a scene is built or a clone is made: no Awake/OnEnable until it is complete.
		internal static int Suspended;
		// > 0 inside a frame or a host pointer event: scene loads wait for the end of the frame.
		internal static int Busy;

		internal static bool IsLive(GameObject gameObject)
		{
			return Suspended == 0 && !gameObject._isPrefab && !gameObject._destroyed;
		}

		// Calls the message declared by the most derived type that declares it (any accessibility), once.
		internal static void Send(object target, string message)
		{
			Type type = target.GetType();
			MethodInfo method;
			if (!Messages.TryGetValue((type, message), out method))
			{
				for (Type t = type; t != null && method == null; t = t.BaseType)
				{
					foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (candidate.Name == message && candidate.GetParameters().Length == 0)
						{
							method = candidate;
							break;
						}
					}
				}
				Messages[(type, message)] = method;
			}
			if (method != null)
			{
				try
				{
					method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
				}
				catch (Exception e)
				{
					LogException(e);
				}
			}
		}

		// As Unity does, an exception in a script is logged and the frame goes on.
		internal static void LogException(Exception e)
		{
			HeadlessHost.Output.WriteLine(e.GetType().FullName + ": " + e.Message + Environment.NewLine + e.StackTrace);
		}

		private static bool IsEnabled(Component component)
		{
			Behaviour behaviour = component as Behaviour;
			return behaviour == null || behaviour._enabled;
		}

		internal static void Awaken(Component component)
		{
			if (!component._awoken)
			{
				component._awoken = true;
				Send(component, "Awake");
			}
			if (!component._onEnableSent && !component._destroyed && IsEnabled(component) && component._gameObject.activeInHierarchy)
			{
				component._onEnableSent = true;
				Send(component, "OnEnable");
			}
		}

		private static void Disable(Component component)
		{
			if (component._onEnableSent)
			{
				component._onEnableSent = false;
				Send(component, "OnDisable");
			}
		}

		internal static void EnabledChanged(Behaviour behaviour)
		{
			if (behaviour._awoken && IsLive(behaviour._gameObject) && behaviour._gameObject.activeInHierarchy)
			{
				if (behaviour._enabled)
				{
					Awaken(behaviour);
				}
				else
				{
					Disable(behaviour);
				}
			}
		}

		internal static void ActivationChanged(GameObject gameObject, bool wasActive)
		{
			bool active = gameObject.activeInHierarchy;
			if (active != wasActive && IsLive(gameObject))
			{
				if (active)
				{
					Activate(gameObject);
				}
				else
				{
					Deactivate(gameObject);
				}
			}
		}

		// Awake (first time) and OnEnable for the components of an object that is now active, then its active children.
		internal static void Activate(GameObject gameObject)
		{
			foreach (Component component in gameObject._components.ToArray())
			{
				if (!gameObject.activeInHierarchy)
				{
					return;
				}
				Awaken(component);
			}
			foreach (Transform child in gameObject._transform._children.ToArray())
			{
				if (child._gameObject._activeSelf && child._gameObject.activeInHierarchy)
				{
					Activate(child._gameObject);
				}
			}
		}

		// OnDisable and the end of all coroutines for an object that is now inactive and its children.
		private static void Deactivate(GameObject gameObject)
		{
			foreach (Component component in gameObject._components.ToArray())
			{
				Disable(component);
				StopCoroutines(component);
			}
			foreach (Transform child in gameObject._transform._children.ToArray())
			{
				if (child._gameObject._activeSelf)
				{
					Deactivate(child._gameObject);
				}
			}
		}

		private static void StopCoroutines(Component component)
		{
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour != null)
			{
				behaviour.StopAllCoroutines();
			}
		}

		// Awake + OnEnable for every active object that has not had them yet, in creation order.
		private static void AwakenScene()
		{
			foreach (GameObject gameObject in SceneObjects.ToArray())
			{
				foreach (Component component in gameObject._components.ToArray())
				{
					if (!gameObject.activeInHierarchy || !IsLive(gameObject))
					{
						break;
					}
					Awaken(component);
				}
			}
		}

		internal static void ScheduleDestroy(Object obj)
		{
			if ((object)obj != null && !obj._destroyed && !DestroyQueue.Contains(obj))
			{
				DestroyQueue.Add(obj);
			}
		}

		// A GameObject goes with its current children: OnDisable for all of them first, then OnDestroy.
		internal static void DestroyNow(Object obj)
		{
			// Destroying a Transform is skipped silently here; Unity also refuses to destroy a
			// Transform, but it logs an error.
			if (obj._destroyed || obj is Transform)
			{
				return;
			}
			GameObject gameObject = obj as GameObject;
			Component single = obj as Component;
			if (gameObject == null && single == null)
			{
				obj._destroyed = true;
				return;
			}
			List<Component> components = new List<Component>();
			List<GameObject> gameObjects = new List<GameObject>();
			if (gameObject != null)
			{
				Gather(gameObject, gameObjects, components);
			}
			else
			{
				components.Add(single);
			}
			foreach (Component component in components)
			{
				Disable(component);
				StopCoroutines(component);
			}
			foreach (Component component in components)
			{
				if (component._awoken && !component._destroyed)
				{
					Send(component, "OnDestroy");
				}
			}
			foreach (Component component in components)
			{
				component._destroyed = true;
			}
			if (single != null)
			{
				single._gameObject._components.Remove(single);
				return;
			}
			Transform parent = gameObject._transform._parent;
			if (parent != null)
			{
				parent._children.Remove(gameObject._transform);
			}
			foreach (GameObject destroyed in gameObjects)
			{
				destroyed._destroyed = true;
			}
			SceneObjects.RemoveAll(g => g._destroyed);
		}

		private static void Gather(GameObject gameObject, List<GameObject> gameObjects, List<Component> components)
		{
			gameObjects.Add(gameObject);
			components.AddRange(gameObject._components);
			foreach (Transform child in gameObject._transform._children)
			{
				Gather(child._gameObject, gameObjects, components);
			}
		}

		internal static void LoadScene(string sceneName)
		{
			if (Busy > 0)
			{
				_pendingScene = sceneName;
				return;
			}
			// Outside a frame the scene loads at once here, while Unity always finishes a
			// LoadScene in the next frame.
			Action build;
			if (!Scenes.TryGetValue(sceneName, out build))
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been registered");
				return;
			}
			foreach (GameObject gameObject in SceneObjects.ToArray())
			{
				if (gameObject._transform._parent == null && !gameObject._dontDestroyOnLoad)
				{
					DestroyNow(gameObject);
				}
			}
			Suspended++;
			try
			{
				build();
			}
			finally
			{
				Suspended--;
			}
			AwakenScene();
		}

		// Input, pending Starts, Update, coroutines, LateUpdate, end-of-frame destroys, then a scene load if one was asked for.
		// Start before a component's first Update, and before the event system hands it any pointer event.
		internal static void RunPendingStarts()
		{
			foreach (GameObject gameObject in SceneObjects.ToArray())
			{
				foreach (Component component in gameObject._components.ToArray())
				{
					if (component._awoken && !component._started && !component._destroyed && IsEnabled(component) && gameObject.activeInHierarchy)
					{
						component._started = true;
						Send(component, "Start");
					}
				}
			}
		}

		/// <summary>
		/// No FixedUpdate is sent here, and a large step reaches deltaTime unchanged; Unity sends
		/// FixedUpdate on its fixed time step and caps deltaTime at Time.maximumDeltaTime.
		/// </summary>
		internal static void RunFrame(float step)
		{
			Busy++;
			try
			{
				Frame++;
				Time.unscaledDeltaTime = step;
				Time.deltaTime = step * Time.timeScale;
				Time.unscaledTime += step;
				Time.time += Time.deltaTime;
				Input.NextFrame();
				RunPendingStarts();
				SendToStarted("Update");
				foreach (Coroutine coroutine in Coroutines.ToArray())
				{
					if (!coroutine._done && coroutine.Ready)
					{
						coroutine.Step();
					}
				}
				Coroutines.RemoveAll(c => c._done);
				SendToStarted("LateUpdate");
				for (int i = 0; i < DestroyQueue.Count; i++)
				{
					DestroyNow(DestroyQueue[i]);
				}
				DestroyQueue.Clear();
			}
			finally
			{
				Busy--;
			}
			if (_pendingScene != null)
			{
				string sceneName = _pendingScene;
				_pendingScene = null;
				LoadScene(sceneName);
			}
		}

		private static void SendToStarted(string message)
		{
			foreach (GameObject gameObject in SceneObjects.ToArray())
			{
				foreach (Component component in gameObject._components.ToArray())
				{
					if (component._started && !component._destroyed && IsEnabled(component) && gameObject.activeInHierarchy)
					{
						Send(component, message);
					}
				}
			}
		}

		internal static void Reset()
		{
			Busy = 0;
			Suspended = 0;
			PrefabDepth = 0;
			foreach (GameObject gameObject in SceneObjects.ToArray())
			{
				if (gameObject._transform._parent == null)
				{
					DestroyNow(gameObject);
				}
			}
			SceneObjects.Clear();
			Coroutines.Clear();
			DestroyQueue.Clear();
			Scenes.Clear();
			Resources._assets.Clear();
			Input.Clear();
			_pendingScene = null;
			Frame = 0;
			Time.deltaTime = 0f;
			Time.unscaledDeltaTime = 0f;
			Time.time = 0f;
			Time.unscaledTime = 0f;
			Time.timeScale = 1f;
		}
	}
}
