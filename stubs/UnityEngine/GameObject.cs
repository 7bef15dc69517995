// Stand-in for the Unity engine (UnityEngine.GameObject): components, activity and messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal bool keepOnLoad;
		/// <summary>
		/// Any int is accepted in this stub, unlike Unity, which logs an error for a layer outside
		/// 0 to 31.
		/// </summary>
		public int layer;
		Transform m_transform;

		public GameObject (string name)
		{
			this.name = name;
			Host.objects.Add(this);
			m_transform = (Transform)Add(typeof(Transform));
		}

		public Transform transform { get { return m_transform; } }

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return activeSelfValue; } }

		internal bool ActiveInHierarchy
		{
			get { return activeSelfValue && !destroyed && (m_transform.parent == null || m_transform.parent.gameObject.ActiveInHierarchy); }
		}

		public void SetActive (bool value)
		{
			if (activeSelfValue == value)
				return;
			activeSelfValue = value;
			Host.Refresh(this);
		}

		internal Component Add (Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.owner = this;
			components.Add(c);
			return c;
		}

		public T AddComponent<T> () where T : Component
		{
			Component c = Add(typeof(T));
			Host.Refresh(this);
			return (T)c;
		}

		public T GetComponent<T> () where T : Component
		{
			foreach (Component c in components)
				if (c is T)
					return (T)c;
			return null;
		}

		public T GetComponentInChildren<T> () where T : Component
		{
			T[] found = GetComponentsInChildren<T>(false);
			return found.Length > 0 ? found[0] : null;
		}

		public T[] GetComponentsInChildren<T> (bool includeInactive) where T : Component
		{
			var found = new List<T>();
			Collect(found, includeInactive);
			return found.ToArray();
		}

		void Collect<T> (List<T> found, bool includeInactive) where T : Component
		{
			if (!includeInactive && !ActiveInHierarchy)
				return;
			foreach (Component c in components)
				if (c is T)
					found.Add((T)c);
			foreach (Transform child in m_transform.children)
				child.gameObject.Collect(found, includeInactive);
		}

		// Calls the method on every script of this object, disabled ones included; inactive objects get nothing.
		public void SendMessage (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = ActiveInHierarchy && Messages.Send(this, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage (string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (GameObject go in Hierarchy(this))
				if (go.ActiveInHierarchy && Messages.Send(go, methodName, parameter))
					received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		// This object and all below it, parents first.
		internal static List<GameObject> Hierarchy (GameObject root)
		{
			var list = new List<GameObject> { root };
			for (int i = 0; i < list.Count; i++)
				foreach (Transform child in list[i].m_transform.children)
					list.Add(child.gameObject);
			return list;
		}

		/// <summary>
		/// Only exact names are matched in this stub, unlike Unity, which also accepts a path such
		/// as "Parent/Child" separated by '/'.
		/// </summary>
		public static GameObject Find (string name)
		{
			foreach (GameObject go in Host.objects)
				if (go.name == name && go.ActiveInHierarchy)
					return go;
			return null;
		}

		public Animation animation { get { return GetComponent<Animation>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
	}
}
