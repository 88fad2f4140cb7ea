// Stand-in for the Unity engine: renderers, meshes, materials, textures and the GUI elements.
// Nothing draws pixels: the host records what would be on the screen.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		public static Shader Find(string name)
		{
			Shader s = new Shader();
			s.name = name;
			return s;
		}
	}

	/// Named properties: colours, floats and textures.
	public class Material : Object
	{
		readonly Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();
		readonly Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();

		public Vector2 mainTextureOffset;

		public Material(Shader shader) { name = shader != null ? shader.name : ""; }

		public Material(Material source)
		{
			name = source.name;
			mainTextureOffset = source.mainTextureOffset;
			m_colors = new Dictionary<string, Color>(source.m_colors);
			m_floats = new Dictionary<string, float>(source.m_floats);
			m_textures = new Dictionary<string, Texture>(source.m_textures);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		public Color GetColor(string propertyName)
		{
			Color c;
			return m_colors.TryGetValue(propertyName, out c) ? c : Color.clear;
		}
		public void SetColor(string propertyName, Color color) { m_colors[propertyName] = color; }

		public float GetFloat(string propertyName)
		{
			float f;
			return m_floats.TryGetValue(propertyName, out f) ? f : 0;
		}
		public void SetFloat(string propertyName, float value) { m_floats[propertyName] = value; }

		public Texture GetTexture(string propertyName)
		{
			Texture t;
			return m_textures.TryGetValue(propertyName, out t) ? t : null;
		}
		public void SetTexture(string propertyName, Texture texture) { m_textures[propertyName] = texture; }
	}

	public class Mesh : Object
	{
		readonly List<int[]> m_submeshes = new List<int[]> { new int[0] };

		public int subMeshCount
		{
			get { return m_submeshes.Count; }
			set
			{
				while (m_submeshes.Count < value)
					m_submeshes.Add(new int[0]);
				if (m_submeshes.Count > value)
					m_submeshes.RemoveRange(value, m_submeshes.Count - value);
			}
		}

		public int[] GetTriangles(int submesh) { return (int[])m_submeshes[submesh].Clone(); }
		public void SetTriangles(int[] triangles, int submesh) { m_submeshes[submesh] = (int[])triangles.Clone(); }
		public void RecalculateBounds() { }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] m_materials = new Material[0];
		bool m_instanced;

		public Material sharedMaterial
		{
			get { return m_materials.Length > 0 ? m_materials[0] : null; }
			set { m_materials = new[] { value }; m_instanced = false; }
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])m_materials.Clone(); }
			set { m_materials = (Material[])value.Clone(); }
		}

		/// This renderer's own copy of its first material, made on first use.
		public Material material
		{
			get
			{
				if (!m_instanced && sharedMaterial != null) {
					m_materials[0] = new Material(sharedMaterial);
					m_instanced = true;
				}
				return sharedMaterial;
			}
			set { sharedMaterial = value; m_instanced = true; }
		}

		/// The world axis-aligned box around the transform's unit box (scaled and rotated).
		public Bounds bounds { get { return transform.WorldBox(Vector3.zero, Vector3.one); } }
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
	}

	public class Texture : Object
	{
		protected int m_width, m_height;
		public virtual int width { get { return m_width; } }
		public virtual int height { get { return m_height; } }
	}

	/// A blank placeholder of some size.
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { m_width = width; m_height = height; }
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { m_width = width; m_height = height; }
	}

	/// Plays until stopped; there are no frames.
	public class MovieTexture : Texture
	{
		bool m_playing;
		public bool isPlaying { get { return m_playing; } }
		public void Play() { m_playing = true; }
		public void Stop() { m_playing = false; }
	}

	public class Font : Object { }

	/// A GUITexture or GUIText: its transform's position x,y is the viewport point of its centre
	/// and its scale x,y the viewport size.
	public class GUIElement : Behaviour
	{
		/// The pixel rect, origin at the bottom left.
		internal Rect ScreenRect()
		{
			Vector3 p = transform.position, s = transform.lossyScale;
			float w = s.x * Screen.width, h = s.y * Screen.height;
			return new Rect(p.x * Screen.width - w / 2, p.y * Screen.height - h / 2, w, h);
		}
	}

	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}

	public class GUIText : GUIElement
	{
		public string text = "";
		public Color color = Color.white;
		public Font font;
		public int fontSize;
	}
}
