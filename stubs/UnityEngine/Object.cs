// Stands in for the Unity engine: Object, Component, Behaviour, MonoBehaviour and GameObject,
// with Awake on activation and Instantiate copying serialized fields as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		#region Instantiate

		public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

		public static Object Instantiate(Object original)
		{
			// Only a GameObject or a component clones here. Any other Object, such as a Sprite,
			// throws at the cast, while Unity clones it.
			var source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			var root = Clone(source, null, map);
			root.name = source.name + "(Clone)";
			root.transform.localPosition = source.transform.position;
			root.transform.localEulerAngles = source.transform.eulerAngles;
			foreach (var pair in map)
				if (pair.Key is Component)
					CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
			root.SetActive(source.activeSelf);
			return map[original];
		}

		/// <summary>
		/// Components of inactive objects are returned too, and a GameObject never matches. Unity's
		/// FindObjectsOfType skips inactive objects and also finds GameObjects.
		/// </summary>
		public static T[] FindObjectsOfType<T>() where T : Object => Engine.components.OfType<T>().ToArray();

		// The root clone stays inactive until its fields are copied, so Awake sees them.
		static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var clone = new GameObject(source.name) { tag = source.tag };
			clone.activeSelf = parent != null && source.activeSelf;
			map[source] = clone;
			map[source.transform] = clone.transform;
			if (parent != null)
				clone.transform.SetParent(parent, false);
			clone.transform.localPosition = source.transform.localPosition;
			clone.transform.localScale = source.transform.localScale;
			clone.transform.localEulerAngles = source.transform.localEulerAngles;
			foreach (var c in source.components.ToArray())
				if (!(c is Transform))
					map[c] = clone.AddComponent(c.GetType());
			foreach (Transform child in source.transform)
				Clone(child.gameObject, clone.transform, map);
			return clone;
		}

		static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
		{
			for (var t = type; t != null; t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && Serialized(f.FieldType))
						f.SetValue(to, Copy(f.GetValue(from), map));
		}

		static bool Serialized(Type t) => t.IsArray ? Serialized(t.GetElementType())
			: t.IsGenericType ? t.GetGenericTypeDefinition() == typeof(List<>) && Serialized(t.GetGenericArguments()[0])
			: t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t == typeof(UnityEvent)
				|| t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && t.Namespace?.StartsWith("System") != true;

		static object Copy(object value, Dictionary<Object, Object> map)
		{
			switch (value)
			{
				case null: return null;
				case string: return value;
				case Object o: return map.TryGetValue(o, out var c) ? c : o;
				// Runtime listeners added with AddListener carry over to the clone. Unity does not
				// serialize them, so its clones have none.
				case UnityEvent e: { var n = new UnityEvent(); n.calls.AddRange(e.calls); return n; }
				case Array a:
				{
					var n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++)
						n.SetValue(Copy(a.GetValue(i), map), i);
					return n;
				}
				case IList l:
				{
					var n = (IList)Activator.CreateInstance(l.GetType());
					foreach (var i in l)
						n.Add(Copy(i, map));
					return n;
				}
			}
			var t = value.GetType();
			if (t.IsPrimitive || t.IsEnum)
				return value;
			// A boxed struct is already a copy; a class gets a fresh instance.
			var copy = t.IsValueType ? value : Activator.CreateInstance(t, true);
			CopyFields(value, copy, t, map);
			return copy;
		}

		#endregion
	}

	public class Component : Object
	{
		internal bool awoken, started;

		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }

		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();

		public string tag = "Untagged";
		public Transform transform { get; }
		public bool activeSelf { get; internal set; }
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			activeSelf = true;
		}

		#region Activation

		public void SetActive(bool value)
		{
			if (activeSelf == value)
				return;
			// Only Awake is sent, while Unity also sends OnEnable on activation and OnDisable on
			// deactivation.
			activeSelf = value;
			if (activeInHierarchy)
				Activate();
		}

		// Awake, once, for every component of this object and its active children.
		internal void Activate()
		{
			foreach (var c in components.ToArray())
				if (!c.awoken && activeInHierarchy)
				{
					c.awoken = true;
					Engine.Send(c, "Awake");
				}
			foreach (Transform t in transform)
				if (t.gameObject.activeInHierarchy)
					t.gameObject.Activate();
		}

		#endregion

		#region Components

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			Engine.components.Add(c);
			if (activeInHierarchy)
			{
				c.awoken = true;
				Engine.Send(c, "Awake");
			}
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		#endregion
	}
}
