// Stands in for Unity's Screen: its size in pixels, as the host sets it (1080x1920, a portrait
// phone, until it does). Leaves out drawing, physics and sound.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; internal set; } = 1080;

		public static int height { get; internal set; } = 1920;

		internal static void Reset()
		{
			width = 1080;
			height = 1920;
		}
	}
}
