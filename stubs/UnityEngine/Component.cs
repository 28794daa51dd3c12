// Stand-in for the game engine's Component, Behaviour and MonoBehaviour: lookups, enabled,
// Invoke, InvokeRepeating and coroutines (run by Host's frame loop).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
		public T[] GetComponents<T>() { return gameObject.components.Where(c => !c.destroyed).OfType<T>().ToArray(); }

		/// <summary>This object's and its active children's components.</summary>
		public T[] GetComponentsInChildren<T>()
		{
			var found = new List<T>();
			Collect(transform, found);
			return found.ToArray();
		}

		static void Collect<T>(Transform t, List<T> found)
		{
			found.AddRange(t.GetComponents<T>());
			foreach (Transform child in t.children) if (child.gameObject.activeSelf) Collect(child, found);
		}
	}

	public class Behaviour : Component
	{
		internal bool enabledFlag = true;

		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value) return;
				enabledFlag = value;
				if (this is MonoBehaviour m && m.awoken && gameObject.activeInHierarchy) Host.Call(m, value ? "OnEnable" : "OnDisable", null);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Host.invokes.Add(new Host.Pending { owner = this, method = methodName, due = Time.time + time, repeat = repeatRate });
		}

		public void CancelInvoke(string methodName) { Host.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }

		public Coroutine StartCoroutine(string methodName)
		{
			// A name with no such method throws a NullReferenceException here, while Unity only
			// logs an error that the coroutine could not be started.
			var routine = (IEnumerator)GetType().GetMethod(methodName, Host.AnyInstance).Invoke(this, null);
			return Host.Start(this, routine, methodName);
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return Host.Start(this, routine, null); }

		public void StopCoroutine(string methodName) { Host.coroutines.RemoveAll(c => c.owner == this && c.name == methodName); }

		public void StopCoroutine(IEnumerator routine) { Host.coroutines.RemoveAll(c => c.owner == this && c.routine == routine); }
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string name;
		internal float due;
		internal int frame;
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
