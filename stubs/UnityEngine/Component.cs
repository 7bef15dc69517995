// Stand-in for the Unity engine (UnityEngine.Component and Behaviour).

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject owner;

		internal override Object NameHolder { get { return owner; } }

		public GameObject gameObject { get { return owner; } }

		public Transform transform { get { return owner.transform; } }

		public T GetComponent<T> () where T : Component
		{
			return owner.GetComponent<T>();
		}

		public T GetComponentInChildren<T> () where T : Component
		{
			return owner.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T> (bool includeInactive = false) where T : Component
		{
			return owner.GetComponentsInChildren<T>(includeInactive);
		}

		public void BroadcastMessage (string methodName)
		{
			owner.BroadcastMessage(methodName);
		}

		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		// Called once a frame on live components; the stand-ins of animators and animations advance their clips here.
		internal virtual void Tick (float deltaTime)
		{
		}
	}

	public class Behaviour : Component
	{
		[SerializeField]
		bool m_Enabled = true;

		// Toggles OnEnable/OnDisable and Update; running coroutines go on.
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
					return;
				m_Enabled = value;
				Host.Refresh(owner);
			}
		}

		internal bool IsLive { get { return m_Enabled && !destroyed && owner.ActiveInHierarchy; } }
	}
}
