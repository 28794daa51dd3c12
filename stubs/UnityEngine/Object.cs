// Stand-in for the game engine's base Object: names, Instantiate as a deep clone of a hierarchy,
// Destroy at the end of the frame, DontDestroyOnLoad, and a destroyed object comparing equal to null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		internal bool keepOnLoad;
		string objectName = string.Empty;

		public string name
		{
			get { return this is Component c && !(c.gameObject is null) ? c.gameObject.name : objectName; }
			set { if (this is Component c && !(c.gameObject is null)) c.gameObject.name = value; else objectName = value; }
		}

		static bool IsNull(Object o) { return o is null || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null); }

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			Object copy = Clone(original, null);
			Transform t = copy is GameObject g ? g.transform : ((Component)copy).transform;
			// Clone has already sent Awake and OnEnable by now, so they see the original's
			// position and rotation; in Unity they see the new ones.
			t.position = position;
			t.rotation = rotation;
			return (T)copy;
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent); }

		public static void Destroy(Object obj) { if (obj) Host.pendingDestroy.Add(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component c ? c.gameObject : target as GameObject;
			// Marks the root of whatever is given; Unity keeps only root objects and warns when
			// given a child.
			if (go) go.transform.root.gameObject.keepOnLoad = true;
		}

		/// <summary>Copies the whole hierarchy; references into it point at the copies.</summary>
		static Object Clone(Object original, Transform parent)
		{
			GameObject source = original is Component oc ? oc.gameObject : (GameObject)original;
			var map = new Dictionary<Object, Object>();
			Host.suspendWake++;
			GameObject copy;
			try
			{
				copy = CopyObject(source, map);
				copy.name = source.name + "(Clone)";
				if (parent) copy.transform.SetParent(parent, false);
				foreach (var pair in map)
				{
					if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
				}
			}
			finally { Host.suspendWake--; }
			if (copy.activeInHierarchy) Host.Wake(copy);
			return map[original];
		}

		static GameObject CopyObject(GameObject source, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name);
			map[source] = go;
			map[source.transform] = go.transform;
			go.tag = source.tag;
			go.layer = source.layer;
			go.activeSelf = source.activeSelf;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				Component n = go.AddComponent(c.GetType());
				if (c is Behaviour b) ((Behaviour)n).enabledFlag = b.enabledFlag;
				map[c] = n;
			}
			foreach (Transform child in source.transform.children)
			{
				CopyObject(child.gameObject, map).transform.SetParent(go.transform, false);
			}
			return go;
		}

		/// <summary>Public fields of the game's scripts, every field of the engine's own components.</summary>
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				bool engine = t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Private fields are skipped even where Unity would serialize them, and a
					// field that is not an engine Object, such as a List<int>, is shared with the
					// original rather than copied as Unity's serialization does.
					if (engine || f.IsPublic) f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out Object n) ? n : o;
			if (value is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
			{
				Array copy = (Array)a.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType && typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0]))
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
