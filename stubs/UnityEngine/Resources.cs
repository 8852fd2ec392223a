// Stand-in for the engine's Resources and assets: files under <game directory>/Resources; .json/.txt give a TextAsset, a .prefab placeholder a blank template (active, but in no scene).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		internal static Dictionary<string, Object> cache = new Dictionary<string, Object>();
		public static Object Load(string path)
		{
			if (cache.TryGetValue(path, out Object o) && o != null) return o;
			string b = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (File.Exists(b + ".json")) o = new TextAsset(File.ReadAllText(b + ".json"));
			else if (File.Exists(b + ".txt")) o = new TextAsset(File.ReadAllText(b + ".txt"));
			else if (File.Exists(b + ".prefab")) o = Driver.Prefab(path);
			else return null;
			o.name = Path.GetFileName(path);
			return cache[path] = o;
		}
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; }
		public override string ToString() => text;
	}

	public class AudioClip : Object { public float length; }
	public class Texture : Object { public virtual int width { get; set; } public virtual int height { get; set; } }
	public class Texture2D : Texture { public Texture2D(int width, int height) { this.width = width; this.height = height; } }
	public class Shader : Object { }

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; color = source.color; colors = new Dictionary<string, Color>(source.colors); name = source.name; }
		public void SetColor(string property, Color c) { if (property == "_Color") color = c; else colors[property] = c; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];
		public int[] triangles = new int[0];
		int[][] sub = { new int[0] };
		public int subMeshCount { get => sub.Length; set => Array.Resize(ref sub, value); }
		public void SetTriangles(int[] tris, int submesh) { sub[submesh] = tris; }
		public int[] GetTriangles(int submesh) => sub[submesh] ?? new int[0];
		public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; colors = new Color[0]; triangles = new int[0]; sub = new[] { new int[0] }; }
		/// <summary>
		/// Both recalculations have empty bodies here, unlike Unity, which rebuilds normals from
		/// the triangles and bounds from the vertices.
		/// </summary>
		public void RecalculateNormals() { }
		public void RecalculateBounds() { }
	}
}
