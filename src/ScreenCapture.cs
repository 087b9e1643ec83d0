/*
 * After the camera renders, if MidGame has asked for a capture, reads the screen into a new ARGB32
 * texture and hands it to MidGame.
 */
using UnityEngine;
using DentedPixel;

/// <summary>
/// Post render screen capture
/// </summary>
public sealed class ScreenCapture : MonoBehaviour
{

    private void OnPostRender()
    {
        if (MidGame.screenCaptureNeeded)
        {
            Texture2D original;

            RenderTexture oldRT = RenderTexture.active;
            // With no active render target ReadPixels reads the screen; the previous target is
            // restored afterwards.
            RenderTexture.active = null;

            original = new Texture2D(Screen.width, Screen.height, TextureFormat.ARGB32, false);
            original.ReadPixels(new Rect(0, 0, original.width, original.height), 0, 0, false);
            original.Apply();

            MidGame.staticMidGame.ScreenCaptured(original);

            RenderTexture.active = oldRT;
        }
    }
}
