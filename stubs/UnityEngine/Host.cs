// Part of the Unity stand-in, under a stand-in name: Unity has no Host class. The host program
// (example/) and the tests drive the stand-in through it: frames, time, mouse and keys, the
// scenes SceneManager loads, prefabs, application pause, what OnGUI drew, and a reset to a clean
// state. Leaves out drawing, physics and sound.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Host
	{
		/// <summary>A Button or Label that OnGUI drew (GUI space: pixels, y down from the top).</summary>
		public struct GuiItem
		{
			public readonly Rect rect;
			public readonly string text;
			public readonly bool button;

			public GuiItem(Rect rect, string text, bool button)
			{
				this.rect = rect;
				this.text = text;
				this.button = button;
			}
		}

		/// <summary>
		/// One frame: time moves on by seconds (scaled by Time.timeScale) and frameCount by one;
		/// queued scene loads move on; Start for new components; Update; coroutines; LateUpdate;
		/// OnGUI; then the destroys of the frame; then this frame's presses and releases end.
		/// </summary>
		public static void Step(float seconds)
		{
			Engine.Step(seconds);
		}

		/// <summary>Press a mouse button at screen pixels (y up from the bottom): down and held in the next frame.</summary>
		public static void MouseDown(float x, float y, int button = 0)
		{
			Input.Press(button, x, y);
		}

		public static void MouseMove(float x, float y)
		{
			Input.m_mouse = new Vector3(x, y, 0f);
		}

		/// <summary>Release: up in the next frame (a GUI.Button under it is clicked).</summary>
		public static void MouseUp(float x, float y, int button = 0)
		{
			Input.Release(button, x, y);
		}

		/// <summary>The key reads as down in the next frame.</summary>
		public static void KeyDown(KeyCode key)
		{
			Input.PressKey(key);
		}

		/// <summary>The builder creates the scene's objects; their Awake and OnEnable run once it returns.</summary>
		public static void RegisterScene(string name, Action builder)
		{
			Engine.scenes[name] = builder;
		}

		/// <summary>Loads a registered scene now (as Unity loads the first scene before the first frame).</summary>
		public static void LoadScene(string name, LoadSceneMode mode = LoadSceneMode.Single)
		{
			if (!Engine.scenes.ContainsKey(name))
				throw new ArgumentException("No scene registered as '" + name + "'.");
			Engine.Load(name, mode);
		}

		/// <summary>
		/// A prefab asset: a GameObject outside the scene that gets no messages and survives scene
		/// loads; Instantiate makes live copies. Parent its children to it before adding their components.
		/// </summary>
		public static GameObject NewPrefab(string name)
		{
			var go = new GameObject(name);
			go.m_asset = true;
			return go;
		}

		/// <summary>What GUI.Button and GUI.Label drew in the last frame, in order.</summary>
		public static IReadOnlyList<GuiItem> Gui
		{
			get { return GUI.m_drawn; }
		}

		/// <summary>Exceptions thrown by messages, coroutines and load callbacks (logged, and the frame went on, as in Unity).</summary>
		public static IReadOnlyList<Exception> Exceptions
		{
			get { return Engine.exceptions; }
		}

		/// <summary>Whether the game called Application.Quit: the run is over.</summary>
		public static bool HasQuit
		{
			get { return Application.m_quit; }
		}

		/// <summary>Sends OnApplicationPause(pause) to every active and enabled MonoBehaviour.</summary>
		public static void ApplicationPause(bool pause)
		{
			Engine.Broadcast("OnApplicationPause", pause);
		}

		/// <summary>
		/// Destroys every GameObject (with OnDisable and OnDestroy) and prefab, forgets the scenes,
		/// loads, coroutines and exceptions, and resets time (but not frameCount), input,
		/// GUI, Application.internetReachability (NotReachable) and a quit.
		/// </summary>
		public static void Reset()
		{
			Engine.Reset();
		}
	}
}
