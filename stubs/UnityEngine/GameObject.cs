// Stands in for Unity's GameObject: a name, a tag, an active flag and a list of components
// (the Transform first). Adding a component to an active GameObject runs its Awake and OnEnable at
// once, as Unity does. Leaves out drawing, physics, sound and layers.
using System;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly System.Collections.Generic.List<Component> m_components = new System.Collections.Generic.List<Component>();
		internal Transform m_transform;
		internal bool m_activeSelf = true;
		internal string m_tag = "Untagged";
		internal bool m_dontDestroy;
		/// <summary>A prefab asset root (Host.NewPrefab): never active in the scene.</summary>
		internal bool m_asset;
		/// <summary>Being destroyed: reads as inactive while OnDisable and OnDestroy run.</summary>
		internal bool m_dying;

		public GameObject(string name) : this(name, false)
		{
			Attach(new Transform());
		}

		/// <summary>No Transform yet (Instantiate adds the clone's own).</summary>
		internal GameObject(string name, bool unused)
		{
			m_name = name;
			Engine.objects.Add(this);
		}

		internal void Attach(Component c)
		{
			c.m_go = this;
			m_components.Add(c);
			if (c is Transform t)
				m_transform = t;
			if (c is MonoBehaviour mb)
				Engine.behaviours.Add(mb);
		}

		public Transform transform
		{
			get { Check(); return m_transform; }
		}

		public string tag
		{
			get { return m_tag; }
			set { m_tag = value; }
		}

		public bool activeSelf
		{
			get { return m_activeSelf; }
		}

		internal bool IsActive()
		{
			if (!m_activeSelf || m_dying || m_destroyed)
				return false;
			Transform p = m_transform == null ? null : m_transform.m_parent;
			return p == null ? !m_asset : p.m_go.IsActive();
		}

		public void SetActive(bool value)
		{
			Check();
			if (m_activeSelf == value)
				return;
			m_activeSelf = value;
			Engine.Refresh(this);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		/// <summary>Adds the components named by [RequireComponent] first; a RectTransform replaces the Transform.</summary>
		public Component AddComponent(Type componentType)
		{
			Check();
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (r.m_Type0 != null && GetComponent(r.m_Type0) == null)
					AddComponent(r.m_Type0);
			if (componentType == typeof(RectTransform))
				return m_transform as RectTransform ?? m_transform.ToRect();
			var c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			Engine.Refresh(this);
			return c;
		}

		public T GetComponent<T>()
		{
			Check();
			if (!typeof(Component).IsAssignableFrom(typeof(T)) && !typeof(T).IsInterface)
				throw new ArgumentException("GetComponent requires that the requested component '" + typeof(T).Name + "' derives from MonoBehaviour or Component or is an interface.");
			foreach (Component c in m_components)
				if (c is T t)
					return t;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			Check();
			foreach (Component c in m_components)
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}
	}
}
