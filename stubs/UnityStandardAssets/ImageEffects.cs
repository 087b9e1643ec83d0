// Stands in for the engine's standard image effects (vignette with chromatic aberration, fisheye): camera
// components whose settings the game drives; the stand-in keeps the settings, it renders nothing.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class VignetteAndChromaticAberration : MonoBehaviour
	{
		public static VignetteAndChromaticAberration staticThis;

		public bool shaderIsOn = true;
		public float intensity = 0.036f;
		public float intensityMax = 0.036f;
		public float chromaticAberration = 0.2f;
		public float chromaticAberrationDefault = 0.2f;

		public void Awake()
		{
			staticThis = this;
		}

		public void ResetValues()
		{
			intensity = intensityMax;
			chromaticAberration = chromaticAberrationDefault;
		}
	}

	public class Fisheye : MonoBehaviour
	{
		public static Fisheye staticThis;

		public bool shaderIsOn = true;

		public void Awake()
		{
			staticThis = this;
		}
	}
}
