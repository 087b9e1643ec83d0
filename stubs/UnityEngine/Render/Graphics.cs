// Stands in for the engine's UnityEngine.Graphics, LayerMask and UnityEngine.Rendering.CommandBuffer: accept draw calls, draw nothing.
using System;

namespace UnityEngine
{
	public static class Graphics
	{
		public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer, Camera camera)
		{
		}
	}

	public struct LayerMask
	{
		private static readonly string[] builtinLayers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

		// the engine's built-in layers; -1 for a name it does not know
		public static int NameToLayer(string layerName)
		{
			return layerName == "" ? -1 : Array.IndexOf(builtinLayers, layerName);
		}
	}
}

namespace UnityEngine.Rendering
{
	public class CommandBuffer
	{
		public void Clear()
		{
		}
	}
}
