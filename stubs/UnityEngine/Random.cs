// Stands in for Unity's Random: Range (int: max exclusive; float: both ends inclusive) and value,
// from System.Random. Leaves out seeding and Unity's own generator.
// Like the rest of the Unity stand-in, it leaves out drawing, physics and sound.
namespace UnityEngine
{
	public static class Random
	{
		static readonly System.Random generator = new System.Random();
		const int Steps = 1 << 24;

		/// <summary>A number in [0, 1], both ends included.</summary>
		public static float value
		{
			get { lock (generator) return generator.Next(Steps + 1) / (float)Steps; }
		}

		/// <summary>From min included to max excluded; min when they are equal.</summary>
		public static int Range(int min, int max)
		{
			if (min == max)
				return min;
			lock (generator)
				return min < max ? generator.Next(min, max) : generator.Next(max + 1, min + 1);
		}

		/// <summary>Between min and max, both included (either may be the larger).</summary>
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}
	}
}
