// Stands in for Unity's renderers and the assets they name: Renderer, SpriteRenderer,
// MeshRenderer, TextMesh, Sprite, Material, Font, FontStyle, and the sorting layers. They keep
// what the game sets on them (sprite, colour, material, sorting) and draw nothing. Leaves out
// drawing, textures, shaders, physics and sound.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Sprite : Object
	{
	}

	public class Material : Object
	{
	}

	public class Font : Object
	{
	}

	public enum FontStyle
	{
		Normal
	}

	/// <summary>
	/// The project's sorting layers: "Default" (id 0) first, then each name in the order it is
	/// first used (its id and value are its place in that order). Stand-in for the layer list of
	/// the project settings.
	/// </summary>
	internal static class SortingLayers
	{
		static readonly List<string> names = new List<string> { "Default" };

		public static int IdOf(string name)
		{
			lock (names)
			{
				int i = names.IndexOf(name ?? "Default");
				if (i < 0)
				{
					names.Add(name);
					i = names.Count - 1;
				}
				return i;
			}
		}

		public static string NameOf(int id)
		{
			lock (names)
				return id >= 0 && id < names.Count ? names[id] : "Default";
		}
	}

	public class Renderer : Component
	{
		Material[] m_Materials = new Material[0];

		public bool enabled { get; set; } = true;

		/// <summary>The first material.</summary>
		public Material material
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set
			{
				if (m_Materials.Length == 0)
					m_Materials = new Material[1];
				m_Materials[0] = value;
			}
		}

		/// <summary>A copy of the materials array.</summary>
		public Material[] materials
		{
			get { return (Material[])m_Materials.Clone(); }
			set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); }
		}

		public int sortingLayerID { get; set; }

		public string sortingLayerName
		{
			get { return SortingLayers.NameOf(sortingLayerID); }
			set { sortingLayerID = SortingLayers.IdOf(value); }
		}

		public int sortingOrder { get; set; }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
	}

	public class MeshRenderer : Renderer
	{
	}

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
	}
}
