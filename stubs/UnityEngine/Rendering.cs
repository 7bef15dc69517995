// Stand-in for the Unity engine: renderers, materials, meshes, textures, particle systems and the camera. Nothing is
// drawn; each holds what the scripts set so that it can be read back.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		[SerializeField]
		internal Material sharedMaterial;
		bool m_OwnMaterial;

		// The renderer's own material: the shared one is copied on first use, as in Unity.
		public Material material
		{
			get
			{
				if (!m_OwnMaterial)
				{
					sharedMaterial = sharedMaterial != null ? sharedMaterial.Copy() : new Material();
					m_OwnMaterial = true;
				}
				return sharedMaterial;
			}
		}
	}

	public class Material : Object
	{
		internal Dictionary<string, Color> colors = new Dictionary<string, Color>();
		internal Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		internal Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

		internal Material Copy ()
		{
			return new Material { name = name, colors = new Dictionary<string, Color>(colors),
				offsets = new Dictionary<string, Vector2>(offsets), scales = new Dictionary<string, Vector2>(scales) };
		}

		public void SetTextureOffset (string propertyName, Vector2 offset)
		{
			offsets[propertyName] = offset;
		}

		public void SetTextureScale (string propertyName, Vector2 scale)
		{
			scales[propertyName] = scale;
		}

		public Color GetColor (string propertyName)
		{
			Color c;
			return colors.TryGetValue(propertyName, out c) ? c : Color.white;
		}

		public void SetColor (string propertyName, Color color)
		{
			colors[propertyName] = color;
		}
	}

	public class LineRenderer : Renderer
	{
		internal readonly Dictionary<int, Vector3> positions = new Dictionary<int, Vector3>();

		public void SetPosition (int index, Vector3 position)
		{
			positions[index] = position;
		}
	}

	public class ParticleSystemRenderer : Renderer
	{
		public Mesh mesh;
	}

	public class ParticleSystem : Component
	{
		bool m_Playing;

		public bool enableEmission = true;

		// An inactive object's particle system does not play.
		public bool isPlaying { get { return m_Playing && gameObject.ActiveInHierarchy; } }

		public void Play ()
		{
			if (gameObject.ActiveInHierarchy)
				m_Playing = true;
		}

		public void Simulate (float t, bool withChildren)
		{
		}
	}

	public class Mesh : Object
	{
		public int subMeshCount = 1;
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
		public Texture2D (int width, int height)
		{
		}
	}

	// A plain orthographic camera (size 5: ten units high) looking along its forward axis; the screen is Screen.width x
	// Screen.height pixels.
	public class Camera : Behaviour
	{
		float UnitsPerPixel { get { return 10f / Screen.height; } }

		public Vector3 ScreenToWorldPoint (Vector3 position)
		{
			var local = new Vector3((position.x - Screen.width / 2f) * UnitsPerPixel, (position.y - Screen.height / 2f) * UnitsPerPixel, position.z);
			return transform.position + transform.rotation.Rotate(local);
		}

		public Vector3 WorldToScreenPoint (Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation).Rotate(position - transform.position);
			return new Vector3(local.x / UnitsPerPixel + Screen.width / 2f, local.y / UnitsPerPixel + Screen.height / 2f, local.z);
		}
	}
}
