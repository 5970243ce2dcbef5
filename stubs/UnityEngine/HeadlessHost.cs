// Exists only for the headless host (not Unity API): the entry points through which host/ and tests/ do what Unity's editor,
// player loop, input system and screen would do.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class HeadlessHost
	{
		// --- scenes and assets ---
		public static void RegisterScene(string sceneName, Action build)
		{
			Engine.Scenes[sceneName] = build;
		}

		public static void LoadScene(string sceneName)
		{
			Engine.LoadScene(sceneName);
		}

		public static GameObject CreatePrefab(string name, Action<GameObject> build)
		{
			Engine.PrefabDepth++;
			try
			{
				GameObject prefab = new GameObject(name);
				build(prefab);
				return prefab;
			}
			finally
			{
				Engine.PrefabDepth--;
			}
		}

		// An asset without a name is named after the last part of its path, as Unity names assets after their files.
		public static void RegisterAsset(string path, Object asset)
		{
			if (string.IsNullOrEmpty(asset.name))
			{
				asset.name = path.Substring(path.LastIndexOf('/') + 1);
			}
			Resources._assets.Add(new KeyValuePair<string, Object>(path, asset));
		}

		// --- frames ---
		public static void RunFrame(float step)
		{
			Engine.RunFrame(step);
		}

		// --- input of the next frame(s) ---
		public static void SetKey(KeyCode key, bool held)
		{
			if (held)
			{
				Input._queuedKeys.Add(key);
			}
			else
			{
				Input._queuedKeys.Remove(key);
			}
		}

		public static void SetMouseButton(int button, bool held)
		{
			SetKey(KeyCode.Mouse0 + button, held);
		}

		public static Vector3 MousePosition { get; set; }

		public static Vector2 MouseScrollDelta
		{
			get { return Input._queuedScroll; }
			set { Input._queuedScroll = value; }
		}

		public static GameObject PointerOver { get; set; }

		public static void PointerEnter(GameObject target)
		{
			// Only target gets enter here; Unity also sends it to each parent not already hovered.
			Dispatch(target, PointerEventData.InputButton.Left, false, (component, data) =>
			{
				IPointerEnterHandler handler = component as IPointerEnterHandler;
				handler?.OnPointerEnter(data);
				return handler != null;
			});
		}

		public static void PointerExit(GameObject target)
		{
			// Only target gets exit here; Unity also exits each parent the pointer left.
			Dispatch(target, PointerEventData.InputButton.Left, false, (component, data) =>
			{
				IPointerExitHandler handler = component as IPointerExitHandler;
				handler?.OnPointerExit(data);
				return handler != null;
			});
		}

		// As Unity's event system: the click goes to the first object from `target` up that handles clicks; Button and Toggle
		// react to the left button when interactable.
		public static void PointerClick(GameObject target, PointerEventData.InputButton button)
		{
			bool left = button == PointerEventData.InputButton.Left;
			Dispatch(target, button, true, (component, data) =>
			{
				IPointerClickHandler handler = component as IPointerClickHandler;
				Button clickable = component as Button;
				Toggle toggle = component as Toggle;
				if (handler != null)
				{
					handler.OnPointerClick(data);
				}
				else if (clickable != null && left && clickable.interactable)
				{
					clickable.onClick.Invoke();
				}
				else if (toggle != null && left && toggle.interactable)
				{
					toggle.isOn = !toggle.isOn;
				}
				return handler != null || clickable != null || toggle != null;
			});
		}

		// --- platform ---
		public static string PersistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "unity-persistent-data");
		public static bool QuitRequested { get; internal set; }
		public static TextWriter Output { get; set; } = Console.Out;
		public static bool IsDebugBuild { get; set; }

		// --- what the host prints and tests inspect ---
		public static List<GameObject> GetSceneObjects()
		{
			return new List<GameObject>(Engine.SceneObjects);
		}

		public static void Reset()
		{
			Engine.Reset();
			MousePosition = Vector3.zero;
			PointerOver = null;
			QuitRequested = false;
			IsDebugBuild = false;
		}

		// Calls `handle` on the active, enabled components of `target` (or, bubbling, of the first object up that handles the event).
		private static void Dispatch(GameObject target, PointerEventData.InputButton button, bool bubble, Func<Component, PointerEventData, bool> handle)
		{
			PointerEventData data = new PointerEventData(EventSystem.current) { button = button, position = MousePosition };
			Engine.Busy++;
			try
			{
				Engine.RunPendingStarts();
				for (Transform t = target._transform; t != null; t = bubble ? t._parent : null)
				{
					bool handled = false;
					foreach (Component component in t._gameObject._components.ToArray())
					{
						Behaviour behaviour = component as Behaviour;
						if (behaviour == null ? t._gameObject.activeInHierarchy : behaviour.isActiveAndEnabled)
						{
							try
							{
								handled |= handle(component, data);
							}
							catch (Exception e)
							{
								Engine.LogException(e);
							}
						}
					}
					if (handled)
					{
						return;
					}
				}
			}
			finally
			{
				Engine.Busy--;
			}
		}
	}
}
