// Stands in for the Unity player's loop: the scene's objects, messages to behaviours, frames, coroutines, destroys and level loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Player
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Object> destroys = new List<Object>();
		static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		static Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
		// the project's Script Execution Order: behaviours of a type set here run after the others, lowest first
		public static Dictionary<Type, int> executionOrder = new Dictionary<Type, int>();
		internal static bool loading;
		static bool inFrame;
		static int pendingLevel = -1;

		internal static double time;
		internal static double fixedAccumulator;
		internal static bool inFixedStep;

		public static void RegisterScene(int level, Action build) { scenes[level] = build; }

		// a builder's GameObject made into a prefab: out of the scene, no messages; Instantiate makes live copies of it
		public static GameObject MakePrefab(GameObject g)
		{
			g.prefab = true;
			objects.Remove(g);
			foreach (Transform child in g.transform.children) MakePrefab(child.gameObject);
			return g;
		}

		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray())
				if (g.transform.parent == null) DestroyNow(g);
			objects.Clear();
			coroutines.Clear();
			destroys.Clear();
			pendingLevel = -1;
			loading = false;
			inFrame = false;
			Application.loadedLevel = 0;
			// a phone with no connection, where the setting says so (INTERNET_REACHABILITY=NotReachable)
			string reach = Environment.GetEnvironmentVariable("INTERNET_REACHABILITY");
			Application.internetReachability = string.IsNullOrEmpty(reach) ? NetworkReachability.ReachableViaLocalAreaNetwork : (NetworkReachability)Enum.Parse(typeof(NetworkReachability), reach);
			Application.openedUrls.Clear();
			time = 0;
			fixedAccumulator = 0;
			inFixedStep = false;
			Physics.touching.Clear();
			Time.timeScale = 1f;
			Time.fixedDeltaTime = 1f / 60f;
			Time.frameCount = 0;
			Time.realtimeSinceStartup = 0f;
			Input.Reset();
			string seed = Environment.GetEnvironmentVariable("RANDOM_SEED");
			// Without RANDOM_SEED the seed is always 0, so each run draws the same numbers. Unity
			// seeds Random differently at each start.
			Random.seed = string.IsNullOrEmpty(seed) ? 0 : int.Parse(seed);
			PlayerPrefs.Load();
		}

		public static void Frames(int n)
		{
			for (int i = 0; i < n; i++) Frame();
		}

		public static void Frame()
		{
			inFrame = true;
			foreach (MonoBehaviour b in Behaviours())
				if (!b.started && b.enabled && b.awake && b.gameObject.activeInHierarchy)
				{
					b.started = true;
					Call(b, "Start", null);
				}
			Send("Update");
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && c.ready) c.Step();
			Send("LateUpdate");
			DestroyDue();
			fixedAccumulator += Time.deltaTime;
			// In this stub the fixed steps and their physics run after Update, the coroutines and
			// LateUpdate. Unity runs FixedUpdate and its physics before Update within a frame.
			while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				inFixedStep = true;
				Send("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
				inFixedStep = false;
			}
			DestroyDue();
			inFrame = false;
			if (pendingLevel >= 0) Load();
			time += Time.deltaTime;
			// realtimeSinceStartup advances by a fixed 1/60 of a second each frame here. In Unity
			// it follows the real clock.
			Time.realtimeSinceStartup += 1f / 60f;
			Time.frameCount++;
		}

		// what was passed to Object.Destroy is gone after the Update loop and after the fixed steps, as in Unity
		static void DestroyDue()
		{
			Object[] due = destroys.ToArray();
			destroys.Clear();
			foreach (Object d in due) DestroyNow(d);
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> all = new List<MonoBehaviour>();
			foreach (GameObject g in objects)
				foreach (Component c in g.components)
					if (c is MonoBehaviour) all.Add((MonoBehaviour)c);
			return all.OrderBy(b => executionOrder.TryGetValue(b.GetType(), out int order) ? order : 0).ToList();
		}

		static void Send(string message)
		{
			foreach (MonoBehaviour b in Behaviours())
				if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, message, null);
		}

		// Application.LoadLevel: at the end of the frame, or at once when called between frames (the host's own call)
		internal static void LoadLevel(int level)
		{
			pendingLevel = level;
			if (!inFrame) Load();
		}

		static void Load()
		{
			int level = pendingLevel;
			pendingLevel = -1;
			Action build;
			if (!scenes.TryGetValue(level, out build))
			{
				Debug.LogError("Level " + level + " couldn't be loaded: no scene registered");
				return;
			}
			foreach (GameObject g in objects.ToArray())
				if (g.transform.parent == null && !g.keep) DestroyNow(g);
			Application.loadedLevel = level;
			loading = true;
			try
			{
				build();
			}
			finally
			{
				loading = false;
			}
			foreach (MonoBehaviour b in Behaviours())
				if (!b.awake && b.gameObject.activeInHierarchy) Wake(b);
		}

		// an instantiated hierarchy joins the scene and wakes
		internal static GameObject Live(GameObject root)
		{
			List<GameObject> added = new List<GameObject>();
			Gather(root.transform, added);
			objects.AddRange(added);
			if (!loading && root.activeInHierarchy) Activate(root, true);
			return root;
		}

		static void Gather(Transform t, List<GameObject> into)
		{
			into.Add(t.gameObject);
			foreach (Transform child in t.children) Gather(child, into);
		}

		internal static void Wake(MonoBehaviour b)
		{
			b.awake = true;
			Call(b, "Awake", null);
			if (b.enabled && !b.destroyed) Call(b, "OnEnable", null);
		}

		// the hierarchy under g became active (Awake the first time, OnEnable) or inactive (OnDisable, its coroutines stop)
		internal static void Activate(GameObject g, bool active)
		{
			if (loading) return;
			foreach (Component c in g.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || b.destroyed) continue;
				if (!active)
				{
					if (b.awake && b.enabled) Call(b, "OnDisable", null);
					StopCoroutines(b);
				}
				else if (!b.awake) Wake(b);
				else if (b.enabled) Call(b, "OnEnable", null);
			}
			foreach (Transform child in g.transform.children.ToArray())
				if (child.gameObject.m_active) Activate(child.gameObject, active);
		}

		internal static void DestroyNow(Object o)
		{
			if (!o) return;
			if (o is Transform)
			{
				Debug.LogError("Can't destroy Transform component of '" + o.name + "'");
				return;
			}
			GameObject g = o as GameObject;
			if (g != null)
			{
				if (g.activeInHierarchy) Activate(g, false);
				Finish(g);
				if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
				return;
			}
			MonoBehaviour b = o as MonoBehaviour;
			if (b != null)
			{
				if (b.awake && b.enabled && b.gameObject.activeInHierarchy) Call(b, "OnDisable", null);
				StopCoroutines(b);
				if (b.awake) Call(b, "OnDestroy", null);
			}
			Component c = o as Component;
			if (c != null) c.gameObject.components.Remove(c);
			o.destroyed = true;
		}

		static void Finish(GameObject g)
		{
			foreach (Component c in g.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && b.awake) Call(b, "OnDestroy", null);
				c.destroyed = true;
			}
			foreach (Transform child in g.transform.children.ToArray()) Finish(child.gameObject);
			g.destroyed = true;
			objects.Remove(g);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName = null)
		{
			Coroutine c = new Coroutine();
			c.owner = owner;
			c.routine = routine;
			c.methodName = methodName;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				c.done = true;
				return c;
			}
			coroutines.Add(c);
			c.Step();
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string methodName = null)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (c.owner == (object)owner && (methodName == null || c.methodName == methodName))
				{
					c.done = true;
					coroutines.Remove(c);
				}
		}

		// a Unity message: a method found by name on the behaviour's class or its bases, private or public
		internal static bool Call(MonoBehaviour b, string message, object value)
		{
			MethodInfo m = Find(b.GetType(), message, value != null);
			if (m == null) return false;
			try
			{
				object result = m.Invoke(b, m.GetParameters().Length == 1 ? new object[] { value } : null);
				IEnumerator routine = result as IEnumerator;
				if (routine != null) StartCoroutine(b, routine);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException);
			}
			return true;
		}

		internal static MethodInfo Find(Type type, string name, bool withArgument)
		{
			(Type, string, bool) key = (type, name, withArgument);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.GetParameters().Length > 1) continue;
					if ((m.GetParameters().Length == 1) == withArgument) { found = m; break; }
					if (found == null) found = m;
				}
			}
			methods[key] = found;
			return found;
		}

		internal static void Report(Exception e) { Debug.LogError(e.ToString()); }
	}
}
