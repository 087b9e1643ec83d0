// Stands in for the engine's UnityEngine.Material and Shader: hold what they are given.
using System;

namespace UnityEngine
{
	public class Material : Object
	{
		public Shader shader;
		public Texture mainTexture;

		// for the bundle format, which sets the fields after creating it
		public Material()
		{
		}

		public Material(Shader shader)
		{
			this.shader = shader;
		}
	}

	public class Shader : Object
	{
		internal Shader()
		{
		}

		// the stand-in has every shader: a new one with that name
		public static Shader Find(string name)
		{
			Shader s = new Shader();
			s.name = name;
			return s;
		}
	}
}
