// Stand-in for the game engine's player loop: the host program registers level builders, loads
// them and runs frames. It wakes objects (Awake, OnEnable, Start), sends Update and FixedUpdate,
// steps the 2D physics, runs invokes and coroutines, and destroys objects at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		internal class Pending
		{
			internal MonoBehaviour owner;
			internal string method;
			internal float due;
			internal float repeat;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly List<Pending> invokes = new List<Pending>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static int suspendWake;
		internal static int? pendingLevel;
		static readonly Dictionary<int, Action> levels = new Dictionary<int, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static float fixedTime;

		public static int frameCount { get; private set; }
		public static bool quitRequested { get; internal set; }

		/// <summary>Exceptions thrown by scripts: logged, as the engine does, and kept here.</summary>
		public static readonly List<Exception> exceptions = new List<Exception>();

		public static IEnumerable<GameObject> Objects { get { return objects.Where(g => !g.destroyed); } }

		public static void RegisterLevel(int index, Action build) { levels[index] = build; }

		/// <summary>Clears the world: every object, invoke and coroutine, the clock and the input.</summary>
		public static void Reset()
		{
			foreach (GameObject g in objects) g.destroyed = true;
			objects.Clear();
			pendingDestroy.Clear();
			invokes.Clear();
			coroutines.Clear();
			exceptions.Clear();
			pendingLevel = null;
			quitRequested = false;
			frameCount = 0;
			fixedTime = 0;
			Time.time = Time.realtimeSinceStartup = Time.deltaTime = 0;
			Time.timeScale = 1;
			Input.Clear();
			Physics2D.contacts.Clear();
			PlayerPrefs.Forget();
		}

		/// <summary>Destroys every object not kept by DontDestroyOnLoad, builds the level, then wakes it.</summary>
		public static void LoadLevel(int index)
		{
			pendingLevel = null;
			if (!levels.ContainsKey(index))
			{
				Console.WriteLine("no level " + index);
				return;
			}
			foreach (GameObject g in objects.Where(g => g.transform.parent is null && !g.keepOnLoad).ToList()) DestroyNow(g);
			var old = new HashSet<GameObject>(objects);
			suspendWake++;
			try { levels[index](); }
			finally { suspendWake--; }
			foreach (GameObject g in objects.Where(g => !old.Contains(g) && g.transform.parent is null).ToList()) Wake(g);
		}

		public static void RunFrame()
		{
			frameCount++;
			// Each frame is a fixed 1/60 s scaled by timeScale, so FixedUpdate runs 5 times every
			// 6 frames (0.1 s over 0.02 s steps); Unity measures the real time that passed.
			float dt = Time.timeScale / 60f;
			Time.time += dt;
			Time.realtimeSinceStartup += 1f / 60f;
			StartPending();
			while (fixedTime + 0.02f <= Time.time + 1e-5f)
			{
				fixedTime += 0.02f;
				Time.deltaTime = 0.02f;
				Broadcast("FixedUpdate");
				Physics2D.Step(0.02f);
			}
			Time.deltaTime = dt;
			StartPending();
			Broadcast("Update");
			foreach (Pending p in invokes.Where(i => i.due <= Time.time + 1e-4f).OrderBy(i => i.due).ToList())
			{
				if (p.repeat < 0) invokes.Remove(p); else p.due += Math.Max(p.repeat, 1e-3f);
				if (p.owner) Call(p.owner, p.method, null);
			}
			foreach (Coroutine c in coroutines.ToList())
			{
				if (!coroutines.Contains(c) || c.frame == frameCount || c.due > Time.time + 1e-4f) continue;
				coroutines.Remove(c);
				if (c.owner && c.owner.gameObject.activeInHierarchy && Step(c)) coroutines.Add(c);
			}
			while (pendingDestroy.Count > 0)
			{
				List<Object> list = pendingDestroy.ToList();
				pendingDestroy.Clear();
				list.ForEach(DestroyNow);
			}
			if (pendingLevel.HasValue) LoadLevel(pendingLevel.Value);
			Input.Clear();
		}

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			return objects.ToList().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>().ToList());
		}

		static void StartPending()
		{
			List<MonoBehaviour> waiting;
			while ((waiting = Behaviours().Where(m => m.awoken && !m.started && m.enabledFlag && !m.destroyed).ToList()).Count > 0)
			{
				foreach (MonoBehaviour m in waiting)
				{
					m.started = true;
					Call(m, "Start", null);
				}
			}
		}

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour m in Behaviours().ToList())
			{
				if (m.started && m.enabledFlag && !m.destroyed && m.gameObject.activeInHierarchy) Call(m, message, null);
			}
		}

		internal static void Wake(GameObject go)
		{
			if (suspendWake > 0) return;
			foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>().ToList())
			{
				if (go.activeInHierarchy) WakeBehaviour(m);
			}
			foreach (Transform child in go.transform.children.ToList())
			{
				if (child.gameObject.activeInHierarchy) Wake(child.gameObject);
			}
		}

		internal static void WakeBehaviour(MonoBehaviour m)
		{
			if (m.destroyed) return;
			if (!m.awoken)
			{
				m.awoken = true;
				Call(m, "Awake", null);
			}
			if (m.enabledFlag && m.gameObject.activeInHierarchy) Call(m, "OnEnable", null);
		}

		internal static void ActivationChanged(GameObject go, bool nowActive)
		{
			if (suspendWake > 0) return;
			if (nowActive) Wake(go); else Sleep(go);
		}

		static void Sleep(GameObject go)
		{
			foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>().ToList())
			{
				coroutines.RemoveAll(c => c.owner == m);
				if (m.awoken && m.enabledFlag) Call(m, "OnDisable", null);
			}
			foreach (Transform child in go.transform.children.ToList())
			{
				if (child.gameObject.activeSelf) Sleep(child.gameObject);
			}
		}

		/// <summary>
		/// No OnDestroy message is sent here; Unity sends one to each destroyed behaviour that had
		/// awoken.
		/// </summary>
		static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject g)
			{
				if (g.activeInHierarchy) Sleep(g);
				MarkDestroyed(g);
				if (!(g.transform.parent is null)) g.transform.parent.children.Remove(g.transform);
			}
			else if (o is Component c)
			{
				if (c is MonoBehaviour m && m.awoken && m.enabledFlag && c.gameObject.activeInHierarchy) Call(m, "OnDisable", null);
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else o.destroyed = true;
		}

		static void MarkDestroyed(GameObject g)
		{
			g.destroyed = true;
			objects.Remove(g);
			foreach (Component c in g.components) c.destroyed = true;
			invokes.RemoveAll(i => i.owner.gameObject == g);
			coroutines.RemoveAll(c => c.owner.gameObject == g);
			foreach (Transform child in g.transform.children) MarkDestroyed(child.gameObject);
		}

		/// <summary>Calls a message by name, public or private, base classes included; false when there is none.</summary>
		internal static bool Call(MonoBehaviour m, string name, object value)
		{
			MethodInfo method = Find(m.GetType(), name);
			if (method == null) return false;
			try
			{
				object result = method.Invoke(m, method.GetParameters().Length == 0 ? null : new[] { value });
				if (result is IEnumerator routine) Start(m, routine, name);
			}
			catch (TargetInvocationException e)
			{
				exceptions.Add(e.InnerException);
				Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace);
			}
			return true;
		}

		static MethodInfo Find(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				found = t.GetMethods(AnyInstance | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			}
			return methods[(type, name)] = found;
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string name)
		{
			var c = new Coroutine { owner = owner, routine = routine, name = name };
			// On an inactive object the routine is dropped without a word; Unity logs an error
			// that it could not be started.
			if (owner.gameObject.activeInHierarchy && Step(c)) coroutines.Add(c);
			return c;
		}

		static bool Step(Coroutine c)
		{
			try
			{
				if (!c.routine.MoveNext()) return false;
			}
			catch (Exception e)
			{
				exceptions.Add(e);
				Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
				return false;
			}
			c.frame = frameCount;
			// Any other yielded value, including a Coroutine from StartCoroutine, resumes next
			// frame; Unity waits for a yielded coroutine to finish.
			c.due = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
			return true;
		}
	}
}
