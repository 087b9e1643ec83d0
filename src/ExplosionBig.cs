/// <summary>
/// Pooled multi-stage explosion that emits rings of coloured flashes on a fixed schedule and then
/// frees itself. StaticLoad builds a pool of 20 once and marks every slot deleted on each call.
/// LaunchObj hands out the first deleted slot that MidGame.fxSparkLists accepts, or null. After
/// launch, Update leaves a floor decal on its first frame, then walks creationInfo. Each stage
/// fires when the state time passes its time and places flashCount flashes evenly around a circle
/// of flashRadius; passing the last stage deletes the object. It has no hit circle and advances by
/// the raw frame step, without the lm factor or a gameplay-running check.
/// </summary>
public sealed class ExplosionBig : FxObj
{
	public ExplosionBig()
	{
	}
	public static void StaticLoad()
	{
		if (ExplosionBig.objList == null)
		{
			ExplosionBig.objList = new ExplosionBig[ExplosionBig.objMax];
			for (int i = 0; i < ExplosionBig.objList.Length; i++)
			{
				ExplosionBig.objList[i] = new ExplosionBig();
				ExplosionBig.objList[i].LoadContent();
			}
		}
		for (int j = 0; j < ExplosionBig.objList.Length; j++)
		{
			ExplosionBig.objList[j].SetDeleted();
		}
		
	}
	/// <summary>
	/// Calls Deleted(true) on each pooled instance; does nothing before the pool exists.
	/// </summary>
	public static void LevelResetStatic()
	{
		if (ExplosionBig.objList != null)
		{
			for (int i = 0; i < ExplosionBig.objList.Length; i++)
			{
				ExplosionBig.objList[i].Deleted(true);
			}                                        
		}
	}
	/// <summary>
	/// timeIndex 0 restarts the stage schedule, and madeMark false lets the next Update leave a new
	/// decal.
	/// </summary>
	public void Launch(PigGameObj newInstigator, Vec2 spawnPos)
	{
		this.Spawn();
		this.timeIndex = 0;
		this.pos.set(spawnPos);
		this.SetState(ExplosionBig.STATE_ON);
		this.madeMark = false;
	}
	public override void SetDeleted()
	{
		base.SetDeleted();
		this.SetState(ExplosionBig.STATE_DELETED);
	}
	/// <summary>
	/// Returns null when every slot is live or not yet accepted by fxSparkLists.
	/// </summary>
	public static ExplosionBig LaunchObj(PigGameObj newInstigator, Vec2 spawnPos)
	{
		for (int i = 0; i < ExplosionBig.objList.Length; i++)
		{
			if (ExplosionBig.objList[i].Deleted() && MidGame.fxSparkLists.NewFxSparkAdditiveEmpty(ExplosionBig.objList[i]))
			{
				ExplosionBig.objList[i].Launch(newInstigator, spawnPos);
				return ExplosionBig.objList[i];
			}
		}
		return null;
	}
	/// <summary>
	/// Same floor probe as Explosion's marks, but with a larger decal at scale 3, alpha between 0.5
	/// and 0.7, and no type filter.
	/// </summary>
	private void DoMakeMarks()
	{
		PigGameObj.lineStartPos.set(this.pos);
		PigGameObj.lineEndPos.set(this.pos);
		PigGameObj pigGameObj = MidGame.CurrentLevel().LineHitFloorObjs(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 0, 25, -1, -1);
		if (pigGameObj != null && (pigGameObj.classFlags & 32768) == 0)
		{
			FxInfoPack.staticPack.Clear();
			FxInfoPack.staticPack.startPos.set(this.pos);
			FxInfoPack.staticPack.launchAngle = (float)CalnoLioBase.Rand.Next(360);
			FxInfoPack.staticPack.newIdleAnimIndex = 25;
			FxInfoPack.staticPack.newAlpha = 0.5f + (float)CalnoLioBase.Rand.NextDouble() * 0.2f;
			FxInfoPack.staticPack.startScale = 3f;
			FxInfoPack.staticPack.endScale = 3f;
			FxInfoPack.staticPack.fxType = 3;
			FxInfoPack.staticPack.lifetime = 15000f;
			FxDecalsGeneral.LaunchNew();
		}
	}
	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
		float step = frameTime.GetStep();
		float prevStateTime = this.currentStateTime;
		this.currentStateTime += step;
		if (this.currentState != ExplosionBig.STATE_ON)
		{
		}
		else
		{
			if (!this.madeMark)
			{
				this.DoMakeMarks();
				this.madeMark = true;
			}
			// A stage fires on the first frame where the timer has passed its time. timeIndex
			// advances after each stage so each fires exactly once, even when a frame is long.
			if (this.currentStateTime > ExplosionBig.creationInfo[this.timeIndex].time)
			{
				PigGameObj.scrapVec1.set(ExplosionBig.creationInfo[this.timeIndex].flashRadius, 0f);
				// flashGap is the angle between flashes in radians, so 8 flashes give 45 degrees,
				// about 0.785. The ring is rotated by a random amount below one gap so successive
				// stages do not line up.
				float flashGap = 0.017453292f * (360f / ExplosionBig.creationInfo[this.timeIndex].flashCount);
				MathHelp.RotateVector(PigGameObj.scrapVec1, (float)CalnoLioBase.Rand.NextDouble() * flashGap);
				for (int i = 0; i < ExplosionBig.creationInfo[this.timeIndex].flashCount; i++)
				{
					FxInfoPack.staticPack.Clear();
					FxInfoPack.staticPack.startPos.set(this.pos);
					FxInfoPack.staticPack.startPos.add(PigGameObj.scrapVec1);
					FxInfoPack.staticPack.spawnRangeX = 25f;
					FxInfoPack.staticPack.spawnRangeY = 25f;
					FxInfoPack.staticPack.newIdleAnimIndex = 0;
					FxInfoPack.staticPack.newLoopingAnim = false;
					FxInfoPack.staticPack.newRed = ExplosionBig.creationInfo[this.timeIndex].red;
					FxInfoPack.staticPack.newGreen = ExplosionBig.creationInfo[this.timeIndex].green;
					FxInfoPack.staticPack.newBlue = ExplosionBig.creationInfo[this.timeIndex].blue;
					FxInfoPack.staticPack.newAlpha = 0.7f;
					FxInfoPack.staticPack.startScale = 5f + (float)CalnoLioBase.Rand.Next(1);
					FxInfoPack.staticPack.endScale = 5f + (float)CalnoLioBase.Rand.Next(1);
					FlashObj.LaunchGroupSpread(1);
					// Rotating by one gap after each flash spaces the flashes evenly around the
					// full circle.
					MathHelp.RotateVector(PigGameObj.scrapVec1, flashGap);
				}
				this.timeIndex++;
				if (this.timeIndex >= ExplosionBig.creationInfo.Length)
				{
					this.SetDeleted();
				}
			}
		}
	}
	public const int STATE_ON = 0;
	public const int STATE_DELETED = 10;
	public const int objMax = 20;
	private static ExplosionBig[] objList;
	private bool madeMark;
	private int timeIndex;
	/// <summary>
	/// Stage times must ascend. Colours go from white toward red as green and blue fall, and the
	/// last stage, at 300, ends the explosion.
	/// </summary>
	private static ExplosionBig.BigExpSize[] creationInfo = new ExplosionBig.BigExpSize[]
	{
		new ExplosionBig.BigExpSize(0f, 4, 32f, 1f, 1f, 1f),
		new ExplosionBig.BigExpSize(60f, 8, 90f, 1f, 1f, 1f),
		new ExplosionBig.BigExpSize(120f, 10, 120f, 1f, 1f, 0.5f),
		new ExplosionBig.BigExpSize(200f, 12, 140f, 1f, 0.5f, 0f),
		new ExplosionBig.BigExpSize(300f, 14, 160f, 1f, 0.2f, 0f)
	};
	/// <summary>
	/// One stage: when it fires, how many flashes it places, their ring radius and their tint.
	/// </summary>
	private struct BigExpSize
	{
		public BigExpSize(float newTime, int newFlashCount, float newFlashRadius, float newRed, float newGreen, float newBlue)
		{
			this.time = newTime;
			this.flashCount = newFlashCount;
			this.flashRadius = newFlashRadius;
			this.red = newRed;
			this.green = newGreen;
			this.blue = newBlue;
		}
		public float time;
		public int flashCount;
		public float flashRadius;
		public float red;
		public float green;
		public float blue;
	}
}
