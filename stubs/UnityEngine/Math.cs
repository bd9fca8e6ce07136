// A stand-in for the Unity 4 engine: the vector, rotation, colour and rectangle types the level uses.
using System;

namespace UnityEngine {

	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
	}

	/// <summary>
	/// Defines no == or !=, so vectors compare only through the default Equals, exactly field by
	/// field; Unity's == counts vectors under about 1e-5 apart as equal.
	/// </summary>
	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0,0,0); } }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x+b.x, a.y+b.y, a.z+b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x-b.x, a.y-b.y, a.z-b.z); }
		public static Vector3 operator - (Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator * (Vector3 a, float f) { return new Vector3(a.x*f, a.y*f, a.z*f); }
		public static Vector3 operator / (Vector3 a, float f) { return new Vector3(a.x/f, a.y/f, a.z/f); }
		public static float Dot (Vector3 a, Vector3 b) { return a.x*b.x + a.y*b.y + a.z*b.z; }
		public float magnitude { get { return (float)Math.Sqrt(Dot(this, this)); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this/m : zero; } }
		public static float Distance (Vector3 a, Vector3 b) { return (a-b).magnitude; }
		// Turns a toward b, and its length from a's to b's, by the fraction t (0 to 1).
		public static Vector3 Slerp (Vector3 a, Vector3 b, float t) {
			t = Math.Clamp(t, 0f, 1f);
			float ma = a.magnitude, mb = b.magnitude;
			float angle = (float)Math.Acos(Math.Clamp(Dot(a.normalized, b.normalized), -1f, 1f));
			if (ma < 1e-5f || mb < 1e-5f || Math.Sin(angle) < 1e-5f) return a + (b-a)*t;
			Vector3 dir = (a.normalized*(float)Math.Sin((1-t)*angle) + b.normalized*(float)Math.Sin(t*angle)) / (float)Math.Sin(angle);
			return dir*(ma + (mb-ma)*t);
		}
		public override string ToString () { return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z); }
	}

	public struct Vector4 {
		public float x, y, z, w;
		public Vector4 (float x, float y, float z, float w = 0) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Vector4 operator - (Vector4 a) { return new Vector4(-a.x, -a.y, -a.z, -a.w); }
		public override string ToString () { return string.Format("({0:F2}, {1:F2}, {2:F2}, {3:F2})", x, y, z, w); }
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }
		public static Quaternion operator * (Quaternion a, Quaternion b) {
			return new Quaternion(a.w*b.x + a.x*b.w + a.y*b.z - a.z*b.y, a.w*b.y + a.y*b.w + a.z*b.x - a.x*b.z,
				a.w*b.z + a.z*b.w + a.x*b.y - a.y*b.x, a.w*b.w - a.x*b.x - a.y*b.y - a.z*b.z);
		}
		public static Vector3 operator * (Quaternion q, Vector3 v) {
			Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * new Quaternion(-q.x, -q.y, -q.z, q.w);
			return new Vector3(r.x, r.y, r.z);
		}
		// Degrees, turned about z, then x, then y.
		public static Quaternion Euler (float x, float y, float z) {
			return Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z);
		}
		static Quaternion Axis (float ax, float ay, float az, float degrees) {
			double h = degrees*Math.PI/360, s = Math.Sin(h);
			return new Quaternion((float)(ax*s), (float)(ay*s), (float)(az*s), (float)Math.Cos(h));
		}
		public static Quaternion Slerp (Quaternion a, Quaternion b, float t) {
			t = Math.Clamp(t, 0f, 1f);
			float dot = a.x*b.x + a.y*b.y + a.z*b.z + a.w*b.w;
			if (dot < 0) { dot = -dot; b = new Quaternion(-b.x, -b.y, -b.z, -b.w); }
			double angle = Math.Acos(Math.Min(dot, 1f)), s = Math.Sin(angle);
			float fa = s < 1e-5 ? 1-t : (float)(Math.Sin((1-t)*angle)/s), fb = s < 1e-5 ? t : (float)(Math.Sin(t*angle)/s);
			return new Quaternion(a.x*fa + b.x*fb, a.y*fa + b.y*fb, a.z*fa + b.z*fb, a.w*fa + b.w*fb);
		}
		public override string ToString () { return string.Format("({0:F2}, {1:F2}, {2:F2}, {3:F2})", x, y, z, w); }
	}

	public struct Color {
		public float r, g, b, a;
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public override string ToString () { return string.Format("RGBA({0:F2}, {1:F2}, {2:F2}, {3:F2})", r, g, b, a); }
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains (Vector2 p) { return p.x >= x && p.x < x+width && p.y >= y && p.y < y+height; }
	}

	public struct Ray {
		public Vector3 origin, direction;
	}
}
