// Stands in for Unity's Screen: its size in pixels, 1080x1920, a portrait phone. Leaves out
// drawing, physics and sound.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; } = 1080;

		public static int height { get; } = 1920;
	}
}
