/*
 * Breakable hay wall blocks are kept in pools that are allocated once and reused. StaticLoad
 * builds one shared sprite set and two pools of 1800 instances, one for play and one for the
 * editor, and marks every instance deleted. The launch methods take the first deleted instance
 * that the current level accepts and call Launch to set its animation, position and collision box.
 * Damage with type 4 and a positive amount goes straight to Explode, which deletes the block and
 * spawns chunk and flash effects. The static objList field is shared by every launch method and is
 * repointed at a pool on each call.
 */
using System.IO;

public sealed class WallBreakHayBlock : WallBreakableBlock
{
	private static SpriteAnimationSet spriteAnimSet;

	public static int ANIMS_SIDE;

	public static int ANIMS_DOWN = 1;

	public static int ANIMS_MAX = 2;

	/// <summary>
	/// This is the capacity of each pool. When no deleted instance is accepted by the level, the
	/// launchers call CouldntGetNewObj and return null.
	/// </summary>
	private const int objMax = 1800;

	private static WallBreakHayBlock[] objList;

	private static WallBreakHayBlock[] objListGame;

	private static WallBreakHayBlock[] objListEditor;

	/// <summary>
	/// Shared by all instances, so successive launches start on consecutive frames. With four
	/// frames, launches get frames 0, 1, 2, 3 and then 0 again.
	/// </summary>
	private static int nextAnimFrame;

	private int shapeType;

	private DelayTimer bumpTimer = new DelayTimer(1500f);

	/// <summary>
	/// Equals about 0.0417 and is passed both to NewAnimation and to PlayAnim.
	/// </summary>
	public float playSpeed = 10f / 240f;

	private float totalTime;

	private Vec2 oldPos = new Vec2();

	private const int maxSize = 25;

	private const int midSize = 10;

	private const int minSize = 5;

	private int breakSize = 5;

	public WallBreakHayBlock()
	{
		animUpMax = ANIMS_MAX;
		cellWidth = 48;
		cellHeight = 48;
		hitWidthHalf = 16f;
		hitHeightHalf = 16f;
		worldType = 8;
		breakable = true;
		cancelsBoostOnTouch = false;
		collFlags = 71;
	}

	/// <summary>
	/// Creation is guarded, so the sprite set and both pools are built only once. The deletion
	/// loops run on every call, so each call resets both pools.
	/// </summary>
	public static void StaticLoad()
	{
		if (spriteAnimSet == null)
		{
			spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", ANIMS_MAX, 48, 48);
			int newMsPerFrame = 64;
			int newMsPerFrameFast = 32;
			int newMsPerFrameSlow = newMsPerFrameFast;
			spriteAnimSet.InitAnimData(ANIMS_SIDE, loop: true, newMsPerFrame, newMsPerFrame, newMsPerFrameFast, newMsPerFrameSlow, new Point(47, 8), 1);
			spriteAnimSet.InitAnimData(ANIMS_DOWN, loop: true, newMsPerFrame, newMsPerFrame, newMsPerFrameFast, newMsPerFrameSlow, new Point(49, 8), 1);
		}
		if (objListGame == null)
		{
			objListGame = new WallBreakHayBlock[objMax];
			for (int i = 0; i < objListGame.Length; i++)
			{
				objListGame[i] = new WallBreakHayBlock();
				objListGame[i].LoadContent();
			}
			objListEditor = new WallBreakHayBlock[objMax];
			for (int j = 0; j < objListEditor.Length; j++)
			{
				objListEditor[j] = new WallBreakHayBlock();
				objListEditor[j].LoadContent();
			}
		}
		objList = objListGame;
		for (int j = 0; j < objList.Length; j++)
		{
			objList[j].SetDeleted();
		}
		objList = objListEditor;
		for (int k = 0; k < objList.Length; k++)
		{
			objList[k].SetDeleted();
		}
	}

	/// <summary>
	/// The half-sizes are reset to 16 before scaling, so repeated calls give 32 and never compound.
	/// </summary>
	public override void LoadContent()
	{
		pos.x = 800f;
		pos.y = 800f;
		scale.@set(2f);
		origin.@set(0.5f);
		hitWidthHalf = 16f;
		hitHeightHalf = 16f;
		hitWidthHalf *= scale.x;
		hitHeightHalf *= scale.x;
	}

	/// <summary>
	/// Spawn runs first. shapeType is used as the animation index, so it must be ANIMS_SIDE (0) or
	/// ANIMS_DOWN (1).
	/// </summary>
	public void Launch(Vec2 spawnPos, float newAngle, int newShapeType)
	{
		Spawn();
		animUpMax = ANIMS_MAX;
		shapeType = newShapeType;
		currentAnimation = spriteAnimSet.NewAnimation(shapeType, animTimePerFrame, playSpeed);
		pos.@set(spawnPos);
		oldPos.@set(spawnPos);
		angle = newAngle;
		SetAnimFrame(nextAnimFrame);
		nextAnimFrame++;
		if (nextAnimFrame >= currentAnimation.NumFrames())
		{
			nextAnimFrame = 0;
		}
		currentAnimation.CreateSprites(1);
		currentAnimation.SetupSprite(0, isUI: false, origin, 0, pos, angle, scale, color);
		cellWidth = 48;
		cellHeight = 48;
		hitWidthHalf = 32f;
		hitHeightHalf = 32f;
		// This runs after pos is set, so the box is centred on the spawn point with half-size 32,
		// giving a 64 by 64 area.
		collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
	}

	public static WallBreakHayBlock LaunchObj(Vec2 spawnPos, float newAngle, int newShapeType)
	{
		if (PigGameBase.editorActive)
		{
			objList = objListEditor;
		}
		else
		{
			objList = objListGame;
		}
		for (int i = 0; i < objList.Length; i++)
		{
			// The && short-circuits, so the level is only asked to register instances that are
			// already free. A negative result skips this slot and the search continues.
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewWallObj(objList[i]) >= 0)
			{
				objList[i].Launch(spawnPos, newAngle, newShapeType);
				return objList[i];
			}
		}
		PigGameObj.CouldntGetNewObj();
		return null;
	}

	public static WallBreakHayBlock LaunchObjOther(Vec2 spawnPos, float newAngle, int newShapeType)
	{
		if (PigGameBase.editorActive)
		{
			objList = objListEditor;
		}
		else
		{
			objList = objListGame;
		}
		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewOtherObj(objList[i]) >= 0)
			{
				objList[i].Launch(spawnPos, newAngle, newShapeType);
				return objList[i];
			}
		}
		PigGameObj.CouldntGetNewObj();
		return null;
	}

	/// <summary>
	/// Always draws from the game pool, even when the editor is active.
	/// </summary>
	public static WallBreakHayBlock LaunchObj(StringReader scanner, bool verbose)
	{
		objList = objListGame;
		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewWallObj(objList[i]) >= 0)
			{
				// These are cleared before LoadLevelData so values from an earlier use of this
				// pooled instance don't carry over. Launch then reuses the loaded pos, angle and
				// loadAnimIndex.
				objList[i].hasBalls = false;
				objList[i].ballType = 0;
				objList[i].LoadLevelData(scanner, verbose);
				objList[i].Launch(objList[i].pos, objList[i].angle, objList[i].loadAnimIndex);
				return objList[i];
			}
		}
		PigGameObj.CouldntGetNewObj();
		return null;
	}

	public override bool DamageHit(DamageInfo damageInfo)
	{
		if (damageInfo.damageAmount > 0 && damageInfo.HasDamage(4))
		{
			return Explode(damageInfo);
		}
		return base.DamageHit(damageInfo);
	}

	/// <summary>
	/// A null damageInfo is tolerated. The deleted check makes later calls return false, so the
	/// effects play only once per launch.
	/// </summary>
	protected override bool Explode(DamageInfo damageInfo)
	{
		PigGameObj pigGameObj = null;
		bool pillbugDamage = false;
		if (damageInfo != null)
		{
			pigGameObj = damageInfo.instigator;
			pillbugDamage = damageInfo.HasDamage(4);
		}
		if (!deleted)
		{
			SetDeleted();
			// At the lowest particle setting this burst is skipped. Otherwise it sends 8 chunks,
			// or 3 at the middle setting.
			if (MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)
			{
				FxInfoPack.staticPack.Clear();
				FxInfoPack.staticPack.startPos.@set(pos);
				FxInfoPack.staticPack.spawnRangeX = 10f;
				FxInfoPack.staticPack.spawnRangeY = 10f;
				FxInfoPack.staticPack.speedAdd = 0.2f;
				FxInfoPack.staticPack.speedMin = 0.3f;
				FxInfoPack.staticPack.launchAngleRange = 360f;
				FxInfoPack.staticPack.decelSpeed = 0.0008f;
				FxInfoPack.staticPack.decelSpeedSpin = 0.0003f;
				FxInfoPack.staticPack.spinSpeedAdd = 0.15f;
				FxInfoPack.staticPack.spinSpeedMin = 0.07f;
				FxInfoPack.staticPack.newIdleAnimIndex = 55;
				FxInfoPack.staticPack.newLoopingAnim = false;
				FxInfoPack.staticPack.randomizeFrame = true;
				FxInfoPack.staticPack.startScale = 3f;
				FxInfoPack.staticPack.endScale = 3f;
				FxInfoPack.staticPack.lifetime = 1500f;
				if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
				{
					FxChunksGeneral.LaunchGroupSpread(8);
				}
				else
				{
					FxChunksGeneral.LaunchGroupSpread(3);
				}
			}
			// This runs at every particle setting. It widens the spread and adds upward z speed
			// for 6 more chunks.
			FxInfoPack.staticPack.spawnRangeX = 15f;
			FxInfoPack.staticPack.spawnRangeY = 15f;
			FxInfoPack.staticPack.speedAdd = 0.1f;
			FxInfoPack.staticPack.speedMin = 0.1f;
			FxInfoPack.staticPack.speedAddZ = 0.4f;
			FxInfoPack.staticPack.speedMinZ = 0.4f;
			FxInfoPack.staticPack.zPercentJump = 0.35f;
			FxChunksGeneral.LaunchGroupSpread(6);
			// The pack is cleared again so chunk settings don't leak into the flash.
			FxInfoPack.staticPack.Clear();
			FxInfoPack.staticPack.startPos.@set(pos);
			FxInfoPack.staticPack.newIdleAnimIndex = 0;
			FxInfoPack.staticPack.newLoopingAnim = false;
			FxInfoPack.staticPack.startScale = 4f;
			FxInfoPack.staticPack.endScale = 4f;
			FlashObj.LaunchGroupSpread(1);
			PigGameObj.PlaySoundRand(MidGame.FRUIT_SMASH1_SOUND, 3);
			return true;
		}
		return false;
	}

	public override void EditorDraw()
	{
		DrawSpriteAnimationCamera(0, currentAnimation);
	}

	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
		// The frame step is scaled by lm before it advances the bump timer.
		float step = frameTime.GetStep() * lm;
		bumpTimer.update(step);
	}

	public bool CanBeBouncer()
	{
		// Blocks act as bouncers in every goal type except breaking space blocks.
		if (MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_BREAK_SPACE_BLOCK)
		{
			return false;
		}
		return true;
	}

	public override void Draw()
	{
		// pos is saved and restored so any change made while drawing the sprite or decals does not
		// persist.
		oldPos.@set(pos);
		DrawSpriteAnimationCamera(0, currentAnimation);
		DrawDecals();
		pos.@set(oldPos);
	}

	/// <summary>
	/// Wraps the stepped index into 0 to ANIMS_MAX-1. For example, index 1 with arg0 3 gives 4,
	/// then 2, then 0. Index 0 with arg0 -3 gives -3, then -1, then 1. shapeType then follows the
	/// animation now shown.
	/// </summary>
	public override bool CycleVariables(int arg0)
	{
		if (currentAnimation.AnimIndex() + arg0 >= ANIMS_MAX)
		{
			int wrappedAnim;
			for (wrappedAnim = currentAnimation.AnimIndex() + arg0; wrappedAnim >= ANIMS_MAX; wrappedAnim -= ANIMS_MAX)
			{
			}
			PlayAnim(wrappedAnim, playSpeed);
		}
		else if (currentAnimation.AnimIndex() + arg0 < ANIMS_MAX)
		{
			if (arg0 < 0)
			{
				int i;
				for (i = currentAnimation.AnimIndex() + arg0; i < 0; i += ANIMS_MAX)
				{
				}
				PlayAnim(i, playSpeed);
			}
			else
			{
				PlayAnim(currentAnimation.AnimIndex() + arg0, playSpeed);
			}
		}
		else
		{
			PlayAnim(currentAnimation.AnimIndex() + arg0, playSpeed);
		}
		shapeType = currentAnimation.AnimIndex();
		return true;
	}

	/// <summary>
	/// Steps by dir with wraparound and tries at most animUpMax times, skipping null animations.
	/// For example, index 1 with dir 1 becomes 2, which wraps to 0. If no animation is found, the
	/// last probed index is returned.
	/// </summary>
	public override int CycleAnim(int dir)
	{
		int animIndex = currentAnimation.AnimIndex();
		for (int i = 0; i < animUpMax; i++)
		{
			animIndex += dir;
			if (animIndex >= animUpMax)
			{
				animIndex = 0;
			}
			else if (animIndex < 0)
			{
				animIndex = animUpMax - 1;
			}
			if (spriteAnimSet.animations[animIndex] != null)
			{
				PlayAnim(animIndex, currentAnimation.GetPlaySpeed());
				break;
			}
		}
		return animIndex;
	}
}
