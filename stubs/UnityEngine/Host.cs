// The host's own API (not Unity's): runs frames of the scene as the engine's player loop would, and resets it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		class Invocation { public MonoBehaviour owner; public string method; public float due, rate; }

		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>Every message Debug wrote, oldest first.</summary>
		public static readonly List<string> Log = new List<string>();
		/// <summary>Touches, device tilt, released keys and reachability as the device reports them.</summary>
		public static readonly List<Touch> Touches = new List<Touch>();
		public static Vector3 Acceleration;
		public static readonly HashSet<KeyCode> KeysUp = new HashSet<KeyCode>();
		public static NetworkReachability InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		// Set when a level has loaded: the first frame of the new scene tells its scripts.
		internal static bool levelLoaded;

		internal static MethodInfo FindMethod(Type type, string name, bool noArgs = false)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1)
					.OrderBy(m => m.GetParameters().Length).FirstOrDefault();
			if (noArgs && found != null && found.GetParameters().Length != 0) found = null;
			return methods[(type, name)] = found;
		}

		/// <summary>Runs one frame: pending Starts, FixedUpdate, Update, due Invokes and coroutines,
		/// LateUpdate, OnGUI, then the destroys and scene loads that are due.</summary>
		public static void Frame(float deltaTime = 0.02f)
		{
			try
			{
				Time.deltaTime = deltaTime * Time.timeScale;
				Time.time += Time.deltaTime;
				Time.frameCount++;
				Application.StepAsyncLoads();
				if (levelLoaded)
				{
					levelLoaded = false;
					foreach (MonoBehaviour m in Live())
					{
						MethodInfo loaded = FindMethod(m.GetType(), "OnLevelWasLoaded");
						loaded?.Invoke(m, loaded.GetParameters().Length == 0 ? null : new object[] { Application.loadedLevel });
					}
				}
				foreach (MonoBehaviour m in Live().Where(m => !m.started))
				{
					m.started = true;
					if (m.Call("Start") is IEnumerator e) StartCoroutine(m, e, null);
				}
				// FixedUpdate runs exactly once per frame here, with deltaTime set to
				// fixedDeltaTime, and not at all while timeScale is 0. Unity instead runs it zero
				// or more times per frame, as many times as the elapsed time holds fixed steps.
				if (Time.timeScale > 0)
				{
					Time.deltaTime = Time.fixedDeltaTime;
					Message("FixedUpdate");
					Time.deltaTime = deltaTime * Time.timeScale;
				}
				Message("Update");
				RunInvokes();
				RunCoroutines();
				Message("LateUpdate");
				// OnGUI gets one call per frame here, while Unity calls it several times per
				// frame, once for each GUI event such as layout and repaint.
				Message("OnGUI");
			}
			finally
			{
				KeysUp.Clear();
				EndOfFrame();
			}
		}

		/// <summary>Runs frames of deltaTime for that many seconds.</summary>
		public static void Run(float seconds, float deltaTime = 0.02f)
		{
			for (float t = 0; t < seconds - 1e-4f; t += deltaTime) Frame(deltaTime);
		}

		/// <summary>Clears the scene, time, input, PlayerPrefs, the log and the loaded level.</summary>
		public static void Reset()
		{
			ClearScene();
			GameObject.all.Clear();
			Log.Clear();
			Touches.Clear(); KeysUp.Clear(); Acceleration = Vector3.zero;
			InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Time.time = 0; Time.timeScale = 1; Time.deltaTime = 0.02f; Time.frameCount = 0;
			AudioListener.volume = 1;
			PlayerPrefs.DeleteAll();
			Application.ResetScenes();
			levelLoaded = false;
			GUI.lastLabel = null;
		}

		static IEnumerable<MonoBehaviour> Live() =>
			GameObject.all.ToArray().Where(g => g.activeInHierarchy)
				.SelectMany(g => g.components.ToArray()).OfType<MonoBehaviour>()
				.Where(m => m.awoken && m.enabled).ToArray();

		static void Message(string name)
		{
			foreach (MonoBehaviour m in Live())
				if (m.started && !m.destroyed && m.enabled && m.gameObject.activeInHierarchy) m.Call(name);
		}

		internal static void ScheduleDestroy(Object obj, float due) => destroys.Add((obj, due));

		static void EndOfFrame()
		{
			foreach (var d in destroys.Where(d => d.due <= Time.time + 1e-5f).ToArray())
			{
				destroys.Remove(d);
				d.obj.DestroyNow();
			}
			Application.EndOfFrame();
		}

		/// <summary>Ends the current scene: every object is destroyed.</summary>
		internal static void ClearScene()
		{
			foreach (GameObject g in GameObject.all.Where(g => g.transform.parent == null).ToArray()) g.DestroyNow();
			invokes.Clear(); coroutines.Clear(); destroys.Clear();
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate) =>
			invokes.Add(new Invocation { owner = owner, method = method, due = Time.time + time, rate = rate });

		internal static void CancelInvoke(MonoBehaviour owner, string method) =>
			invokes.RemoveAll(i => i.owner == (object)owner && i.method == method);

		static void RunInvokes()
		{
			foreach (Invocation i in invokes.Where(i => i.due <= Time.time + 1e-5f).OrderBy(i => i.due).ToArray())
			{
				if (!invokes.Contains(i)) continue;
				if (i.owner.destroyed) { invokes.Remove(i); continue; }
				if (i.rate > 0) i.due += i.rate; else invokes.Remove(i);
				MethodInfo m = FindMethod(i.owner.GetType(), i.method, true);
				if (m == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
				else m.Invoke(i.owner, null);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine c = new Coroutine { owner = owner, methodName = methodName };
			c.routines.Push(routine);
			coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which = null)
		{
			foreach (Coroutine c in coroutines.Where(c => c.owner == (object)owner && (which == null || which(c))).ToArray())
			{
				c.done = true;
				coroutines.Remove(c);
			}
		}

		static bool Waiting(Coroutine c)
		{
			switch (c.waitFor)
			{
				case WaitForSeconds _: return Time.time + 1e-5f < c.resumeAt;
				case Coroutine inner: return !inner.done;
				case AsyncOperation op: return !op.isDone;
				default: return Time.frameCount <= c.frame;
			}
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && !Waiting(c)) Step(c);
		}

		// Runs the coroutine to its next yield.
		static void Step(Coroutine c)
		{
			c.waitFor = null;
			while (!c.done)
			{
				if (c.owner.destroyed) { Finish(c); return; }
				IEnumerator top = c.routines.Peek();
				if (!top.MoveNext())
				{
					c.routines.Pop();
					if (c.routines.Count == 0) { Finish(c); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { c.routines.Push(nested); continue; }
				c.waitFor = y;
				c.frame = Time.frameCount;
				if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
				return;
			}
		}

		static void Finish(Coroutine c)
		{
			c.done = true;
			coroutines.Remove(c);
		}
	}
}
