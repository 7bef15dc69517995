// Stand-in for the Unity engine (UnityEngine.Object): names, the destroyed-equals-null rule, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextId;
		string m_name = "";
		internal bool destroyed;
		internal readonly int id = ++s_NextId;

		// A component's name is its GameObject's.
		internal virtual Object NameHolder { get { return this; } }

		public string name
		{
			get { return NameHolder.m_name; }
			set { NameHolder.m_name = value; }
		}

		static bool IsNull (Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static implicit operator bool (Object o)
		{
			return !IsNull(o);
		}

		public static bool operator == (Object a, Object b)
		{
			if (IsNull(a) || IsNull(b))
				return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator != (Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals (object other)
		{
			if (other != null && !(other is Object))
				return false;
			return this == (Object)other;
		}

		public override int GetHashCode ()
		{
			return base.GetHashCode();
		}

		public override string ToString ()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public static Object Instantiate (Object original)
		{
			return Cloner.Clone(original, null, null);
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone(original, position, rotation);
		}

		// Deferred to the end of the frame; null is ignored.
		public static void Destroy (Object obj)
		{
			// Destroying a Transform is silently skipped here, whereas Unity logs an error for it.
			if (obj && !(obj is Transform))
				Host.pendingDestroys.Add(obj);
		}

		public static void DontDestroyOnLoad (Object target)
		{
			GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
			if (go != null)
				go.keepOnLoad = true;
		}

		// The first live component of the type on an active object.
		public static Object FindObjectOfType (Type type)
		{
			// Only components on GameObjects are searched, so asking for GameObject or for a
			// non-component asset type gives null here, whereas Unity can return such objects.
			foreach (GameObject go in Host.objects.ToArray())
				if (go && go.ActiveInHierarchy)
					foreach (Component c in go.components)
						if (type.IsInstanceOfType(c) && c)
							return c;
			return null;
		}
	}

	// Instantiate: clones a GameObject with its children and components, copies the serialized fields (public
	// and [SerializeField]) and points references into the cloned hierarchy at the clone's counterparts.
	static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Clone (Object original, Vector3? position, Quaternion? rotation)
		{
			if (!original)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original is Component ? ((Component)original).gameObject : original as GameObject;
			// Materials, meshes and other objects that are not GameObjects or components throw
			// here, whereas Unity's Instantiate copies them too.
			if (src == null)
				throw new ArgumentException("Only GameObjects and components can be instantiated.");
			var map = new Dictionary<Object, Object>();
			Host.suspend++;
			GameObject clone;
			try
			{
				clone = CloneTree(src, map);
				foreach (KeyValuePair<Object, Object> pair in map)
					if (pair.Key is Component)
						CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
				clone.name = src.name + "(Clone)";
				clone.transform.localPosition = position ?? src.transform.position;
				clone.transform.localRotation = rotation ?? src.transform.rotation;
			}
			finally
			{
				Host.suspend--;
			}
			Host.Refresh(clone);
			return map[original];
		}

		static GameObject CloneTree (GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name);
			go.activeSelfValue = src.activeSelf;
			go.layer = src.layer;
			map[src] = go;
			foreach (Component c in src.components)
				map[c] = c is Transform ? go.transform : go.Add(c.GetType());
			foreach (Transform child in src.transform.children)
				CloneTree(child.gameObject, map).transform.SetParentRaw(go.transform);
			return go;
		}

		static void CopyFields (object from, object to, Type type, Dictionary<Object, Object> map, int depth = 0)
		{
			for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
						continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
						continue;
					object value;
					if (CopyValue(f.FieldType, f.GetValue(from), map, depth, out value))
						f.SetValue(to, value);
				}
		}

		// Copies one serialized value; false when Unity would not serialize the type (the clone keeps its initialiser).
		static bool CopyValue (Type type, object value, Dictionary<Object, Object> map, int depth, out object copy)
		{
			copy = value;
			if (type.IsPrimitive || type.IsEnum || type == typeof(string))
				return true;
			if (type.IsValueType)
				return type.Namespace == "UnityEngine";
			if (typeof(Object).IsAssignableFrom(type))
			{
				Object mapped;
				if (value != null && map.TryGetValue((Object)value, out mapped))
					copy = mapped;
				return true;
			}
			if (depth > 7)
				return false;
			Type element = type.IsArray ? type.GetElementType()
				: type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
			if (element != null)
			{
				if (value == null)
					return true;
				var items = new List<object>();
				foreach (object item in (IEnumerable)value)
				{
					object c;
					if (!CopyValue(element, item, map, depth + 1, out c))
						return false;
					items.Add(c);
				}
				Array array = Array.CreateInstance(element, items.Count);
				for (int i = 0; i < items.Count; i++)
					array.SetValue(items[i], i);
				copy = type.IsArray ? array : Activator.CreateInstance(type, new object[] { array });
				return true;
			}
			if (!type.IsClass || type.IsGenericType || typeof(Delegate).IsAssignableFrom(type)
				|| type.Assembly == typeof(object).Assembly || !type.IsDefined(typeof(SerializableAttribute), false))
				return false;
			if (value != null)
			{
				copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(value.GetType(), true)
					: System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(value.GetType());
				CopyFields(value, copy, value.GetType(), map, depth + 1);
			}
			return true;
		}
	}
}
