/*
 * Implements fruit blocks that use a sprite set with three kinds. Instances come from two fixed
 * pools of 1800 preallocated blocks, one for the game and one for the editor, and objList points
 * at whichever pool was chosen last. StaticLoad builds the sprites and pools once, and on every
 * call marks every instance in both pools deleted, leaving objList on the editor pool. LaunchObj
 * reuses the first deleted instance the level accepts, and Launch then sets its animation, sprites
 * and collision. Explode deletes the fruit once and emits kind-specific chunks, a flash and a
 * sound.
 */
using System.IO;

public sealed class WallFruitBlock : WallBreakableBlock
{
	/// <summary>
	/// All static field initializers run before any constructor or StaticLoad, so the ORANGE, PEACH
	/// and MAX constants declared further down are already set when used.
	/// </summary>
	public static int ANIMS_APPLE = 0;

	public const int objMax = 1800;
	private static WallFruitBlock[] objList;
	private static WallFruitBlock[] objListGame;
	private static WallFruitBlock[] objListEditor;
	
	public WallFruitBlock()	{
		animUpMax = ANIMS_MAX;
		//
		cellWidth = 48;
		cellHeight = 48;
		hitWidthHalf = 24;
		hitHeightHalf = 24;
		worldType = 7;
		//
		breakable = true;
		cancelsBoostOnTouch = false;
		collFlags = 71;
	}

	static SpriteAnimationSet spriteAnimSet;
	
	public static void StaticLoad() {
		if(spriteAnimSet == null) {
			// The three frames sit in adjacent 48-pixel cells at x 1792, 1840 and 1888 on y 320.
			spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", ANIMS_MAX, 48, 48);
			spriteAnimSet.InitAnimData(WallFruitBlock.ANIMS_APPLE, true, new Point(1792, 320), 1);
			spriteAnimSet.InitAnimData(WallFruitBlock.ANIMS_ORANGE, true, new Point(1840, 320), 1);
			spriteAnimSet.InitAnimData(WallFruitBlock.ANIMS_PEACH, true, new Point(1888, 320), 1);
		}
		// Both pools are created together, so after the first call both exist and hold instances
		// that have run LoadContent.
		if(objListGame == null) {
			objListGame = new WallFruitBlock[WallFruitBlock.objMax];
			for(int i = 0; i < objListGame.Length; i++) {
				objListGame[i] = new WallFruitBlock();
				objListGame[i].LoadContent();
			}
		    objListEditor = new WallFruitBlock[WallFruitBlock.objMax];
		    for(int i = 0; i < objListEditor.Length; i++) {
		        objListEditor[i] = new WallFruitBlock();
		        objListEditor[i].LoadContent();
		    }
		}
		// Each call resets all 3600 pooled instances to deleted. objList is left on the editor
		// pool, and LaunchObj reassigns it anyway.
		objList = objListGame;
		for(int i = 0; i < WallFruitBlock.objList.Length; i++) {
			objList[i].SetDeleted();
		}
		objList = objListEditor;
		for(int i = 0; i < WallFruitBlock.objList.Length; i++) {
			objList[i].SetDeleted();
		}
	}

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
	

	static int nextAnimFrame = 0;
	int shapeType = 0;
	private Vec2 oldPos = new Vec2();
	private float totalTime = 0;

	public float playSpeed = 0.041666668f;

	private const int maxSize = 25;
	private const int midSize = 10;
	private const int minSize = 5;
	int breakSize = minSize;
	private DelayTimer bumpTimer = new DelayTimer(1500);

	/// <summary>
	/// animUpMax is set again because CycleAnim bounds its search with it. Both sprites start
	/// identical. The hit half-sizes become 48, the full cell size, replacing LoadContent's 32.
	/// </summary>
	public void Launch(Vec2 spawnPos, float newAngle, int newShapeType) {
		// Spawn to make active again
		Spawn();
        animUpMax = ANIMS_MAX;
		shapeType = newShapeType;
		currentAnimation = spriteAnimSet.NewAnimation(shapeType, animTimePerFrame, playSpeed);
		pos.set(spawnPos);
		oldPos.set(spawnPos);
		angle = newAngle;

		SetAnimFrame(nextAnimFrame);
		nextAnimFrame++;
		if(nextAnimFrame >= currentAnimation.NumFrames()) {
			nextAnimFrame = 0;
		}

		currentAnimation.CreateSprites(2);
		currentAnimation.SetupSprite(0, false, origin, 0, pos, angle, scale, color);
		currentAnimation.SetupSprite(1, false, origin, 0, pos, angle, scale, color);
		cellWidth = 48;
		cellHeight = 48;
		hitWidthHalf = cellWidth;
		hitHeightHalf = cellHeight;
		collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
	}
	
	/// <summary>
	/// The pool is chosen by whether the editor is active. The scan takes the first deleted
	/// instance, and if the level rejects it, the scan moves on to the next deleted one. An
	/// exhausted pool reports through CouldntGetNewObj and returns null.
	/// </summary>
	public static WallFruitBlock LaunchObj(Vec2 spawnPos, float newAngle, int newShapeType) {
		if(PigGameBase.editorActive) {
			// Get this object for active editor
			WallFruitBlock.objList = WallFruitBlock.objListEditor;
		} else {
			// Get this object for the running game
			WallFruitBlock.objList = WallFruitBlock.objListGame;
		}
		// Get the next available index in the object list array
		for(int i = 0; i < WallFruitBlock.objList.Length; i++) {
			if(WallFruitBlock.objList[i].Deleted()) {
				// Add the new object to the MidGame's WALL level type
				if(MidGame.CurrentLevel().GetNewWallObj(WallFruitBlock.objList[i]) >= 0) {
					WallFruitBlock.objList[i].Launch(spawnPos, newAngle, newShapeType);
					// Now we got a new object
					return WallFruitBlock.objList[i];
				}
			}
		}
		// Get more objects!
		PigGameObj.CouldntGetNewObj();
		return null;
	}

	/// <summary>
	/// Level data always loads into the game pool. hasBalls and ballType are reset before
	/// LoadLevelData because the instance is reused from the pool.
	/// </summary>
	public static WallFruitBlock LaunchObj(StringReader scanner, bool verbose) {
		WallFruitBlock.objList = WallFruitBlock.objListGame;

		// Get the next available index in the object list array
		for(int i = 0; i < WallFruitBlock.objList.Length; i++) {
			if(WallFruitBlock.objList[i].Deleted()) {
				// Add the new object to the MidGame's WALL level type
				if(MidGame.CurrentLevel().GetNewWallObj(WallFruitBlock.objList[i]) >= 0) {
                    WallFruitBlock.objList[i].hasBalls = false;
                    WallFruitBlock.objList[i].ballType = 0;
					WallFruitBlock.objList[i].LoadLevelData(scanner, verbose);
					WallFruitBlock.objList[i].Launch(WallFruitBlock.objList[i].pos, WallFruitBlock.objList[i].angle, WallFruitBlock.objList[i].loadAnimIndex);
					// Now we got a new object
					return WallFruitBlock.objList[i];
				}
			}
		}
		// Get more objects!
		PigGameObj.CouldntGetNewObj();
		return null;
	}

	/// <summary>
	/// Damage flag 4 with a known instigator sprays the chunks within a 60 degree range away from
	/// the instigator; otherwise the burst covers 360 degrees with a vertical jump. The chunk
	/// animation is 52, 53 or 54 depending on fruit kind. Unlike the fence, the sound plays even
	/// off screen.
	/// </summary>
	protected override bool Explode(DamageInfo damageInfo) {
		PigGameObj newInstigator = null;
		bool newInstigatorHasIce = false;
		if(damageInfo != null) {
			newInstigator = damageInfo.instigator;
            newInstigatorHasIce = damageInfo.HasDamage(4);
		}
		if(!deleted) {
			SetDeleted();
			// Effects
			if((MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)) {
			FxInfoPack.staticPack.Clear();
			FxInfoPack.staticPack.startPos.set(pos);
			if(newInstigatorHasIce && newInstigator != null) {
				FxInfoPack.staticPack.speedAdd = 0.2f;
				FxInfoPack.staticPack.speedMin = 0.4f;
				FxInfoPack.staticPack.launchAngleRange = 60;
				scrapVec1.set(pos);
				scrapVec1.subtract(newInstigator.pos);
				if(!scrapVec1.isZero()) {
					scrapVec1.normalize();
					FxInfoPack.staticPack.velLaunchAngle = MathHelp.toDegrees(MathHelp.VectorToAng(scrapVec1));
				} else {
					FxInfoPack.staticPack.launchAngleRange = 360;
				}
				FxInfoPack.staticPack.spinSpeedAdd = 0.1f;
				FxInfoPack.staticPack.spinSpeedMin = 0.02f;
			} else {
				FxInfoPack.staticPack.speedAdd = 0.4f;
				FxInfoPack.staticPack.speedMin = 0.2f;
				FxInfoPack.staticPack.decelSpeed = 0.0009f;
				FxInfoPack.staticPack.launchAngleRange = 360;
				FxInfoPack.staticPack.spinSpeedAdd = 0.3f;
				FxInfoPack.staticPack.spinSpeedMin = 0.4f;
				FxInfoPack.staticPack.decelSpeedSpin = 0.001f;
				FxInfoPack.staticPack.speedAddZ = 0.7f;
				FxInfoPack.staticPack.speedMinZ = 0.5f;
				FxInfoPack.staticPack.zPercentJump = 0.35f;
			}
			if(currentAnimation.AnimIndex() == WallFruitBlock.ANIMS_APPLE) {
				FxInfoPack.staticPack.newIdleAnimIndex = 52;
			} else if(currentAnimation.AnimIndex() == WallFruitBlock.ANIMS_ORANGE) {
				FxInfoPack.staticPack.newIdleAnimIndex = 53;
			} else if(currentAnimation.AnimIndex() == WallFruitBlock.ANIMS_PEACH) {
				FxInfoPack.staticPack.newIdleAnimIndex = 54;
			}
			FxInfoPack.staticPack.newLoopingAnim = false;
			FxInfoPack.staticPack.randomizeFrame = true;
			FxInfoPack.staticPack.startScale = scale.x;
			FxInfoPack.staticPack.endScale = scale.x;
			FxInfoPack.staticPack.lifetime = 1500;
			if(MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME) {
				FxChunksGeneral.LaunchGroupSpread(8);
			} else {
				FxChunksGeneral.LaunchGroupSpread(3);
			}
			}
			FxInfoPack.staticPack.Clear();
			FxInfoPack.staticPack.startPos.set(pos);
			FxInfoPack.staticPack.newIdleAnimIndex = 0;
			FxInfoPack.staticPack.newLoopingAnim = false;
			FxInfoPack.staticPack.startScale = 4;
			FxInfoPack.staticPack.endScale = 4;
			FlashObj.LaunchGroupSpread(1);
			PigGameObj.PlaySoundRand(MidGame.FRUIT_SMASH1_SOUND, 3);
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// The editor view draws sprite 0 without decals.
	/// </summary>
	public override void EditorDraw() {
		DrawSpriteAnimationCamera(0, currentAnimation);
	}

	public override void Update(FrameTime frameTime) {
		base.Update(frameTime);
		// bumpTimer, a 1500 delay, is advanced by the frame step scaled by lm.
		float cap = frameTime.GetStep() * lm;
		bumpTimer.update(cap);
	}
	
	/// <summary>
	/// Fruit can act as a bouncer except when the current game mode's goal is
	/// GOAL_BREAK_SPACE_BLOCK.
	/// </summary>
	public override bool CanBeBouncer() {
		if(MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_BREAK_SPACE_BLOCK) {
			return false;
		} else {
			return true;
		}
	}

	public override void Draw() {
		// pos is saved and restored around drawing so nothing the draw calls change in it
		// persists.
		oldPos.set(pos);
		DrawSpriteAnimationCamera(0, currentAnimation);
		DrawDecals();
		pos.set(oldPos);
	}

	public static int ANIMS_ORANGE = 1;
	public static int ANIMS_PEACH = 2;
	public static int ANIMS_MAX = 3;

	/// <summary>
	/// Wraps the current index plus arg0 into 0 to 2 and plays it. Index 2 plus 2 gives 4, which
	/// becomes 1; index 0 minus 4 gives -4, which becomes -1 and then 2. shapeType follows the
	/// played animation, and the call always returns true.
	/// </summary>
	public override bool CycleVariables(int arg0) {
		 
		if(currentAnimation.AnimIndex() + arg0 >= WallFruitBlock.ANIMS_MAX) {
			int index = currentAnimation.AnimIndex() + arg0;
			while(index >= WallFruitBlock.ANIMS_MAX) {
				index -= WallFruitBlock.ANIMS_MAX;
			}
			PlayAnim(index, playSpeed);
		} else if(currentAnimation.AnimIndex() + arg0 < WallFruitBlock.ANIMS_MAX) {
			if(arg0 >= 0) {
				PlayAnim(currentAnimation.AnimIndex() + arg0, playSpeed);
			} else {
				int index = currentAnimation.AnimIndex() + arg0;
				while(index < 0) {
					index += WallFruitBlock.ANIMS_MAX;
				}
				PlayAnim(index, playSpeed);
			}
		} else {
			PlayAnim(currentAnimation.AnimIndex() + arg0, playSpeed);
		}
		shapeType = currentAnimation.AnimIndex();
		return true;
	}

	/// <summary>
	/// Like the fence version but bounded by animUpMax, which is 3: it steps in direction dir,
	/// wraps to 0 or animUpMax minus 1, and plays the first non-null slot.
	/// </summary>
	public override int CycleAnim(int dir) {
		int nextAnimIndex = currentAnimation.AnimIndex();
		int i = 0;
		bool found = false;
		while(!found && i < animUpMax) {
			nextAnimIndex += dir;
			if(nextAnimIndex >= animUpMax) {
				nextAnimIndex = 0;
			} else if(nextAnimIndex < 0) {
				nextAnimIndex = animUpMax - 1;
			}
			if(spriteAnimSet.animations[nextAnimIndex] != null) {
				found = true;
				PlayAnim(nextAnimIndex, currentAnimation.GetPlaySpeed());
			}
			i++;
		}
		return nextAnimIndex;
	}
}
