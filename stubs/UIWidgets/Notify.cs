// Stands in for the UI Widgets add-on's Notify: the pool of slide-up spacers that notifications
// reuse once their collapse animation is over.
using System.Collections.Generic;
using UnityEngine;

namespace UIWidgets
{
	public class Notify : MonoBehaviour
	{
		private static readonly Stack<RectTransform> freeSlides = new Stack<RectTransform>();

		// a collapsed spacer goes back to the pool
		public static void FreeSlide(RectTransform rect)
		{
			if (rect != null && !freeSlides.Contains(rect))
				freeSlides.Push(rect);
		}
	}
}
