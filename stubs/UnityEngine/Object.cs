// Stands in for Unity's Object: the fake null (a destroyed object equals null), names, instance
// ids, Instantiate (cloning like Unity's serializer, see Clone), Destroy at the end of the frame,
// DontDestroyOnLoad and FindObjectOfType. Leaves out drawing, physics, sound and assets on disk.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		static int s_nextId;
		readonly int m_id = ++s_nextId;
		internal string m_name = "";
		internal bool m_destroyed;

		public string name
		{
			get { return this is Component c ? (c.m_go == null ? null : c.m_go.m_name) : m_name; }
			set { if (this is Component c) c.gameObject.m_name = value; else m_name = value; }
		}

		public int GetInstanceID()
		{
			return m_id;
		}

		/// <summary>Destroyed, or a component made with new and never added to a GameObject.</summary>
		internal static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.m_destroyed || (o is Component c && c.m_go == null);
		}

		internal void Check()
		{
			if (m_destroyed)
				throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.");
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = IsNull(x), yNull = IsNull(y);
			if (xNull || yNull)
				return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public override bool Equals(object other)
		{
			return other is Object o ? this == o : other == null && IsNull(this);
		}

		public override int GetHashCode()
		{
			return m_id;
		}

		public override string ToString()
		{
			return IsNull(this) ? "null" : name + " (" + GetType().FullName + ")";
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Clone(original, null);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)Clone(original, parent);
		}

		/// <summary>Takes effect at the end of the frame (OnDisable, OnDestroy, then the object reads null).</summary>
		public static void Destroy(Object obj)
		{
			if (IsNull(obj))
				return;
			if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed.");
				return;
			}
			Engine.pendingDestroy.Add(obj);
		}

		/// <summary>Marks the GameObject (a root, as in Unity) to survive loading a scene in Single mode.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.m_go;
			if (go != null)
				go.m_dontDestroy = true;
		}

		/// <summary>The first component of type T on an active GameObject, in creation order.</summary>
		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject go in Engine.objects)
				if (go.IsActive())
					foreach (Component c in go.m_components)
						if (c is T t)
							return t;
			return null;
		}

		// ---- Instantiate -------------------------------------------------------------------------
		// A new instance of each component (field initialisers and constructor run), then its
		// serialized fields copied: public or [SerializeField], not static, readonly, const or
		// [NonSerialized], of a type Unity serializes. Arrays, lists and [Serializable] classes are
		// deep-copied; references to objects inside the cloned hierarchy point at the clones. The
		// stand-in's own types (this assembly) have all their fields copied, as Unity copies the whole
		// state of its own components, except the engine links kept in the base classes.

		static readonly Assembly s_engine = typeof(Object).Assembly;

		static Object Clone(Object original, Transform parent)
		{
			if (IsNull(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			if (original is ScriptableObject so)
			{
				var copy = (ScriptableObject)NewInstance(so.GetType());
				map[so] = copy;
				CopyFields(so, copy, so.GetType(), map, 0);
				copy.m_name = so.m_name + "(Clone)";
				Engine.Send(copy, "Awake");
				Engine.Send(copy, "OnEnable");
				return copy;
			}
			GameObject srcRoot = original as GameObject ?? ((Component)original).m_go;
			var pairs = new List<Component>();
			Transform root = MakeObjects(srcRoot.m_transform, null, map, pairs);
			for (int i = 0; i < pairs.Count; i++)
			{
				Component src = pairs[i], dst = (Component)map[src];
				if (src is Behaviour b)
					((Behaviour)dst).m_enabled = b.m_enabled;
				CopyFields(src, dst, src.GetType(), map, 0);
			}
			root.m_go.m_name = srcRoot.m_name + "(Clone)";
			if (parent != null)
			{
				root.m_parent = parent;
				parent.m_children.Add(root);
			}
			else
				root.m_localPosition = srcRoot.m_transform.position;
			Engine.Refresh(root.m_go);
			return (Object)map[original];
		}

		static Transform MakeObjects(Transform src, Transform cloneParent, Dictionary<object, object> map, List<Component> pairs)
		{
			GameObject sgo = src.m_go;
			var go = new GameObject(sgo.m_name, false);
			go.m_activeSelf = sgo.m_activeSelf;
			go.m_tag = sgo.m_tag;
			map[sgo] = go;
			foreach (Component sc in sgo.m_components)
			{
				var c = (Component)Activator.CreateInstance(sc.GetType(), true);
				go.Attach(c);
				map[sc] = c;
				if (!(sc is Transform))
					pairs.Add(sc);
			}
			Transform t = go.m_transform;
			t.m_localPosition = src.m_localPosition;
			t.m_localRotation = src.m_localRotation;
			t.m_localScale = src.m_localScale;
			if (cloneParent != null)
			{
				t.m_parent = cloneParent;
				cloneParent.m_children.Add(t);
			}
			foreach (Transform child in src.m_children)
				MakeObjects(child, t, map, pairs);
			return t;
		}

		/// <summary>Copies the fields declared from type down to the engine's base classes (which hold the engine links).</summary>
		static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map, int depth)
		{
			for (Type t = type; t != null && t != typeof(object) && !IsEngineBase(t); t = t.BaseType)
			{
				bool own = t.Assembly == s_engine;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute)) || !IsSerializable(f.FieldType))
						continue;
					if (!own && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))))
						continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
				}
			}
		}

		static bool IsEngineBase(Type t)
		{
			return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
				|| t == typeof(Transform) || t == typeof(RectTransform) || t == typeof(ScriptableObject);
		}

		static bool IsSerializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
				return true;
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsPointer)
				return false;
			if (t.IsArray)
				return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return IsSerializable(t.GetGenericArguments()[0]);
			if (t.Assembly == s_engine)
				return true;
			return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType && t.Assembly != typeof(object).Assembly
				&& (t.Namespace == null || !t.Namespace.StartsWith("System"));
		}

		static object CopyValue(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null)
				return null;
			if (v is Object o)
				return map.TryGetValue(o, out object c) ? c : o;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string)
				return v;
			if (depth >= 10)
				return null;
			if (v is Array a)
			{
				Array na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
					na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return na;
			}
			if (v is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(t);
				foreach (object item in list)
					nl.Add(CopyValue(item, map, depth + 1));
				return nl;
			}
			object n = NewInstance(t);
			CopyFields(v, n, t, map, depth + 1);
			return n;
		}

		static object NewInstance(Type t)
		{
			if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				return Activator.CreateInstance(t, true);
			return RuntimeHelpers.GetUninitializedObject(t);
		}
	}

	/// <summary>Thrown, as in Unity, when a destroyed object is used through a member.</summary>
	public class MissingReferenceException : Exception
	{
		public MissingReferenceException(string message) : base(message) { }
	}
}
