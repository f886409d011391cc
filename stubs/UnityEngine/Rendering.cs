// Stand-in for the Unity engine's rendering types (not Unity): renderers, materials, sprites and cameras hold state; nothing is drawn.
using System;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
		public Material(Material source) { name = source.name; color = source.color; }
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
	}

	public class MeshRenderer : Renderer { }

	public class CanvasRenderer : Component
	{
		Color color = Color.white;
		public void SetAlpha(float alpha) { color.a = alpha; }
		public float GetAlpha() => color.a;
		internal void SetColor(Color c) { color = c; }
		internal Color GetColor() => color;
	}

	public class Camera : Behaviour
	{
		float fieldOfView = 60f;
		float Focal => Screen.height * 0.5f / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

		// Pinhole projection: pixels from the bottom-left corner, z = depth in front of the camera.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float z = Mathf.Abs(l.z) < 1e-6f ? 1e-6f : l.z, f = Focal;
			return new Vector3(Screen.width * 0.5f + f * l.x / z, Screen.height * 0.5f + f * l.y / z, l.z);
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
	}
}
