// Stands in for the 2D sprite toolkit's camera: holds its viewport settings and zoom, and works out the
// letterbox offset of the native resolution on the current screen.
using System;
using UnityEngine;

[Serializable]
public class tk2dCameraSettings
{
	public Rect rect = new Rect(0f, 0f, 1f, 1f);
	public float orthographicSize = 10f;
}

public class tk2dCamera : MonoBehaviour
{
	public int nativeResolutionWidth = 1920;
	public int nativeResolutionHeight = 1080;
	public float ZoomFactor = 1f;
	public tk2dCameraSettings cameraSettings = new tk2dCameraSettings();

	public tk2dCameraSettings CameraSettings
	{
		get { return cameraSettings; }
	}

	// offset of the native area inside the screen, in native units, when the whole native area is kept
	// visible; negative on an axis where bars are added (e.g. y = -60 for 1920x1200)
	public Vector2 ScreenOffset
	{
		get
		{
			float scale = Math.Min((float)Screen.width / nativeResolutionWidth, (float)Screen.height / nativeResolutionHeight);
			if (scale <= 0f)
				return new Vector2(0f, 0f);
			return new Vector2((nativeResolutionWidth - Screen.width / scale) * 0.5f, (nativeResolutionHeight - Screen.height / scale) * 0.5f);
		}
	}
}
