// Stands in for the engine's UnityEngine.Display: the list of attached monitors. The stand-in has
// one display, the window the host runs in.
using System;

namespace UnityEngine
{
	public class Display
	{
		public static Display[] displays = new Display[] { new Display() };

		public static Display main
		{
			get { return displays[0]; }
		}
	}
}
