// Stands in for Unity's immediate-mode GUI (called from OnGUI): nothing is drawn, but what
// Button and Label drew in the last frame is kept for the host (Host.Gui), and a Button answers
// true in the frame the host released the mouse inside its rectangle (GUI space: pixels, y down
// from the top). Leaves out drawing, layout, fonts, physics and sound.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		internal static readonly List<Host.GuiItem> m_drawn = new List<Host.GuiItem>();
		static GUISkin m_skin;

		public static Color color { get; set; } = Color.white;

		public static GUISkin skin
		{
			get { return m_skin ?? (m_skin = new GUISkin()); }
		}

		public static bool Button(Rect position, string text)
		{
			m_drawn.Add(new Host.GuiItem(position, text, true));
			Vector3 m = Input.mousePosition;
			return Input.GetMouseButtonUp(0) && position.Contains(new Vector2(m.x, Screen.height - m.y));
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			m_drawn.Add(new Host.GuiItem(position, text, false));
		}

		internal static void BeginFrame()
		{
			m_drawn.Clear();
		}

		internal static void Reset()
		{
			m_drawn.Clear();
			m_skin = null;
			color = Color.white;
		}
	}

	[Serializable]
	public class GUIStyle
	{
		public GUIStyle()
		{
		}

		public GUIStyle(GUIStyle other)
		{
			font = other.font;
			fontSize = other.fontSize;
			fontStyle = other.fontStyle;
		}

		public Font font { get; set; }

		public int fontSize { get; set; }

		public FontStyle fontStyle { get; set; }
	}

	public sealed class GUISkin : ScriptableObject
	{
		public GUIStyle label { get; set; } = new GUIStyle();
	}
}
