// Stand-in for the Unity engine's player loop, driven by the host program (the example or a
// test): it keeps the scene's objects, the table of levels that Application.LoadLevel loads, and
// runs one frame per Step: Awake/OnEnable for new objects, Start, FixedUpdate, Update,
// coroutines, LateUpdate, 2D triggers, then destruction and any level load that was asked for.
// Messages are found by reflection at any access level; an exception in one is logged and the
// loop goes on, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		internal static bool loading;
		static int pendingLevel = -1;

		/// <summary>The scenes that Application.LoadLevel(n) builds, by build index.</summary>
		public static readonly Dictionary<int, Action> Levels = new Dictionary<int, Action>();

		/// <summary>Raised after a level is built, with its index.</summary>
		public static event Action<int> LevelLoaded;

		/// <summary>Forgets every object, level, log and setting: a fresh engine for a test.</summary>
		public static void Reset()
		{
			loading = false;
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null) DestroyNow(go);
			objects.Clear();
			toDestroy.Clear();
			touching.Clear();
			Levels.Clear();
			LevelLoaded = null;
			pendingLevel = -1;
			loading = false;
			Time.Reset();
			Random.InitState(1);
			Debug.Logs.Clear();
			Debug.Errors.Clear();
			Application.Reset();
			Handheld.Movies.Clear();
			Camera.mainCamera = null;
		}

		/// <summary>Every live object of the loaded scenes.</summary>
		public static IEnumerable<GameObject> Objects
		{
			get
			{
				foreach (GameObject go in objects.ToArray())
					if (!go.destroyed && !go.asset) yield return go;
			}
		}

		/// <summary>The first live object with this name.</summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Objects)
				if (go.name == name) return go;
			return null;
		}

		/// <summary>The first live component of type T.</summary>
		public static T FindComponent<T>() where T : Component
		{
			foreach (GameObject go in Objects)
			{
				T c = go.GetComponent<T>();
				if (c != null) return c;
			}
			return null;
		}

		/// <summary>Takes an object and its children out of the scene, as a prefab asset that
		/// Instantiate copies: it runs no messages and stays across level loads.</summary>
		public static GameObject Prefab(GameObject go)
		{
			go.asset = true;
			foreach (Transform child in go.transform) Prefab(child.gameObject);
			return go;
		}

		internal static void Register(GameObject go) { objects.Add(go); }

		/// <summary>Loads a level now: the old scene's objects go (but those kept with
		/// DontDestroyOnLoad), the level's builder makes the new ones.</summary>
		public static void LoadLevel(int index)
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.asset && !go.destroyed && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
			touching.Clear();
			Application.loadedLevel = index;
			loading = true;
			try { if (Levels.TryGetValue(index, out Action build)) build(); }
			finally { loading = false; }
			foreach (GameObject go in objects.ToArray()) Refresh(go);
			LevelLoaded?.Invoke(index);
		}

		internal static void RequestLevel(int index) { pendingLevel = index; }

		/// <summary>Awake/OnEnable for new objects, then Start for those not yet started: the engine
		/// runs them before a frame's Update and before the touches it handles there.</summary>
		static List<MonoBehaviour> StartPending()
		{
			foreach (GameObject go in objects.ToArray()) Refresh(go);
			List<MonoBehaviour> live = LiveBehaviours();
			foreach (MonoBehaviour mb in live)
			{
				if (!mb.started && IsOn(mb))
				{
					mb.started = true;
					if (Call(mb, "Start", null) is IEnumerator routine) mb.StartCoroutine(routine);
				}
			}
			return live;
		}

		/// <summary>Runs frames of the given length until the given time has passed.</summary>
		public static void Run(float seconds, float frame = 1f / 30f)
		{
			for (float t = 0; t < seconds - 1e-4f; t += frame) Step(frame);
		}

		/// <summary>Runs one frame of the given length in seconds (scaled by Time.timeScale).</summary>
		public static void Step(float seconds)
		{
			Time.Advance(seconds);
			List<MonoBehaviour> live = StartPending();
			Each(live, "FixedUpdate");
			Each(live, "Update");
			foreach (MonoBehaviour mb in live)
				if (!mb.destroyed && mb.gameObject.activeInHierarchy) mb.StepCoroutines();
			Each(live, "LateUpdate");
			Triggers();
			DestroyDue();
			if (pendingLevel >= 0)
			{
				int level = pendingLevel;
				pendingLevel = -1;
				LoadLevel(level);
			}
		}

		static List<MonoBehaviour> LiveBehaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed || go.asset) continue;
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour mb) list.Add(mb);
			}
			return list;
		}

		static bool IsOn(MonoBehaviour mb) { return !mb.destroyed && mb.enableNotified; }

		static void Each(List<MonoBehaviour> live, string message)
		{
			foreach (MonoBehaviour mb in live)
				if (mb.started && IsOn(mb)) Call(mb, message, null);
		}

		/// <summary>Sends Awake, OnEnable and OnDisable to the behaviours of an object and its
		/// children whose active or enabled state changed, and stops the coroutines of those
		/// that went inactive.</summary>
		internal static void Refresh(GameObject go)
		{
			if (loading || go.asset || go.destroyed) return;
			bool active = go.activeInHierarchy;
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
				if (active && !mb.awoken)
				{
					mb.awoken = true;
					Call(mb, "Awake", null);
				}
				bool on = active && mb.enabled && !mb.destroyed;
				if (on && !mb.enableNotified)
				{
					mb.enableNotified = true;
					Call(mb, "OnEnable", null);
				}
				else if (!on && mb.enableNotified)
				{
					mb.enableNotified = false;
					Call(mb, "OnDisable", null);
				}
				if (!active) mb.StopAllCoroutines();
			}
			foreach (Transform child in go.transform) Refresh(child.gameObject);
		}

		/// <summary>Calls a message by name on a behaviour, with one argument if the method takes
		/// one. Returns what the method returned.</summary>
		internal static object Call(MonoBehaviour mb, string name, object arg)
		{
			MethodInfo m = Method(mb.GetType(), name);
			if (m == null) return null;
			try
			{
				return m.Invoke(mb, m.GetParameters().Length == 0 ? null : new object[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		static MethodInfo Method(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			if (methods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
			}
			methods[key] = found;
			return found;
		}

		internal static void ScheduleDestroy(Object obj, float when)
		{
			toDestroy.Add(new KeyValuePair<Object, float>(obj, when));
		}

		static void DestroyDue()
		{
			foreach (KeyValuePair<Object, float> entry in toDestroy.ToArray())
			{
				if (entry.Value > Time.time) continue;
				toDestroy.Remove(entry);
				if (entry.Key is GameObject go) DestroyNow(go);
				else if (entry.Key is Component c && !c.destroyed) DestroyComponent(c);
			}
		}

		static void DestroyNow(GameObject go)
		{
			if (go.destroyed) return;
			foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
			foreach (Component c in go.components.ToArray()) DestroyComponent(c);
			go.destroyed = true;
			Transform parent = go.transform.parentTransform;
			if (parent != null) parent.children.Remove(go.transform);
			objects.Remove(go);
		}

		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				if (mb.enableNotified) { mb.enableNotified = false; Call(mb, "OnDisable", null); }
				if (mb.awoken) Call(mb, "OnDestroy", null);
				mb.StopAllCoroutines();
			}
			c.destroyed = true;
			if (!(c is Transform)) c.owner.components.Remove(c);
		}

		/// <summary>A player's tap on a widget: OnPress(true), OnPress(false) and OnClick, as NGUI
		/// sends them. Returns false when the object is inactive or its colliders are all off.</summary>
		public static bool Tap(GameObject go)
		{
			if (!Press(go)) return false;
			Release(go);
			return true;
		}

		/// <summary>The first half of a tap: OnPress(true).</summary>
		public static bool Press(GameObject go)
		{
			StartPending();
			if (go == null || !go.activeInHierarchy) return false;
			bool hasCollider = false, colliderOn = false;
			foreach (Component c in go.components)
			{
				if (c is Collider || c is Collider2D) { hasCollider = true; colliderOn |= ((Behaviour)c).enabled; }
			}
			if (hasCollider && !colliderOn) return false;
			go.SendMessage("OnPress", true);
			return true;
		}

		/// <summary>The second half of a tap: OnPress(false), then OnClick.</summary>
		public static void Release(GameObject go)
		{
			StartPending();
			go.SendMessage("OnPress", false);
			if (go.activeInHierarchy) go.SendMessage("OnClick", null);
		}

		static void Triggers()
		{
			List<Collider2D> colliders = new List<Collider2D>();
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed || go.asset || !go.activeInHierarchy) continue;
				foreach (Component c in go.components)
					if (c is Collider2D col && col.enabled && !Starting(go)) colliders.Add(col);
			}
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider2D a = colliders[i], b = colliders[j];
					if (a.gameObject == b.gameObject || !a.Overlaps(b)) continue;
					now.Add((a, b));
					bool trigger = a.isTrigger || b.isTrigger;
					string message = touching.Contains((a, b)) ? (trigger ? "OnTriggerStay2D" : null) : (trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D");
					if (message == null) continue;
					Send(a, b, message);
					Send(b, a, message);
				}
			foreach ((Collider2D a, Collider2D b) in touching)
			{
				if (now.Contains((a, b)) || a.destroyed || b.destroyed || !(a.isTrigger || b.isTrigger)) continue;
				Send(a, b, "OnTriggerExit2D");
				Send(b, a, "OnTriggerExit2D");
			}
			touching.Clear();
			touching.UnionWith(now);
		}

		/// <summary>An object made during this frame joins the physics on the next one, after
		/// its Start, as in Unity.</summary>
		static bool Starting(GameObject go)
		{
			foreach (Component c in go.components)
				if (c is MonoBehaviour mb && !mb.started && IsOn(mb)) return true;
			return false;
		}

		static void Send(Collider2D self, Collider2D other, string message)
		{
			if (self.destroyed || other.destroyed || !self.gameObject.activeInHierarchy) return;
			object arg = message == "OnCollisionEnter2D" ? (object)new Collision2D(other) : other;
			self.gameObject.SendMessage(message, arg);
		}
	}
}
