// Stand-in for UnityEngine.Random: a pseudo-random generator seeded from GAME_RANDOM_SEED (else the
// clock), so that runs repeat when the seed is set. Range(int,int) excludes max; Range(float,float) includes it.
using System;

namespace UnityEngine
{
	public static class Random
	{
		static System.Random s_Rng;
		static int s_Seed;

		static System.Random Rng
		{
			get
			{
				if (s_Rng == null)
				{
					var env = Environment.GetEnvironmentVariable("GAME_RANDOM_SEED");
					InitState(int.TryParse(env, out var seed) ? seed : Environment.TickCount);
				}
				return s_Rng;
			}
		}

		public static int seed { get { _ = Rng; return s_Seed; } set => InitState(value); }
		public static void InitState(int seed) { s_Seed = seed; s_Rng = new System.Random(seed); }
		internal static void Reset() { s_Rng = null; }

		public static int Range(int min, int max) => max <= min ? min : Rng.Next(min, max);
		public static float Range(float min, float max) => min + (float)Rng.NextDouble() * (max - min);
		public static float value => (float)Rng.NextDouble();

		public static Vector2 insideUnitCircle
		{
			get
			{
				float a = Range(0f, Mathf.PI * 2f), r = Mathf.Sqrt(value);
				return new Vector2(Mathf.Cos(a) * r, Mathf.Sin(a) * r);
			}
		}
		public static Vector3 onUnitSphere
		{
			get
			{
				float z = Range(-1f, 1f), a = Range(0f, Mathf.PI * 2f), r = Mathf.Sqrt(1f - z * z);
				return new Vector3(r * Mathf.Cos(a), r * Mathf.Sin(a), z);
			}
		}
		public static Vector3 insideUnitSphere => onUnitSphere * Mathf.Pow(value, 1f / 3f);
		public static Quaternion rotation => Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f));
		/// <summary>
		/// Each RGB channel is drawn uniformly here. Unity draws a random hue, saturation and value
		/// and converts them to RGB, which gives a different spread of colours.
		/// </summary>
		public static Color ColorHSV() => new Color(value, value, value, 1f);
	}
}
