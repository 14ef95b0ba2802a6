// Stand-in for Unity's engine, written from what this project's scripts call: the value types.
using System;
using System.Globalization;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 up => new Vector3(0, 1, 0);
		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
		public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);

		// Turns a's direction towards b's through the angle between them and interpolates the length.
		public static Vector3 Slerp(Vector3 a, Vector3 b, float t) {
			t = Math.Clamp(t, 0, 1);
			float la = a.magnitude, lb = b.magnitude;
			float cos = (a.x * b.x + a.y * b.y + a.z * b.z) / (la * lb);
			float angle = (float)Math.Acos(Math.Clamp(cos, -1, 1)), sin = (float)Math.Sin(angle);
			if (la == 0 || lb == 0 || sin < 1e-5f)
				return a + (b - a) * t;
			Vector3 dir = a * ((float)Math.Sin((1 - t) * angle) / (la * sin)) + b * ((float)Math.Sin(t * angle) / (lb * sin));
			return dir * (la + (lb - la) * t);
		}

		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00}, {2:0.00})", x, y, z);
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public static class Mathf {
		public const float PI = (float)Math.PI;
		public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
		public static float Floor(float f) => (float)Math.Floor(f);
	}

	public static class Random {
		static System.Random numbers = new System.Random();
		/// <summary>
		/// The seed can only be set in this stub, unlike Unity's older Random.seed property, which
		/// can also be read.
		/// </summary>
		public static int seed { set { numbers = new System.Random(value); } }
		// Both ends can come up.
		public static float Range(float min, float max) => min + (max - min) * (numbers.Next(0x1000001) / (float)0x1000000);
		// The max never comes up.
		public static int Range(int min, int max) => numbers.Next(min, max);
	}

	public struct Ray {
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) {
			this.origin = origin;
			float length = direction.magnitude;
			this.direction = length > 0 ? direction * (1 / length) : direction;
		}
	}

	public struct RaycastHit {
		public Vector3 point;
	}

	// A turn as a unit quaternion, for Transform; euler angles turn round z, then x, then y.
	struct Turn {
		public float w, x, y, z;
		public Turn(float w, float x, float y, float z) { this.w = w; this.x = x; this.y = y; this.z = z; }
		public static readonly Turn none = new Turn(1, 0, 0, 0);
		static Turn Axis(float degrees, float x, float y, float z) {
			double half = degrees * Math.PI / 360;
			float sin = (float)Math.Sin(half);
			return new Turn((float)Math.Cos(half), x * sin, y * sin, z * sin);
		}
		public static Turn Euler(Vector3 e) => Axis(e.y, 0, 1, 0) * Axis(e.x, 1, 0, 0) * Axis(e.z, 0, 0, 1);
		public static Turn operator *(Turn a, Turn b) => new Turn(
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z,
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w);
		public Turn inverse => new Turn(w, -x, -y, -z);

		// Back to euler angles, 0 to 360 degrees, in the same order.
		public Vector3 angles => new Vector3(
			Degrees(Math.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1))),
			Degrees(Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y))),
			Degrees(Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));
		static float Degrees(double radians) => (float)((radians * 180 / Math.PI + 360) % 360);
		public Vector3 Apply(Vector3 v) {
			Turn r = this * new Turn(0, v.x, v.y, v.z) * inverse;
			return new Vector3(r.x, r.y, r.z);
		}
	}
}
