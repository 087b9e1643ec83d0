/*
 * Background variant whose constructors forward to LevelBack. It adds a private StarFxColorsSet
 * with the same three RGB triples as the farm background.
 */
using UnityEngine;
public sealed class LevelBackKitchen : LevelBack
{
	public LevelBackKitchen(string resourceId)
		: base(resourceId)
	{
	}

	public LevelBackKitchen(string resourceId, int startFrameX, int startFrameY, int frameWidth, int frameHeight)
		: base(resourceId, startFrameX, startFrameY, frameWidth, frameHeight)
	{
	}

	private void StarFxColorsSet()
	{
		// Results 1 to 3 set all three channels; 0 reaches default and returns without writing.
		switch (CalnoLioBase.Rand.Next(4))
		{
		default:
			return;
		case 1:
			FxInfoPack.staticPack.newRed = 0.72156864f;
			FxInfoPack.staticPack.newGreen = 0.4862745f;
			FxInfoPack.staticPack.newBlue = 0.32156864f;
			return;
		case 2:
			FxInfoPack.staticPack.newRed = 0.35686275f;
			FxInfoPack.staticPack.newGreen = 0.101960786f;
			FxInfoPack.staticPack.newBlue = 0.078431375f;
			return;
		case 3:
			FxInfoPack.staticPack.newRed = 0.4509804f;
			FxInfoPack.staticPack.newGreen = 0.2627451f;
			FxInfoPack.staticPack.newBlue = 0.101960786f;
			return;
		}
	}
}
