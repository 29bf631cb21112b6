// Stand-in for Unity's UnityEngine.Random (engine not available here).
using System;

namespace UnityEngine
{
	/// <summary>
	/// Seedable pseudo-random numbers (xorshift128). Float ranges include both ends,
	/// int ranges exclude the maximum, as in Unity.
	/// </summary>
	public static class Random
	{
		static uint x, y, z, w;
		static int currentSeed;

		static Random()
		{
			InitState(Environment.TickCount);
		}

		/// <summary>Restarts the sequence from the given seed.</summary>
		public static void InitState(int seed)
		{
			currentSeed = seed;
			x = (uint)seed;
			y = x * 1812433253u + 1u;
			z = y * 1812433253u + 1u;
			w = z * 1812433253u + 1u;
		}

		[Obsolete("Use Random.InitState instead.")]
		public static int seed
		{
			get { return currentSeed; }
			set { InitState(value); }
		}

		static uint NextUInt()
		{
			uint t = x ^ (x << 11);
			x = y;
			y = z;
			z = w;
			w = w ^ (w >> 19) ^ t ^ (t >> 8);
			return w;
		}

		/// <summary>A float in [0, 1], both ends included.</summary>
		public static float value
		{
			get { return (NextUInt() & 0x7FFFFFu) / 8388607f; }
		}

		/// <summary>A float in [min, max], both ends included.</summary>
		public static float Range(float min, float max)
		{
			float t = value;
			return min + (max - min) * t;
		}

		/// <summary>An int in [min, max); returns min when they are equal.</summary>
		public static int Range(int min, int max)
		{
			if (min == max) return min;
			if (min < max)
			{
				uint span = (uint)((long)max - min);
				return (int)(min + NextUInt() % span);
			}
			uint back = (uint)((long)min - max);
			return (int)(min - NextUInt() % back);
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				double angle = value * Math.PI * 2.0;
				float r = (float)Math.Sqrt(value);
				return new Vector2((float)Math.Cos(angle) * r, (float)Math.Sin(angle) * r);
			}
		}

	}
}
