// Stand-in for the Unity engine's player loop: Awake, Start, Update, coroutines, Invoke and delayed
// Destroy. Engine is the part the host drives: it runs one frame, or frames for some game seconds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal int frame;
		internal double since;
		internal bool done;
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitUntil
	{
		internal readonly Func<bool> predicate;
		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
	}

	public static class Time
	{
		public static float time { get { return (float)Engine.time; } }
		public static float deltaTime { get { return Engine.frameTime; } }
		/// <summary>
		/// Nothing here reads timeScale, so it changes neither time, deltaTime nor WaitForSeconds,
		/// all of which Unity scales by it.
		/// </summary>
		public static float timeScale = 1f;
	}

	public static class Engine
	{
		public const float frameTime = 0.02f;
		internal static double time;
		static int frameCount;
		internal static bool makingPrefab;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> starts = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<double, Action>> timers = new List<KeyValuePair<double, Action>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		/// <summary>Builds a prefab: an object outside every scene, on which no Awake or Start runs.</summary>
		public static GameObject Prefab(Func<GameObject> build)
		{
			makingPrefab = true;
			try { return build(); }
			finally { makingPrefab = false; }
		}

		/// <summary>The root objects of the loaded scenes and the kept ones, in the order made.</summary>
		public static List<GameObject> Roots() { return objects.FindAll(o => !o.prefab && o.transform.parent == null); }

		/// <summary>A new start: no objects, no saved settings, game time 0.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) if (!go.destroyed) go.Kill();
			objects.Clear(); starts.Clear(); coroutines.Clear(); timers.Clear();
			time = 0; frameCount = 0;
			PlayerPrefs.DeleteAll();
			Resources.loaded.Clear();
			RemoteSettings.values.Clear();
			SceneManagement.SceneManager.sceneLoaded = null;
		}

		public static void RunFor(float seconds)
		{
			double end = time + seconds - 1e-6;
			do Frame(); while (time < end);
		}

		public static void Frame()
		{
			frameCount++;
			time += frameTime;
			foreach (MonoBehaviour m in starts.ToArray())
			{
				if (m.destroyed) starts.Remove(m);
				else if (m.enabled && m.gameObject.activeInHierarchy)
				{
					starts.Remove(m);
					IEnumerator routine = Call(m, "Start") as IEnumerator;
					if (routine != null) Run(m, routine);
				}
			}
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && !go.prefab && go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
					{
						MonoBehaviour m = c as MonoBehaviour;
						// Only Update is called each frame; FixedUpdate and LateUpdate, which
						// Unity also calls, never run here.
						if (m != null && m.enabled && !starts.Contains(m)) Call(m, "Update");
					}
			foreach (Coroutine c in coroutines.ToArray())
			{
				// Only destruction ends a coroutine here; in Unity, deactivating the owner's
				// GameObject also stops its coroutines.
				if (c.owner.destroyed) c.done = true;
				else if (!c.done && Ready(c)) Step(c);
			}
			coroutines.RemoveAll(c => c.done);
			foreach (KeyValuePair<double, Action> t in timers.ToArray())
			{
				if (t.Key > time + 1e-6) continue;
				timers.Remove(t);
				try { t.Value(); }
				catch (Exception e) { Debug.LogError(e); }
			}
		}

		/// <summary>Runs the action once that many seconds of game time have passed.</summary>
		public static void Later(float seconds, Action action) { timers.Add(new KeyValuePair<double, Action>(time + seconds, action)); }

		internal static void Wake(GameObject go)
		{
			if (go.prefab) return;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour m = c as MonoBehaviour;
				if (m == null || m.awakened || m.destroyed) continue;
				m.awakened = true;
				// The stub itself calls no OnEnable or OnDisable, whereas Unity calls OnEnable
				// right after Awake and on each later activation.
				Call(m, "Awake");
				starts.Add(m);
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) Wake(child.gameObject);
		}

		/// <summary>Calls a method without parameters by name, public or not; an exception is logged.</summary>
		internal static object Call(object target, string method)
		{
			MethodInfo m;
			string key = target.GetType() + "." + method;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = target.GetType(); t != null && m == null; t = t.BaseType)
					m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				methods[key] = m;
			}
			if (m == null) return null;
			try { return m.Invoke(target, null); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException); return null; }
		}

		internal static Coroutine Run(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because " + owner.name + " is inactive");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			try
			{
				if (!c.routine.MoveNext()) { c.done = true; return; }
			}
			catch (Exception e) { Debug.LogError(e); c.done = true; return; }
			c.wait = c.routine.Current;
			c.frame = frameCount;
			c.since = time;
		}

		static bool Ready(Coroutine c)
		{
			if (c.wait is WaitForSeconds) return time - c.since >= ((WaitForSeconds)c.wait).seconds - 1e-6;
			if (c.wait is WaitUntil) return ((WaitUntil)c.wait).predicate();
			if (c.wait is Coroutine) return ((Coroutine)c.wait).done;
			return frameCount > c.frame;
		}

		/// <summary>Copies an object with its children and components; a field that points inside the
		/// copied tree points into the copy.</summary>
		internal static GameObject Clone(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(original, map);
			copy.name = original.name + "(Clone)";
			foreach (Object o in map.Values)
			{
				if (o is Transform || o is GameObject) continue;
				for (Type t = o.GetType(); t != typeof(Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						Object value = f.GetValue(o) as Object, mapped;
						if ((object)value != null && map.TryGetValue(value, out mapped)) f.SetValue(o, mapped);
					}
			}
			if (copy.activeInHierarchy) Wake(copy);
			return copy;
		}

		static GameObject CloneTree(GameObject original, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(original.name) { active = original.active };
			map[original] = copy;
			map[original.transform] = copy.transform;
			copy.transform.CopyFrom(original.transform);
			foreach (Component c in original.components)
			{
				if (c == original.transform) continue;
				// Copy duplicates every field, private and unserialized ones too, while Unity's
				// Instantiate carries over only serialized fields.
				Component k = (Component)c.Copy();
				MonoBehaviour m = k as MonoBehaviour;
				if (m != null) m.awakened = false;
				copy.Attach(k);
				map[c] = k;
			}
			foreach (Transform child in original.transform.children)
				CloneTree(child.gameObject, map).transform.parent = copy.transform;
			return copy;
		}
	}
}
