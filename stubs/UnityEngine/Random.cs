// Stand-in for the Unity engine: UnityEngine.Random (int Range excludes max, float Range and value include it).
namespace UnityEngine
{
	public static class Random
	{
		private static readonly System.Random Source = new System.Random();

		public static float value { get { return Source.Next(int.MaxValue) / (float)(int.MaxValue - 1); } }

		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		public static int Range(int min, int max)
		{
			return Source.Next(min, max);
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				double angle = Source.NextDouble() * 2.0 * System.Math.PI;
				float radius = Mathf.Sqrt(value);
				return new Vector2((float)System.Math.Cos(angle) * radius, (float)System.Math.Sin(angle) * radius);
			}
		}
	}
}
