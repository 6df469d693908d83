// Part of the stand-in for the Unity engine: UnityEngine.Random on one seeded System.Random.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random s_Random = new System.Random(0);
		public static void InitState(int seed) { s_Random = new System.Random(seed); }
		// Max excluded; min when max <= min.
		public static int Range(int min, int max) => max <= min ? min : s_Random.Next(min, max);
		// Max included.
		public static float Range(float min, float max) => min + (max - min) * (s_Random.Next(0, 16777217) / 16777216f);
		public static float value => Range(0f, 1f);
	}
}
