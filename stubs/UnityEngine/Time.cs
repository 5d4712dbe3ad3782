// Stands in for Unity's Time: the host's Step(seconds) sets the frame's delta (scaled by
// timeScale) and counts frames. Leaves out fixed-time steps, drawing, physics and sound.
namespace UnityEngine
{
	public static class Time
	{
		/// <summary>Scaled time since the start (what WaitForSeconds waits on).</summary>
		internal static float m_time;

		public static float deltaTime { get; internal set; }

		public static float unscaledDeltaTime { get; internal set; }

		public static float timeScale { get; set; } = 1f;

		public static int frameCount { get; internal set; }

		/// <summary>Scaled time since the last scene loaded in Single mode.</summary>
		public static float timeSinceLevelLoad { get; internal set; }

		/// <summary>frameCount is not rewound: per-frame caches keyed on it must not hand back an old frame's values.</summary>
		internal static void Reset()
		{
			m_time = 0f;
			deltaTime = 0f;
			unscaledDeltaTime = 0f;
			timeScale = 1f;
			timeSinceLevelLoad = 0f;
		}
	}
}
