// Stand-in for the engine's Camera (orthographic: screen pixels map linearly to world units around the camera), Physics.Raycast and colliders.
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic = true;
		// half the screen height in world units: 400 gives one world unit per pixel
		public float orthographicSize = 400;
		public float nearClipPlane = 0.3f, farClipPlane = 1000, depth, fieldOfView = 60;
		public int cullingMask = -1;
		public Color backgroundColor;

		public static Camera[] allCameras => Driver.Live().Where(g => g.Running).SelectMany(g => g.components.OfType<Camera>()).Where(c => c.enabled).OrderBy(c => c.depth).ToArray();

		float Unit => orthographicSize * 2 / Screen.height;
		// screen z is the distance in front of the camera, which looks along +z
		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			Vector3 p = transform.position;
			return new Vector3(p.x + (s.x - Screen.width / 2f) * Unit, p.y + (s.y - Screen.height / 2f) * Unit, p.z + s.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 p = transform.position;
			return new Vector3((w.x - p.x) / Unit + Screen.width / 2f, (w.y - p.y) / Unit + Screen.height / 2f, w.z - p.z);
		}
		public Ray ScreenPointToRay(Vector3 s) => new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane)), Vector3.forward);
	}

	public class Collider : Component
	{
		public bool enabled = true;
		internal virtual bool Hit(Ray ray, out float distance) { distance = 0; return false; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		// no mesh to fit, so a new box is half a unit wide: a bun of scale s (SpriteBun.Start widens it 150 times) then covers 75 s, inside its cell
		public Vector3 size = new Vector3(0.5f, 0.5f, 0.5f);
		public Vector3 extents { get => size * 0.5f; set => size = value * 2; }

		// the world box (rotation ignored); a ray starting inside the box does not hit it, as in the engine
		internal override bool Hit(Ray ray, out float distance)
		{
			Vector3 c = transform.TransformPoint(center), s = Vector3.Scale(size, transform.lossyScale) * 0.5f;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			distance = 0;
			for (int i = 0; i < 3; i++)
			{
				float o = ray.origin[i], d = ray.direction[i], lo = c[i] - Mathf.Abs(s[i]), hi = c[i] + Mathf.Abs(s[i]);
				if (d == 0) { if (o < lo || o > hi) return false; continue; }
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				near = Mathf.Max(near, Mathf.Min(t1, t2));
				far = Mathf.Min(far, Mathf.Max(t1, t2));
			}
			distance = near;
			return near <= far && near >= 0;
		}
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~4;
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hit = default;
			float best = distance;
			foreach (GameObject g in Driver.Live().Where(g => g.Running && (layerMask & (1 << g.layer)) != 0).ToList())
				foreach (Collider c in g.components.OfType<Collider>())
					if (c.enabled && c.Hit(ray, out float d) && d <= best && (hit.collider == null || d < best))
					{
						best = d;
						hit = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
					}
			return hit.collider != null;
		}
		public static bool Raycast(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) => Raycast(ray, out _, distance, layerMask);
	}
}
