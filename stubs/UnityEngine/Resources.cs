// Stands in for Unity's Resources and TextAsset: Load reads the text file Resources/<path>.txt
// beside the running assembly. Leaves out every other kind of asset (sprites, prefabs, sound).
// Like the rest of the Unity stand-in, it leaves out drawing, physics and sound.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly string m_Text;

		public TextAsset(string text)
		{
			m_Text = text;
		}

		public string text
		{
			get { return m_Text; }
		}
	}

	public static class Resources
	{
		/// <summary>The text file Resources/&lt;path&gt;.txt beside the running assembly, or null when there is none.</summary>
		public static Object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			if (!File.Exists(file))
				return null;
			TextAsset asset = new TextAsset(File.ReadAllText(file, Encoding.UTF8));
			asset.name = Path.GetFileName(path);
			return asset;
		}
	}
}
