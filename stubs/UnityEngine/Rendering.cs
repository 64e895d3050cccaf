// Stand-in for the Unity engine (UnityEngine, Unity 3.5/4 API): camera projection, raycasts against
// box colliders, and renderers, materials, textures, trails, lines and GUI textures that keep what is
// set on them. Nothing is drawn: the player program prints the screen as text.
using System;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Keeps renderer, material, texture, trail, line and GUI settings as plain data, and computes
	/// camera projections and ray hits. Camera.ScreenPointToRay builds rays, and Physics.Raycast
	/// tests them against the box colliders of active scene objects with a slab test.
	/// </summary>
	public class Texture : Object { }
	public class Texture2D : Texture { }

	public class Material : Object
	{
		private readonly System.Collections.Generic.Dictionary<string, Color> mColors = new System.Collections.Generic.Dictionary<string, Color>();
		public Material() { }
		internal Material(Material source) { mainTexture = source.mainTexture; foreach (var c in source.mColors) { mColors[c.Key] = c.Value; } }
		public Texture mainTexture { get; set; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public void SetColor(string propertyName, Color color) { mColors[propertyName] = color; }
		internal Color GetColor(string propertyName) { Color c; return mColors.TryGetValue(propertyName, out c) ? c : Color.white; }
	}

	public class Renderer : Component
	{
		// A clone starts from the original's materials (Unity's sharedMaterials); .material gives it its own copies.
		private Material[] mShared;
		[NonSerialized] private Material[] mMaterials;
		public Material material { get { return materials[0]; } set { materials[0] = value; } }
		public Material[] materials
		{
			get
			{
				if (mMaterials == null) {
					mMaterials = mShared != null ? mShared.Select(m => new Material(m)).ToArray() : new Material[] { new Material(), new Material() };
					mShared = mMaterials;
				}
				return mMaterials;
			}
		}
	}

	public class TrailRenderer : Renderer
	{
		public float time { get; set; }
		public float startWidth { get; set; }
		public float endWidth { get; set; }
	}

	public class LineRenderer : Renderer
	{
		internal Vector3[] mPositions = new Vector3[2];
		public void SetPosition(int index, Vector3 position) { mPositions[index] = position; }
	}

	public class GUITexture : Behaviour
	{
		public Texture texture { get; set; }
		public Rect pixelInset { get; set; }
	}

	public class Collider : Component
	{
		private bool mEnabled = true;
		public bool enabled { get { return mEnabled; } set { mEnabled = value; } }
	}

	// An axis-aligned box in the object's own space.
	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
	}

	public struct Ray
	{
		internal Vector3 origin, direction;
		internal Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		internal float distance;
		public Transform transform { get; internal set; }
	}

	public static class Physics
	{
		/// <summary>
		/// Only BoxColliders are tested, and a ray that starts inside a box hits it at distance 0.
		/// Unity tests every collider type and does not detect colliders that contain the ray's
		/// origin.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			float best = float.MaxValue;
			foreach (BoxCollider box in Engine.SceneObjects.Where(o => o.mActive).SelectMany(o => o.mComponents.OfType<BoxCollider>()).ToArray()) {
				float d;
				if (box.enabled && Hit(box, ray, out d) && d < best) {
					best = d;
					hitInfo.distance = d;
					hitInfo.transform = box.transform;
				}
			}
			return best < float.MaxValue;
		}

		// Slab test in the box's local space.
		private static bool Hit(BoxCollider box, Ray ray, out float distance)
		{
			Transform t = box.transform;
			Vector3 s = t.lossyScale;
			distance = 0f;
			if (s.x == 0f || s.y == 0f || s.z == 0f) { return false; }
			Vector3 o = t.InverseTransformPoint(ray.origin) - box.center;
			Vector3 d = t.InverseTransformPoint(ray.origin + ray.direction) - box.center - o;
			float tmin = 0f, tmax = float.MaxValue;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, hs = { box.size.x / 2f, box.size.y / 2f, box.size.z / 2f };
			distance = 0f;
			for (int i = 0; i < 3; i++) {
				if (Math.Abs(ds[i]) < 1e-8f) {
					if (os[i] < -hs[i] || os[i] > hs[i]) { return false; }
					continue;
				}
				float t1 = (-hs[i] - os[i]) / ds[i], t2 = (hs[i] - os[i]) / ds[i];
				tmin = Math.Max(tmin, Math.Min(t1, t2));
				tmax = Math.Min(tmax, Math.Max(t1, t2));
				if (tmin > tmax) { return false; }
			}
			distance = tmin;
			return true;
		}
	}

	// Perspective (field of view 60) or orthographic projection from the camera's transform.
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 240f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;

		private float HalfHeight(float depth) { return orthographic ? orthographicSize : depth * (float)Math.Tan(fieldOfView * Math.PI / 360.0); }
		private float Aspect { get { return Screen.width / (float)Screen.height; } }

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = HalfHeight(v.z);
			return new Vector3((v.x / (h * Aspect) + 1f) * 0.5f * Screen.width, (v.y / h + 1f) * 0.5f * Screen.height, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float h = HalfHeight(position.z);
			Vector3 local = new Vector3((position.x / Screen.width * 2f - 1f) * h * Aspect, (position.y / Screen.height * 2f - 1f) * h, position.z);
			return transform.position + transform.rotation * local;
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 far = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane + 1f));
			return new Ray(near, (far - near).normalized);
		}
	}
}
