// Stand-in for the Unity engine: Time, Input, Application, Resources, Debug and UnityException, fed by HeadlessHost.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float timeScale { get; set; } = 1f;
	}

	// The state of the current frame, taken from what the host queued before it.
	public static class Input
	{
		internal static HashSet<KeyCode> _keys = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> _previousKeys = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> _queuedKeys = new HashSet<KeyCode>();
		internal static Vector2 _scroll;
		internal static Vector2 _queuedScroll;

		public static Vector3 mousePosition { get { return HeadlessHost.MousePosition; } }
		public static Vector2 mouseScrollDelta { get { return _scroll; } }

		public static bool GetKey(KeyCode key)
		{
			return _keys.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return _keys.Contains(key) && !_previousKeys.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return !_keys.Contains(key) && _previousKeys.Contains(key);
		}

		// Mouse buttons 0, 1, 2 are held as the keys Mouse0, Mouse1, Mouse2, as in Unity.
		public static bool GetMouseButton(int button)
		{
			return GetKey(KeyCode.Mouse0 + button);
		}

		public static bool GetMouseButtonDown(int button)
		{
			return GetKeyDown(KeyCode.Mouse0 + button);
		}

		public static bool GetMouseButtonUp(int button)
		{
			return GetKeyUp(KeyCode.Mouse0 + button);
		}

		internal static void NextFrame()
		{
			_previousKeys = _keys;
			_keys = new HashSet<KeyCode>(_queuedKeys);
			_scroll = _queuedScroll;
			_queuedScroll = Vector2.zero;
		}

		internal static void Clear()
		{
			_keys.Clear();
			_previousKeys.Clear();
			_queuedKeys.Clear();
			_scroll = Vector2.zero;
			_queuedScroll = Vector2.zero;
		}
	}

	public static class Application
	{
		public static bool isEditor { get { return false; } }

		public static string persistentDataPath
		{
			get
			{
				System.IO.Directory.CreateDirectory(HeadlessHost.PersistentDataPath);
				return HeadlessHost.PersistentDataPath;
			}
		}

		/// <summary>
		/// Only writes a line here; Unity hands the URL to the platform to open.
		/// </summary>
		public static void OpenURL(string url)
		{
			HeadlessHost.Output.WriteLine("open url: " + url);
		}

		/// <summary>
		/// Only sets a flag for the host in this stub; Unity shuts the player down.
		/// </summary>
		public static void Quit()
		{
			HeadlessHost.QuitRequested = true;
		}
	}

	// Assets registered by the host, in registration order; a path names an asset or a folder ("" = all).
	public static class Resources
	{
		internal static readonly List<KeyValuePair<string, Object>> _assets = new List<KeyValuePair<string, Object>>();

		public static T Load<T>(string path) where T : Object
		{
			foreach (KeyValuePair<string, Object> asset in _assets)
			{
				if (asset.Key == path && asset.Value is T match)
				{
					return match;
				}
			}
			return null;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			List<T> found = new List<T>();
			foreach (KeyValuePair<string, Object> asset in _assets)
			{
				if ((path.Length == 0 || asset.Key == path || asset.Key.StartsWith(path + "/")) && asset.Value is T match)
				{
					found.Add(match);
				}
			}
			return found.ToArray();
		}
	}

	// Each message is one line on HeadlessHost.Output; warnings and errors are marked.
	public static class Debug
	{
		public static bool isDebugBuild { get { return HeadlessHost.IsDebugBuild; } }

		public static void Log(object message)
		{
			HeadlessHost.Output.WriteLine(message == null ? "Null" : message.ToString());
		}

		/// <summary>
		/// The context is ignored here; Unity uses it to select the object in the Editor console.
		/// </summary>
		public static void Log(object message, Object context)
		{
			Log(message);
		}

		public static void LogError(object message)
		{
			Log("error: " + message);
		}
	}

	public class UnityException : System.Exception
	{
		public UnityException(string message) : base(message)
		{
		}
	}
}
