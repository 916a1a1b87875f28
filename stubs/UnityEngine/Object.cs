// Stands in for UnityEngine.Object and GameObject: names, destroyed-is-null, Instantiate, Destroy, components and activity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string m_name = "";

		public virtual string name { get { return m_name; } set { m_name = value; } }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

		public static bool operator ==(Object x, Object y)
		{
			bool xn = IsNull(x), yn = IsNull(y);
			if (xn || yn) return xn && yn;
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public static implicit operator bool(Object exists) { return !IsNull(exists); }

		/// <summary>
		/// Gives the short type name, as "Player (GameObject)", where Unity writes the full one, as
		/// "Player (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		/// <summary>
		/// A null original throws NullReferenceException here, at MemberwiseClone, where Unity
		/// throws ArgumentException.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			Component c = original as Component;
			GameObject g = c != null ? c.gameObject : original as GameObject;
			if (g == null)
			{
				// an asset (material, mesh...): a copy of its own
				Object copy = (Object)original.MemberwiseClone();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject clone = Cloner.Clone(g);
			return c != null ? clone.components[g.components.IndexOf(c)] : clone;
		}

		/// <summary>
		/// An asset that is neither a component nor a GameObject throws InvalidCastException at
		/// this cast, where Unity clones any Object it is given.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Component c = original as Component;
			GameObject g = c != null ? c.gameObject : (GameObject)original;
			GameObject clone = Cloner.Clone(g, position, rotation);
			return c != null ? clone.components[g.components.IndexOf(c)] : clone;
		}

		public static void Destroy(Object obj)
		{
			if (obj) Player.destroys.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target as GameObject ?? ((Component)target).gameObject;
			g.transform.root.gameObject.keep = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject g in Player.objects)
			{
				if (!g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) found.Add(g);
				foreach (Component c in g.components)
					if (type.IsInstanceOfType(c)) found.Add(c);
			}
			// an array of the type asked for, as Unity gives
			Object[] typed = (Object[])Array.CreateInstance(type, found.Count);
			found.CopyTo(typed);
			return typed;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool m_active = true;
		internal bool prefab;
		internal bool keep;

		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			AddComponent(typeof(Transform));
			Player.objects.Add(this);
		}
		internal GameObject(GameObject original)
		{
			name = original.name;
			layer = original.layer;
			m_active = original.m_active;
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public bool activeSelf { get { return m_active; } }
		public bool activeInHierarchy { get { return !prefab && !destroyed && ActiveChain; } }

		// active itself and all its parents (a prefab's too)
		bool ActiveChain
		{
			get
			{
				Transform p = transform.parent;
				return m_active && (p == null || p.gameObject.ActiveChain);
			}
		}

		public void SetActive(bool value)
		{
			if (value == m_active) return;
			bool was = activeInHierarchy;
			m_active = value;
			if (was != activeInHierarchy) Player.Activate(this, !was);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.m_gameObject = this;
			components.Add(c);
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && activeInHierarchy && !Player.loading) Player.Wake(b);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponents<T>() where T : Component { return components.FindAll(c => c is T).ConvertAll(c => (T)c).ToArray(); }

		public T GetComponentInChildren<T>() where T : Component
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : null;
		}
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> found = new List<T>();
			if (ActiveChain) Collect(transform, found);
			return found.ToArray();
		}
		static void Collect<T>(Transform t, List<T> found) where T : Component
		{
			if (!t.gameObject.m_active) return;
			foreach (Component c in t.gameObject.components)
				if (c is T) found.Add((T)c);
			foreach (Transform child in t.children) Collect(child, found);
		}

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		/// <summary>
		/// The options are ignored and every MonoBehaviour goes to Player.Call, where Unity, given
		/// RequireReceiver, reports an error when no method takes the message.
		/// </summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null) Player.Call(b, methodName, value);
			}
		}
	}

	// Instantiate's deep copy: the hierarchy, its components and their fields; references inside it point at the copies.
	static class Cloner
	{
		internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
		{
			GameObject clone = Clone(original, false);
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return Player.Live(clone);
		}

		internal static GameObject Clone(GameObject original)
		{
			return Player.Live(Clone(original, true));
		}

		static GameObject Clone(GameObject original, bool keepPlace)
		{
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject clone = Shell(original, map);
			clone.name = original.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
			if (keepPlace)
			{
				clone.transform.position = original.transform.position;
				clone.transform.rotation = original.transform.rotation;
			}
			return clone;
		}

		// new GameObjects and components for the hierarchy, each child placed as in the original
		static GameObject Shell(GameObject original, Dictionary<object, object> map)
		{
			GameObject g = new GameObject(original);
			map[original] = g;
			foreach (Component c in original.components)
			{
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.m_gameObject = g;
				Behaviour b = c as Behaviour;
				if (b != null) ((Behaviour)copy).m_enabled = b.m_enabled;
				g.components.Add(copy);
				map[c] = copy;
			}
			Transform t = g.transform;
			t.m_localPosition = original.transform.m_localPosition;
			t.m_localRotation = original.transform.m_localRotation;
			t.m_localScale = original.transform.m_localScale;
			foreach (Transform child in original.transform.children)
			{
				Transform ct = Shell(child.gameObject, map).transform;
				ct.m_parent = t;
				t.children.Add(ct);
			}
			return g;
		}

		// the fields Unity would serialize (values, engine objects, arrays and lists of them, serializable classes);
		// the rest keep what the new instance's initializers gave them
		static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
			{
				// Public and private fields alike are copied here, so a private field without
				// SerializeField keeps the original's value, where Unity's copy keeps its
				// initializer's value.
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value;
					if (Copy(f.GetValue(from), f.FieldType, map, out value)) f.SetValue(to, value);
				}
			}
		}

		static bool Copy(object v, Type declared, Dictionary<object, object> map, out object result)
		{
			result = v;
			if (v == null) return !typeof(Delegate).IsAssignableFrom(declared);
			Type type = v.GetType();
			object mapped;
			if (map.TryGetValue(v, out mapped))
			{
				result = mapped;
				return true;
			}
			if (v is Object || v is string || type.IsValueType) return true;
			if (v is Array && type.GetElementType().IsPrimitive)
			{
				result = ((Array)v).Clone();
				return true;
			}
			if (v is Array)
			{
				Array a = (Array)v, copy = Array.CreateInstance(type.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
				{
					object item;
					Copy(a.GetValue(i), type.GetElementType(), map, out item);
					copy.SetValue(item, i);
				}
				result = copy;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				Type element = type.GetGenericArguments()[0];
				foreach (object item in (IList)v)
				{
					object itemCopy;
					Copy(item, element, map, out itemCopy);
					list.Add(itemCopy);
				}
				result = list;
				return true;
			}
			string ns = type.Namespace ?? "";
			if (type.IsDefined(typeof(SerializableAttribute), false) && !(v is Delegate) && ns != "System" && !ns.StartsWith("System."))
			{
				object copy = type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
				map[v] = copy;
				CopyFields(v, copy, type, map);
				result = copy;
				return true;
			}
			return false;
		}
	}
}
