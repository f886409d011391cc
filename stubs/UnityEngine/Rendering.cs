// Stand-in for the Unity engine's rendering types (not Unity): renderers, materials, sprites and cameras hold state; nothing is drawn.
using System;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
		public Material(Material source) { name = source.name; color = source.color; }
		// Host side (not Unity API): a placeholder material by name.
		public Material(string name) { this.name = name; }
	}

	public class Sprite : Object
	{
		// Host side (not Unity API): a placeholder sprite by name.
		public Sprite(string name) { this.name = name; }
	}

	public class Renderer : Component
	{
		bool on = true;
		[SerializeField] Material[] shared = new Material[0];
		[NonSerialized] bool instanced;
		public bool enabled { get => on; set => on = value; }
		public Material[] sharedMaterials { get => (Material[])shared.Clone(); set { shared = value ?? new Material[0]; instanced = false; } }
		public Material sharedMaterial { get => shared.Length > 0 ? shared[0] : null; set => sharedMaterials = new[] { value }; }
		// As in Unity, reading materials gives this renderer its own copies first.
		public Material[] materials
		{
			get
			{
				if (!instanced) { for (int i = 0; i < shared.Length; i++) if (shared[i] != null) shared[i] = new Material(shared[i]); instanced = true; }
				return (Material[])shared.Clone();
			}
			set { shared = value ?? new Material[0]; instanced = true; }
		}
		public Material material { get { Material[] m = materials; return m.Length > 0 ? m[0] : null; } set => materials = new[] { value }; }
	}

	public class MeshRenderer : Renderer { }

	public class CanvasRenderer : Component
	{
		Color color = Color.white;
		public void SetAlpha(float alpha) { color.a = alpha; }
		public float GetAlpha() => color.a;
		public void SetColor(Color c) { color = c; }
		public Color GetColor() => color;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f;
		public int pixelWidth => Screen.width;
		public int pixelHeight => Screen.height;
		// First enabled camera on an active object tagged MainCamera, else the first enabled camera.
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (GameObject go in Host.AllGameObjects(false))
					foreach (Camera c in go.GetComponents<Camera>())
					{
						if (!c.enabled) continue;
						if (go.tag == "MainCamera") return c;
						if (first == null) first = c;
					}
				return first;
			}
		}
		float Focal => Screen.height * 0.5f / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

		// Pinhole projection: pixels from the bottom-left corner, z = depth in front of the camera.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float z = Mathf.Abs(l.z) < 1e-6f ? 1e-6f : l.z, f = Focal;
			return new Vector3(Screen.width * 0.5f + f * l.x / z, Screen.height * 0.5f + f * l.y / z, l.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float f = Focal;
			Vector3 l = new Vector3((position.x - Screen.width * 0.5f) * position.z / f, (position.y - Screen.height * 0.5f) * position.z / f, position.z);
			return transform.position + transform.rotation * l;
		}
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			return new Ray(near, near - transform.position);
		}
	}

	public static class RectTransformUtility
	{
		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => cam == null ? new Vector2(worldPoint.x, worldPoint.y) : (Vector2)cam.WorldToScreenPoint(worldPoint);
	}

	// Editor drawing aids: nothing is drawn here.
	public static class Gizmos
	{
		public static Color color = Color.white;
		public static void DrawRay(Vector3 from, Vector3 direction) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}
}
