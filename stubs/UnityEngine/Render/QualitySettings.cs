// Stands in for the engine's UnityEngine.QualitySettings: holds the settings the game sets; the stand-in renders nothing.
using System;

namespace UnityEngine
{
	public static class QualitySettings
	{
		// frames to wait for each vertical blank; 0 turns vsync off
		public static int vSyncCount = 1;
	}
}
