/*
 * Runs one pooled mouth piece of a Disposalligator: it follows its owner's position and angle,
 * draws a bottom sprite plus a top sprite whose width follows the owner's open-mouth value, and,
 * outside the editor, drags a WallCollisionBlockAttach behind it. StaticLoad builds the game and
 * editor pools once and marks every slot deleted. LaunchObj takes a free slot and calls Launch,
 * which resets the object and, in gameplay, enters the wait-owner state. OwnerConnect must then
 * set ownerObj, because Update (while gameplay runs) and Draw read it without a check. In the idle
 * state, Update places the mouth at the owner's position plus a rotated offset and periodically
 * sweeps for floor objects to destroy, while the collision overrides shove and launch players,
 * balls and other pillbugs along the mouth's angle.
 */
using System;
using System.IO;
using UnityEngine;

public sealed class DisposalligatorMouth : PillBugBase 
{
	/// <summary>
	/// Base scale for both axes; OwnerConnect negates only the y value to mirror the mouth, and
	/// Launch restores it to the plain positive value.
	/// </summary>
	static float defaultScale = 2f;

	/// <summary>
	/// Shared by every instance and loaded only once, by StaticLoad.
	/// </summary>
	static SpriteSheet spriteSheet;	
	static SpriteAnimShared[] spriteAnimShared;
	
	
	/// <summary>
	/// Indexes into anims; ANIMS_MAX sizes the array.
	/// </summary>
	const int ANIMS_MOUTH_BOTTOM = 0;
	const int ANIMS_MOUTH_TOP = 1;
	const int ANIMS_MOUTH_BOTTOM_MIDDLE = 2;
	const int ANIMS_MOUTH_TOP_MIDDLE = 3;	
	
	const int ANIMS_MAX = 4;
	
	
	/// <summary>
	/// Played through PlayAnimExternal so it runs beside currentAnim, and Draw renders it as a
	/// second layer.
	/// </summary>
	SpriteAnim mouthTopAnim;	
	int animOffset;
	
	/// <summary>
	/// attachOfs is attachOfsStart rotated by the owner's angle; it is rebuilt from the unrotated
	/// start each time so rotations never accumulate.
	/// </summary>
	Vec2 attachOfs = new Vec2();
	Vec2 attachOfsStart = new Vec2();
	/// <summary>
	/// Where the collision block sits relative to the mouth: blockSizeDouble back along x, rotated
	/// with the owner.
	/// </summary>
	Vec2 collBlockOfs = new Vec2();

	public float playSpeed = 1f;
	
	// object management ////////////////////////////////////////////////////////////
	public const int objMax = 120;
	/// <summary>
	/// Points at whichever pool is in use, either objListGame or objListEditor.
	/// </summary>
	static DisposalligatorMouth[] objList;
	static DisposalligatorMouth[] objListGame;
	static DisposalligatorMouth[] objListEditor;	

	//////////////////////////////////

	public Disposalligator ownerObj;	
	/// <summary>
	/// Exists only when launched outside the editor; Update moves it and SetDeleted deletes it.
	/// </summary>
	WallCollisionBlockAttach myCollBlock;
	
	float oldOwnerAngle = 0f;
	bool flipVert = false;

	/// <summary>
	/// Jump distance for balls and other pillbugs; players get 10 blocks in PlayerTestAll and
	/// HitPlayerCheck.
	/// </summary>
	int ballJumpAheadBlocks = 8;
	/// <summary>
	/// Counts down by frameMove in the idle state, so FloorTestAll runs once per 200 units of
	/// scaled time rather than every frame.
	/// </summary>
	DelayTimer floorTimer = new DelayTimer(200f);
	
	public DisposalligatorMouth()
	{  
		// BallHit and OtherPillbugHit ignore objects with this same classType, so mouths do not
		// launch each other.
		classType = 857;


		anims = new SpriteAnim[ANIMS_MAX];
		spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];
		
		
		cellWidth = 32;
		cellHeight = 32;
		
		hitWidthHalf = 16f;
		hitHeightHalf = 16f;

		this.scale.set(defaultScale);

		// With hitWidthHalf 16 this gives 256.
		hitWidthSquared = hitWidthHalf * hitWidthHalf;
		flySpeed = 0f;
	}
	
	/// <summary>
	/// The pools are built once, but every call marks all 240 pooled objects deleted, which also
	/// deletes any collision blocks they hold.
	/// </summary>
	public static new void StaticLoad() 
	{
		if(spriteSheet == null)
		{
			spriteSheet = new SpriteSheet("data/levelobjs.png");	
		}
		
		// object management ////////////////////////////////////////////////////////////
		if(objListGame == null)
		{
			objListGame = new DisposalligatorMouth[objMax];
			for(int c = 0; c < objListGame.Length; c++)
			{
				objListGame[c] = new DisposalligatorMouth();
				objListGame[c].LoadContent();
			}

			objListEditor = new DisposalligatorMouth[objMax];
			for(int c = 0; c < objListEditor.Length; c++)
			{
				objListEditor[c] = new DisposalligatorMouth();
				objListEditor[c].LoadContent();
			}
		}
		
		objList = objListGame;
		for(int c = 0; c < objList.Length; c++)
			objList[c].SetDeleted();
			
		// The editor pool is reset last, so objList points at it until a LaunchObj call reassigns
		// it.
		objList = objListEditor;
		for(int c = 0; c < objList.Length; c++)
			objList[c].SetDeleted();
			
		////////////////////////////////////////////////////////////////////////////////
	}
	
	public override void LoadContent()
	{
		int cellSize = 32;
		cellWidth = cellSize;
		cellHeight = cellSize;
		var animIndex = ANIMS_MOUTH_TOP;
		// Each anim is one 32x32 frame. The top halves sit at y 1824 and the bottom halves at y
		// 1856, with x 256 for the end pieces and x 288 for the middle pieces.
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true,  spriteSheet, cellWidth, cellHeight, 0, new Point(256, 1824), 1, animTimePerFrame);

		animIndex = ANIMS_MOUTH_BOTTOM;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(256, 1856), 1, animTimePerFrame);

		animIndex = ANIMS_MOUTH_TOP_MIDDLE;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(288, 1824), 1, animTimePerFrame);

		animIndex = ANIMS_MOUTH_BOTTOM_MIDDLE;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, true, spriteSheet, cellWidth, cellHeight, 0, new Point(288, 1856), 1, animTimePerFrame);

		mouthTopAnim = anims[ANIMS_MOUTH_TOP];
		// The top anim starts playing here, and OwnerConnect may replace it with the middle
		// version.
		mouthTopAnim = PlayAnimExternal(ANIMS_MOUTH_TOP, playSpeed);

		pos.x = 600f;
		pos.y = 600f;
		
		// scale up so our sprites are  appropriate size for our screen - initial scale
		Scale(defaultScale);

		// Drawing is anchored at pos on the x-origin side, so scaling x in Draw stretches the top
		// sprite away from the attach point.
		origin.set(0f,0.5f);
	}
	
	/// <summary>
	/// Takes the first deleted slot that the level also accepts (GetNewPillBugObj &gt;= 0). It
	/// returns null when all 120 slots are live or refused.
	/// </summary>
	public static DisposalligatorMouth LaunchObj(Vec2 newSpawnPos)
	{
		if(PigGameBase.editorActive)
			objList = objListEditor;
		else
			objList = objListGame;
		
		for(int c = 0; c < objList.Length; c++)
		{
			if(objList[c].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(objList[c]) >= 0)
			{
				objList[c].Launch(newSpawnPos);
				return objList[c];
			}
		}
		return null;
	}

	/// <summary>
	/// Call after Launch: Launch resets scale to defaultScale, which would undo the vertical flip
	/// set here.
	/// </summary>
	public void OwnerConnect(Disposalligator newOwner, Vec2 newOffset, bool newFlipVert, bool drawMiddle)
	{
		attachOfs.set(newOffset);
		attachOfsStart.set(newOffset);
		collBlockOfs.set(-blockSizeDouble, 0f);
		ownerObj = newOwner;

		flipVert = newFlipVert;
		if(flipVert)
		{
			this.scale.x = defaultScale;
			this.scale.y = -defaultScale;
		}

		// The middle pieces replace both halves, the bottom through PlayAnim and the top through
		// mouthTopAnim.
		if(drawMiddle)
		{
			PlayAnim(ANIMS_MOUTH_BOTTOM_MIDDLE, playSpeed);
			mouthTopAnim = anims[ANIMS_MOUTH_TOP_MIDDLE];
			mouthTopAnim = PlayAnimExternal(ANIMS_MOUTH_TOP_MIDDLE, playSpeed);
		}

		angle = 0f;
	}
	
	/// <summary>
	/// Level-file path: it always uses the game pool, and LoadLevelData reads pos from the scanner
	/// before Launch reuses it.
	/// </summary>
	public static DisposalligatorMouth LaunchObj(System.IO.StringReader scanner, bool verbose)
	{	
		objList = objListGame;
		for(int c = 0; c < objList.Length; c++)
		{
			if(objList[c].  Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(objList[c]) >= 0)
			{
				objList[c].LoadLevelData(scanner, verbose);
				objList[c].Launch(objList[c].pos);
				return objList[c];
			}
		}
		return null;
	}

	/// <summary>
	/// Resets physics and collision state for reuse. kh and pos start equal, so the first wall or
	/// floor sweep has zero length.
	/// </summary>
	public void Launch(Vec2 newPos)
	{

		specialAttribute = 20;
		
		Spawn();
		
		this.partType = -1;
		this.pos.set(newPos);
		
		collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
		
		stuckInsideSameCount = 0;
		hadPlayerCollision = false;
		lastHitPillBug = null;
		
		scale.set(defaultScale);

		CollOn(true);
		
		vel.set(0f);
		
		kh.set(pos);
		lastSpawnPos.set(pos);
		
		oldVel.set(vel);

		// Only gameplay gets the wait-owner state and a collision block; in the editor the object
		// keeps whatever state it had and only plays its bottom anim.
		if(!PigGameBase.editorActive)
		{
			SetState(Disposalligator.STATE_ATTACH_WAIT_OWNER);

			PlayAnim(ANIMS_MOUTH_BOTTOM,playSpeed);

			myCollBlock = WallCollisionBlockAttach.LaunchObj(pos, 0f);
			myCollBlock.ownerObj = this;
		}
		else
		{
			PlayAnim(ANIMS_MOUTH_BOTTOM,playSpeed);
		}
	}
	
	/// <summary>
	/// The mouth cannot be eaten, burned or damaged.
	/// </summary>
	public override bool EatenByPig(Player newEaterPlayer)
	{	
		return false;
	}
	public override void BurnMe()
	{

	}
	public override bool DamageHit(DamageInfo damageInfo)
	{
		return false;
	}
	
	/// <summary>
	/// Each active, collidable player whose centre is within 6*hitWidthHalf + player.hitWidthHalf
	/// is pushed away, bumped for 1 damage and launched 10 blocks along the mouth's angle. For
	/// example, a player with half width 16 is caught within 96 + 16 = 112 units.
	/// </summary>
	public override void  PlayerTestAll(Player[] playerList, int playerListCurr)
	{	
		for (int d = 0; d < playerListCurr; d++)
		{
			Player player = playerList[d];
			if(player != null && player.CollOn() && CanCheckPlayerColl(player) && !player.  Deleted())
			{
				CollHelp.finalCollHit.Reset();
				pushVec.set(0);
				normalVec.set(0f);
				
				int normalHitCount = 0;
				
				scrapVec1.set(pos);
				scrapVec1.subtract(player.getTargetingPos());
				var distSquared = scrapVec1.length2();
				
				scrapVec1.set(pos);
				scrapVec1.subtract(player.pos);
				
				var hitDist = 6 * hitWidthHalf + player.hitWidthHalf;
				// The zero check avoids normalizing when the centres coincide exactly. In that
				// case nothing happens.
				if( scrapVec1.length() < hitDist && !scrapVec1.isZero() )
				{
					scrapVec1.normalize();
					scrapVec1.multiply(hitDist);
					normalVec.add(scrapVec1);
					
					scrapVec1.add(player.pos);
					normalHitCount++;
					pushVec.add(scrapVec1);
				}
				
				// At most one hit is counted, so the averaging below divides by 1.
				if( normalHitCount > 0f )
				{
					pushVec.multiply(1f/normalHitCount);
					normalVec.multiply(1f/normalHitCount);
					
					if(!normalVec.isZero())
					{
						normalVec.normalize();
						// pos minus player.pos points from the player to the mouth, so the negated
						// vector pushes the player away, at a random speed between
						// wallHitSpeedBounce and twice that.
						normalVec.multiply(-(wallHitSpeedBounce + (float)CalnoLioBase.Rand.NextDouble()*wallHitSpeedBounce));
						player.AddExternalVelocity(normalVec);

						var damageInfo = DamageInfo.staticDamage;


						damageInfo.Clear();
						damageInfo.instigator = this;
						damageInfo.damager = player;
						damageInfo.attackDir.set(vel);
						damageInfo.attackPos.set(pos);
						damageInfo.damageAmount = 1;
						damageInfo.damageType = DamageInfo.DAMAGE_TYPE_BUMP;
						player.DamageHit(damageInfo);

						// angle is in degrees, so it is converted to radians to get the mouth's
						// facing direction.
						MathHelp.AngToVector(angle * ((float)Math.PI / 180f), PigGameObj.scrapVec1);
						var jumpAheadBlocks = 10;
						player.StartJumpBlocks(pos, PigGameObj.scrapVec1, jumpAheadBlocks);

					}
				}
			}					
		}
	}		
	public override bool OtherBallCollision(BallObj otherBallObj)
	{
		return false;
	}
	public override void BarfedOn(Vec2 hitNormal, Vec2 hitPos, PigGameObj barfingObj, Player playerBarfer)
	{

	}
	/// <summary>
	/// Standard ball collision runs only for barf balls or balls that are not suckable; other balls
	/// skip the base test.
	/// </summary>
	public override void OtherBallTest(BallObj otherBallObj)
	{
		if( otherBallObj.specialAttribute == BallObj.ATTR_BARF || !otherBallObj.suckableBall )
			base.OtherBallTest(otherBallObj);
	}
	
	/// <summary>
	/// Balls that are not jumping take 1 cutter damage, aimed along the owner's velocity. Every
	/// ball of another class is then launched ballJumpAheadBlocks (8) blocks along the mouth's
	/// angle.
	/// </summary>
	public override void BallHit(BallObj otherBallObj)
	{
		if(otherBallObj.classType == classType)
			return;		
		
		if (!otherBallObj.isJumping())
		{
			var damageInfo = DamageInfo.staticDamage;
			damageInfo.Clear();
			damageInfo.instigator = this;
			damageInfo.damager = this;
			damageInfo.attackDir.set(ownerObj.vel);
			damageInfo.attackPos.set(pos);
			damageInfo.damageAmount = 1;
			damageInfo.damageType = DamageInfo.DAMAGE_TYPE_CUTTER;
			otherBallObj.DamageHit(damageInfo);
		}

		MathHelp.AngToVector(angle * ((float)Math.PI / 180f), PigGameObj.scrapVec1);
		otherBallObj.StartJumpBlocks(pos, PigGameObj.scrapVec1, ballJumpAheadBlocks);
	}

	/// <summary>
	/// Left empty so the mouth never bounces off walls.
	/// </summary>
	public override void HitWallBounce(CollHit collHit)
	{
	}
	
	/// <summary>
	/// Both callers pass a block only when their line test found one. The block is damaged, and
	/// unless its classType is 856 or 204 or it is already deleted, it is deleted with a flash and
	/// a glass sound.
	/// </summary>
	void HitWallReaction(PigGameObj hitBlock)
	{
		var damageInfo = DamageInfo.staticDamage;
		damageInfo.Clear();
		damageInfo.instigator = this;
		damageInfo.damager = this;
		damageInfo.attackDir.set(ownerObj.vel);
		damageInfo.attackPos.set(pos);
		damageInfo.damageAmount = 1;
		damageInfo.damageType = 290;

		hitBlock.DamageHit(damageInfo);

		if( hitBlock != null && hitBlock.classType != 856 && hitBlock.classType != 204 && !hitBlock.Deleted())
		{
			hitBlock.SetDeleted();

			// The shared static pack is cleared and filled immediately before the flash launch, so
			// no other effect setup comes in between.
			FxInfoPack.staticPack.Clear();
			FxInfoPack.staticPack.startPos.set(hitBlock.pos);
			FxInfoPack.staticPack.newIdleAnimIndex = 0;
			FxInfoPack.staticPack.newLoopingAnim = false;
			FxInfoPack.staticPack.startScale = 4f;
			FxInfoPack.staticPack.endScale = 4f;

			FlashObj.LaunchGroupSpread(1);
			PlaySoundRand(MidGame.GLASS_BREAK1_SOUND, 4);		
		}

	}

	/// <summary>
	/// Sweeps from kh (the position before this frame's move) to pos, so fast movement cannot skip
	/// past a wall object.
	/// </summary>
	public override void WallTestAll(PigGameObj[] wallList, int wallListCurr)
	{
		lineStartPos.set(kh);
		lineEndPos.set(pos);

		PigGameObj block = MidGame.CurrentLevel().LineHitWallObjs6(lineStartPos, lineEndPos, collHitFlags, 0, -1, -1, -1 );

		PigGameBase.debugDraw.DrawLine(lineStartPos, lineEndPos, 1f, 0.3f, 0.3f);

		if (block != null)
		{
			HitWallReaction(block);
		}

	}

	/// <summary>
	/// Same sweep against floor objects with flag 8; only the idle state calls it, on floorTimer.
	/// </summary>
	public void FloorTestAll()
	{
		lineStartPos.set(kh);
		lineEndPos.set(pos);

		PigGameObj block = MidGame.CurrentLevel().LineHitFloorObjs(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 
			8,
			-1, -1, -1);

		PigGameBase.debugDraw.DrawLine(lineStartPos, lineEndPos, 1f, 0.3f, 0.3f);

		if (block != null)
		{
			HitWallReaction(block);
		}

	}

	public override void OtherPillbugHit(PillBugBase otherPillbug)
	{
		if(otherPillbug.classType == classType)
			return;	
		
		MathHelp.AngToVector(angle * ((float)Math.PI / 180f), PigGameObj.scrapVec1);
		otherPillbug.StartJumpBlocks(pos, PigGameObj.scrapVec1, ballJumpAheadBlocks);
	}
	
	/// <summary>
	/// Launches the player 10 blocks along the mouth's angle, and returning false reports no
	/// further hit handling.
	/// </summary>
	public override bool HitPlayerCheck(Player player)
	{
		MathHelp.AngToVector(angle * ((float)Math.PI / 180f), PigGameObj.scrapVec1);
		var jumpAheadBlocks = 10;
		player.StartJumpBlocks(pos, PigGameObj.scrapVec1, jumpAheadBlocks);
		return false;
	}

	/// <summary>
	/// SetState(StateDeleted) turns collision off, and the owner link and collision block are
	/// dropped so a reused slot starts clean.
	/// </summary>
	public override void SetDeleted()
	{
	
		base.SetDeleted();
		SetState(StateDeleted);
		ownerObj = null;
		
		if(myCollBlock != null)
		{
			myCollBlock.SetDeleted();
			myCollBlock = null;
		}
	}
	
	/// <summary>
	/// Every state change turns collision back on; only the deleted state switches it off.
	/// </summary>
	private const int StateDeleted = PillBugBase.STATE_DELETED;

	/// <summary>
	/// Every change clears lastSpitterObj and restarts currentStateTime, and idle also zeroes
	/// velocity.
	/// </summary>
	public override void SetState(int newState)
	{
		CollOn(true);
		lastSpitterObj = null;
		
		currentState = newState;
		currentStateTime = 0f;
		switch(currentState)
		{
			case Disposalligator.STATE_IDLE:
				vel.set(0f);
				break;			
			case StateDeleted:	
				CollOn(false);
				break;
		}		
	}
	
	/// <summary>
	/// frameMove scales the frame step by lm, and both state time and floorTimer advance by it.
	/// </summary>
	public override void Update(FrameTime frameTime)
	{
		var frameMove = frameTime.GetStep() * lm;

		if(!PigGameBase.editorActive)
		{
			base.Update(frameTime);
		}
		
		//----------------------
		
		if( PigGameBase.staticGame.LevelGameplayRunning() )
		{
			currentStateTime += frameMove;

			// The stuck counter survives only frames that had a wall collision; kh is refreshed to
			// pos only when that counter is zero.
			if(!hadWallCollision)
				stuckInsideSameCount = 0;
			else
				hadWallCollision = false;
			
			hadPlayerCollision = false;
			
			// kh is set before the idle case moves pos, so FloorTestAll sweeps exactly this
			// frame's movement.
			if(stuckInsideSameCount == 0)
				kh.set(pos);	
			
			
			// angle still holds last frame's owner angle here, so a rotation is picked up in the
			// frame it happens. For example, attachOfsStart (64, 0) rotated by 180 degrees becomes
			// (-64, 0).
			if(angle != ownerObj.angle)
			{
	
				attachOfs.set(attachOfsStart);
				MathHelp.RotateVector(attachOfs, ownerObj.angle * ((float)Math.PI / 180f));

				collBlockOfs.set(-blockSizeDouble, 0f);
				MathHelp.RotateVector(collBlockOfs, ownerObj.angle * ((float)Math.PI / 180f));				
			}
		}	
		
		switch(currentState)
		{		
			// Stays here until gameplay runs, then switches to idle.
			case Disposalligator.STATE_ATTACH_WAIT_OWNER:
				if(PigGameBase.staticGame.LevelGameplayRunning())
				{
					SetState(Disposalligator.STATE_IDLE);
				}
				break;

			case Disposalligator.STATE_IDLE:
				// Copies the owner's angle every idle frame, which is what the check above
				// compares against.
				angle = ownerObj.angle;

				floorTimer.update(frameMove);
				if(floorTimer.isReady())
				{
					floorTimer.reset();
					FloorTestAll();
				}

				PigGameObj.scrapVec1.set(attachOfs);
				PigGameObj.scrapVec1.add(ownerObj.pos);
				pos.set(PigGameObj.scrapVec1);

				if(myCollBlock != null)
				{
					// Block follows at the rotated offset, and its collision rect is centred on
					// the block position.
					myCollBlock.pos.set(collBlockOfs.x, collBlockOfs.y);
					myCollBlock.pos.add(pos);
					// The block uses the mouth's own half sizes, so it is the same 32x32 box.
					myCollBlock.collRect.FindCollRect(myCollBlock.pos.x,myCollBlock.pos.y,hitWidthHalf,hitHeightHalf);
					myCollBlock.UpdateCollExtents();
				}

				break;
		}

		//----------------------
		
		collRect.FindCollRect(pos.x,pos.y,hitWidthHalf,hitHeightHalf);
		// Refreshed every frame in any state, after any move above.
		UpdateCollExtents();
	}
	
	/// <summary>
	/// drawComplete limits drawing to once until it is reset elsewhere. The top sprite's x scale is
	/// multiplied by the owner's OpenMouthState, while the y scale keeps any flip.
	/// </summary>
	public override void Draw()
	{
		if(drawComplete)
			return;		
		
		currentAnim.Draw(pos, angle, origin, scale, color);

		PigGameObj.scrapDrawVec2.set(scale.x, scale.y);
		PigGameObj.scrapDrawVec2.x *= ownerObj.OpenMouthState();

		mouthTopAnim.Draw(pos, angle, origin, PigGameObj.scrapDrawVec2, color);

		drawComplete = true;
	}
	
	/// <summary>
	/// Left empty, so the mouth casts no shadow.
	/// </summary>
	public override void DrawShadow()
	{
	
	}
}
