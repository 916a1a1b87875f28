// Stands in for Unity's rendering holders (Mesh, Material, Renderer, Camera, Light, particles, Gizmos): they keep what is set, and draw nothing.
namespace UnityEngine
{
	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture2D : Object { }

	public class Material : Object
	{
		public Color color = Color.white;

		public Material(Shader shader) { }

		public void SetColor(string propertyName, Color color)
		{
			if (propertyName == "_Color") this.color = color;
		}
	}

	public class Mesh : Object
	{
		Vector3[] m_vertices = new Vector3[0];
		Vector3[] m_normals = new Vector3[0];
		Vector2[] m_uv = new Vector2[0];
		int[] m_triangles = new int[0];
		internal MeshFilter owner;

		// as Unity, the arrays are handed out and taken in as copies
		public Vector3[] vertices { get { return (Vector3[])m_vertices.Clone(); } set { m_vertices = (Vector3[])value.Clone(); } }
		public Vector3[] normals { get { return (Vector3[])m_normals.Clone(); } set { m_normals = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])m_uv.Clone(); } set { m_uv = (Vector2[])value.Clone(); } }
		public int[] triangles { get { return (int[])m_triangles.Clone(); } set { m_triangles = (int[])value.Clone(); } }
		public int vertexCount { get { return m_vertices.Length; } }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;

		// as Unity, the filter's own copy of its shared mesh (or a new one), made at first use
		public Mesh mesh
		{
			get
			{
				if (sharedMesh == null || sharedMesh.owner != this)
				{
					sharedMesh = sharedMesh == null ? new Mesh() : (Mesh)Instantiate(sharedMesh);
					sharedMesh.owner = this;
				}
				return sharedMesh;
			}
			set { sharedMesh = value; }
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
	}

	public class MeshRenderer : Renderer { }

	public class TrailRenderer : Renderer
	{
		public float time = 5f;
		public float endWidth;
	}

	public class ParticleSystem : Component
	{
		public float emissionRate = 10f;
		public float startSpeed = 5f;
		public float startSize = 1f;
		public float startLifetime = 5f;
	}

	public class Light : Behaviour
	{
		public float intensity = 1f;
		public float range = 10f;
	}

	public class Camera : Behaviour { }

	public static class RenderSettings
	{
		public static Color ambientLight;
	}

	public static class Gizmos
	{
		public static Color color;

		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawIcon(Vector3 center, string name) { }
	}
}
