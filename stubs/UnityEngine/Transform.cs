// Stands in for Unity's Transform and RectTransform: the hierarchy (parent, children in order,
// `foreach (Transform child in parent)`) and a position, rotation and scale. The world position
// is the parent's world position plus the local one; rotation and scale do not carry to the
// children. A RectTransform's anchoredPosition is its local x and y (no layout). Leaves out
// drawing, physics, sound and layout.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal List<Transform> m_children = new List<Transform>();
		internal Vector3 m_localPosition;
		internal Quaternion m_localRotation = Quaternion.identity;
		internal Vector3 m_localScale = Vector3.one;

		internal Transform()
		{
		}

		public Transform parent
		{
			get { return m_parent; }
			set { SetParent(value); }
		}

		/// <summary>The world position is kept.</summary>
		public void SetParent(Transform parent)
		{
			if (ReferenceEquals(parent, m_parent))
				return;
			Vector3 world = position;
			if (m_parent != null)
				Engine.RemoveRef(m_parent.m_children, this);
			m_parent = parent;
			if (parent != null)
				parent.m_children.Add(this);
			position = world;
			Engine.Refresh(m_go);
		}

		public Vector3 localPosition
		{
			get { return m_localPosition; }
			set { m_localPosition = value; }
		}

		public Vector3 position
		{
			get { return m_parent == null ? m_localPosition : m_parent.position + m_localPosition; }
			set { m_localPosition = m_parent == null ? value : value - m_parent.position; }
		}

		public Quaternion localRotation
		{
			get { return m_localRotation; }
			set { m_localRotation = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return m_localRotation.eulerAngles; }
			set { m_localRotation = Quaternion.Euler(value); }
		}

		public Vector3 localScale
		{
			get { return m_localScale; }
			set { m_localScale = value; }
		}

		public IEnumerator GetEnumerator()
		{
			return m_children.ToArray().GetEnumerator();
		}

		/// <summary>AddComponent&lt;RectTransform&gt;: a RectTransform takes this Transform's place.</summary>
		internal RectTransform ToRect()
		{
			var rt = new RectTransform();
			rt.m_localPosition = m_localPosition;
			rt.m_localRotation = m_localRotation;
			rt.m_localScale = m_localScale;
			rt.m_children = m_children;
			foreach (Transform child in m_children)
				child.m_parent = rt;
			rt.m_parent = m_parent;
			if (m_parent != null)
				m_parent.m_children[m_parent.m_children.IndexOf(this)] = rt;
			GameObject go = m_go;
			go.m_components[go.m_components.IndexOf(this)] = rt;
			go.m_transform = rt;
			rt.m_go = go;
			m_children = new List<Transform>();
			m_parent = null;
			m_destroyed = true;
			return rt;
		}
	}

	public sealed class RectTransform : Transform
	{
		internal RectTransform()
		{
		}

		public Vector2 anchoredPosition
		{
			get { return new Vector2(m_localPosition.x, m_localPosition.y); }
			set { m_localPosition = new Vector3(value.x, value.y, m_localPosition.z); }
		}
	}
}
