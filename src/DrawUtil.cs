/*
 * Culls by screen position. Calc caches the half screen size and the camera corner, so it must run
 * after the camera moves and before IsVisible, which maps a world point to screen space with the
 * camera zoom and tests it against margins.
 */
using UnityEngine;

public sealed class DrawUtil
{
	public static float HalfGameWidth;
	public static float HalfGameHeight;
	public static float CameraXCorner;
	public static float CameraYCorner;
	
	public DrawUtil()
	{

	}
	
	public static void Calc()
	{

		HalfGameWidth = CalnoLioBase.GameWidth * .5f;
		HalfGameHeight = CalnoLioBase.GameHeight * .5f;
		
		// Camera position plus half the screen size; for width 800 and camera x 0, the corner x is
		// 400.
		CameraXCorner = PigGameObj.camera2D.pos.x + HalfGameWidth;
		CameraYCorner = PigGameObj.camera2D.pos.y + HalfGameHeight;
	}	
	
	public static bool IsVisible(float posx, float posy, float frameWidth, float frameHeight)
	{
		// Allows a margin of two frame sizes past each screen edge before an object counts as off
		// screen.
		return IsVisible(posx, posy, -2f * frameWidth, 2f * frameWidth, -2f * frameHeight, 2f * frameHeight);
	}
	
	public static bool IsVisible(float posx, float posy, float frameWidthDoubleNegative, float frameWidthDoublePositive, float frameHeightDoubleNegative, 
		float frameHeightDoublePositive)
	{
		var scaleMult = PigGameObj.camera2D.Zoom();

		// frame width and height for us are 2x the object
		var screenX = 0f;
		
		// With zoom 1, corner 400 and half width 400, world x 400 maps to screen x 400.
		screenX = (posx - CameraXCorner) * scaleMult + HalfGameWidth; 
		
		if(screenX < frameWidthDoubleNegative)
			return false;
		
		if(screenX > CalnoLioBase.GameWidth + frameWidthDoublePositive)
			return false;
		
		var screenY = 0f;
		screenY = (posy - CameraYCorner) * scaleMult + HalfGameHeight;
		
		if(screenY < frameHeightDoubleNegative)
			return false;
		
		if(screenY > CalnoLioBase.GameHeight + frameHeightDoublePositive)
			return false;
		
		return true;
	}
}
