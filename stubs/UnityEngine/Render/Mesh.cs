// Stands in for the engine's UnityEngine.Mesh: holds vertices, uvs, colours and triangles; draws nothing.
using System;

namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];
		public int[] triangles = new int[0];

		public void Clear()
		{
			vertices = new Vector3[0];
			uv = new Vector2[0];
			colors = new Color[0];
			triangles = new int[0];
		}
	}
}
