// Stand-in for Unity's engine, written for this project: the value types and maths that src/ calls. Not Unity's code.

namespace UnityEngine {

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z){
			this.x = x; this.y = y; this.z = z;
		}
	}

	public struct Vector2 {
		public float x, y;

		public static implicit operator Vector2(Vector3 v){
			return new Vector2 { x = v.x, y = v.y };
		}
	}

	public struct Quaternion {
		/// <summary>
		/// Unity's identity is the no-rotation quaternion with w equal to 1, but this stub's has no
		/// fields.
		/// </summary>
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a){
			this.r = r; this.g = g; this.b = b; this.a = a;
		}

		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color red { get { return new Color(1, 0, 0, 1); } }
		public static Color green { get { return new Color(0, 1, 0, 1); } }
	}

	public struct Rect {
		/// <summary>
		/// The arguments are discarded, unlike Unity's Rect, which keeps position and size.
		/// </summary>
		public Rect(float x, float y, float width, float height){
		}
	}

	public static class Mathf {
		public static int Abs(int value){ return System.Math.Abs(value); }
		public static int Min(int a, int b){ return System.Math.Min(a, b); }
		public static int Clamp(int value, int min, int max){ return System.Math.Clamp(value, min, max); }
		public static float Clamp01(float value){ return System.Math.Clamp(value, 0f, 1f); }
		public static float Sqrt(float f){ return System.MathF.Sqrt(f); }
		public static float Sin(float f){ return System.MathF.Sin(f); }
		public static int FloorToInt(float f){ return (int)System.MathF.Floor(f); }
	}

	public static class Random {
		static System.Random random = new System.Random();

		/// a whole number from min up to, but not including, max
		public static int Range(int min, int max){ return random.Next(min, max); }
	}
}
