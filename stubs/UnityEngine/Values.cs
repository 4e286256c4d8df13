// Stand-in for Unity (UnityEngine): vectors, rotations, colours, rects, and the static Random, Time, Screen and Debug.
using System;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static float Distance (Vector2 a, Vector2 b) => (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
		public static implicit operator Vector2 (Vector3 v) => new Vector2(v.x, v.y);
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		public static Quaternion AngleAxis (float angle, Vector3 axis) {
			double half = angle * Math.PI / 360, s = Math.Sin(half) / Math.Sqrt(axis.x * axis.x + axis.y * axis.y + axis.z * axis.z);
			return new Quaternion((float)(axis.x * s), (float)(axis.y * s), (float)(axis.z * s), (float)Math.Cos(half));
		}

		public static Quaternion operator * (Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
			a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator * (Quaternion q, Vector3 v) {
			Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * new Quaternion(-q.x, -q.y, -q.z, q.w);
			return new Vector3(r.x, r.y, r.z);
		}
	}

	public record struct Color (float r, float g, float b, float a) {
		public static Color white => new Color(1, 1, 1, 1);
		public static Color red => new Color(1, 0, 0, 1);
		public static Color green => new Color(0, 1, 0, 1);
		public static Color yellow => new Color(1, 0.92f, 0.016f, 1);
	}

	public record struct Rect (float x, float y, float width, float height);

	public static class Random {
		static System.Random generator = new System.Random();
		/// <summary>
		/// The max is never returned here, since NextDouble stays below 1, while Unity's float
		/// Range can return max.
		/// </summary>
		public static float Range (float min, float max) => min + (float)generator.NextDouble() * (max - min);
		public static int Range (int min, int max) => generator.Next(min, max);
	}

	// The start runs 60 frames a second.
	public static class Time {
		public static float deltaTime = 1 / 60f;
	}

	public static class Screen {
		/// <summary>
		/// These are fixed at 1280 by 720 here, whereas Unity reports the real window size.
		/// </summary>
		public static int width = 1280, height = 720;
		public static bool showCursor = true;
	}

	public static class Debug {
		public static void Log (object message) { Console.WriteLine(message); }
		/// <summary>
		/// The context is ignored here. In Unity it picks out that object when the logged message
		/// is clicked in the editor.
		/// </summary>
		public static void LogError (object message, Object context) { Console.WriteLine(message); }
	}
}
