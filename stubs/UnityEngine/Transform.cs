// Stand-in for the Unity engine (UnityEngine.Transform): position, rotation and scale in a parent hierarchy.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		[SerializeField]
		Vector3 m_LocalPosition;
		[SerializeField]
		Quaternion m_LocalRotation = Quaternion.identity;
		[SerializeField]
		Vector3 m_LocalScale = Vector3.one;
		Transform m_Parent;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}

		internal Vector3 LossyScale
		{
			get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.LossyScale, m_LocalScale); }
		}

		// Keeps the world position, rotation and scale, as Unity 4 does.
		public Transform parent
		{
			get { return m_Parent; }
			set
			{
				Vector3 p = position, s = LossyScale;
				Quaternion r = rotation;
				SetParentRaw(value);
				position = p;
				rotation = r;
				Vector3 ps = value == null ? Vector3.one : value.LossyScale;
				m_LocalScale = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
				Host.Refresh(gameObject);
			}
		}

		static float Div (float a, float b)
		{
			return b == 0 ? a : a / b;
		}

		internal void SetParentRaw (Transform value)
		{
			if (m_Parent != null)
				m_Parent.children.Remove(this);
			m_Parent = value;
			if (value != null)
				value.children.Add(this);
		}

		public Vector3 up { get { return rotation.Rotate(new Vector3(0, 1, 0)); } }
		public Vector3 right { get { return rotation.Rotate(new Vector3(1, 0, 0)); } }
		public Vector3 forward { get { return rotation.Rotate(new Vector3(0, 0, 1)); } }

		public int childCount { get { return children.Count; } }

		public Transform GetChild (int index)
		{
			// An out-of-range index throws the list's ArgumentOutOfRangeException here, rather
			// than Unity's own out-of-bounds exception.
			return children[index];
		}

		internal Vector3 TransformPoint (Vector3 p)
		{
			Vector3 local = m_LocalPosition + m_LocalRotation.Rotate(Vector3.Scale(m_LocalScale, p));
			return m_Parent == null ? local : m_Parent.TransformPoint(local);
		}

		internal Vector3 InverseTransformPoint (Vector3 p)
		{
			if (m_Parent != null)
				p = m_Parent.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(m_LocalRotation).Rotate(p - m_LocalPosition);
			return new Vector3(Div(v.x, m_LocalScale.x), Div(v.y, m_LocalScale.y), Div(v.z, m_LocalScale.z));
		}
	}
}
