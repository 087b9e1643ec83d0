// Stands in for the tweening/performance add-on's frame-rate graph (DentedPixelPerformance.FPSGraphC): a
// component the game shows and hides; it keeps the last frame rate instead of drawing a graph.
using UnityEngine;

namespace DentedPixelPerformance
{
	public class FPSGraphC : MonoBehaviour
	{
		public float fps;

		public void Update()
		{
			if (Time.unscaledDeltaTime > 0f)
				fps = 1f / Time.unscaledDeltaTime;
		}
	}
}

namespace DentedPixel
{
	// the add-on's own namespace, which the game names in a using directive only
	public static class LeanDummy
	{
	}
}
