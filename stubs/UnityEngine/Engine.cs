// Part of the Unity stand-in (internal, no Unity name): the frame loop and the lifecycle. It keeps
// the live GameObjects and MonoBehaviours in creation order, sends the messages Unity sends
// (found by reflection on the most derived declaration, private ones included), runs coroutines,
// destroys at the end of the frame and loads the scenes the host registered. Host drives it.
// Leaves out drawing, physics, sound, fixed-time steps and script execution order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
		internal static readonly List<Exception> exceptions = new List<Exception>();
		/// <summary>Answers a plug-in hands to the game thread; they run with the next Updates.</summary>
		internal static readonly List<Action> answers = new List<Action>();
		/// <summary>While a scene builder runs, Awake and OnEnable wait until it has returned (as a scene's objects are whole before any Awake).</summary>
		static int suspended;

		// ---- messages ----------------------------------------------------------------------------

		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		static MethodInfo FindMessage(Type type, string name, int argCount)
		{
			if (messages.TryGetValue((type, name), out MethodInfo found))
				return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == argCount)
					{
						found = m;
						break;
					}
			messages[(type, name)] = found;
			return found;
		}

		/// <summary>Sends a message; an exception is logged and kept (Host.Exceptions), and the frame goes on, as in Unity.</summary>
		internal static void Send(Object target, string name, params object[] args)
		{
			MethodInfo m = FindMessage(target.GetType(), name, args.Length);
			if (m == null)
				return;
			try
			{
				m.Invoke(target, args.Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException ?? e);
			}
		}

		internal static void Report(Exception e)
		{
			exceptions.Add(e);
			Debug.LogError(e.ToString());
		}

		internal static void RemoveRef<T>(List<T> list, T item) where T : class
		{
			for (int i = 0; i < list.Count; i++)
				if (ReferenceEquals(list[i], item))
				{
					list.RemoveAt(i);
					return;
				}
		}

		// ---- activation --------------------------------------------------------------------------

		/// <summary>Brings the MonoBehaviours of go and its children in line with their active and enabled state.</summary>
		internal static void Refresh(GameObject go)
		{
			if (suspended == 0)
				RefreshTree(go);
		}

		internal static void RefreshBehaviour(MonoBehaviour mb)
		{
			if (suspended == 0)
				Sync(mb);
		}

		static void RefreshTree(GameObject go)
		{
			if (go.m_destroyed)
				return;
			foreach (Component c in go.m_components.ToArray())
				if (c is MonoBehaviour mb)
					Sync(mb);
			if (go.m_transform != null)
				foreach (Transform child in go.m_transform.m_children.ToArray())
					RefreshTree(child.m_go);
		}

		/// <summary>Awake when first active in the hierarchy, then OnEnable / OnDisable as active-and-enabled changes.</summary>
		static void Sync(MonoBehaviour mb)
		{
			if (mb.m_destroyed || mb.m_go == null)
				return;
			if (!mb.m_awoken && mb.m_go.IsActive())
			{
				mb.m_awoken = true;
				Send(mb, "Awake");
			}
			bool active = mb.m_go.IsActive();
			bool on = mb.m_awoken && active && mb.m_enabled && !mb.m_destroyed;
			if (on != mb.m_onEnabled)
			{
				mb.m_onEnabled = on;
				Send(mb, on ? "OnEnable" : "OnDisable");
			}
			if (!active)
				StopCoroutines(mb);
		}

		// ---- coroutines --------------------------------------------------------------------------

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { m_owner = owner };
			c.m_stack.Push(routine);
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			while (!c.m_done)
			{
				IEnumerator top = c.m_stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Report(e);
					Finish(c);
					return;
				}
				if (c.m_done)
					return;
				if (!more)
				{
					c.m_stack.Pop();
					if (c.m_stack.Count == 0)
					{
						Finish(c);
						return;
					}
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested)
				{
					c.m_stack.Push(nested);
					continue;
				}
				if (y is Coroutine other)
				{
					if (other.m_done)
						continue;
					c.m_waitFor = other;
					return;
				}
				c.m_frame = Time.frameCount;
				c.m_until = y is WaitForSeconds w ? Time.m_time + w.m_seconds : float.MinValue;
				return;
			}
		}

		/// <summary>A coroutine that ran to its end: those that yielded it go on at once.</summary>
		static void Finish(Coroutine c)
		{
			c.m_done = true;
			RemoveRef(coroutines, c);
			foreach (Coroutine w in coroutines.ToArray())
				if (ReferenceEquals(w.m_waitFor, c))
				{
					w.m_waitFor = null;
					Advance(w);
				}
		}

		static void StopCoroutines(MonoBehaviour mb)
		{
			for (int i = coroutines.Count - 1; i >= 0; i--)
				if (ReferenceEquals(coroutines[i].m_owner, mb))
				{
					coroutines[i].m_done = true;
					coroutines.RemoveAt(i);
				}
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.m_done && c.m_waitFor == null && c.m_frame < Time.frameCount && Time.m_time >= c.m_until)
					Advance(c);
		}

		// ---- the frame ---------------------------------------------------------------------------

		internal static void Step(float seconds)
		{
			Time.unscaledDeltaTime = seconds;
			Time.deltaTime = seconds * Time.timeScale;
			Time.m_time += Time.deltaTime;
			Time.timeSinceLevelLoad += Time.deltaTime;
			Time.frameCount++;
			ProcessLoads();
			bool started;
			do
			{
				started = false;
				foreach (MonoBehaviour mb in behaviours.ToArray())
					if (mb.m_onEnabled && !mb.m_started && !mb.m_destroyed)
					{
						mb.m_started = true;
						started = true;
						Send(mb, "Start");
					}
			} while (started);
			Call("Update");
			Action[] due = answers.ToArray();
			answers.Clear();
			foreach (Action a in due)
				try { a(); } catch (Exception e) { Report(e); }
			RunCoroutines();
			Call("LateUpdate");
			GUI.BeginFrame();
			Call("OnGUI");
			FlushDestroys();
			Input.EndFrame();
		}

		static void Call(string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.m_onEnabled && mb.m_started && !mb.m_destroyed)
					Send(mb, message);
		}

		internal static void Broadcast(string message, bool value)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.m_onEnabled && !mb.m_destroyed)
					Send(mb, message, value);
		}

		// ---- destroying --------------------------------------------------------------------------

		static void FlushDestroys()
		{
			while (pendingDestroy.Count > 0)
			{
				Object[] batch = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in batch)
					DestroyNow(o);
			}
		}

		static void DestroyNow(Object o)
		{
			if (o.m_destroyed)
				return;
			if (o is GameObject go)
				DestroyGameObject(go);
			else if (o is MonoBehaviour mb)
			{
				if (mb.m_onEnabled)
				{
					mb.m_onEnabled = false;
					Send(mb, "OnDisable");
				}
				StopCoroutines(mb);
				if (mb.m_awoken)
					Send(mb, "OnDestroy");
				Remove(mb);
			}
			else if (o is Component c)
				Remove(c);
			else
			{
				Send(o, "OnDisable");
				Send(o, "OnDestroy");
				o.m_destroyed = true;
			}
		}

		static void Remove(Component c)
		{
			c.m_destroyed = true;
			if (c.m_go != null)
				RemoveRef(c.m_go.m_components, c);
			if (c is MonoBehaviour mb)
				RemoveRef(behaviours, mb);
		}

		/// <summary>OnDisable, then OnDestroy, for the GameObject and its children; then they read null.</summary>
		static void DestroyGameObject(GameObject go)
		{
			go.m_dying = true;
			RefreshTree(go);
			var tree = new List<GameObject>();
			Collect(go, tree);
			foreach (GameObject g in tree)
				foreach (Component c in g.m_components.ToArray())
					if (c is MonoBehaviour mb && mb.m_awoken && !mb.m_destroyed)
						Send(mb, "OnDestroy");
			foreach (GameObject g in tree)
			{
				foreach (Component c in g.m_components)
				{
					c.m_destroyed = true;
					if (c is MonoBehaviour mb)
					{
						StopCoroutines(mb);
						RemoveRef(behaviours, mb);
					}
				}
				g.m_destroyed = true;
				RemoveRef(objects, g);
			}
			Transform parent = go.m_transform.m_parent;
			if (parent != null)
				RemoveRef(parent.m_children, go.m_transform);
		}

		static void Collect(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (Transform child in go.m_transform.m_children)
				Collect(child.m_go, into);
		}

		// ---- scenes ------------------------------------------------------------------------------

		internal static AsyncOperation LoadAsync(string name, LoadSceneMode mode)
		{
			if (name == null || !scenes.ContainsKey(name))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return null;
			}
			var op = new AsyncOperation(name, mode);
			loads.Add(op);
			return op;
		}

		/// <summary>A queued load reaches 0.9 in the next frame and is activated (built, completed) in the one after.</summary>
		static void ProcessLoads()
		{
			foreach (AsyncOperation op in loads.ToArray())
			{
				if (op.progress < 0.9f)
				{
					op.progress = 0.9f;
					continue;
				}
				RemoveRef(loads, op);
				Load(op.m_scene, op.m_mode);
				op.Complete();
			}
		}

		/// <summary>Single: every scene object not marked DontDestroyOnLoad is destroyed first. Then the scene's builder runs.</summary>
		internal static void Load(string name, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single)
			{
				foreach (GameObject go in objects.ToArray())
					if (!go.m_destroyed && go.m_transform.m_parent == null && !go.m_dontDestroy && !go.m_asset)
						DestroyGameObject(go);
				Time.timeSinceLevelLoad = 0f;
			}
			suspended++;
			try
			{
				scenes[name]();
			}
			catch (Exception e)
			{
				Report(e);
			}
			finally
			{
				suspended--;
			}
			if (suspended == 0)
				foreach (GameObject go in objects.ToArray())
					if (go.m_transform != null && go.m_transform.m_parent == null)
						RefreshTree(go);
		}

		internal static void Reset()
		{
			suspended = 0;
			foreach (GameObject go in objects.ToArray())
				if (!go.m_destroyed && go.m_transform != null && go.m_transform.m_parent == null)
					DestroyGameObject(go);
			objects.Clear();
			behaviours.Clear();
			pendingDestroy.Clear();
			coroutines.Clear();
			answers.Clear();
			scenes.Clear();
			loads.Clear();
			exceptions.Clear();
			Time.Reset();
			Input.Reset();
			GUI.Reset();
			Application.internetReachability = NetworkReachability.NotReachable;
			Application.m_quit = false;
		}
	}
}
