/*
 * Makes breakable trash blocks for the bilge yard world, drawn from one of two trash sprites.
 * StaticLoad loads the shared sprite set and creates two fixed pools of objMax blocks, one for
 * normal play and one for the editor, and marks every slot deleted. LaunchObj reuses the first
 * deleted slot that the level accepts, and Launch gives it a frozen animation frame and a
 * collision box. Only positive explosion damage breaks a block. Explode then deletes it, scatters
 * chunk particles away from the instigator, flashes and plays a sound. The shared static objList
 * and FxInfoPack.staticPack are set again on each use.
 */
using UnityEngine;
using System.IO;

public sealed class WallBilgeTrash : WallBreakableBlock
{

	public WallBilgeTrash()
	{
		classType = EditObj.BILGE_TRASH_CLASS;
		// With two variants, CycleAnim wraps between indices 0 and 1 only.
		animUpMax = ANIMS_MAX;

		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = 16;
		hitHeightHalf = 16;

		worldType = WORLD_TYPE_BILGE_YARD;
		breakable = true;
		cancelsBoostOnTouch = false;
		collFlags = EditObj.COLL_FLAG_SOLID | EditObj.COLL_FLAG_BALL_HITS | EditObj.COLL_FLAG_BREAKABLE | EditObj.COLL_FLAG_PIG_HITS;
		editorSinglePlacement = true;
	}

	public static void StaticLoad()
	{
		// Spritesheets need to be loaded on startup as opposed to the start of this type of object in the level
		// That is because all objects of this type share an animation that might not be loaded at the start of a level
		if (spriteAnimSet == null)
		{
			spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png",ANIMS_MAX,32,32);
			int gridUnitX = 32;
			int gridUnitY = 32;
			int baseCellWidth = 32;
			int baseCellHeight = 32;
			// Trash 1 sits at grid (61,40), which is (1952,1280), and trash 2 sits in the next
			// cell at (1984,1280).
			spriteAnimSet.InitAnimData(ANIMS_TRASH_1,true,new Point(61*gridUnitX,40*gridUnitY),1,baseCellWidth,baseCellHeight);
			spriteAnimSet.InitAnimData(ANIMS_TRASH_2,true,new Point(62*gridUnitX,40*gridUnitY),1,baseCellWidth,baseCellHeight);
		}
		// The pools are built only once; later calls reuse the same objects.
		if (objListGame == null)
		{
			// set up the constant one time game specific and editor object lists
			objListGame = new WallBilgeTrash[objMax];
			for (int i=0;i<objListGame.Length;i++)
			{
				objListGame[i] = new WallBilgeTrash();
				objListGame[i].LoadContent();
			}
			objListEditor = new WallBilgeTrash[objMax];
			for (int i=0;i<objListEditor.Length;i++)
			{
				objListEditor[i] = new WallBilgeTrash();
				objListEditor[i].LoadContent();
			}
		}
		// now use whichever list that is appropriate for the context
		objList = objListGame;
		// Every call frees all slots in both pools, so rerunning StaticLoad clears every block.
		// objList is left on the editor pool, and LaunchObj reassigns it before use.
		for (int i=0;i<objList.Length;i++)
		{
			objList[i].SetDeleted();
		}
		objList = objListEditor;
		for (int i=0;i<objList.Length;i++)
		{
			objList[i].SetDeleted();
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
	
	public void Launch(
		Vec2 spawnPos,
		float newAngle,
		int newShapeType)
	{
		Spawn();
		animUpMax = ANIMS_MAX;
		shapeType = newShapeType;
		currentAnimation = spriteAnimSet.NewAnimation(shapeType,animTimePerFrame,playSpeed);
		pos.set(spawnPos);
		oldPos.set(spawnPos);
		angle = newAngle;

		// The shared counter hands consecutive launches successive frames. For example, with 3
		// frames it runs 0, 1, 2, 0.
		SetAnimFrame(nextAnimFrame);
		nextAnimFrame++;
		if (nextAnimFrame >= currentAnimation.NumFrames())
		{
			nextAnimFrame = 0;
		}
		// Stopping the animation holds the chosen frame.
		StopAnim();
		// Sprite 1 draws the shadow and sprite 0 draws the body in Draw.
		currentAnimation.CreateSprites(2);
		currentAnimation.SetupSprite(0,false,origin,0, pos,angle,scale,color);
		currentAnimation.SetupSprite(1,false,origin,0, pos,angle,scale,color);
		// These values replace the 32 set in LoadContent, so the collision box is 96x96 centred on
		// pos.
		cellWidth = 48;
		cellHeight = 48;
		hitWidthHalf = cellWidth;
		hitHeightHalf = cellHeight;
		collRect.FindCollRect(pos.x,pos.y,hitWidthHalf,hitHeightHalf);
		UpdateCollExtents();
	}
	
	public static WallBilgeTrash LaunchObj(
		Vec2 spawnPos,
		float newAngle,
		int newShapeType)
	{
		if (PigGameBase.editorActive)
		{
			objList = objListEditor;
		}
		else
		{
			objList = objListGame;
		}
		for (int i=0;i<objList.Length;i++)
		{
			// Deleted slots are offered to the level in order; if the level refuses one, the loop
			// tries the next.
			if (objList[i].Deleted() && (MidGame.CurrentLevel().GetNewWallObj(objList[i]) >=0))
			{
				objList[i].Launch(spawnPos,newAngle,newShapeType);
				return(objList[i]);
			}
		}
		PigGameObj.CouldntGetNewObj();
		return (null);
	}
	
	public static WallBilgeTrash LaunchObj(StringReader scanner, bool verbose)
	{
		objList = objListGame;
		for (int i=0;i<objList.Length;i++)
		{
			if (objList[i].Deleted() && (MidGame.CurrentLevel().GetNewWallObj(objList[i]) >=0))
			{
				// Slots are reused, so ball settings from an earlier block are reset before the
				// level data may set them again.
				objList[i].hasBalls = false;
				objList[i].ballType = 0;
				objList[i].LoadLevelData(scanner, verbose);
				objList[i].Launch(objList[i].pos,objList[i].angle, objList[i].loadAnimIndex);
				return(objList[i]);
			}
		}
		PigGameObj.CouldntGetNewObj();
		return (null);
	}
	public override bool DamageHit(DamageInfo damageInfo)
	{
		// Damage that is zero or not explosive is ignored and returns false.
		if (damageInfo.damageAmount>0)
		{
			if (damageInfo.HasDamage(DamageInfo.DAMAGE_EXPLOSION) == true)
			{
				return (Explode(damageInfo));
			}
		}
		return false;
	}

	protected override bool Explode(DamageInfo damageInfo)
	{
		PigGameObj causalObj = null;
		bool doHurtScatter = false;
		if (damageInfo != null)
		{
			causalObj = damageInfo.instigator;
			doHurtScatter = damageInfo.HasDamage(DamageInfo.DAMAGE_EXPLOSION);
		}
		
		// A block that is already deleted is not exploded again, so repeated hits return false.
		if (!deleted)
		{
			SetDeleted();
			
			// Chunks appear only above the lowest particle setting, but the flash and the sound
			// always happen.
			if (MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)
			{	
				FxInfoPack.staticPack.Clear();
				FxInfoPack.staticPack.startPos.set(pos);
				if ((doHurtScatter == true) && (causalObj != null))
				{
					// directional hurt
					FxInfoPack.staticPack.speedAdd = 0.2f;
					FxInfoPack.staticPack.speedMin = 0.4f;
					FxInfoPack.staticPack.launchAngleRange = 60f;

					// The launch angle points from the instigator to the block, spread over 60
					// degrees. If both positions are equal, the zero vector cannot be normalised,
					// so chunks spread over 360 degrees.
					scrapVec1.set(pos);
					scrapVec1.subtract(causalObj.pos);
					if (!scrapVec1.isZero())
					{
						scrapVec1.normalize();
						FxInfoPack.staticPack.velLaunchAngle = MathHelp.toDegrees(MathHelp.VectorToAng(scrapVec1));

					}
					else
					{
						// launch in random directions
						FxInfoPack.staticPack.launchAngleRange = 360f;
					}
					FxInfoPack.staticPack.spinSpeedAdd = 0.1f;
					FxInfoPack.staticPack.spinSpeedMin = 0.02f;

				}
				else
				{
					FxInfoPack.staticPack.speedAdd = 0.4f;
					FxInfoPack.staticPack.speedMin = 0.2f;
					FxInfoPack.staticPack.decelSpeed = 0.0009f;
					FxInfoPack.staticPack.launchAngleRange = 360f;

					FxInfoPack.staticPack.spinSpeedAdd = 0.3f;
					FxInfoPack.staticPack.spinSpeedMin = 0.4f;
					FxInfoPack.staticPack.decelSpeedSpin = 0.001f;
					FxInfoPack.staticPack.speedAddZ = 0.7f;
					FxInfoPack.staticPack.speedMinZ = 0.5f;
					FxInfoPack.staticPack.zPercentJump = 0.35f;
				}
				FxInfoPack.staticPack.newLoopingAnim = false;
				FxInfoPack.staticPack.randomizeFrame = true;
				FxInfoPack.staticPack.startScale = scale.x;
				FxInfoPack.staticPack.endScale = scale.x;

				FxInfoPack.staticPack.lifetime = 1500;
				// Each chunk animation from 80 to 82 launches 0 to 2 chunks, and then one more of
				// a random index follows. For example, rolls of 2, 0 and 1 give 3 + 1 = 4 chunks.
				for (int i=80,iMax=82;i<=iMax;i++)
				{
					FxInfoPack.staticPack.newIdleAnimIndex = i;
					FxChunksGeneral.LaunchGroupSpread(CalnoLioBase.Rand.Next(3));
				}
				FxInfoPack.staticPack.newIdleAnimIndex = 80 + CalnoLioBase.Rand.Next(3);
				FxChunksGeneral.LaunchGroupSpread(1);
			}
			
			// Clearing first stops the chunk settings from carrying over into the flash.
			FxInfoPack.staticPack.Clear();
			FxInfoPack.staticPack.startPos.set(pos);
			FxInfoPack.staticPack.newIdleAnimIndex = 0;
			FxInfoPack.staticPack.newLoopingAnim = false;
			FxInfoPack.staticPack.startScale = 4;
			FxInfoPack.staticPack.endScale = 4;
			FlashObj.LaunchGroupSpread(1);

			PigGameObj.PlaySoundRand(MidGame.FRUIT_SMASH1_SOUND, 3);
			
			return true;
		}
		return false;
	}

	public override void EditorDraw()
	{
		DrawSpriteAnimationCamera(0,currentAnimation);
	}
	
	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
		float step = (frameTime.GetStep() * lm);
		bumpTimer.update(step);

	}

	public override bool CanBeBouncer()
	{
		// Blocks cannot be bouncers in break-space-block goal levels.
		if (MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_BREAK_SPACE_BLOCK)
		{
			return (false);
		}
		return (true);
	}
	
	public override void Draw()
	{
		// pos is saved and restored around the draw calls.
		oldPos.set(pos);
		DrawSpriteAnimationCameraShadow(1,currentAnimation,PigGameObj.shadowOfsHigh);
		DrawSpriteAnimationCamera(0,currentAnimation);
		DrawDecals();
		pos.set(oldPos);
	}
	
	public override bool CycleVariables(int arg0)
	{
		// The sum wraps into the range 0 to ANIMS_MAX-1. For example, index 1 + 3 = 4 gives 2 and
		// then 0, while 0 - 3 = -3 gives -1 and then 1.
		if ((currentAnimation.AnimIndex() + arg0) >= ANIMS_MAX)
		{
			int n = (currentAnimation.AnimIndex() + arg0);
			for (;n>=ANIMS_MAX;n-=ANIMS_MAX)
			{}
			PlayAnim(n,playSpeed);
		}
		else if ((currentAnimation.AnimIndex() + arg0) < ANIMS_MAX)
		{
			if (arg0 >= 0)
				PlayAnim(currentAnimation.AnimIndex() + arg0,playSpeed);
			else
			{
				int n = (currentAnimation.AnimIndex() + arg0);
				while (n < 0)
				{
					n+= ANIMS_MAX;
				}
				PlayAnim(n,playSpeed);
			}
		}
		else
			PlayAnim(currentAnimation.AnimIndex() + arg0,playSpeed);
		
		// shapeType follows the new index, so the chosen variant is kept.
		shapeType = currentAnimation.AnimIndex();
		return true;
		
	}
	
	// given direction + or -, cycle to the next animation
	public override int CycleAnim(int dir)
	{
		int newIndex = currentAnimation.AnimIndex();
		bool found = false;
		for (int i=0;!found && i<animUpMax;i++)
		{
			newIndex += dir;
			if (newIndex >= animUpMax)
			{
				newIndex = 0;
			}
			else if (newIndex < 0)
			{
				newIndex = animUpMax-1;
			}
			
			if (spriteAnimSet.animations[newIndex] != null)
			{
				found = true;
				// play speed would be reset if not used this way
				PlayAnim(newIndex,currentAnimation.GetPlaySpeed());
			}
		}
		return(newIndex);
	}

	/// <summary>
	/// These are mutable statics rather than constants, and ANIMS_MAX works out to 2.
	/// </summary>
	public static int ANIMS_TRASH_1 = 0;
	public static int ANIMS_TRASH_2 = ANIMS_TRASH_1+1;
	public static int ANIMS_MAX = ANIMS_TRASH_2+1;

	public const int objMax = 1800;
	// two copies of this list are kept, one for levels running normally, and one for the editor
	private static WallBilgeTrash[] objList;
	private static WallBilgeTrash[] objListGame;
	private static WallBilgeTrash[] objListEditor;

	private static int nextAnimFrame = 0;
	
	// within the level itself
	private int shapeType;
	// time for blowing up
	private float totalTime = 0;
	private const int maxSize = 25;
	private const int midSize = 10;
	private const int minSize = 5;
	public float playSpeed = 1f/24;
	/// <summary>
	/// The delay is 1.5 * 1000 = 1500 time units, advanced in Update by the step scaled by lm.
	/// </summary>
	private DelayTimer bumpTimer = new DelayTimer(1.5f*1000f);
	private Vec2 oldPos = new Vec2();
	private int breakSize = 5;
	private static SpriteAnimationSet spriteAnimSet;
}
