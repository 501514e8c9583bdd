// Stand-in for Unity's runtime services: Time, Input, PlayerPrefs, Debug, Application, scenes, Screen, GUI, audio.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; } = 0.02f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1;
		public static int frameCount { get; internal set; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode { None, R = 114 }

	public static class Input
	{
		public static int touchCount => Host.Touches.Count;
		public static Touch GetTouch(int index) => Host.Touches[index];
		public static Vector3 acceleration => Host.Acceleration;
		public static bool GetKeyUp(KeyCode key) => Host.KeysUp.Contains(key);
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values are held only in memory here, while Unity's PlayerPrefs are saved on the device.
		/// </summary>
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static void SetInt(string key, int value) => values[key] = value;
		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		public static bool HasKey(string key) => values.ContainsKey(key);
		public static void DeleteAll() => values.Clear();
	}

	public static class Debug
	{
		public static void Log(object message) => Host.Log.Add(message?.ToString());
		/// <summary>
		/// Errors join the same list as Log messages, with no mark of their level.
		/// </summary>
		public static void LogError(object message) => Host.Log.Add(message?.ToString());
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public class AsyncOperation : YieldInstruction
	{
		internal int level;
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
	}

	public static class Application
	{
		static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
		static int pendingLevel = -1;

		public static int loadedLevel { get; private set; }
		/// <summary>The scenes loaded additively, by name, in order.</summary>
		public static readonly List<string> additiveLevels = new List<string>();
		/// <summary>The URL last opened.</summary>
		public static string lastOpenedURL { get; private set; }
		public static NetworkReachability internetReachability => Host.InternetReachability;

		/// <summary>Ends the current scene at the end of this frame and loads the level.</summary>
		public static void LoadLevel(int index) => pendingLevel = index;
		public static void LoadLevelAdditive(string name) => additiveLevels.Add(name);
		public static void OpenURL(string url) => lastOpenedURL = url;

		public static AsyncOperation LoadLevelAsync(int index)
		{
			AsyncOperation op = new AsyncOperation { level = index };
			loads.Add(op);
			return op;
		}

		// An async load climbs over frames to 0.9 and waits there until its activation is allowed.
		internal static void StepAsyncLoads()
		{
			foreach (AsyncOperation op in loads.ToArray())
			{
				op.progress = Mathf.Min(0.9f, op.progress + 0.3f);
				if (op.progress >= 0.9f && op.allowSceneActivation)
				{
					op.progress = 1;
					op.isDone = true;
					loads.Remove(op);
					pendingLevel = op.level;
				}
			}
		}

		internal static void EndOfFrame()
		{
			if (pendingLevel < 0) return;
			int level = pendingLevel;
			pendingLevel = -1;
			loads.Clear();
			Host.ClearScene();
			loadedLevel = level;
			Host.levelLoaded = true;
		}

		internal static void ResetScenes()
		{
			loads.Clear();
			pendingLevel = -1;
			loadedLevel = 0;
			additiveLevels.Clear();
			lastOpenedURL = null;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// The size is fixed here; Unity reports the real screen or window.
		/// </summary>
		public static int width => 1280;
		public static int height => 720;
	}

	public class GUIStyle
	{
		public int fontSize { get; set; }
	}

	public static class GUI
	{
		public static int depth { get; set; }
		/// <summary>The text last drawn by Label.</summary>
		public static string lastLabel { get; internal set; }
		public static void Label(Rect position, string text, GUIStyle style) => lastLabel = text;
	}

	public static class AudioListener
	{
		public static float volume { get; set; } = 1;
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex { get; internal set; }
		/// <summary>
		/// The name is made from the index here; Unity gives the scene's own name.
		/// </summary>
		public string name => "Level " + buildIndex;
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() => new Scene { buildIndex = Application.loadedLevel };
		public static void LoadScene(int sceneBuildIndex) => Application.LoadLevel(sceneBuildIndex);
	}
}
