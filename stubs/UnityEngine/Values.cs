// Stand-in for the Unity engine, not Unity's own code: the value types and maths the game's
// scripts use, with Unity's names and meanings.
using System;

namespace UnityEngine {

	public struct Vector2 {
		public float x, y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero { get { return new Vector2 (0, 0); } }
		public static Vector2 right { get { return new Vector2 (1, 0); } }
		public float sqrMagnitude { get { return x * x + y * y; } }

		public static Vector2 operator + (Vector2 a, Vector2 b) { return new Vector2 (a.x + b.x, a.y + b.y); }
		public static Vector2 operator - (Vector2 a, Vector2 b) { return new Vector2 (a.x - b.x, a.y - b.y); }
		public static Vector2 operator * (Vector2 v, float f) { return new Vector2 (v.x * f, v.y * f); }
		public static implicit operator Vector3 (Vector2 v) { return new Vector3 (v.x, v.y, 0); }
		public static implicit operator Vector2 (Vector3 v) { return new Vector2 (v.x, v.y); }

		public override string ToString () {
			return string.Format ("({0:0.00}, {1:0.00})", x, y);
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public Vector3 normalized { get { return this * (1 / (float)Math.Sqrt (sqrMagnitude)); } }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 v, float f) { return new Vector3 (v.x * f, v.y * f, v.z * f); }

		public override string ToString () {
			return string.Format ("({0:0.00}, {1:0.00}, {2:0.00})", x, y, z);
		}
	}

	// A 2D game turns about z alone, so the angle about z is all a rotation holds here.
	public struct Quaternion {
		internal float angle;

		public Vector3 eulerAngles { get { return new Vector3 (0, 0, (angle % 360 + 360) % 360); } }
	}

	public struct Color {
		public float r, g, b, a;

		public Color (float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color clear { get { return new Color (0, 0, 0, 0); } }
	}

	public static class Mathf {
		public static int FloorToInt (float f) { return (int)Math.Floor (f); }
		public static float Clamp01 (float value) { return Math.Max (0, Math.Min (1, value)); }
		public static float Abs (float f) { return Math.Abs (f); }
		public static float Sin (float f) { return (float)Math.Sin (f); }

		// Takes the shorter way round, as angles wrap at 360 degrees.
		public static float LerpAngle (float a, float b, float t) {
			float delta = (b - a) % 360;
			if (delta < 0) {
				delta += 360;
			}
			if (delta > 180) {
				delta -= 360;
			}
			return a + delta * Clamp01 (t);
		}
	}

	public static class Random {
		// Seeded, so a run can be repeated; the host reseeds it at quit.
		internal static System.Random generator = new System.Random (1);

		public static float value { get { return (float)generator.NextDouble (); } }

		public static float Range (float min, float max) {
			return min + (float)generator.NextDouble () * (max - min);
		}

		// The maximum is left out, as in Unity.
		public static int Range (int min, int max) {
			return generator.Next (min, max);
		}
	}
}
