// Stand-in for the Unity engine: vectors, colours and the maths helpers.
namespace UnityEngine {
	public struct Vector2 {
		public float x, y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector2 (Vector3 v) => new Vector2(v.x, v.y);
		public static implicit operator Vector3 (Vector2 v) => new Vector3(v.x, v.y, 0);
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color (float r, float g, float b, float a = 1.0f) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public static class Mathf {
		public const float Deg2Rad = (float)System.Math.PI / 180;
		public const float Rad2Deg = 180 / (float)System.Math.PI;

		public static int Min (int a, int b) => System.Math.Min(a, b);
		public static float Min (float a, float b) => System.Math.Min(a, b);
		public static int Max (int a, int b) => System.Math.Max(a, b);
		public static float Max (float a, float b) => System.Math.Max(a, b);
		public static float Sin (float f) => (float)System.Math.Sin(f);
		public static float Cos (float f) => (float)System.Math.Cos(f);
		public static float Atan2 (float y, float x) => (float)System.Math.Atan2(y, x);
		public static float Sqrt (float f) => (float)System.Math.Sqrt(f);
		public static float Floor (float f) => (float)System.Math.Floor(f);
		public static float Ceil (float f) => (float)System.Math.Ceiling(f);
		public static int FloorToInt (float f) => (int)System.Math.Floor(f);
		public static int CeilToInt (float f) => (int)System.Math.Ceiling(f);
	}

	public static class Random {
		static System.Random rng = new System.Random();

		//整数は max を含まない
		public static int Range (int min, int max) => rng.Next(min, max);
		/// <summary>
		/// Unity's float Range can return max; this stub never does, since NextDouble stays below
		/// 1.
		/// </summary>
		public static float Range (float min, float max) => min + (float)rng.NextDouble() * (max - min);
	}
}
