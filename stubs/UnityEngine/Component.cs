// Stands in for Unity's Component and Behaviour: the link to the GameObject, lookups forwarded to
// it, and the enabled flag (turning it on or off sends OnEnable or OnDisable, as in Unity).
// Leaves out drawing, physics and sound.
namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_go;

		public GameObject gameObject
		{
			get { Check(); return m_go; }
		}

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public string tag
		{
			get { return gameObject.tag; }
			set { gameObject.tag = value; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value)
					return;
				m_enabled = value;
				if (this is MonoBehaviour mb && m_go != null)
					Engine.RefreshBehaviour(mb);
			}
		}
	}
}
