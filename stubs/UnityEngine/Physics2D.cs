// Stand-in for the engine's 2D scene parts: Camera, renderers, box colliders and point queries, layers, particle emitters.
using System.Linq;

namespace UnityEngine
{
	/// <summary>An orthographic camera centred on its position; the view is 2 x orthographicSize high, as wide as the screen's aspect.</summary>
	public class Camera : Behaviour
	{
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5;

		/// <summary>The enabled camera on the first active object tagged MainCamera.</summary>
		public static Camera main => EngineHost.components.OfType<Camera>()
			.FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera" && c.gameObject.activeInHierarchy);

		float HalfWidth => orthographicSize * Screen.width / Screen.height;

		/// <summary>Screen pixels (y from the bottom) to world units.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * HalfWidth, c.y + (p.y / Screen.height * 2 - 1) * orthographicSize, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 c = transform.position;
			return new Vector3(((w.x - c.x) / HalfWidth + 1) / 2 * Screen.width, ((w.y - c.y) / orthographicSize + 1) / 2 * Screen.height, w.z - c.z);
		}
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public Material[] materials { get; set; } = new[] { new Material() };
		public Material material { get => materials[0]; set => materials[0] = value; }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public int sortingOrder { get; set; }
	}

	public class Collider2D : Behaviour
	{
		internal virtual bool OverlapPoint(Vector2 p) => false;
	}

	/// <summary>A box around the object's position (plus offset), scaled by the object's lossy scale.</summary>
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;
		public Vector2 offset { get; set; }

		internal override bool OverlapPoint(Vector2 p)
		{
			Vector3 s = transform.lossyScale, c = transform.position + Vector3.Scale(offset, s);
			float hw = Mathf.Abs(size.x * s.x) / 2, hh = Mathf.Abs(size.y * s.y) / 2;
			return p.x >= c.x - hw && p.x <= c.x + hw && p.y >= c.y - hh && p.y <= c.y + hh;
		}
	}

	public static class Physics2D
	{
		/// <summary>Active, enabled colliders holding the point, topmost first (higher sortingOrder of the object's SpriteRenderer, then the later made).</summary>
		public static Collider2D[] OverlapPointAll(Vector2 point) => EngineHost.components.OfType<Collider2D>()
			.Where(c => c.enabled && c.gameObject.activeInHierarchy && c.OverlapPoint(point))
			.OrderByDescending(c => c.GetComponent<SpriteRenderer>()?.sortingOrder ?? int.MinValue).ThenByDescending(c => c.id)
			.ToArray();
	}

	public static class LayerMask
	{
		static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

		/// <summary>The engine's built-in layers; -1 for any other name.</summary>
		public static int NameToLayer(string layerName) => layerName == "" ? -1 : System.Array.IndexOf(builtIn, layerName);
	}

	public class ParticleEmitter : Component
	{
		public bool emit { get; set; } = true;
	}
}
