/*
 * Implements a breakable fence wall block. StaticLoad builds one shared sprite set, and it must
 * run first because Launch and CycleAnim read it. LaunchObj creates a new instance, registers it
 * with the current level's wall objects and calls Launch to set animation, position and collision
 * rectangle. PlayerBumped and DamageHit both lead into Explode. Explode deletes the block only
 * once, fills the shared FxInfoPack.staticPack for chunk and flash effects, and plays a break
 * sound. Draw lays an extra sprite under the block's own sprite for one animation index.
 */
using System.IO;

public sealed class WallFenceBlock : WallBlock
{
	public WallFenceBlock()	{
		// Cell and hit sizes set here are provisional, because LoadContent recomputes the hit
		// half-sizes.
		animEditorCycleMax = animUpMax;
		//
		cellWidth = 32;
		cellHeight = 32;
		cellHeightUnder = 64;
		hitWidthHalf = 16;
		hitHeightHalf = 16;
		worldType = 8;
		collFlags = 1 | 2 | 4;
		classType = 135;
	}

	/// <summary>
	/// Shared by every fence, and null until StaticLoad runs.
	/// </summary>
	static SpriteAnimationSet spriteAnimSet = null;
	
	public static void StaticLoad() {
		if(spriteAnimSet == null) {
			// Each InitAnimData call binds an animation index to the frame at column col on row 2,
			// and col advances between calls. Indices 3 and 9 share column 51, and indices 4 and
			// 11 share column 52. Columns 56 to 58 are skipped, so index 13 lands on column 59.
			spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 24, 32, 32);
			int s = 64;
			int row = 2;
			int col = 49;
			spriteAnimSet.InitAnimData(2, true, s, s, 32, 32, new Point(col, row), 1);
			col++;
			spriteAnimSet.InitAnimData(1, true, s, s, 32, 32, new Point(col, row), 1);
			col++;
			spriteAnimSet.InitAnimData(3, true, s, s, 32, 32, new Point(col, row), 1);
			spriteAnimSet.InitAnimData(9, true, s, s, 32, 32, new Point(col, row), 1);
			col++;
			spriteAnimSet.InitAnimData(4, true, s, s, 32, 32, new Point(col, row), 1);
			spriteAnimSet.InitAnimData(11, true, s, s, 32, 32, new Point(col, row), 1);
			col++;
			spriteAnimSet.InitAnimData(5, true, s, s, 32, 32, new Point(col, row), 1);
			col++;
			spriteAnimSet.InitAnimData(0, true, s, s, 32, 32, new Point(col, row), 1);
			col++;
			// Index 20 lies outside the 0 to 13 range that CycleAnim walks, so it is never picked
			// in the editor; Launch uses it only for extraAnim.
			spriteAnimSet.InitAnimData(20, true, s, s, 32, 32, new Point(col, row), 1);
			col++;
			col++;
			col++;
			col++;
			spriteAnimSet.InitAnimData(13, true, s, s, 32, 32, new Point(col, row), 1);
			col++;
			spriteAnimSet.InitAnimData(12, true, s, s, 32, 32, new Point(col, row), 1);
			col++;
			spriteAnimSet.InitAnimData(10, true, s, s, 32, 32, new Point(col, row), 1);
			col++;
		}
	}

	/// <summary>
	/// Places the block at 800,800 until LoadLevelData or Launch moves it, with scale 2 and a
	/// centred origin. The hit half-sizes become 16 times scale.x, which is 32.
	/// </summary>
	public override void LoadContent() {
		pos.x = 800;
		pos.y = 800;
		scale.set(2);
		origin.set(0.5f);
		hitWidthHalf = 16;
		hitHeightHalf = 16;
		hitWidthHalf *= scale.x;
		hitHeightHalf *= scale.x;
	}

	/// <summary>
	/// Shared by all fences, so successive launches start on staggered frames. It wraps to 0 once
	/// it reaches the frame count of the animation just launched.
	/// </summary>
	static int nextAnimFrame = 0;
	int shapeType = 0;

	SpriteAnimation extraAnim;

	public float playSpeed = 0.041666668f;

	/// <summary>
	/// Spawn runs first so the object is active before its animation and sprite are built. The
	/// sprite is set up from the pos and angle assigned just above, and the collision rectangle
	/// uses the half-sizes from LoadContent.
	/// </summary>
	public void Launch(Vec2 spawnPos, float newAngle, int newShapeType) {
		// Spawn to make active again
		Spawn();
		shapeType = newShapeType;
		currentAnimation = spriteAnimSet.NewAnimation(shapeType, animTimePerFrame, playSpeed);
		pos.set(spawnPos);
		angle = newAngle;

		SetAnimFrame(nextAnimFrame);
		nextAnimFrame++;
		if(nextAnimFrame >= currentAnimation.NumFrames()) {
			nextAnimFrame = 0;
		}

		currentAnimation.CreateSprites(1);
		currentAnimation.SetupSprite(0, false, origin, 0, pos, angle, scale, color);

		// The overlay animation is always index 20, whatever shapeType is, and Draw shows it only
		// when the current animation index is 0.
		extraAnim = NewAnimationFull(spriteAnimSet, 20, animTimePerFrame, playSpeed);
		collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
	}

	/// <summary>
	/// LoadLevelData fills pos, angle and loadAnimIndex, which are then passed back into Launch. If
	/// the level refuses the object, null is returned and the scanner is not read for it.
	/// </summary>
	public static WallFenceBlock LaunchObj(StringReader scanner, bool verbose) {
		WallFenceBlock newObj = new WallFenceBlock();
		newObj.LoadContent();
		// Add the new object to the MidGame's WALL level type
		if(MidGame.CurrentLevel().GetNewWallObj(newObj) >= 0) {
			newObj.LoadLevelData(scanner, verbose);
			newObj.Launch(newObj.pos, newObj.angle, newObj.loadAnimIndex);
			return newObj;
		} else {
			return null;
		}
	}

	public static WallFenceBlock LaunchObj(Vec2 spawnPos, float newAngle, int newShapeType) {
		WallFenceBlock newObj;

		newObj = new WallFenceBlock();
		newObj.LoadContent();

		// Add the new object to the MidGame's WALL level type
		if(MidGame.CurrentLevel().GetNewWallObj(newObj) >= 0) {
            newObj.Launch(spawnPos, newAngle, newShapeType);
			return newObj;
		} else {
            return null;
		}
	}

	/// <summary>
	/// Steps from the current index in direction dir through 0 to 13 and plays the first non-null
	/// slot, making at most 14 tries. A step past 13 wraps to 0 rather than by modulo, so 12 with
	/// dir 3 gives 0. If no slot is found, the last index tried is still returned.
	/// </summary>
	public override int CycleAnim(int dir) {
		int nextAnimIndex = currentAnimation.AnimIndex();
		int i = 0;
		bool found = false;
		while(!found && i < 14) {
			nextAnimIndex += dir;
			if(nextAnimIndex >= 14) {
				nextAnimIndex = 0;
			} else if(nextAnimIndex < 0) {
				nextAnimIndex = 13;
			}
			if(spriteAnimSet.animations[nextAnimIndex] != null) {
				found = true;
				PlayAnim(nextAnimIndex, currentAnimation.GetPlaySpeed());
			}
			i++;
		}
		return nextAnimIndex;
	}

	public override bool AirSuckBumped(Player bumpPlayer) {
		return bumpPlayer.testAirSuck;
	}

	/// <summary>
	/// Ghosting players go straight to the base handling. A fence-breaking player who is
	/// boost-attacking gets true back whether or not Explode succeeded, while a fence-breaking
	/// player who is not attacking only has the CPU boost started before base handling.
	/// </summary>
	public override bool PlayerBumped(Player bumpPlayer) {
		if(!bumpPlayer.IsGhosting()) {
			if(bumpPlayer.BreaksFences() && bumpPlayer.IsBoostingAttack()) {
				if(Explode(null)) {
					bumpPlayer.CrashedBlock(false);
					// In GameModeSpaceBlock the first four fences broken are stored in firstBlocks
					// in break order. The counter advances only when Explode succeeds, so each
					// fence is counted at most once.
					int cc = MidGame.CurrentLevel().gameMode.breakCount;
					if(MidGame.CurrentLevel().gameMode is GameModeSpaceBlock && cc < 4) {
						GameModeSpaceBlock gm = (GameModeSpaceBlock)MidGame.CurrentLevel().gameMode;
						gm.firstBlocks[cc] = this;
						MidGame.CurrentLevel().gameMode.breakCount = cc + 1;
					}
				}
				return true;
			} else if(bumpPlayer.BreaksFences()) {
				bumpPlayer.StartBoostCPU();
			}
		}
		return base.PlayerBumped(bumpPlayer);
	}

	/// <summary>
	/// Only positive damage that carries flag 256 explodes the fence; any other damage returns
	/// false.
	/// </summary>
	public override bool DamageHit(DamageInfo damageInfo) {
		if(damageInfo.damageAmount > 0) {
            if(damageInfo.HasDamage(256)) {
				return Explode(damageInfo);
			}
		}
		return false;
	}

	/// <summary>
	/// Returns false for a fence that is already deleted, so repeated hits produce no second burst.
	/// An instigator with classType 35 makes the chunks fly away from it within a 60 degree range;
	/// other hits give a full 360 degree burst with a vertical jump.
	/// </summary>
	public bool Explode(DamageInfo damageInfo) {
		PigGameObj newInstigator = null;
		bool newInstigatorHasExplosion = false;
		if(damageInfo != null) {
			newInstigator = damageInfo.instigator;
			if(newInstigator != null && newInstigator.classType == 35) {
				newInstigatorHasExplosion = true;
			}
		}
        if(!deleted) {
			SetDeleted();
			// Effects
			if((MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)) {
			FxInfoPack.staticPack.Clear();
			FxInfoPack.staticPack.startPos.set(pos);
			if(newInstigatorHasExplosion && newInstigator != null) {
                FxInfoPack.staticPack.speedAdd = 0.4f;
                FxInfoPack.staticPack.speedMin = 0.6f;
                FxInfoPack.staticPack.launchAngleRange = 60;
                scrapVec1.set(pos);
                scrapVec1.subtract(newInstigator.pos);
                // When the instigator sits exactly on the fence there is no direction, so the
                // spread falls back to a full circle.
                if(!scrapVec1.isZero()) {
                    scrapVec1.normalize();
                    FxInfoPack.staticPack.velLaunchAngle = MathHelp.toDegrees(MathHelp.VectorToAng(scrapVec1));
                } else {
                    FxInfoPack.staticPack.launchAngleRange = 360;
                }
                FxInfoPack.staticPack.spinSpeedAdd = 0.15f;
                FxInfoPack.staticPack.spinSpeedMin = 0.05f;
			} else {
                FxInfoPack.staticPack.speedAdd = 0.4f;
                FxInfoPack.staticPack.speedMin = 0.6f;
                FxInfoPack.staticPack.decelSpeed = 0.001f;
				FxInfoPack.staticPack.launchAngleRange = 360;
				FxInfoPack.staticPack.spinSpeedAdd = 0.3f;
				FxInfoPack.staticPack.spinSpeedMin = 0.4f;
				FxInfoPack.staticPack.decelSpeedSpin = 0.001f;
				FxInfoPack.staticPack.speedAddZ = 0.6f;
				FxInfoPack.staticPack.speedMinZ = 0.6f;
				FxInfoPack.staticPack.zPercentJump = 0.35f;
			}
			FxInfoPack.staticPack.newIdleAnimIndex = 6;
			FxInfoPack.staticPack.newLoopingAnim = false;
			FxInfoPack.staticPack.randomizeFrame = true;
			FxInfoPack.staticPack.startScale = scale.x;
			FxInfoPack.staticPack.endScale = scale.x;
			FxInfoPack.staticPack.lifetime = 1500;
			if(MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME) {
				FxChunksGeneralBig.LaunchGroupSpread(8);
			} else {
				FxChunksGeneralBig.LaunchGroupSpread(3);
			}
			}
			// Cleared again so the flash does not inherit the chunk settings set above.
			FxInfoPack.staticPack.Clear();
			FxInfoPack.staticPack.startPos.set(pos);
			FxInfoPack.staticPack.newIdleAnimIndex = 0;
			FxInfoPack.staticPack.newLoopingAnim = false;
			FxInfoPack.staticPack.startScale = 4;
			FxInfoPack.staticPack.endScale = 4;
			FlashObj.LaunchGroupSpread(1);
			if(this.OnScreen()) {
				PigGameObj.PlaySoundRand(MidGame.FENCE_BREAK_SOUND1, 2);
			}
			return true;
		} else {
            return false;
		}
	}

	/// <summary>
	/// The overlay is drawn 13 pixels higher at three-quarters of each colour channel (r of 1
	/// becomes 0.75) before the base draw.
	/// </summary>
	public override void Draw() {
		if(GetAnimIndex() == 0) {
			scrapDrawVec1.set(pos.x, pos.y - 13);
			extraAnim.Draw(0, scrapDrawVec1, angle, origin, scale, color.r - (color.r / 4), color.g - (color.g / 4), color.b - (color.b / 4), color.a);
		}
		base.Draw();
	}

	public override void EditorDraw() {
		Draw();
	}
}
