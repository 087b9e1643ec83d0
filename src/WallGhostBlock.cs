/*
 * A ghost block that toggles the player's ghosting sub-state when touched, then waits in a
 * cooldown before it can toggle again. Instances come from two fixed pools of 200, one for play
 * and one for the editor; StaticLoad builds them once and marks them deleted, and LaunchObj reuses
 * the first deleted slot the level accepts. Bumps set a per-frame flag that Update reads through
 * playerBumpedLast to decide when the cooldown may end. A repeating timer spawns face particles,
 * and the scale pulses with the state timer.
 */
using System.IO;
using UnityEngine;

public sealed class WallGhostBlock:WallBlock
{
	protected new static int ANIMS_FACE_READY = 1;
	protected new static int ANIMS_FACE_WAITING = 2;
	protected new static int ANIMS_FACE_OVERLAY1 = 3;
	protected new static int ANIMS_FACE_OVERLAY2 = 4;
	protected new static int ANIMS_FACE_OVERLAY3 = 5;
	protected new static int ANIMS_FACE_OVERLAY4 = 6;
	protected new static int ANIMS_MAX = 7;
	private static SpriteAnimationSet spriteAnimSet;
	private static int nextAnimFrame = 0;
	public const int STATE_IDLE = 0;
	public const int STATE_COOLDOWN = 1;
	/// <summary>
	/// The cooldown ends after 1000 ms if the player has stopped touching, and in any case after
	/// 3000 ms.
	/// </summary>
	private const float cooldownTime = 1000f;
	private const float cooldownTimeMax = 3000f;
	public float playSpeed = 0.5f;
	private int shapeType;
	/// <summary>
	/// Unscaled hit half-size; each state reapplies it multiplied by scale.x.
	/// </summary>
	private int origHitWidthHalf = 16;
	private int origHitHeightHalf = 16;
	private float originalAlpha = 1f;
	/// <summary>
	/// Each time this fires, a face particle spawns unless the block is in cooldown.
	/// </summary>
	private DelayTimer fadeTimer = new DelayTimer(400f);
	protected new static int ANIMS_IDLE;
	/// <summary>
	/// Bumps set playerBumped during a frame; Update copies it to playerBumpedLast and clears it,
	/// so the cooldown sees the last two frames.
	/// </summary>
	private bool playerBumped = false, playerBumpedLast = false;
	private SpriteAnimation faceAnim;
	private const int objMax = 200;
	public static WallGhostBlock[] objList;
	private static WallGhostBlock[] objListGame;
	private static WallGhostBlock[] objListEditor;
	private Player heldPlayer;
	public static WallGhostBlock staticThis;

	public WallGhostBlock()
	:base()
	{
		cellWidth = 32;
		cellHeight = 32;

		hitWidthHalf = origHitWidthHalf;
		hitHeightHalf = origHitHeightHalf;

		worldType = 0;
		collFlags = EditObj.COLL_FLAG_SOLID | EditObj.COLL_FLAG_PIG_HITS | EditObj.COLL_FLAG_BALL_HITS;
		
		classFlags |= EditObj.CLASS_FLAG_GHOST;

		playerCanJumpAgainOnMe = false;

		editorSinglePlacement = true;
	}
	
	// defeat method from parent for this class
	public override void BarfedOn(Vec2 hitNormal,Vec2 hitPos,PigGameObj barfingObj,Player playerBarfer)
	{
		// do nothing with this method
	}

	public override void SetState(int newState)
	{
		currentState = newState;
		currentStateTime = 0f;
		
		switch (currentState)
		{
			case STATE_IDLE:
			
				// originalAlpha keeps the launch-time alpha through the tint changes.
				SetColor(1f,1f,1f,originalAlpha);
				
				PlayAnim(ANIMS_FACE_READY,playSpeed);
				
				hitWidthHalf = origHitWidthHalf;
				hitHeightHalf = origHitHeightHalf;
				// Scale pulses in Update, so the box uses the scale at the moment of the state
				// change; scale 2.5 gives a half-size of 40.
				hitWidthHalf *= scale.x;
				hitHeightHalf *= scale.x;
	
				collRect.FindCollRect(pos.x,pos.y,hitWidthHalf,hitHeightHalf,angle);
				UpdateCollExtents();
				
				break;
			case STATE_COOLDOWN:
				SetColor(0.7f,0.7f,1f,originalAlpha);
				
				PlayAnim(ANIMS_FACE_WAITING,playSpeed);
				
				// Cooldown doubles the box to 32 * scale.x (80 at scale 2.5), so bumps register
				// over a wider area while cooling down.
				hitWidthHalf = 2 * origHitHeightHalf;
				hitHeightHalf = 2 * origHitHeightHalf;
				hitWidthHalf *= scale.x;
				hitHeightHalf *= scale.x;
	
				collRect.FindCollRect(pos.x,pos.y,hitWidthHalf,hitHeightHalf,angle);
				UpdateCollExtents();
				
				break;
		}
	}
	
	public static void StaticLoad()
	{
		int i;
		
		if (spriteAnimSet == null)
		{
			spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png",ANIMS_MAX,32,32);

			// Seven single-frame 32x32 animations from consecutive cells in one row; ANIMS_IDLE is
			// never assigned, so it holds the default 0.
			int x = 56;
			int y = 6;
			int animWidth = 32 * 2;
			spriteAnimSet.InitAnimData(ANIMS_IDLE,		false,animWidth,animWidth,32,32,new Point(x++,y),1);
			spriteAnimSet.InitAnimData(ANIMS_FACE_READY,	false,animWidth,animWidth,32,32,new Point(x++,y),1);
			spriteAnimSet.InitAnimData(ANIMS_FACE_WAITING,	false,animWidth,animWidth,32,32,new Point(x++,y),1);
			spriteAnimSet.InitAnimData(ANIMS_FACE_OVERLAY1,	false,animWidth,animWidth,32,32,new Point(x++,y),1);
			spriteAnimSet.InitAnimData(ANIMS_FACE_OVERLAY2,	false,animWidth,animWidth,32,32,new Point(x++,y),1);
			spriteAnimSet.InitAnimData(ANIMS_FACE_OVERLAY3,	false,animWidth,animWidth,32,32,new Point(x++,y),1);
			spriteAnimSet.InitAnimData(ANIMS_FACE_OVERLAY4,	false,animWidth,animWidth,32,32,new Point(x++,y),1);
		}
		
		// Both pools are built only once. Every call then marks all 400 objects deleted, leaving
		// objList on the editor pool and staticThis on the first game object.
		if (objListGame == null)
		{
			objListGame = new WallGhostBlock[objMax];

			for (i = 0;i < objListGame.Length;i++)
			{
				objListGame[i] = new WallGhostBlock();
				objListGame[i].LoadContent();
			}
					
			objListEditor = new WallGhostBlock[objMax];

			for (i = 0;i < objListEditor.Length;i++)
			{
				objListEditor[i] = new WallGhostBlock();
				objListEditor[i].LoadContent();
			}
		}
		
		staticThis = objListGame[0];
		objList = objListGame;
		for (i = 0;i < objList.Length;i++)
		{
			objList[i].SetDeleted();
		}
		
		objList = objListEditor;
		for (i = 0;i < objList.Length;i++)
		{
			objList[i].SetDeleted();
		}
	}

	public override void LoadContent()
	{
		pos.x = 100 * 8;
		pos.y = 100 * 8;
		
		scale.set(2f);
		origin.set(0.5f);
		
		hitWidthHalf = origHitWidthHalf;
		hitHeightHalf = origHitHeightHalf;
		hitWidthHalf *= scale.x;
		hitHeightHalf *= scale.x;
	}

	public override void SetDeleted()
	{
		// Clears the held player before the base deletion so that a reused slot starts without
		// one.
		heldPlayer = null;
		base.SetDeleted();
	}
	
	public void Launch(Vec2 spawnPos,float newAngle)
	{
		Spawn();
		
		pos.set(spawnPos);
		angle = newAngle;
		originalAlpha = color.a;
		
		heldPlayer = null;

		fadeTimer.reset();

		currentAnimation = NewAnimationFull(spriteAnimSet,ANIMS_FACE_READY,animTimePerFrame,playSpeed);
		
		// The face animation plays at a fifth of the block's speed.
		faceAnim = NewAnimationFull(spriteAnimSet,ANIMS_FACE_READY,animTimePerFrame,0.2f * playSpeed);
		
		collRect.FindCollRect(spawnPos.x,spawnPos.y,hitWidthHalf,hitHeightHalf,angle);
		UpdateCollExtents();
	}

	public static WallGhostBlock LaunchObj(Vec2 spawnPos,float newAngle)
	{
		// The editor and gameplay use separate pools, and objList is pointed at the one in use.
		if (PigGameBase.editorActive)
		{
			objList = objListEditor;
		}
		else
		{
			objList = objListGame;
		}
		
		for (int i = 0;i < objList.Length;i++)
		{
			// The first slot that is both free and accepted by the level is used; if there is
			// none, CouldntGetNewObj is reported and null returned.
			if ((objList[i].Deleted()) && (MidGame.CurrentLevel().GetNewFloorTopGameplayObj(objList[i]) >= 0))
			{
				objList[i].Launch(spawnPos,newAngle);
				return objList[i];
			}
		}
		
		CouldntGetNewObj();
		return null;
	}

	public static WallGhostBlock LaunchObj(StringReader scanner,bool verbose)
	{
		// Level loading always fills the game pool.
		objList = objListGame;
		
		for (int i = 0;i < objList.Length;i++)
		{
			if ((objList[i].Deleted()) && (MidGame.CurrentLevel().GetNewFloorTopGameplayObj(objList[i]) >= 0))
			{
				objList[i].LoadLevelData(scanner,verbose);
				objList[i].Launch(objList[i].pos,objList[i].angle);
				return objList[i];
			}
		}
		
		CouldntGetNewObj();
		return null;
	}
	
	public override bool PlayerBumped(Player bumpPlayer)
	{
		// Only an idle block toggles: a ghosting player returns to normal at the block's position
		// with speed cleared, anyone else becomes ghosting, and then the cooldown starts. The flag
		// below is set even during cooldown, so continued touching holds the cooldown.
		if (currentState == STATE_IDLE)
		{
			if (bumpPlayer.subState == Player.SUB_STATE_GHOSTING)
			{
				bumpPlayer.SetSubState((int)PLAYERSUBSTATE.SUB_STATE_NORMAL);
				bumpPlayer.TransferPosSet(pos);
				bumpPlayer.ClearSpeed();
			}
			else
			{
				bumpPlayer.SetSubState(Player.SUB_STATE_GHOSTING);
			}

			SetState(STATE_COOLDOWN);
		}
		
		playerBumped = true;
		
		return true;
	}
	
	public override bool BallBumped(BallObj bumpBall)
	{
		// a no-op method
		return true;
	}
	
	public override bool AirSuckBumped(Player bumpPlayer)
	{
		return bumpPlayer.testAirSuck;
	}
	
	public bool ObjBumped(PigGameObj bumpObj,Vec2 objVel)
	{
		if (deleted == false)
		{
			return true;
		}
		
		return false;
	}

	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
		
		// Uses the player step without lm.
		float did = frameTime.GetStepPlayer();
		
		if (MidGame.staticMidGame.LevelGameplayRunning())
		{
			currentStateTime += did;
		
			faceAnim.Update(frameTime);
			fadeTimer.update(frameTime);
			
			switch (currentState)
			{
				case STATE_COOLDOWN:
				
					if (currentStateTime >= cooldownTime)
					{
						// After 1000 ms the block leaves only if there was no bump this frame or
						// last; after 3000 ms it leaves regardless.
						if (playerBumpedLast == false && playerBumped == false)
						{
							SetState(STATE_IDLE);
						}
					}
			
					if (currentStateTime >= cooldownTimeMax)
					{
						SetState(STATE_IDLE);
					}
				
					break;
				case STATE_IDLE:

					break;
			}
		
			// The timer keeps running during cooldown, but the face is skipped there.
			if (fadeTimer.isReady())
			{
				fadeTimer.reset();
				
				if (currentState != STATE_COOLDOWN)
				{
					launchFace();
				}
			}
			
			playerBumpedLast = playerBumped;
			playerBumped = false;
		
			// Scale pulses between 2.2 and 2.8 with a period of about 419 ms (2π/0.015),
			// restarting at 2.5 on each state change.
			float tempScale = 0.3f * Mathf.Sin(currentStateTime * 0.015f) + 2.5f;
			scale.set(tempScale,tempScale);
		}
	}

	public void launchFace()
	{
		FxInfoPack.staticPack.Clear();
		
		FxInfoPack.staticPack.startPos.set(pos);
	 	FxInfoPack.staticPack.newIdleAnimIndex = 0;
	 	FxInfoPack.staticPack.startScale = scale.x;
		FxInfoPack.staticPack.endScale = scale.x;
		// Face particles live as long as the longest cooldown, 3000 ms.
		FxInfoPack.staticPack.lifetime = cooldownTimeMax;
			  	 	
		FxZObj.LaunchGroupSpread(1);
	}
	
	public override void Draw()
	{
		base.Draw();
	}
	
	public void DrawFace(int faceAnimIndex,Vec2 newPos)
	{
		float alpha = 0.08f;
		
		// faceAnimIndex 0 picks ANIMS_FACE_OVERLAY1 and each step adds one; the overlay is drawn
		// at 0.08 alpha with scale divided by the camera zoom.
		faceAnim.Play(ANIMS_FACE_OVERLAY1 + faceAnimIndex,playSpeed);
		scrapDrawVec2.set(scale);
		scrapDrawVec2.multiply(1f/PigGameObj.camera2D.zoom);
		faceAnim.Draw(0,newPos,angle,origin,scrapDrawVec2,Red(),Green(),Blue(),alpha);
	}

	public override void EditorDraw()
	{
		Draw();

		// Stores the current animation index in shapeType after drawing.
		shapeType = GetAnimIndex();
	}
}
