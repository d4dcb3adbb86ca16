// Stands in for the game engine's Random: deterministic, seeded with 0 unless seed is set.
namespace UnityEngine {
	public static class Random {
		static int seed_;
		static System.Random rng = new System.Random(0);

		public static int seed { get { return seed_; } set { seed_ = value; rng = new System.Random(value); } }
		public static float value { get { return (float)rng.NextDouble(); } }
		public static float Range(float min, float max) { return min + (max - min) * value; }
		public static int Range(int min, int max) { return rng.Next(min, max); }
	}
}
