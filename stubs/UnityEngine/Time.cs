// Stands in for UnityEngine.Time and Random: simulated time (1/60 s a frame, never the wall clock) and a seeded generator.
namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;
		/// <summary>
		/// One sixtieth here, where Unity's default is 0.02.
		/// </summary>
		public static float fixedDeltaTime = 1f / 60f;
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }

		public static float time { get { return (float)Player.time; } }
		public static float deltaTime { get { return Player.inFixedStep ? fixedDeltaTime : timeScale / 60f; } }
		/// <summary>
		/// Fixed at one sixtieth, where Unity measures the real time the last frame took.
		/// </summary>
		public static float unscaledDeltaTime { get { return 1f / 60f; } }
	}

	// xorshift128, as Unity's generator
	public static class Random
	{
		static uint x, y, z, w;

		static Random() { seed = 0; }

		public static int seed
		{
			set
			{
				x = (uint)value;
				y = x * 1812433253u + 1u;
				z = y * 1812433253u + 1u;
				w = z * 1812433253u + 1u;
			}
		}

		static uint Next()
		{
			uint t = x ^ (x << 11);
			x = y;
			y = z;
			z = w;
			w = w ^ (w >> 19) ^ t ^ (t >> 8);
			return w;
		}

		// 0 to 1, both included
		public static float value { get { return (Next() & 0x7FFFFFu) / 8388607f; } }

		public static float Range(float min, float max) { return min + (max - min) * value; }
		public static int Range(int min, int max) { return max > min ? min + (int)(Next() % (uint)(max - min)) : min; }

		public static Vector3 insideUnitSphere
		{
			get
			{
				Vector3 v;
				do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
				while (v.sqrMagnitude > 1f);
				return v;
			}
		}
	}
}
