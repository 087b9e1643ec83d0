
/// <summary>
/// Keeps a pool of stretchy syrup or cheese strands, each joining two game objects and drawn as a
/// row of drip sprites between them. StaticLoad builds the pool once and marks every slot deleted;
/// LaunchObj returns a live strand that already joins the same pair in either order, or else claims
/// a deleted slot the current level accepts and calls Launch. Each Update refreshes both
/// attachments and re-rolls drip frames on a timer. In the idle state it either breaks the strand
/// or pulls both ends together once it is longer than operateDist. BreakLine scatters particles
/// along the strand and frees the slot, and Draw lays out the segments between the two attachment
/// points using shared static scratch vectors.
/// </summary>
public sealed class SyrupRope : AnimSpriteObj
{
	public static int ANIMS_IDLE_SYRUP = 0;
	public static int ANIMS_IDLE_CHEESE = 1;

	protected static int ANIMS_MAX = 2;
	protected static int CHEESE_FRAMES_MAX = 2;
	protected static int SYRUP_FRAMES_MAX = 3;

	protected const int STATE_IDLE = 0;

	static SpriteSheet spriteSheet = null;
	static SpriteAnimShared[] spriteAnimShared = null;
	
	const int DRIP_MAX = 20;
	const int DRIP_MAX_SMALL = 12;
	static float slowMod = -0.1f;
	static float pullMag = 2f;

	/// <summary>
	/// Cap on drawn or broken segments, set per type in Launch: 12 for syrup, 20 for cheese; it
	/// never exceeds DRIP_MAX, the length of dripAnim and animIndexSyrup.
	/// </summary>
	int dripMaxCurrent = DRIP_MAX;

	float animFrameTimeSyrup = 0;
	/// <summary>
	/// Every 50 units of scaled elapsed time, each segment gets a new random frame.
	/// </summary>
	static float animFrameTimeSyrupMax = 50;

	int[] animIndexSyrup = new int[DRIP_MAX];
	SpriteAnim[] dripAnim;

	public float playSpeed = 1;

	Vec2 forwardVec = new Vec2(0);
	Vec2 origPos = new Vec2(0);
	Vec2 vel = new Vec2(0);
	
	public const int objMax = 30;
	static SyrupRope[] objList;
	static int nextAnimFrame = 0;

	float startAttachDist = 0;
	const float OPERATE_DIST_SYRUP = 50;
	const float OPERATE_DIST_CHEESE = 0;
	float operateDist = OPERATE_DIST_SYRUP;

	WallBlock parentBlock = null;
	
	const float BREAK_SIZE_SYRUP = 11;
	const float BREAK_SIZE_CHEESE = 20;
	float breakLength = 200;
	
	int dripCount = 0;
	/// <summary>
	/// Launch resets this timer, and nothing else in the class reads it.
	/// </summary>
	DelayTimer newDripTimer = new DelayTimer(DRIP_MAX);

	float dripSize = 18;

	float currentRopeDist = 1;

	public SyrupRope()
	{
		// Both arrays have two slots, one per idle animation index.
		anims = new SpriteAnim[ANIMS_MAX];
		spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];

		cellWidth = 16;
		cellHeight = 16;
		hitWidthHalf = 16; 
		hitHeightHalf = 16;
	}

	public static void StaticLoad()
	{
		// Repeated calls reuse the existing sheet and pool but still mark every slot deleted,
		// which empties the pool.
		if (spriteSheet == null)
		{
			spriteSheet = new SpriteSheet("data/levelobjs.png");
		}

		if (objList == null)
		{
			objList = new SyrupRope[objMax];

			for (int i = 0; i < objList.Length; i++)
			{
				objList[i] = new SyrupRope();
				objList[i].LoadContent();
			}
		}

		for (int i = 0; i < objList.Length; i++)
		{
			objList[i].SetDeleted();
		}
	}

	public override void SetState(int newState)
	{
		currentState = newState;
		currentStateTime = 0;

		switch (currentState)
		{
			case STATE_IDLE:
				vel.setZero();
				break;
		}
	}
	
	public override void LoadContent()
	{
		int imageSize = 64;
		// The frame counts 3 and 2 match SYRUP_FRAMES_MAX and CHEESE_FRAMES_MAX, the ranges used
		// when segment frames are rolled.
		InitAnim(ANIMS_IDLE_SYRUP,	true,		imageSize,		imageSize,	new Point(17 - 0, 16 - 0),	3);
		InitAnim(ANIMS_IDLE_CHEESE,	true,		imageSize,		imageSize,	new Point(18 - 0, 34 - 0),	2);
		
		PlayAnim(ANIMS_IDLE_SYRUP, playSpeed);
		
		dripAnim = new SpriteAnim[DRIP_MAX];

		pos.x = 600;
		pos.y = 600;

		scale.set(2);

		origin.set(0.5f);
	}

	public static SyrupRope LaunchObj(Vec2 newPos, WallBlock newParentBlock, PigGameObj newAttachObj1, PigGameObj newAttachObj2, int newAnimType)
	{

		// A live strand already joining this pair, in either order, is returned as it is, so the
		// same two objects never get a second strand.
		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i].Deleted() == false)
			{
				if (objList[i].attachInfo1.attachObj == newAttachObj1 && objList[i].attachInfo2.attachObj == newAttachObj2 ||
					objList[i].attachInfo1.attachObj == newAttachObj2 && objList[i].attachInfo2.attachObj == newAttachObj1)
				{
					return objList[i];
				}
			}
		}

		for (int i = 0; i < objList.Length; i++)
		{

			if (objList[i].Deleted() == true)
			{
                // A slot is used only if the level's GetNewOtherObj accepts it. If the pool is
                // full or every free slot is refused, the result is null.
                if (MidGame.CurrentLevel().GetNewOtherObj(objList[i]) >= 0)
                {
                    objList[i].Launch(newPos, newParentBlock, newAttachObj1, newAttachObj2, newAnimType);
				    return objList[i];
                }
			}
		}
		return null;
	}

	private AttachInfo attachInfo1 = new AttachInfo();	
	private AttachInfo attachInfo2 = new AttachInfo();
	public void Launch(Vec2 newPos, WallBlock newParentBlock, PigGameObj newAttachObj1, PigGameObj newAttachObj2, int newAnimType)
	{
		Spawn();

		pos.set(newPos);
		origPos.set(pos);
		angle = 0;
		
		collRect.FindCollRect(newPos.x, newPos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();

		PlayAnim(newAnimType, 1);
		// Break length is the per-segment size times the segment cap: cheese 20 * 20 = 400, syrup
		// 11 * 12 = 132.
		if (newAnimType == ANIMS_IDLE_CHEESE)
		{
			dripMaxCurrent = DRIP_MAX;
			breakLength = BREAK_SIZE_CHEESE * dripMaxCurrent;
		}
		else
		{
			dripMaxCurrent = DRIP_MAX_SMALL;
			breakLength = BREAK_SIZE_SYRUP * dripMaxCurrent;
		}

		for (int i = 0; i < dripAnim.Length; i++)
		{
			// Each segment gets its own animation at a random speed in [0.5, 1). It is stopped
			// because Draw sets its frame directly from animIndexSyrup.
			dripAnim[i] = PlayAnimExternal(newAnimType, 0.5f + (float)CalnoLioBase.Rand.NextDouble() * 0.5f);

			dripAnim[i].StopAnim();
			if (newAnimType == ANIMS_IDLE_CHEESE)
			{
				animIndexSyrup[i] = CalnoLioBase.Rand.Next(CHEESE_FRAMES_MAX);
			}
			else
			{
				animIndexSyrup[i] = CalnoLioBase.Rand.Next(SYRUP_FRAMES_MAX);
			}
		}
		// The main animation is stopped but stays current, so currentAnim.AnimIndex() still tells
		// syrup from cheese in the other methods.
		StopAnim();

		currentRopeDist = 1;
		dripCount = 0;
		newDripTimer.reset();
		attachInfo1.Clear();
		attachInfo2.Clear();

		attachInfo1.NewAttach(-1, newAttachObj1, pos,	FxInfoPack.staticPack.attachMatchAngle, angle);
		attachInfo2.NewAttach(-1, newAttachObj2, newAttachObj2.pos, FxInfoPack.staticPack.attachMatchAngle, angle);

		// The vector runs from the second object to the first, so the launch drip is aimed along
		// the strand toward the first end.
		scrapVec1.set(newAttachObj1.pos);
		scrapVec1.subtract(newAttachObj2.pos);
		float dripAngle = MathHelp.toDegrees(MathHelp.VectorToAng(SyrupRope.scrapVec1));
		SpawnSyrupDrip(pos, dripAngle);
        
		vel.set(0, 0);
		SetState(STATE_IDLE);

		CollOn(false);

		parentBlock = newParentBlock;
	}

	/// <summary>
	/// Runs only above PARTICLE_OPTION_SOME. The shared static FxInfoPack is cleared first so no
	/// settings carry over from another caller, and a launch range of 1 keeps the three particles
	/// close to newAngle.
	/// </summary>
	private void SpawnSyrupDrip(Vec2 newPos, float newAngle)
	{
		if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
		{
			FxInfoPack.staticPack.Clear();
			FxInfoPack.staticPack.startPos.set(newPos);
			FxInfoPack.staticPack.spawnRangeX = 5;
			FxInfoPack.staticPack.spawnRangeY = 5;
			FxInfoPack.staticPack.speedAdd = 0.1f;
			FxInfoPack.staticPack.speedMin = 0.02f;
			FxInfoPack.staticPack.spinSpeedAdd = 0.2f;
			FxInfoPack.staticPack.spinSpeedMin = 0.05f;
			FxInfoPack.staticPack.velLaunchAngle = newAngle;
			FxInfoPack.staticPack.launchAngleRange = 1;
			FxInfoPack.staticPack.launchAngleIsVel = true;

			// Launch calls this after PlayAnim, so currentAnim already reflects the new type.
			if (currentAnim.AnimIndex() == ANIMS_IDLE_CHEESE)
			{
				FxInfoPack.staticPack.newIdleAnimIndex = 84;
			}
			else
			{
				FxInfoPack.staticPack.newIdleAnimIndex = 25;
			}

			FxInfoPack.staticPack.playSpeed = 0.1f;
			FxInfoPack.staticPack.newLoopingAnim = true;

			FxInfoPack.staticPack.randomizeFrame = true;

			FxInfoPack.staticPack.startScale = 2;
			FxInfoPack.staticPack.endScale = 1;

			FxInfoPack.staticPack.lifetime = 800;

			FxChunksGeneral.LaunchGroupSpread(3);
		}
	}

	/// <summary>
	/// Unlike SpawnSyrupDrip, the particles fly in any direction (range 360), shrink to scale 0,
	/// and live for a random 700 to 1000.
	/// </summary>
	private void SpawnSyrupDripBreak(Vec2 newPos, float newAngle)
	{
		if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
		{
			FxInfoPack.staticPack.Clear();
			FxInfoPack.staticPack.startPos.set(newPos);

			FxInfoPack.staticPack.spawnRangeX = 5;
			FxInfoPack.staticPack.spawnRangeY = 5;
			FxInfoPack.staticPack.speedAdd = 0.05f;
			FxInfoPack.staticPack.speedMin = 0.02f;
			FxInfoPack.staticPack.spinSpeedAdd = 0.15f;
			FxInfoPack.staticPack.spinSpeedMin = 0.05f;
			FxInfoPack.staticPack.velLaunchAngle = newAngle;
			FxInfoPack.staticPack.launchAngleRange = 360;
			FxInfoPack.staticPack.launchAngleIsVel = true;

			if (currentAnim.AnimIndex() == ANIMS_IDLE_CHEESE)
			{
				FxInfoPack.staticPack.newIdleAnimIndex = 84;
			}
			else
			{
				FxInfoPack.staticPack.newIdleAnimIndex = 25;
			}

			FxInfoPack.staticPack.playSpeed = 0.1f;
			FxInfoPack.staticPack.newLoopingAnim = true;

			FxInfoPack.staticPack.randomizeFrame = true;

			FxInfoPack.staticPack.startScale = 2;
			FxInfoPack.staticPack.endScale = 0;
			FxInfoPack.staticPack.endAlpha = 1;

			FxInfoPack.staticPack.lifetime = 700 + 300 * (float)CalnoLioBase.Rand.NextDouble();


			FxChunksGeneral.LaunchGroupSpread(3);
		}
	}
	
	/// <summary>
	/// The shared data is passed in from the static array and the instance's resulting sharedData
	/// is stored back, so later instances get it.
	/// </summary>
	void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
		spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
	}	

	private void BreakLine()
	{
		if (Deleted() == false)
		{
			scrapVec2.set(attachInfo1.attachPosUse);
			scrapVec2.subtract(attachInfo2.attachPosUse);
			float tempLength = scrapVec2.length();
			scrapVec2.normalize();

			// Uses the same segment count as Draw. For example, a length of 100 with dripSize 18
			// gives 5 segments, clamped to dripMaxCurrent. One break burst is spawned at each
			// segment's position, measured from the second end toward the first.
			int localCount = (int)(tempLength / dripSize);
			if (localCount > dripMaxCurrent)
			{
				localCount = dripMaxCurrent;
			}

			for (int i = 0; i < localCount; i++)
			{
				dripAnim[i].ClampFrameNum();

				float tempRatio = (float)(i) / (float)(localCount);
				scrapVec1.set(scrapVec2);
				float dripAngle = MathHelp.toDegrees(MathHelp.VectorToAng(SyrupRope.scrapVec1));

				scrapVec1.multiply((tempRatio) * tempLength);
				scrapVec1.add(attachInfo2.attachPosUse);

				SpawnSyrupDripBreak(scrapVec1, dripAngle);
			}
		}		

		// The slot is freed even when the strand was already deleted. In that case no particles
		// are spawned.
		SetDeleted();
	}

	public static bool greaterThenBreakTest(Vec2 testStartPos, Vec2 testEndPos, bool isCheese)
	{
		scrapVec1.set(testStartPos);
		scrapVec1.subtract(testEndPos);
		float tempLength = scrapVec1.length();

		// The initial value is always replaced. A cheese strand counts as past breaking above 400,
		// a syrup one above 220, and a length exactly equal does not count.
		float newBreakLength = BREAK_SIZE_CHEESE;
		if (isCheese)
		{
			newBreakLength = 400;
		}
		else
		{
			newBreakLength = 220;
		}
				
		if (tempLength > newBreakLength)
		{
			return true;
		}

		return false;
	}

	public override void SetDeleted()
	{
		// Clears the parent block reference so a pooled slot keeps no link to the block it last
		// hung from.
		parentBlock = null;
		base.SetDeleted();
	}

	public override void Update(FrameTime frameTime)
	{
		// Elapsed time is scaled by lm before it drives the state timer, the position and the
		// frame re-roll timer.
		float elapsedSec = frameTime.GetStep() * lm;
		currentStateTime += elapsedSec;

		pos.add((vel.x * elapsedSec), (vel.y * elapsedSec));

		attachInfo1.Update(frameTime);
		attachInfo2.Update(frameTime);

		animFrameTimeSyrup += elapsedSec;
		if (animFrameTimeSyrup >= animFrameTimeSyrupMax)
		{
			animFrameTimeSyrup = 0;

			for (int i = 0; i < dripMaxCurrent; i++)
			{
				if (currentAnim.AnimIndex() == ANIMS_IDLE_CHEESE)
				{
					animIndexSyrup[i] = CalnoLioBase.Rand.Next(CHEESE_FRAMES_MAX);
				}
				else
				{
					animIndexSyrup[i] = CalnoLioBase.Rand.Next(SYRUP_FRAMES_MAX);
				}
			}
		}

		switch (currentState)
		{
			case STATE_IDLE:
				{
					// The strand breaks when either attachment no longer gives a usable position,
					// or when its parent block's side 0 can no longer be hit.
					if (attachInfo1.UseAttachPos() == false
						|| attachInfo2.UseAttachPos() == false
						|| (parentBlock != null && parentBlock.CoveredSideCanHit(0) == false))
					{
						BreakLine();
					}
					else
					{
						// When the second end's classType is 810, it is treated as a Player, and
						// scrubbing, being tail-hurt angry or ghosting breaks the strand.
						if (attachInfo2.attachObj.classType == 810)
						{
							Player tempPlayer = (Player)attachInfo2.attachObj;
							if (tempPlayer != null)
							{
								if (tempPlayer.IsScrubbing() || tempPlayer.TailHurtAngry() || tempPlayer.IsGhosting())
								{
									BreakLine();
									break;
								}
							}
						}

						scrapVec1.set(attachInfo1.attachPosUse);
						scrapVec1.subtract(attachInfo2.attachPosUse);
						currentRopeDist = scrapVec1.length();

						if (currentRopeDist > breakLength)
						{
							BreakLine();
						}
						else
						{
							// Cheese has an operate distance of 0, so it pulls at any length above
							// zero. Syrup pulls only beyond 50.
							if (currentAnim.AnimIndex() == ANIMS_IDLE_CHEESE)
							{
								operateDist = OPERATE_DIST_CHEESE;
							}
							else
							{
								operateDist = OPERATE_DIST_SYRUP;
							}

							if (currentRopeDist > operateDist)
							{
								// scrapVec1 points from the second end to the first; it is added
								// to the first object with flipped sign and to the second without
								// flipping sign.
								scrapVec1.normalize();

								// For each end, the velocity times slowMod (-0.1) is added back as
								// damping, and a pull of pullMag times that damping's size goes
								// along the strand. Example: speed 10 gives a damping of 1 against
								// the motion and a pull of 2.
								collVec1.set(scrapVec1);
								PigGameObj tempAttachObj = attachInfo1.attachObj;
								scrapVec2.set(tempAttachObj.GetVelocity());
								scrapVec2.multiply(slowMod);
								float tempSpeed = scrapVec2.length();
								tempAttachObj.AddExternalVelocity(scrapVec2);
								collVec1.multiply(-pullMag * tempSpeed);
								tempAttachObj.AddExternalVelocity(collVec1);

								tempAttachObj = attachInfo2.attachObj;
								scrapVec2.set(tempAttachObj.GetVelocity());
								scrapVec2.multiply(slowMod);
								tempSpeed = scrapVec2.length();
								tempAttachObj.AddExternalVelocity(scrapVec2);
								collVec1.set(scrapVec1);
								collVec1.multiply(pullMag * tempSpeed);
								tempAttachObj.AddExternalVelocity(collVec1);
							}
						}
					}
				}
				break;
		}

		base.Update(frameTime);
	}

	public override void Draw()
	{
		// Draw repeats BreakLine's layout: segment i sits at i / count of the way from the second
		// end toward the first, so no segment is placed at the first end.
		currentAnim.ClampFrameNum();

		scrapVec2.set(attachInfo1.attachPosUse);
		scrapVec2.subtract(attachInfo2.attachPosUse);
		float tempLength = scrapVec2.length();
		scrapVec2.normalize();

		// The angle of the vector from the second end to the first, turned by 180 degrees. The
		// same rotation is used for every segment.
		float recadjustAngle = MathHelp.toDegrees(MathHelp.VectorToAng(SyrupRope.scrapVec2)) - 180;	

		int localCount = (int)(tempLength / dripSize);
		if (localCount > dripMaxCurrent)
		{
			localCount = dripMaxCurrent;
		}

		float tempCountEven = (float)localCount / 2;

		for (int i = 0; i < localCount; i++)
		{
			dripAnim[i].CurrentFrame(animIndexSyrup[i]);

			float tempRatio = (float)(i) / (float)(localCount);
			scrapVec1.set(scrapVec2);

			scrapVec1.multiply((tempRatio) * tempLength);
			scrapVec1.add(attachInfo2.attachPosUse);

			scrapDrawVec2.set(scale);

			// Outside the range -120 to 40 degrees, each segment's y scale is mirrored.
			if (!(recadjustAngle > -120 && recadjustAngle < 40))
			{
				scrapDrawVec2.y *= -1;
			}

			// The strand thins as it stretches. This term is 0.7 at zero length and 0.2 at
			// breakLength.
			float distRatio = 0.2f + (0.5f * (1 - currentRopeDist / breakLength));
			// Segments in the middle are thinnest and the ends thickest. Example with 6 segments
			// (half = 3): i = 0 gives 1, i = 3 gives 0, i = 5 gives 0.667. Each value is halved
			// and added to distRatio.
			if (i > tempCountEven)
			{
				tempRatio = (i - tempCountEven) / tempCountEven;
			}
			else
			{
				tempRatio = 1 - ((i) / tempCountEven);
			}
			float yAxisBias = 0.5f;
			scrapDrawVec2.y *= ((float)tempRatio * yAxisBias) + distRatio;


			dripAnim[i].Draw(scrapVec1, recadjustAngle, origin, scrapDrawVec2, color, Quad.RENDER_MODE_NORMAL);	
		}
	}
}
