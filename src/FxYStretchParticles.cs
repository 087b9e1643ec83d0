/*
 * A 100-slot pool of chunk particles whose vertical scale changes linearly over their lifetime,
 * from startScaleY to endScaleY read from FxInfoPack.staticPack.
 */
using UnityEngine;

public sealed class FxYStretchParticles : FxChunksGeneral
{
    public static FxYStretchParticles[] fxList = null;
	private static int fxMax = 100;
	
	private float growSpeedY;
	private float scaleY;

	public FxYStretchParticles()
	{
		cellWidth = 16;
		cellHeight = cellWidth;
	}

	static public void LevelDestroyStatic()
	{
		fxList = null;
	}

	static public void LevelResetStatic()
	{
        if (fxList != null)
        {
			for (int i = 0; i < fxList.Length; i++)
			{
				fxList[i].Deleted(true);
			}
        }
    }

	static public void PreLoad()
	{
		if (fxList == null)
		{
			fxList = new FxYStretchParticles[fxMax];
			
			for (int i = 0; i < fxList.Length; i++)
			{
				fxList[i] = new FxYStretchParticles();
				fxList[i].LoadContent();
			}
		}
	}

	override public void SpecialInit()
	{
		base.SpecialInit();

		// Rate per unit of step: start 1, end 3 and lifeTime 500 give 0.004, so the scale reaches
		// 3 once the steps add up to 500.
		growSpeedY = (FxInfoPack.staticPack.endScaleY - FxInfoPack.staticPack.startScaleY) / lifeTime;
		scale.y = FxInfoPack.staticPack.startScaleY;
		scaleY = scale.y;
	}

	override public void IdleUpdate(FrameTime frameTime)
	{
		float step = frameTime.GetStep() * lm;

		base.IdleUpdate(frameTime);

		// Kept in its own field and written after the base update, so this value overrides any
		// change the base makes to scale.y.
		this.scaleY += growSpeedY * step;
        scale.y = scaleY;
	}
}
