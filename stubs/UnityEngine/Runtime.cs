// Plain stand-in for the game engine (UnityEngine): the frame loop, scenes, clock, input, screen, log and crash reports.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>What a host calls to run the engine: frame steps, and a reset to a fresh start.</summary>
	public static class EngineLoop
	{
		internal static List<GameObject> _objects = new List<GameObject>();
		internal static List<Coroutine> _coroutines = new List<Coroutine>();
		static Dictionary<Type, Dictionary<string, MethodInfo>> _methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		/// <summary>One frame: scene switch, Awake/OnEnable and Start once, Update, coroutines, OnPostRender
		/// beside a camera, then end-of-frame coroutines.</summary>
		public static void Step(float deltaTime = 1f / 30f)
		{
			Input._down = Input._next;
			Input._next = new HashSet<KeyCode>();
			Application.SwitchScene();
			Time.frameCount++;
			Time.deltaTime = deltaTime;
			Time._time += deltaTime;
			List<MonoBehaviour> scripts = Scripts();
			foreach (MonoBehaviour m in scripts)
				if (!m._awoken && Live(m))
				{
					m._awoken = true;
					Send(m, "Awake");
					if (m.enabled && Live(m))
						Send(m, "OnEnable");
				}
			foreach (MonoBehaviour m in scripts)
				if (!m._started && m.enabled && Live(m))
				{
					m._started = true;
					Send(m, "Start");
				}
			foreach (MonoBehaviour m in scripts)
				if (m._started && m.enabled && Live(m))
					Send(m, "Update");
			RunCoroutines(false);
			foreach (MonoBehaviour m in Scripts())
			{
				Camera camera = m.GetComponent<Camera>();
				if (m._started && m.enabled && camera != null && camera.enabled)
					Send(m, "OnPostRender");
			}
			RunCoroutines(true);
			Input._down.Clear();
		}

		/// <summary>Frames of 1/30 s until that much time has passed.</summary>
		public static void Run(float seconds)
		{
			double end = Time._time + seconds - 1e-6;
			while (Time._time < end)
				Step();
		}

		/// <summary>Forgets every object and all the engine's state and records.</summary>
		public static void Reset()
		{
			foreach (GameObject go in _objects)
			{
				go._destroyed = true;
				foreach (Component c in go._components)
					c._destroyed = true;
			}
			_objects.Clear();
			_coroutines.Clear();
			Time.deltaTime = 0f;
			Time._time = 0;
			Time.frameCount = 0;
			Input._next.Clear();
			Input._down.Clear();
			Screen.SetResolution(1280, 720, true);
			Resources._registered.Clear();
			AudioSource.PlayedClips.Clear();
			Debug.Messages.Clear();
			Application.Reset();
			Random._random = new System.Random(0);
			CrashLog.CrashReporting.AppId = CrashLog.CrashReporting.Version = CrashLog.CrashReporting.Platform = null;
		}

		static List<MonoBehaviour> Scripts()
		{
			return _objects.Where(go => go.activeInHierarchy).SelectMany(go => go._components).OfType<MonoBehaviour>().ToList();
		}

		static bool Live(MonoBehaviour m)
		{
			return m != null && m.gameObject.activeInHierarchy;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in _coroutines.ToArray())
			{
				if (!c._done && Live(c._owner) && c.Ready(endOfFrame))
					c.Advance();
				if (c._done || !Live(c._owner))
					_coroutines.Remove(c);
			}
		}

		/// <summary>Calls the script's parameterless method of that name, private or not, if it has one.</summary>
		internal static void Send(MonoBehaviour m, string message)
		{
			Dictionary<string, MethodInfo> methods;
			MethodInfo method;
			Type type = m.GetType();
			if (!_methods.TryGetValue(type, out methods))
				_methods[type] = methods = new Dictionary<string, MethodInfo>();
			if (!methods.TryGetValue(message, out method))
			{
				for (Type t = type; t != null && method == null; t = t.BaseType)
					method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				methods[message] = method;
			}
			if (method != null)
				method.Invoke(m, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}

	public static class Application
	{
		/// <summary>Every scene name loaded, in order (for hosts).</summary>
		public static List<string> LoadedLevels = new List<string>();
		/// <summary>Every URL opened (for hosts).</summary>
		public static List<string> OpenedURLs = new List<string>();
		/// <summary>How many times Quit was called (for hosts).</summary>
		public static int QuitCount;
		public static string persistentDataPath = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "game-persistent-data")).FullName;
		public static int targetFrameRate = -1;

		static List<string> _scenes = new List<string>();
		static List<AsyncOperation> _loading = new List<AsyncOperation>();
		static List<GameObject> _leaving = new List<GameObject>();

		/// <summary>Build index of the scene loaded last: each new scene name gets the next index.</summary>
		public static int loadedLevel { get; private set; }

		/// <summary>Records the load; the objects of the scene left are destroyed at the next frame step,
		/// except those kept with DontDestroyOnLoad.</summary>
		public static void LoadLevel(string name)
		{
			if (!_scenes.Contains(name))
				_scenes.Add(name);
			loadedLevel = _scenes.IndexOf(name);
			LoadedLevels.Add(name);
			_leaving.AddRange(EngineLoop._objects.Where(go => go.transform.parent == null && !go._keep));
		}

		public static void LoadLevel(int index) { LoadLevel(_scenes[index]); }

		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation operation = new AsyncOperation { _scene = name };
			_loading.Add(operation);
			return operation;
		}

		public static void Quit() { QuitCount++; }
		public static void OpenURL(string url) { OpenedURLs.Add(url); }

		internal static void SwitchScene()
		{
			foreach (AsyncOperation operation in _loading.ToArray())
				if (operation.allowSceneActivation)
				{
					_loading.Remove(operation);
					LoadLevel(operation._scene);
					operation.isDone = true;
				}
			foreach (GameObject go in _leaving.ToArray())
				if (!go._keep)
					Object.Destroy(go);
			_leaving.Clear();
		}

		internal static void Reset()
		{
			LoadedLevels.Clear();
			OpenedURLs.Clear();
			QuitCount = 0;
			targetFrameRate = -1;
			_scenes.Clear();
			_loading.Clear();
			_leaving.Clear();
			loadedLevel = 0;
		}
	}

	public static class Time
	{
		internal static double _time;

		public static float deltaTime { get; internal set; }
		public static float time { get { return (float)_time; } }
		public static int frameCount { get; internal set; }
	}

	public static class Input
	{
		internal static HashSet<KeyCode> _next = new HashSet<KeyCode>(), _down = new HashSet<KeyCode>();

		public static bool GetKeyDown(KeyCode key) { return _down.Contains(key); }

		/// <summary>The key is down during the next frame step only (for hosts).</summary>
		public static void SetKeyDown(KeyCode key) { _next.Add(key); }
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get { return Convert.ToHexString(System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant(); } }
	}

	/// <summary>Records every message in Messages; prints nothing.</summary>
	public static class Debug
	{
		public static List<string> Messages = new List<string>();

		public static void Log(object message) { Messages.Add(Convert.ToString(message)); }
		public static void LogWarning(object message) { Messages.Add(Convert.ToString(message)); }
		public static void LogError(object message) { Messages.Add(Convert.ToString(message)); }
	}
}

namespace UnityEngine.CrashLog
{
	/// <summary>Stand-in for the crash-report service: records what Init was given.</summary>
	public static class CrashReporting
	{
		public static string AppId, Version, Platform;

		public static void Init(string appId, string version, string platform)
		{
			AppId = appId;
			Version = version;
			Platform = platform;
		}
	}
}
