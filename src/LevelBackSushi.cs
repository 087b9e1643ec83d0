/*
 * Background variant whose constructors forward to LevelBack. It adds a private StarFxColorsSet
 * with four RGB triples of its own, one more than the other variants.
 */
using UnityEngine;
public sealed class LevelBackSushi : LevelBack
{
	public LevelBackSushi(string resourceId)
		: base(resourceId)
	{
	}

	public LevelBackSushi(string resourceId, int startFrameX, int startFrameY, int frameWidth, int frameHeight)
		: base(resourceId, startFrameX, startFrameY, frameWidth, frameHeight)
	{
	}

	private void StarFxColorsSet()
	{
		// Next(5) yields 0 to 4: 0 writes nothing, and 1 to 4 each set all three colour channels
		// of the shared pack.
		switch (CalnoLioBase.Rand.Next(5))
		{
		default:
			return;
		case 1:
			FxInfoPack.staticPack.newRed = 0.8156863f;
			FxInfoPack.staticPack.newGreen = 0.9254902f;
			FxInfoPack.staticPack.newBlue = 0.6431373f;
			return;
		case 2:
			FxInfoPack.staticPack.newRed = 0.07450981f;
			FxInfoPack.staticPack.newGreen = 0.5058824f;
			FxInfoPack.staticPack.newBlue = 0.1254902f;
			return;
		case 3:
			FxInfoPack.staticPack.newRed = 0.32941177f;
			FxInfoPack.staticPack.newGreen = 0.49019608f;
			FxInfoPack.staticPack.newBlue = 0.08235294f;
			return;
		case 4:
			FxInfoPack.staticPack.newRed = 0.6313726f;
			FxInfoPack.staticPack.newGreen = 0.627451f;
			FxInfoPack.staticPack.newBlue = 0.08235294f;
			return;
		}
	}
}
