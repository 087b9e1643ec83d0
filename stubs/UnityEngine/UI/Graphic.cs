// Stands in for the engine's UnityEngine.UI Graphic, Text, Image, GraphicRaycaster, ScrollRect: hold their values; Text reports what it shows.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";

		// the stand-in's drawing: the shown string goes to the frame's drawn strings
		private void LateUpdate()
		{
			if (isActiveAndEnabled && !string.IsNullOrEmpty(text))
				StandIn.AddDrawnString(text);
		}
	}

	public class Image : Graphic
	{
	}

	public class RawImage : Graphic
	{
		public Texture texture;
	}

	public class GraphicRaycaster : UIBehaviour
	{
	}

	public class ScrollRect : UIBehaviour
	{
		public RectTransform content;
	}
}
