// Stands in for Unity's Input: the mouse (position in screen pixels, y up from the bottom, and
// its buttons) and keys, as the host sets them between frames. A press reads as "down" for one
// frame, a release as "up" for one frame. Leaves out touches, axes, drawing, physics and sound.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27
	}

	public static class Input
	{
		internal static Vector3 m_mouse;
		static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		public static Vector3 mousePosition
		{
			get { return m_mouse; }
		}

		/// <summary>Kept only; the host sends no touches.</summary>
		public static bool multiTouchEnabled { get; set; } = true;

		public static bool GetMouseButton(int button)
		{
			return held[button];
		}

		public static bool GetMouseButtonDown(int button)
		{
			return down[button];
		}

		public static bool GetMouseButtonUp(int button)
		{
			return up[button];
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return keysDown.Contains(key);
		}

		internal static void Press(int button, float x, float y)
		{
			m_mouse = new Vector3(x, y, 0f);
			held[button] = true;
			down[button] = true;
		}

		internal static void Release(int button, float x, float y)
		{
			m_mouse = new Vector3(x, y, 0f);
			held[button] = false;
			up[button] = true;
		}

		internal static void PressKey(KeyCode key)
		{
			keysDown.Add(key);
		}

		internal static void EndFrame()
		{
			for (int i = 0; i < 3; i++)
				down[i] = up[i] = false;
			keysDown.Clear();
		}

		internal static void Reset()
		{
			EndFrame();
			for (int i = 0; i < 3; i++)
				held[i] = false;
			m_mouse = Vector3.zero;
			multiTouchEnabled = true;
		}
	}
}
