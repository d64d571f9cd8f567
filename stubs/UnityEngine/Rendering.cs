// Stand-in for the Unity engine: GL (records quads instead of drawing), materials, textures and settings.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Texture : Object { }


	public class Mesh : Object { }

	/// <summary>Named after its shader until renamed; SetPass makes it the pass GL records under.</summary>
	public class Material : Object
	{
		public Material(Shader shader) { name = shader?.name ?? ""; }

		public void SetInt(string property, int value) { }

		public void SetTexture(string property, Texture value) { }

		public bool SetPass(int pass)
		{
			GL.pass = name;
			return true;
		}
	}

	public static class Resources
	{
		/// <summary>A blank texture named by the path for texture types, null for anything else.</summary>
		public static T Load<T>(string path) where T : Object
		{
			return typeof(T) == typeof(Texture) ? (T)(Object)new Texture { name = path } : null;
		}
	}

	/// <summary>Immediate-mode drawing: each primitive is recorded as quads with its material pass and transformed corners.</summary>
	public static class GL
	{
		public const int TRIANGLE_STRIP = 5;

		/// <summary>One drawn quad (or a lone triangle: three corners).</summary>
		public sealed class DrawnQuad
		{
			public string material;
			public Vector3[] corners;
		}

		/// <summary>Everything drawn since the last BeginFrame.</summary>
		public static readonly List<DrawnQuad> frameQuads = new List<DrawnQuad>();

		internal static string pass = "none";
		static Matrix4x4 model = Matrix4x4.identity;
		static readonly Stack<Matrix4x4> saved = new Stack<Matrix4x4>();
		static readonly List<Vector3> vertices = new List<Vector3>();
		static int mode;

		public static void BeginFrame() => frameQuads.Clear();

		public static void PushMatrix() => saved.Push(model);

		public static void PopMatrix()
		{
			if (saved.Count > 0) model = saved.Pop();
		}

		/// <summary>Replaces the model matrix, as Unity does.</summary>
		public static void MultMatrix(Matrix4x4 m) => model = m;

		public static void Begin(int primitive)
		{
			mode = primitive;
			vertices.Clear();
		}

		public static void Color(Color c) { }

		public static void TexCoord2(float x, float y) { }

		public static void Vertex3(float x, float y, float z) => vertices.Add(model.MultiplyPoint3x4(new Vector3(x, y, z)));

		public static void End()
		{
			int n = vertices.Count;
			if (mode == TRIANGLE_STRIP) {
				for (int i = 0; i + 3 < n; i += 2) record(i, 4);
				if (n >= 3 && n % 2 == 1) record(n - 3, 3);
			}
			vertices.Clear();
		}

		static void record(int start, int count)
		{
			frameQuads.Add(new DrawnQuad { material = pass, corners = vertices.GetRange(start, count).ToArray() });
		}
	}

	public static class QualitySettings
	{
		public static int vSyncCount { get; set; }
	}

	public static class Application
	{
		public static int targetFrameRate { get; set; }
	}

	public static class Screen
	{
		public static int width { get; set; } = 960;
		public static int height { get; set; } = 640;
	}

}

namespace UnityEngine.Rendering
{
	public enum BlendMode { SrcAlpha = 5, OneMinusSrcAlpha = 10 }

	public enum CullMode { Off = 0 }
}
