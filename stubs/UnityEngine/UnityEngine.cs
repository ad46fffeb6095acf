// A stand-in for the Unity engine: only the members this project calls, each working out its result.
// MonoBehaviour.frame() runs one engine frame; Input and Screen are set by whoever runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}
	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static implicit operator N.Vector3(Vector3 v) { return new N.Vector3(v.x, v.y, v.z); }
		public static implicit operator Vector3(N.Vector3 v) { return new Vector3(v.X, v.Y, v.Z); }
		public override string ToString() {
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}
	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		N.Quaternion n { get { return new N.Quaternion(x, y, z, w); } }
		static Quaternion of(N.Quaternion q) { return new Quaternion(q.X, q.Y, q.Z, q.W); }
		public static Quaternion Euler(float x, float y, float z) {
			return of(N.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad));
		}
		public static Quaternion operator *(Quaternion a, Quaternion b) { return of(a.n * b.n); }
		public static Vector3 operator *(Quaternion q, Vector3 v) { return N.Vector3.Transform(v, q.n); }
		public static bool operator ==(Quaternion a, Quaternion b) { return N.Quaternion.Dot(a.n, b.n) > 0.999999f; }
		public static bool operator !=(Quaternion a, Quaternion b) { return !(a == b); }
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) { return of(N.Quaternion.Slerp(a.n, b.n, t)); }
		public static float Angle(Quaternion a, Quaternion b) {
			return (float)(Math.Acos(Math.Min(Math.Abs(N.Quaternion.Dot(a.n, b.n)), 1f)) * 360 / Math.PI);
		}
		/* the inverse of Euler: x from the matrix's (1,2), y and z from its rows beside; z is 0 at x = +-90 */
		public Vector3 eulerAngles { get {
			double m12 = 2 * (y * z - w * x), ex = Math.Asin(Math.Clamp(-m12, -1, 1)), ey, ez = 0;
			if (Math.Abs(m12) < 0.99999) {
				ey = Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
				ez = Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
			} else ey = Math.Atan2(2 * (w * y - x * z), 1 - 2 * (y * y + z * z));
			return new Vector3(deg(ex), deg(ey), deg(ez));
		} }
		static float deg(double r) { return (float)((r * 180 / Math.PI % 360 + 360) % 360); }
	}
	public static class Mathf {
		public const float Deg2Rad = (float)Math.PI / 180;
		public static float Tan(float f) { return (float)Math.Tan(f); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Atan(float f) { return (float)Math.Atan(f); }
		public static float Max(float a, float b) { return Math.Max(a, b); }
		public static float Min(float a, float b) { return Math.Min(a, b); }
	}
	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}
	public struct Ray {
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = N.Vector3.Normalize(direction); }
	}
	public struct RaycastHit {
		public float distance;
		public Collider collider;
	}
	public class Transform {
		public Transform parent;
		public Vector3 localPosition;
		public Quaternion localRotation = new Quaternion(0, 0, 0, 1);
		public Vector3 position { get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; } }
		public Quaternion rotation { get { return parent == null ? localRotation : parent.rotation * localRotation; } }
	}
	public class GameObject {
		public string name;
		public Transform transform = new Transform();
		List<Component> comps = new List<Component>();
		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			comps.Add(c);
			c.added();
			return c;
		}
		public T GetComponent<T>() where T : Component {
			foreach (Component c in comps)
				if (c is T t) return t;
			return null;
		}
	}
	public class Component {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		internal virtual void added() {}
	}
	public class Material { public string name; }
	public class GUISkin {}
	public class Mesh {
		public Vector3[] vertices;
		public Vector2[] uv;
		public int[] triangles;
	}
	public class MeshFilter : Component { public Mesh mesh; }
	public class MeshRenderer : Component {
		public Material[] materials = {};
		/// <summary>
		/// Both get and set use the array as it is, unlike Unity, whose material getter returns a
		/// copy of the material for this renderer.
		/// </summary>
		public Material material { get { return materials[0]; } set { materials = new Material[] { value }; } }
	}
	public class Collider : Component {}
	public class MeshCollider : Collider {
		public static List<MeshCollider> all = new List<MeshCollider>();
		public Mesh sharedMesh;
		internal override void added() {
			sharedMesh = gameObject.GetComponent<MeshFilter>()?.mesh;
			all.Add(this);
		}
	}
	public class Camera : Component {
		public static Camera main;
		public float fieldOfView = 60f;
		/// <summary>
		/// The first Camera added becomes main, unlike Unity, which looks for the MainCamera tag.
		/// </summary>
		internal override void added() { main ??= this; }
		public Ray ScreenPointToRay(Vector3 p) {
			float t = Mathf.Tan(0.5f * fieldOfView * Mathf.Deg2Rad);
			Vector3 d = new Vector3((2 * p.x / Screen.width - 1) * t * Screen.width / Screen.height, (2 * p.y / Screen.height - 1) * t, 1);
			// The ray starts at the camera position, unlike Unity, where it starts on the near
			// clip plane.
			return new Ray(transform.position, transform.rotation * d);
		}
	}
	public static class Physics {
		/* Moller-Trumbore against every triangle of every MeshCollider, in world space; the nearest hit of each */
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) {
			List<RaycastHit> hits = new List<RaycastHit>();
			N.Vector3 o = ray.origin, d = ray.direction;
			foreach (MeshCollider c in MeshCollider.all) {
				Mesh m = c.sharedMesh;
				Vector3 at = c.transform.position;
				Quaternion r = c.transform.rotation;
				float best = float.PositiveInfinity;
				for (int i = 0; m != null && i < m.triangles.Length; i += 3) {
					N.Vector3 a = world(at, r, m, i), e1 = world(at, r, m, i + 1) - a, e2 = world(at, r, m, i + 2) - a;
					N.Vector3 p = N.Vector3.Cross(d, e2), s = o - a, q = N.Vector3.Cross(s, e1);
					float det = N.Vector3.Dot(e1, p), u = N.Vector3.Dot(s, p) / det, v = N.Vector3.Dot(d, q) / det;
					float t = N.Vector3.Dot(e2, q) / det;
					// Triangles are hit from either side, unlike Unity, whose raycasts miss
					// mesh-collider backfaces by default.
					if (det != 0 && u >= 0 && v >= 0 && u + v <= 1 && t >= 0 && t < best) best = t;
				}
				if (best <= maxDistance) hits.Add(new RaycastHit { distance = best, collider = c });
			}
			return hits.ToArray();
		}
		static N.Vector3 world(Vector3 at, Quaternion r, Mesh m, int i) {
			return at + r * m.vertices[m.triangles[i]];
		}
	}
	public static class Screen { public static int width = 1024, height = 768; }
	/// <summary>
	/// Fixed at 1/60 of a second, unlike Unity, which measures each frame.
	/// </summary>
	public static class Time { public static float deltaTime = 1f / 60; }
	public static class Input {
		public static HashSet<string> keys = new HashSet<string>();
		public static bool held;
		public static Vector3 mousePosition;
		internal static bool down, was;
		public static bool GetKey(string k) { return keys.Contains(k); }
		public static bool GetMouseButtonDown(int b) { return b == 0 && down; }
	}
	public static class GUI {
		public static GUISkin skin;
		public static List<string> boxes = new List<string>();
		static bool over(Rect r) {
			float x = Input.mousePosition.x, y = Screen.height - Input.mousePosition.y;
			return r.x <= x && x < r.x + r.width && r.y <= y && y < r.y + r.height;
		}
		/// <summary>
		/// Reports the press, unlike Unity, whose button fires on release over it.
		/// </summary>
		public static bool Button(Rect r, string text) { return Input.down && over(r); }
		public static bool RepeatButton(Rect r, string text) { return Input.held && over(r); }
		/// <summary>
		/// Records the text and draws nothing.
		/// </summary>
		public static void Box(Rect r, string text) { boxes.Add(text); }
	}
	public class MonoBehaviour : Component {
		static List<MonoBehaviour> all = new List<MonoBehaviour>();
		List<IEnumerator> cos = new List<IEnumerator>();
		bool started;
		internal override void added() { all.Add(this); }
		public void StartCoroutine(IEnumerator e) { if (e.MoveNext()) cos.Add(e); }
		public void StopCoroutine(IEnumerator e) { cos.Remove(e); }
		void call(string name) {
			GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
		}
		/* one frame as Unity runs it: Start once, Update, one step of each coroutine, OnGUI */
		public static void frame() {
			Input.down = Input.held && !Input.was;
			Input.was = Input.held;
			GUI.boxes.Clear();
			MonoBehaviour[] bs = all.ToArray();
			foreach (MonoBehaviour b in bs)
				if (!b.started) { b.started = true; b.call("Start"); }
			foreach (MonoBehaviour b in bs) b.call("Update");
			foreach (MonoBehaviour b in bs)
				foreach (IEnumerator e in b.cos.ToArray())
					if (!e.MoveNext()) b.cos.Remove(e);
			// OnGUI runs once per frame, unlike Unity, which calls it for each GUI event.
			foreach (MonoBehaviour b in bs) b.call("OnGUI");
		}
	}
}
