// Stand-in for the Unity engine's math types (vectors, quaternions, Mathf, Random, Color, Rect, Bounds),
// written plainly for running the game's scripts without Unity. Left-handed: +x right, +y up, +z forward.
using System;
using System.Globalization;

namespace UnityEngine {

public struct Vector2 {
	public float x, y;

	public Vector2(float x, float y) { this.x = x; this.y = y; }

	public static Vector2 zero { get { return new Vector2(0, 0); } }
	public static Vector2 one { get { return new Vector2(1, 1); } }
	public static Vector2 up { get { return new Vector2(0, 1); } }
	public static Vector2 down { get { return new Vector2(0, -1); } }
	public static Vector2 right { get { return new Vector2(1, 0); } }
	public static Vector2 left { get { return new Vector2(-1, 0); } }

	public float sqrMagnitude { get { return x * x + y * y; } }
	public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
	public Vector2 normalized {
		get {
			float m = magnitude;
			return m > 1e-5f ? this / m : zero;
		}
	}

	public static float Distance(Vector2 a, Vector2 b) { return (a - b).magnitude; }
	public static float Dot(Vector2 a, Vector2 b) { return a.x * b.x + a.y * b.y; }
	public static Vector2 Lerp(Vector2 a, Vector2 b, float t) { return a + (b - a) * Mathf.Clamp01(t); }

	public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
	public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
	public static Vector2 operator -(Vector2 a) { return new Vector2(-a.x, -a.y); }
	public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
	public static Vector2 operator *(float d, Vector2 a) { return new Vector2(a.x * d, a.y * d); }
	public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
	public static bool operator ==(Vector2 a, Vector2 b) { return (a - b).sqrMagnitude < 1e-10f; }
	public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
	public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
	public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }

	public override bool Equals(object o) { return o is Vector2 && x.Equals(((Vector2)o).x) && y.Equals(((Vector2)o).y); }
	public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2); }
	public override string ToString() { return "(" + Mathf.F2(x) + ", " + Mathf.F2(y) + ")"; }
}

public struct Vector3 {
	public float x, y, z;

	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	public Vector3(float x, float y) { this.x = x; this.y = y; z = 0; }

	public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
	public static Vector3 one { get { return new Vector3(1, 1, 1); } }
	public static Vector3 up { get { return new Vector3(0, 1, 0); } }
	public static Vector3 down { get { return new Vector3(0, -1, 0); } }
	public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
	public static Vector3 back { get { return new Vector3(0, 0, -1); } }
	public static Vector3 right { get { return new Vector3(1, 0, 0); } }
	public static Vector3 left { get { return new Vector3(-1, 0, 0); } }

	public float sqrMagnitude { get { return x * x + y * y + z * z; } }
	public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
	public Vector3 normalized {
		get {
			float m = magnitude;
			return m > 1e-5f ? this / m : zero;
		}
	}

	public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
	public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
	public static Vector3 Cross(Vector3 a, Vector3 b) {
		return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
	}
	public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp01(t); }
	public static float Angle(Vector3 from, Vector3 to) {
		double d = Math.Sqrt((double)from.sqrMagnitude * to.sqrMagnitude);
		if (d < 1e-15) return 0;
		return (float)(Math.Acos(Math.Clamp(Dot(from, to) / d, -1, 1)) * (180 / Math.PI));
	}
	// Component-wise product (Vector3.Scale); used by Transform.
	internal static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

	public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
	public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
	public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
	public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	public static Vector3 operator *(float d, Vector3 a) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
	public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 1e-10f; }
	public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

	public override bool Equals(object o) {
		if (!(o is Vector3)) return false;
		Vector3 v = (Vector3)o;
		return x.Equals(v.x) && y.Equals(v.y) && z.Equals(v.z);
	}
	public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2); }
	public override string ToString() { return "(" + Mathf.F2(x) + ", " + Mathf.F2(y) + ", " + Mathf.F2(z) + ")"; }
}

public struct Quaternion {
	public float x, y, z, w;

	public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

	public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

	public static Quaternion AngleAxis(float angle, Vector3 axis) {
		Vector3 n = axis.normalized;
		double h = angle * Math.PI / 360;
		float s = (float)Math.Sin(h);
		return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(h));
	}

	// Unity's order: z first, then x, then y.
	public static Quaternion Euler(float x, float y, float z) {
		return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
	}
	public static Quaternion Euler(Vector3 e) { return Euler(e.x, e.y, e.z); }

	public Vector3 eulerAngles {
		get {
			// Entries of the rotation matrix R = Ry * Rx * Rz.
			double qx = x, qy = y, qz = z, qw = w;
			double m02 = 2 * (qx * qz + qw * qy), m22 = 1 - 2 * (qx * qx + qy * qy), m12 = 2 * (qy * qz - qw * qx);
			double m10 = 2 * (qx * qy + qw * qz), m11 = 1 - 2 * (qx * qx + qz * qz);
			double cx = Math.Sqrt(m10 * m10 + m11 * m11), ax = Math.Atan2(-m12, cx);
			double az = cx > 1e-6 ? Math.Atan2(m10, m11) : 0, ay = Math.Atan2(m02, m22);
			if (cx < 1e-3) // near gimbal lock: y and z only count together, take y from that sum
				ay = Math.Atan2(-2 * (qx * qz - qw * qy), 1 - 2 * (qy * qy + qz * qz)) + (m12 < 0 ? az : -az);
			return new Vector3(Deg360(ax), Deg360(ay), Deg360(az));
		}
	}

	static float Deg360(double rad) {
		float d = Mathf.Repeat((float)(rad * (180 / Math.PI)), 360);
		return d >= 360 ? 0 : d;
	}

	public static Quaternion LookRotation(Vector3 forward) { return LookRotation(forward, Vector3.up); }
	public static Quaternion LookRotation(Vector3 forward, Vector3 up) {
		Vector3 f = forward.normalized;
		// A zero forward gives identity silently here; Unity also returns identity but logs that
		// the look rotation viewing vector is zero.
		if (f == Vector3.zero) return identity;
		Vector3 r = Vector3.Cross(up, f);
		if (r.sqrMagnitude < 1e-10f) // looking along up: pick another up
			r = Vector3.Cross(Mathf.Abs(f.y) > 0.5f ? new Vector3(0, 0, -Mathf.Sign(f.y)) : Vector3.up, f);
		r = r.normalized;
		Vector3 u = Vector3.Cross(f, r);
		// Matrix with columns r, u, f to quaternion.
		float tr = r.x + u.y + f.z;
		Quaternion q;
		if (tr > 0) {
			float s = Mathf.Sqrt(tr + 1) * 2;
			q = new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, 0.25f * s);
		} else if (r.x > u.y && r.x > f.z) {
			float s = Mathf.Sqrt(1 + r.x - u.y - f.z) * 2;
			q = new Quaternion(0.25f * s, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
		} else if (u.y > f.z) {
			float s = Mathf.Sqrt(1 + u.y - r.x - f.z) * 2;
			q = new Quaternion((u.x + r.y) / s, 0.25f * s, (f.y + u.z) / s, (f.x - r.z) / s);
		} else {
			float s = Mathf.Sqrt(1 + f.z - r.x - u.y) * 2;
			q = new Quaternion((f.x + r.z) / s, (f.y + u.z) / s, 0.25f * s, (r.y - u.x) / s);
		}
		return q;
	}

	public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

	public static Quaternion Slerp(Quaternion a, Quaternion b, float t) {
		t = Mathf.Clamp01(t);
		double d = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
		if (d < 0) { d = -d; b = new Quaternion(-b.x, -b.y, -b.z, -b.w); }
		double wa = 1 - t, wb = t;
		if (d < 0.9995) {
			double th = Math.Acos(d), s = Math.Sin(th);
			wa = Math.Sin((1 - t) * th) / s;
			wb = Math.Sin(t * th) / s;
		}
		Quaternion q = new Quaternion((float)(wa * a.x + wb * b.x), (float)(wa * a.y + wb * b.y),
			(float)(wa * a.z + wb * b.z), (float)(wa * a.w + wb * b.w));
		float m = Mathf.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
		return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
	}

	public static Quaternion operator *(Quaternion a, Quaternion b) {
		return new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
			a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
	}

	public static Vector3 operator *(Quaternion q, Vector3 v) {
		Vector3 u = new Vector3(q.x, q.y, q.z);
		Vector3 t = Vector3.Cross(u, v) * 2;
		return v + t * q.w + Vector3.Cross(u, t);
	}
}

public static class Mathf {
	public const float PI = (float)Math.PI;
	public const float Rad2Deg = 180f / PI;
	public const float Deg2Rad = PI / 180f;
	public const float Infinity = float.PositiveInfinity;

	public static float Abs(float f) { return Math.Abs(f); }
	public static int Abs(int i) { return Math.Abs(i); }
	public static float Sign(float f) { return f >= 0 ? 1 : -1; }
	public static float Min(float a, float b) { return a < b ? a : b; }
	public static int Min(int a, int b) { return a < b ? a : b; }
	public static float Max(float a, float b) { return a > b ? a : b; }
	public static int Max(int a, int b) { return a > b ? a : b; }
	public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
	public static int Clamp(int v, int min, int max) { return v < min ? min : v > max ? max : v; }
	public static float Clamp01(float v) { return Clamp(v, 0, 1); }
	public static float Sin(float f) { return (float)Math.Sin(f); }
	public static float Cos(float f) { return (float)Math.Cos(f); }
	public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
	public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
	public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
	public static float Repeat(float t, float length) {
		return Clamp(t - (float)Math.Floor(t / length) * length, 0, length);
	}
	public static float DeltaAngle(float current, float target) {
		float d = Repeat(target - current, 360);
		return d > 180 ? d - 360 : d;
	}
	public static float LerpAngle(float a, float b, float t) { return a + DeltaAngle(a, b) * Clamp01(t); }
	public static int RoundToInt(float f) { return (int)Math.Round(f); }

	internal static string F2(float f) { return f.ToString("F2", CultureInfo.InvariantCulture); }
}

public static class Random {
	static System.Random rng = new System.Random();

	/// <summary>
	/// Seeds System.Random, so a seed repeats this stub's own sequence, not the numbers Unity's
	/// generator gives for that seed.
	/// </summary>
	public static void InitState(int seed) { rng = new System.Random(seed); }
	// 0..1, both ends included.
	public static float value { get { return rng.Next(0x1000001) / (float)0x1000000; } }
	public static float Range(float min, float max) { return min + (max - min) * value; }
	public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
}

public struct Color {
	public float r, g, b, a;

	public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	public Color(float r, float g, float b) : this(r, g, b, 1) { }

	public static Color red { get { return new Color(1, 0, 0); } }
	public static Color green { get { return new Color(0, 1, 0); } }
	public static Color white { get { return new Color(1, 1, 1); } }
	public static Color yellow { get { return new Color(1, 0.92156863f, 0.015686275f); } }

	public static bool operator ==(Color p, Color q) {
		float dr = p.r - q.r, dg = p.g - q.g, db = p.b - q.b, da = p.a - q.a;
		return dr * dr + dg * dg + db * db + da * da < 1e-10f;
	}
	public static bool operator !=(Color p, Color q) { return !(p == q); }
	public override bool Equals(object o) { return o is Color && this == (Color)o; }
	public override int GetHashCode() { return r.GetHashCode() ^ (g.GetHashCode() << 2) ^ (b.GetHashCode() >> 2) ^ a.GetHashCode(); }
	public override string ToString() {
		return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
	}
}

public struct Rect {
	public float x, y, width, height;

	public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

	public float xMin { get { return x; } }
	public float yMin { get { return y; } }
	public float xMax { get { return x + width; } }
	public float yMax { get { return y + height; } }

	public bool Contains(Vector2 p) { return p.x >= xMin && p.x < xMax && p.y >= yMin && p.y < yMax; }
	public bool Contains(Vector3 p) { return Contains(new Vector2(p.x, p.y)); }
}

public struct Bounds {
	public Vector3 center, extents;

	public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }

	public Vector3 size { get { return extents * 2; } set { extents = value * 0.5f; } }
	public Vector3 min { get { return center - extents; } }
	public Vector3 max { get { return center + extents; } }

	public void Encapsulate(Vector3 p) {
		Vector3 a = min, b = max;
		a = new Vector3(Math.Min(a.x, p.x), Math.Min(a.y, p.y), Math.Min(a.z, p.z));
		b = new Vector3(Math.Max(b.x, p.x), Math.Max(b.y, p.y), Math.Max(b.z, p.z));
		center = (a + b) * 0.5f;
		extents = (b - a) * 0.5f;
	}
}

}
