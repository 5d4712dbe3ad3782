// Stands in for Unity's UI graphics: Graphic, Text and Image. They keep what
// the game sets (text, font, colour, sprite, fill) for the game and the host to read back.
// Leaves out drawing, layout, masking and UI raycasting.
// Like the rest of the Unity stand-in, it leaves out drawing, physics and sound.
namespace UnityEngine.UI
{
	public abstract class Graphic : MonoBehaviour
	{
		public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
	}

	public class Text : Graphic
	{
		public string text { get; set; } = "";
		public Font font { get; set; }
		public int fontSize { get; set; } = 14;
		public FontStyle fontStyle { get; set; }
		public bool resizeTextForBestFit { get; set; }
		public bool supportRichText { get; set; } = true;
	}

	public class Image : Graphic
	{
		public Sprite sprite { get; set; }
		public float fillAmount { get; set; } = 1f;
	}
}
