// Stand-in for the game engine's GameObject: components, activation, tags, layers, Find and SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;

		/// <summary>
		/// Any string is accepted; Unity rejects a tag not defined in its tag list.
		/// </summary>
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform)AddComponent(typeof(Transform));
			Host.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return activeSelfFlag; } internal set { activeSelfFlag = value; } }

		public bool activeInHierarchy { get { return activeSelfFlag && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (activeSelfFlag == value) return;
			bool was = activeInHierarchy;
			activeSelfFlag = value;
			if (was != activeInHierarchy) Host.ActivationChanged(this, !was);
		}

		/// <summary>The active object of that name, or null.</summary>
		public static GameObject Find(string name)
		{
			// Matches the whole name only; Unity also takes a slash-separated path through the
			// hierarchy.
			return Host.objects.FirstOrDefault(g => !g.destroyed && g.name == name && g.activeInHierarchy);
		}

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour m && Host.suspendWake == 0 && activeInHierarchy) Host.WakeBehaviour(m);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public T GetComponent<T>() { return components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault(); }

		public T GetComponentInParent<T>()
		{
			// Searches inactive objects too; Unity skips them by default.
			for (Transform t = transform; t != null; t = t.parent)
			{
				T found = t.gameObject.GetComponent<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		/// <summary>Calls the named method on every component that has one; inactive objects get nothing.</summary>
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!activeInHierarchy) return;
			bool received = false;
			foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToList())
			{
				received |= Host.Call(m, methodName, value);
			}
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver");
		}
	}
}
