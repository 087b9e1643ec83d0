/*
 * Handles a spike wall block that, unlike the pooled break blocks, is allocated fresh on every
 * launch, loaded and handed to the current level, or dropped with a null return if the level
 * refuses it. While any side is covered, the block shows its broken frame and CoveredSideCanHit
 * reports false; when the last cover goes, it returns to a stopped spike frame. It deals explosion
 * damage to bumping balls. Explosion damage, or a player bumping within 30 units, destroys it,
 * after which it flashes, throws debris and may release balls.
 */
using System;

public sealed class WallSpaceSpikes : WallBreakableBlock
{
	static SpriteAnimationSet spriteAnimSet;
	const int ANIMS_64_SPIKES = 0;
	const int ANIMS_BROKEN = 1;

	static int nextAnimFrame = 0;

	/// <summary>
	/// Number of balls Explode releases when the shape index equals the break block's yellow value.
	/// </summary>
	static int ballsLaunchedMax = 4;

	/// <summary>
	/// Shape index passed to Launch. Drawing always uses the spike animation, and Explode compares
	/// this value with WallSpaceBreakBlock.ANIMS_IDLE_YELLOW.
	/// </summary>
	int shapeType;

	public float playSpeed = 0.041666668f;

	public WallSpaceSpikes()
	{
		cellWidth = 64;
		cellHeight = 64;

		hitWidthHalf = 16;
		hitHeightHalf = 16;

		worldType = WORLD_TYPE_TENNIS;

		shadowDarkness = .7f;

		// This flag makes BallBumped deal damage instead of deferring to the base class.
		classFlags |= EditObj.CLASS_FLAG_SPIKES;

		collFlags =
			EditObj.COLL_FLAG_PIG_HITS |
			EditObj.COLL_FLAG_SOLID |
			EditObj.COLL_FLAG_BALL_HITS;

		damagesPlayerWhenJumpedOn = true;
		playerCanJumpAgainOnMe = true;
	}

	public static void StaticLoad()
	{
		if (spriteAnimSet == null)
		{
			// Sets up three animations: the 64-pixel spike cells at grid point (2, 5), the
			// 32-pixel broken cell at (1, 9), and the 64-pixel under-side cell at pixel (544,
			// 576), which is 17 and 18 cells of 32.
			int base_cellWidth = 64;
			int base_cellHeight = 64;
			spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 24, base_cellWidth, base_cellHeight);

			int anim_index = 0;
			int cell_width;
			int cell_height;

			int new_base_cellWidth = 64;
			int new_base_cellHeight = 64;
			cell_width = new_base_cellWidth;
			cell_height = new_base_cellHeight;
			spriteAnimSet.InitAnimData(ANIMS_64_SPIKES, false, 8, 8, cell_width, cell_height, new Point(2, 5), 2);

			anim_index = ANIMS_BROKEN;
			int frameCellWidth = 32;
			int frameCellHeight = 32;
			cell_width = frameCellWidth;
			cell_height = frameCellHeight;
			spriteAnimSet.InitAnimData(anim_index, true, cell_width, cell_height, new Point(1, 9), 1);

			anim_index = ANIMS_DOWN_UNDER_SINGLE;
			new_base_cellWidth = 64;
			new_base_cellHeight = 64;
			cell_width = new_base_cellWidth;
			cell_height = new_base_cellHeight;
			spriteAnimSet.InitAnimData(anim_index, true, new Point(17 * frameCellWidth, 18 * frameCellHeight), 1, cell_width, cell_height);
		}
	}

	public override void LoadContent()
	{
		pos.x = 800;
		pos.y = 800;

		scale.set(2);
		origin.set(.5f);

		hitWidthHalf = 16;
		hitHeightHalf = 16;
		hitWidthHalf *= scale.x;
		hitHeightHalf *= scale.x;
	}

	public void Launch(Vec2 spawnPos, float newAngle, int newShapeType)
	{
		Spawn();

		shapeType = newShapeType;

		// Starts with no covered sides, so CoveredSideCanHit reports true.
		ClearCoveredSides();

		pos.set(spawnPos);

		//angle
		angle = newAngle;

		int animIndex = ANIMS_64_SPIKES;

		currentAnimation = spriteAnimSet.NewAnimation(animIndex, animTimePerFrame, playSpeed);

		RandomizeAnimFrame();

		// Both sprites get the same origin, position, angle, scale and color.
		int numSprites = 2;
		currentAnimation.CreateSprites(numSprites);
		int drawIndex = 0;
		currentAnimation.SetupSprite(drawIndex, false, origin, 0, pos, angle, scale, color);

		drawIndex = 1;
		currentAnimation.SetupSprite(drawIndex, false, origin, 0, pos, angle, scale, color);

		// The under animation uses a 70-unit height, set before SetupAnimUnder runs.
		cellHeightUnder = 70;
		int animIndexUnder = ANIMS_DOWN_UNDER_SINGLE;
		currentAnimationUnder = spriteAnimSet.NewAnimation(animIndexUnder, animTimePerFrame, playSpeed);
		SetupAnimUnder();

		collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);

		UpdateCollExtents();
	}

	/// <summary>
	/// Each call allocates a new object; when GetNewOtherObj refuses it, the call returns null
	/// without calling CouldntGetNewObj.
	/// </summary>
	public static WallSpaceSpikes LaunchObjOther(Vec2 spawnPos, float newAngle, int newShapeType)
	{
		WallSpaceSpikes temp = new WallSpaceSpikes();
		temp.LoadContent();
		if (MidGame.CurrentLevel().GetNewOtherObj((PigGameObj)temp) >= 0)
		{
			temp.Launch(spawnPos, newAngle, newShapeType);
			return temp;
		}

		return null;
	}

	public static WallSpaceSpikes LaunchObj(Vec2 spawnPos, float newAngle, int newShapeType)
	{
		WallSpaceSpikes temp = new WallSpaceSpikes();
		temp.LoadContent();
		if (MidGame.CurrentLevel().GetNewWallObj(temp) >= 0)
		{
			temp.Launch(spawnPos, newAngle, newShapeType);
			return temp;
		}

		return null;
	}

	public static WallSpaceSpikes LaunchObj(System.IO.StringReader scanner, bool verbose)
	{
		WallSpaceSpikes temp = new WallSpaceSpikes();
		temp.LoadContent();
		if (MidGame.CurrentLevel().GetNewWallObj(temp) >= 0)
		{
			temp.LoadLevelData(scanner, verbose);
			temp.Launch(temp.pos, temp.angle, temp.loadAnimIndex);
			return temp;
		}

		return null;
	}

    /// <summary>
    /// Returns true only when no side has a positive cover count; hitSide is not consulted.
    /// </summary>
    public override bool CoveredSideCanHit(int hitSide)
    {
		int count = 0;
		for (int i = 0; i < coveredSideCount.Length; i++)
		{
			if (coveredSideCount[i] > 0)
			{
				count++;
			}
		}

		if (count <= 0)
		{
			return true;
		}
		return false;
	}

    /// <summary>
    /// Every add flashes and switches to the broken frame, even when that side was already covered.
    /// </summary>
    public override void CoveredSideAdd(int newSide)
	{
		//Flash
		FxInfoPack.staticPack.Clear();
		FxInfoPack.staticPack.startPos.set(pos);
		FxInfoPack.staticPack.newIdleAnimIndex = (0);
		FxInfoPack.staticPack.newLoopingAnim = (false);
		FxInfoPack.staticPack.startScale = 3;
		FxInfoPack.staticPack.endScale = 3;
		FlashObj.LaunchGroupSpread(1);

		coveredSideCount[newSide]++;
		PlayAnim(ANIMS_BROKEN, playSpeed);
	}

	/// <summary>
	/// After the decrement, once no side has a positive count, the spike animation returns on a
	/// random frame and is stopped.
	/// </summary>
	public override void CoveredSideRemove(int newSide)
	{
		if (coveredSideCount[newSide] >= 0)
		{
			coveredSideCount[newSide]--;

			int count = 0;
			for (int i = 0; i < coveredSideCount.Length; i++)
			{
				if (coveredSideCount[i] > 0)
				{
					count++;
				}
			}

			if (count <= 0)
			{
				PlayAnim(ANIMS_64_SPIKES, playSpeed);

				RandomizeAnimFrame();
				StopAnim();
			}
		}
	}

	/// <summary>
	/// Only explosion damage destroys the block; any other damage returns false.
	/// </summary>
	public override bool DamageHit(DamageInfo damageInfo)
	{
		if (damageInfo.HasDamage(DamageInfo.DAMAGE_TYPE_EXPLOSION))
		{
			return Explode(damageInfo);
		}

		return false;
	}

	protected override bool Explode(DamageInfo damageInfo)
	{
		if (!deleted)
		{
			SetDeleted();

			//Flash
			FxInfoPack.staticPack.Clear();
			FxInfoPack.staticPack.startPos.set(pos);
			FxInfoPack.staticPack.newIdleAnimIndex = (0);
			FxInfoPack.staticPack.newLoopingAnim = (false);
			FxInfoPack.staticPack.startScale = 4;
			FxInfoPack.staticPack.endScale = 4;
			FlashObj.LaunchGroupSpread(1);

			// Throws no debris at PARTICLE_OPTION_LEAST or below, three chunks up to
			// PARTICLE_OPTION_SOME, and eight above.
			if (MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)
			{
				FxInfoPack.staticPack.Clear();
				FxInfoPack.staticPack.startPos.set(pos);
				FxInfoPack.staticPack.speedAdd = (0.400f);
				FxInfoPack.staticPack.speedMin = (0.200f);
				FxInfoPack.staticPack.decelSpeed = (0.0004f);
				FxInfoPack.staticPack.launchAngleRange = (360f);
				FxInfoPack.staticPack.spinSpeedAdd = (0.300f);
				FxInfoPack.staticPack.spinSpeedMin = (0.400f);
				FxInfoPack.staticPack.decelSpeedSpin = (0.0005f);
				FxInfoPack.staticPack.speedAddZ = (0.600f);
				FxInfoPack.staticPack.speedMinZ = (0.600f);
				FxInfoPack.staticPack.zPercentJump = (0.35f);

				FxInfoPack.staticPack.newIdleAnimIndex = (FxChunksGeneral.ANIMS_CHUNK_SPIKES);
				FxInfoPack.staticPack.newLoopingAnim = (false);
				FxInfoPack.staticPack.randomizeFrame = (true);
				FxInfoPack.staticPack.startScale = (scale.x);
				FxInfoPack.staticPack.endScale = (scale.x);
				FxInfoPack.staticPack.lifetime = 1500;
				if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
				{
					FxChunksGeneral.LaunchGroupSpread(8);
				}
				else
				{
					FxChunksGeneral.LaunchGroupSpread(3);
				}
			}

			PigGameObj.PlaySoundRand(SoundManager.SOUND_METAL_BREAK_0, SoundManager.SOUND_METAL_BREAK_MAX);

			ClearYellowBall();
			if (shapeType == WallSpaceBreakBlock.ANIMS_IDLE_YELLOW)
			{
				SpawnSomeBalls(pos, this, TennisBall.ATTR_NORMAL, ballsLaunchedMax);
			}

			return true;
		}

		return false;
	}

	/// <summary>
	/// Unlike the break block's version, the ring starts at a random angle, sits 1 unit out and
	/// leaves spawnAngle alone. Each launched ball gets its current position recorded as its safe
	/// spawn position.
	/// </summary>
	public static void SpawnSomeBalls(Vec2 spawnPos, PigGameObj spitterObj, int ballAttr, int explodeNum)
	{
		float spawnAngleStart = (float)(System.Math.PI * 2 * CalnoLioBase.Rand.NextDouble());
		float explodeChange = (float)(Math.PI * 2 / explodeNum);

		float spawnDist = 1;

		for (int i = 0; i < explodeNum; i++)
		{
			scrapVec1.set(1, 0);
			MathHelp.RotateVector(scrapVec1, spawnAngleStart);
			scrapVec2.set(scrapVec1);
			scrapVec2.multiply(spawnDist);
			TennisBall ball = TennisBall.LaunchObj(spawnPos.x + scrapVec2.x, spawnPos.y + scrapVec2.y,
				0, scrapVec1.x, scrapVec1.y, true, ballAttr, spitterObj);
			if (ball !=null)
            {
				ball.SetSafeSpawnPos(ball.pos);
			}

			spawnAngleStart += explodeChange;
		}
	}

	/// <summary>
	/// BumpSpikes runs on every bump, but only a player within 30 units also breaks the block,
	/// using cleared damage info. Always returns false.
	/// </summary>
	public override bool PlayerBumped(Player bumpPlayer)
	{
		bumpPlayer.BumpSpikes(this);

		if (bumpPlayer.pos.distance(pos) < 30f)
		{
			DamageInfo.staticDamage.Clear();
			Explode(DamageInfo.staticDamage);
		}

		return false;
	}

	/// <summary>
	/// Hits the ball with 1 point of explosion damage from the block itself, aimed along +x, and
	/// returns the ball's DamageHit result.
	/// </summary>
	public override bool BallBumped(BallObj ballObj)
	{
		if ((classFlags & EditObj.CLASS_FLAG_SPIKES) != 0)
		{
			DamageInfo.staticDamage.Clear();
			DamageInfo.staticDamage.damager = this;
			DamageInfo.staticDamage.instigator = this;
			DamageInfo.staticDamage.attackDir.set(1, 0);
			DamageInfo.staticDamage.damageAmount = 1;
			DamageInfo.staticDamage.damageType = DamageInfo.DAMAGE_TYPE_EXPLOSION;

			return ballObj.DamageHit(DamageInfo.staticDamage);
		}

		return base.BallBumped(ballObj);
	}

	/// <summary>
	/// Skips drawing when the 64x64 cell around pos is off screen; otherwise draws only sprite 0,
	/// then the decals.
	/// </summary>
	public override void Draw()
	{
        if (!DrawUtil.IsVisible(pos.x, pos.y, cellWidth, cellHeight))
        {
            return;
        }
        currentAnimation.Draw(0, pos, angle, origin, scale, color);

		DrawDecals();
	}

	public override void DrawUnder()
	{
		DoDrawUnder();
	}

	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
	}
}
