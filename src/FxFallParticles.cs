/// <summary>
/// Keeps a pool of 100 falling particles, built by PreLoad on top of FxChunksGeneral. It adds a
/// Y-scale growth rate and a facing that follows velocity. LevelResetStatic marks every entry
/// deleted, and LevelDestroyStatic drops the pool.
/// </summary>
public sealed class FxFallParticles : FxChunksGeneral
{
	public static FxFallParticles[] fxList;

	private float growSpeedY;

	private float scaleY;

	private static int fxMax = 100;

	public FxFallParticles()
	{
		cellWidth = 16;
		cellHeight = cellWidth;
	}

	public static void LevelDestroyStatic()
	{
		fxList = null;
	}

	public static void LevelResetStatic()
	{
		if (fxList != null)
		{
			for (int i = 0; i < fxList.Length; i++)
			{
				fxList[i].Deleted(true);
			}
		}
	}

	public static void PreLoad()
	{
		if (fxList == null)
		{
			fxList = new FxFallParticles[fxMax];
			for (int i = 0; i < fxList.Length; i++)
			{
				fxList[i] = new FxFallParticles();
				fxList[i].LoadContent();
			}
		}
	}

	public override void SpecialInit()
	{
		base.SpecialInit();
		// Y-scale change per unit of lifeTime: scales from 1 to 3 over 1000 give 0.002.
		growSpeedY = (FxInfoPack.staticPack.endScaleY - FxInfoPack.staticPack.startScaleY) / lifeTime;
	}

	public override void IdleUpdate(FrameTime frameTime)
	{
		float useStep = frameTime.GetStep() * lm;
		base.IdleUpdate(frameTime);
		// Set after the base update, so the facing matches the velocity that update produced.
		angle = MathHelp.toDegrees(MathHelp.VectorToAng(vel));
	}
}
