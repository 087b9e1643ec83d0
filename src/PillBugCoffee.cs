/*
 * A pooled level creature that sits drinking from a mug and, when disturbed, flings the mug or
 * hands off to a separate on-foot creature. StaticLoad builds fixed pools of 50 for game and
 * editor and marks them deleted. LaunchObj takes the first deleted slot the level accepts and
 * calls Launch, which resets the object and, outside the editor, enters STATE_IDLE. Each frame
 * Update runs the state machine: idle alternates sitting and drinking with steam, and damage moves
 * to STATE_THROWN_MUG, where the mug flies in a simulated arc, lands, damages what lies under it
 * and leaves the bug stunned until an on-foot creature replaces it. Player proximity instead
 * spawns a scared or laughing on-foot creature and leaves an invisible-bug mug throw that deletes
 * the object after landing; SetState holds the entry and exit actions and Draw picks the sprite
 * from the state.
 */
using System.IO;
public sealed class PillBugCoffee	:	PillBugBase
{
	/// <summary>
	/// Sets per-instance sizes: the hit half-width is 16, so hitWidthSquared is 256. Each
	/// construction also replaces the static spriteAnimShared array with a fresh array of ANIMS_MAX
	/// entries.
	/// </summary>
	public PillBugCoffee()
	{
		classType = CLASSTYPE_PILLBUG_COFFEE;

		anims = new SpriteAnim[ANIMS_MAX];
		  spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];

		cellWidth = 32;
		cellHeight = 32;

		hitWidthHalf = 16;
		hitHeightHalf = 16;
		hitWidthSquared = hitWidthHalf * hitWidthHalf;

		flySpeed = 0.4f;
	}
	/// <summary>
	/// Sets the horizontal mug velocity and a Z acceleration so the arc lands jumpEnd units away.
	/// With scale.x = 1 and flySpeed 0.4, mugvel is (0.5 * 0.04, 0) = (0.02, 0) and time = 128 /
	/// 0.04 = 3200. With a start speed of 0.48, mugjumpAccZ is -0.00015. The mug rises for 3200 and
	/// falls for 3200, covering 0.02 * 6400 = 128. A negative scale.x sends the mug toward -x.
	/// </summary>
	public void CalculateJumpInfo()
	{
		float jumpEnd = 128;
		mugvel.set(scale.x*0.5f,0);
		mugvel.multiply(flySpeed*0.1f);
		float time = jumpEnd/(2*mugvel.length());
		mugjumpAccZ = -mugjumpSpeedZStart/time;
	}
	
	/// <summary>
	/// Indices into anims and spriteAnimShared; ANIMS_MAX sizes both arrays.
	/// </summary>
	private const int		ANIMS_SITTING = 0;
	private const int 		ANIMS_DRINKING = 1;
	private const int 		ANIMS_MUG_FLYING = 2;
	private const int 		ANIMS_MUG_BROKEN = 3;
	private const int 		ANIMS_STUNNED = 4;
	
	private const int		ANIMS_MAX = 5;

	static private SpriteSheet spriteSheet = null;
	   static private  SpriteAnimShared[] spriteAnimShared = null;

	   /// <summary>
	   /// Stays 0 while the invisible-state mug is airborne. On landing it takes currentStateTime,
	   /// which Update uses as the start of the deletion wait and Draw uses to switch from the
	   /// flying mug to the broken mug.
	   /// </summary>
	   private float addedStateTime = 0;
	private const int		STATE_THROWN_MUG = 13;
	private const int		STATE_INVIS_THROWN_MUG = 14;
	private const int		CLASSTYPE_PILLBUG_COFFEE = 99; //editor object number
	// a spinning ballerina knocks the bug off its seat (as it does the smoking bug)
	private const int		STATE_THROW_BOX_WAIT = PillBugBallerina.STATE_SPINNING;
	// the blocks the other bugs test the same way: 158 (shower) is skipped, 78 passed, 8 ignored once inside
	private static class PushObj
	{
		public const int CLASSTYPE_SHOWER = PigGameObj.CLASS_SHOWER;
		public const int CLASSTYPE_CRISPY_BLOCK = 78;
	}
	/// <summary>
	/// A bike object that a wall probe starts inside is added to the ignore list in WallTestAll
	/// instead of being bounced off.
	/// </summary>
	private const int		CLASSTYPE_PUSHOBJ_BIKE = 8;
	private const int		ANIM_INDEX_ANIMMISC6_EFFECT_PHYSICAL_GLOW_SPIN = FxChunksGeneral.ANIMS_SPARKLES;
	private const int		ANIM_INDEX_ANIMMISC6_EFFECT_NOISE_STEAM = FxChunksGeneral.ANIMS_STEAM_SMALL;
	
	private static float newShadowOfs = 16;
	private static float defaultScale = PillBugOnFoot.defaultScale;

	public const int		objMax = 50;
	/// <summary>
	/// Points at whichever pool was chosen last: LaunchObj sets it per call, and StaticLoad leaves
	/// it on the editor pool.
	/// </summary>
	static 	PillBugCoffee[] objList;
	static PillBugCoffee[] objListGame;
	static PillBugCoffee[] objListEditor;
	
	public float playSpeed = 1;
	private float brokeBlockWaitTime = 100;
	private float idleWaitTime = 1000;
	private float wakeWaitTime = 1000;

	private float currSpeed = 0;

	private float mugangle = 0;
	private float mugjumpSpeedZ = 0;
	/// <summary>
	/// Static, so it is shared by every instance; each Launch writes 0.4 * 1.2 = 0.48 into it.
	/// </summary>
	private static float mugjumpSpeedZStart = 0.4f;
	private float mugjumpPosZ = 0;
	/// <summary>
	/// Only a default: CalculateJumpInfo replaces it whenever a throw starts.
	/// </summary>
	private float mugjumpAccZ = -0.5f/1000;
	private bool mugisJumping = false;
	private bool mugjumpingOverWall = false;
	private static float roofZHeight = 60;

	private Vec2 pushVec = new Vec2();

	private float decelMag = 0.005f;
	private Vec2 aimDir = new Vec2();

	DelayTimer ballAcquireTimer = new DelayTimer(300);

	/// <summary>
	/// Minimum gap before the next drink. Update resets it when the drinking animation starts and
	/// checks it only while sitting.
	/// </summary>
	DelayTimer drinkingTimer = new DelayTimer(4100);

	/// <summary>
	/// Set by MugLandingCheck. Cleared only after the stunned steam burst actually spawns.
	/// </summary>
	bool addSteam = false;

	private static float steamOfsY = -24;
	private static float steamOfsX = 5;

	float soundMaxDist = 1000;
	float soundFullVolume = 600;

	private Vec2 lastNormalHit = new Vec2();

	private Vec2 mugpos = new Vec2();
	private Vec2 mugvel = new Vec2(0);

	private Vec2 mugjumpVel = new Vec2();
	private Vec2 mugjumpTargetPos = new Vec2();

	/// <summary>
	/// Limits OtherPillbugHit reactions to one per 3000 time units.
	/// </summary>
	DelayTimer pillbugHitTimer = new DelayTimer(3000);

	/// <summary>
	/// Sets the interval between steam puffs outside the stunned state.
	/// </summary>
	DelayTimer steamTimer = new DelayTimer(1000);


	/// <summary>
	/// The sprite sheet and both pools are created only once. Every call still marks all 100 pooled
	/// objects deleted, which frees them for LaunchObj.
	/// </summary>
	static public void StaticLoad()
	{
		if(spriteSheet == null)
		{
			spriteSheet = new SpriteSheet("data/playeranims.png");
		}

		if(objListGame == null)
		{
			objListGame = new PillBugCoffee[objMax];
			for(int i=0; i<objListGame.Length; i++)
			{
				objListGame[i] = new PillBugCoffee();
				objListGame[i].LoadContent();
			}
			objListEditor = new PillBugCoffee[objMax];
			for(int i=0; i<objListEditor.Length; i++)
			{
				objListEditor[i] = new PillBugCoffee();
				objListEditor[i].LoadContent();
			}
		}
		objList = objListGame;
		for(int i=0; i<objList.Length; i++)
		{
			objList[i].SetDeleted();
		}	
		objList = objListEditor;
		for(int i=0; i<objList.Length; i++)
		{
			objList[i].SetDeleted();
		}	
	}
	/// <summary>
	/// Builds the five animations from 32-pixel cells of the shared sheet. Sitting and drinking
	/// start on the same cell; sitting shows 1 frame, and drinking shows 2 frames without looping.
	/// The position and scale set here are defaults that Launch overwrites.
	/// </summary>
	public override void LoadContent()
	{
		int tmpCellSize = 32;
		cellWidth = tmpCellSize;
		cellHeight = tmpCellSize;

		int animIndex = ANIMS_SITTING;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex],animIndex,true,spriteSheet,cellWidth,cellHeight,0,new Point(29*tmpCellSize,15*tmpCellSize),1,animTimePerFrame);
		animIndex = ANIMS_DRINKING;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex],animIndex,false,spriteSheet,cellWidth,cellHeight,0,new Point(29*tmpCellSize,15*tmpCellSize),2,animTimePerFrame);
		
		animIndex = ANIMS_MUG_FLYING;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex],animIndex,true,spriteSheet,cellWidth,cellHeight,0,new Point(26*tmpCellSize,10*tmpCellSize),4,animTimePerFrame);
		animIndex = ANIMS_MUG_BROKEN;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex],animIndex,true,spriteSheet,cellWidth,cellHeight,0,new Point(27*tmpCellSize,10*tmpCellSize),1,animTimePerFrame);
			
		animIndex = ANIMS_STUNNED;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex],animIndex,true,spriteSheet,cellWidth,cellHeight,0,new Point(26*tmpCellSize,11*tmpCellSize),2,animTimePerFrame);

		PlayAnim(ANIMS_SITTING,playSpeed);

		pos.x = 600;
		pos.y = 600;
		Scale(defaultScale);
		origin.set(0.5f);
	}


	/// <summary>
	/// Returns null when every slot is live or the level's GetNewPillBugObj refuses all free slots.
	/// The level is asked only about deleted slots, because &amp;&amp; stops at the first false
	/// test.
	/// </summary>
	static public PillBugCoffee LaunchObj(Vec2 newSpawnPos)
	{
		if(PigGameBase.editorActive)
		{
			objList = objListEditor;
		}
		else
		{
			objList = objListGame;
		}
		for(int i=0; i<objList.Length; i++)
		{
			if(objList[i].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(objList[i]) >= 0)
			{
				objList[i].Launch(newSpawnPos);
				return objList[i];
			}
		}
		return null;
	}
	/// <summary>
	/// Always uses the game pool. LoadLevelData fills pos before Launch, so the object spawns where
	/// the level data places it.
	/// </summary>
	static public PillBugCoffee LaunchObj(StringReader scanner, bool verbose)	//only use this when unpackaging levels or if you need to force it, otherwise use a lighter launch function
	{
		objList = objListGame;
		
		for(int i=0; i<objList.Length; i++)
		{
			if(objList[i].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(objList[i]) >= 0)
			{
				objList[i].LoadLevelData(scanner,verbose);
				objList[i].Launch(objList[i].pos);
				return objList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Resets all per-life state so that a recycled pool slot starts fresh.
	/// </summary>
	public void Launch(Vec2 newPos)
	{
		specialAttribute = 20;
		Spawn();

		partType = -1;
		pos.set(newPos);
		
		// Puts the collision rectangle on the new position immediately instead of waiting for the
		// next Update.
		collRect.FindCollRect(pos.x,pos.y,hitWidthHalf,hitHeightHalf);
		UpdateCollExtents();

		stuckInsideSameCount = 0;

		hadPlayerCollision = false;

		ballAcquireTimer.reset();

		drinkingTimer.reset();

		lastHitPillBug = null;

		mugpos.set(pos);
		mugvel.set(0);

		mugjumpSpeedZ = 0;
		mugjumpAccZ = -0.5f/1000;
		mugjumpPosZ = 0;
		// Because this field is static, this line changes the start speed for every instance.
		mugjumpSpeedZStart = 0.4f*1.2f;

		mugjumpingOverWall = false;

		addSteam = false;

		CollOn(true);

		vel.set(0);
		// kh, lastSpawnPos and oldVel start at the spawn state. HitWallBounce restores pos to kh
		// and vel to oldVel.
		kh.set(pos);
		lastSpawnPos.set(pos);
		oldVel.set(vel);

		// In the editor the object only shows the sitting pose and no state is set.
		if(!PigGameBase.editorActive)
		{
			for(int i=0; angle < 0 && i < 10; i++) angle += 360;

			SetState(STATE_IDLE);
			
		}
		else
		{
			PlayAnim(ANIMS_SITTING,playSpeed);
		}
		// Whichever branch ran, angle ends at 0, so the WallTestAll probes start unrotated.
		angle = 0;

	}
	

	/// <summary>
	/// Builds an animation bounded by rowEnd and columnEnd, then stores its shared data back in the
	/// static array.
	/// </summary>
	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex],newAnimIndex,newLooping,spriteSheet,cellWidth,cellHeight,0,rowEnd,columnEnd,startFrame,frames,animTimePerFrame);
		spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
	}

	/// <summary>
	/// The pig can never eat this creature.
	/// </summary>
	public override bool EatenByPig(Player newEaterPlayer)
	{
		return false;
	}
	/// <summary>
	/// Returns true only when the hit starts a mug throw. Hits with no positive damage, and hits
	/// while stunned or already throwing, return false.
	/// </summary>
	public override bool DamageHit(DamageInfo damageInfo)
	{
			// Damage is ignored in the invisible thrown-mug state. Otherwise the check below
			// moves any state other than stunned or thrown into THROWN_MUG.
			if(currentState == STATE_INVIS_THROWN_MUG) return false;
			if(damageInfo.damageAmount > 0 && currentState != STATE_STUNNED && currentState != STATE_THROWN_MUG)
			{
				SetState(STATE_THROWN_MUG);
				return true;
			}
		return false;
	}
	/// <summary>
	/// Tests the two diagonals of a 32 by 32 square centred on the mug, first top-left to
	/// bottom-right. The second diagonal is tried only when the first hits nothing. The first
	/// object hit gets 1 point of spit damage from this creature.
	/// </summary>
	public void MugLandingCheck()
	{
		PigGameObj.lineStartPos.set(mugpos.x-16, mugpos.y-16);
			PigGameObj.lineEndPos.set(mugpos.x+16, mugpos.y+16);
			PigGameObj otherColl = MidGame.CurrentLevel().LineHitAllObjsSuper(PigGameObj.lineStartPos, PigGameObj.lineEndPos, collHitFlags,0,-1,-1,-1,-1,true,false,true,null);
			PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1,0.3f,0.3f);

			if(otherColl == null)
			{
				PigGameObj.lineStartPos.set(mugpos.x+16, mugpos.y-16);
				PigGameObj.lineEndPos.set(mugpos.x-16, mugpos.y+16);
				otherColl = MidGame.CurrentLevel().LineHitAllObjsSuper(PigGameObj.lineStartPos, PigGameObj.lineEndPos, collHitFlags,0,-1,-1,-1,-1,true,false,true,null);
				PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1,0.3f,0.3f);
			}

			if(otherColl != null)
			{
				// staticDamage is one shared object, so it is cleared before filling to drop
				// fields left by earlier users.
				DamageInfo.staticDamage.Clear();

				DamageInfo.staticDamage.instigator = this;
				
				DamageInfo.staticDamage.attackDir.set(0,0);

				DamageInfo.staticDamage.damageAmount = 1;
				DamageInfo.staticDamage.damageType = DamageInfo.TYPE_SPIT;
				
				otherColl.DamageHit(DamageInfo.staticDamage);
			}
		// Steam is requested even when the mug hit nothing.
		addSteam = true;
	}

	/// <summary>
	/// Besides the scare and laugh ranges, each player whose body circle overlaps this creature is
	/// pushed away or, while boosting, knocks this creature out.
	/// </summary>
	public override void PlayerTestAll(Player[] playerList, int playerListCurr)
	{
		if(currentState == STATE_INVIS_THROWN_MUG) return;
		for(int i=0; i<playerListCurr; i++)
		{
			Player p = playerList[i];

			// Skips empty slots, players with collision off, players the base class rejects and
			// deleted players.
			if(p == null || !p.CollOn() || !CanCheckPlayerColl(p) || p.Deleted()) continue;

			CollHelp.finalCollHit.Reset();
			
			pushVec.set(0,0);
			normalVec.set(0,0);

			int hitCount = 0;

			//check if the player is nearby
			PigGameObj.scrapVec1.set(pos);
			PigGameObj.scrapVec1.subtract(p.getTargetingPos());
			float distSq = PigGameObj.scrapVec1.length2();

			// Scare range is tested first. Either reaction leaves only the thrown mug and ends the
			// player tests, so at most one on-foot creature is launched.
			if(distSq < p.getScareDistAddSquared() && testLOS(p.getTargetingPos()))
			{
					PillBugOnFoot nillbugOnFoot = PillBugOnFoot.LaunchObj(pos);
					if(nillbugOnFoot != null)
						nillbugOnFoot.ScareMe(p);
					SetState(STATE_INVIS_THROWN_MUG);
					return;
			}
			if(distSq < p.getLaughDistAddSquared() && testLOS(p.getTargetingPos()))
			{
					PillBugOnFoot nillbugOnFoot = PillBugOnFoot.LaunchObj(pos);
					if(nillbugOnFoot != null)
						nillbugOnFoot.LaughMe(p,p.dancingPillbugs);
					SetState(STATE_INVIS_THROWN_MUG);
					return;
			}

			// The two hit circles overlap when the centre distance is below the sum of
			// half-widths, for example 16 + 20 = 36. Equal centres are skipped because they give
			// no direction.
			float radTotal = hitWidthHalf + p.hitWidthHalf;
			
			PigGameObj.scrapVec1.set(pos);
			PigGameObj.scrapVec1.subtract(p.pos);
			if(PigGameObj.scrapVec1.length() < radTotal && !PigGameObj.scrapVec1.isZero())
			{
				PigGameObj.scrapVec1.normalize();
				PigGameObj.scrapVec1.multiply(radTotal);

				normalVec.add(PigGameObj.scrapVec1);

				// pushVec gets the point radTotal away from the player toward this creature.
				PigGameObj.scrapVec1.add(p.pos);

				hitCount++;
				pushVec.add(PigGameObj.scrapVec1);
			}

			// hitCount is reset for each player and can reach only 1, so the averaging divides by
			// 1.
			if(hitCount > 0)
			{
				pushVec.multiply(1.0f/hitCount);
				normalVec.multiply(1.0f/hitCount);

				if(!normalVec.isZero())
				{
					// normalVec pointed from the player to this creature. Negating it gives a push
					// from this creature toward the player, which drives the player away, with a
					// random size from 1 to 2 times wallHitSpeedBounce.
					normalVec.normalize(); normalVec.multiply(-( wallHitSpeedBounce + (float)CalnoLioBase.Rand.NextDouble()*wallHitSpeedBounce ));

					if(p.IsBoostingAttack())
					{

						// At boost stage 1 or higher, the creature is replaced by an on-foot
						// creature spat by the player, and the player loop ends.
						if(p.boostStage >= 1)
						{
							PillBugOnFoot nillbugOnFoot = PillBugOnFoot.LaunchObj(pos);
							if(nillbugOnFoot != null)
								nillbugOnFoot.SpitMe(p,true,0);
							SetDeleted();
							return;
						}
						else
						{
							PigGameObj.scrapVec1.set(p.pos);
							PigGameObj.scrapVec1.subtract(pos);
							if(!PigGameObj.scrapVec1.isZero())
								PigGameObj.scrapVec1.normalize();
							MathHelp.AngToVector(angle,PigGameObj.scrapVec2);
							float dot = Vec2.dot(PigGameObj.scrapVec1,PigGameObj.scrapVec2);
							
							DamageInfo.staticDamage.Clear();

							DamageInfo.staticDamage.instigator = p;
							DamageInfo.staticDamage.attackDir.set(p.mainVel);
							DamageInfo.staticDamage.attackPos.set(p.pos);

							DamageInfo.staticDamage.damageAmount = 1;
							DamageInfo.staticDamage.damageType = DamageInfo.TYPE_BOOSTER;
							// A weaker boost damages this creature itself. Through DamageHit this
							// starts the mug throw unless the creature is stunned or already
							// throwing.
							DamageHit(DamageInfo.staticDamage);
						}
					}
					else
					{
						// Without a boost the player is only bounced away.
						p.AddExternalVelocity(normalVec);
					}
				}
			}
		}
	}

	/// <summary>
	/// An explosive ball replaces this creature with an on-foot creature in its kidnapped-inactive
	/// state. Any other ball gets the base handling.
	/// </summary>
	public override void BallHit(BallObj otherBallObj)
	{
		if(otherBallObj.specialAttribute == 1)		//explosives!
		{
			PillBugOnFoot ghostPillbug = PillBugOnFoot.LaunchObj(pos);
			if(ghostPillbug != null)
				ghostPillbug.SetState(PillBugOnFoot.STATE_KIDNAPPED_INACTIVE);
			SetDeleted();
		}
		else
		{
			base.BallHit(otherBallObj);
		}
	}
	/// <summary>
	/// Records the bounce normal from the other creature toward this one and flashes at the
	/// midpoint between them.
	/// </summary>
	public override void OtherPillbugHit(PillBugBase otherPillbug)
	{
		if(pillbugHitTimer.isReady())
		{
			lastHitPillBug = otherPillbug;
			//what direction to bounce
			PigGameObj.scrapVec1.set(pos);
			PigGameObj.scrapVec1.subtract(otherPillbug.pos);
			
			// When both positions are equal, no direction exists. The timer is not reset, so the
			// next contact is tried again.
			if(!PigGameObj.scrapVec1.isZero())
			{
				lastNormalHit.set(PigGameObj.scrapVec1);
				lastNormalHit.normalize();

				pillbugHitTimer.reset();

			
				PigGameObj.scrapVec1.set(pos);
				PigGameObj.scrapVec1.add(otherPillbug.pos);
				PigGameObj.scrapVec1.multiply(0.5f);

				FlashEffects(PigGameObj.scrapVec1);
			}
		}

		// This check runs whether or not the timer was ready. Contact with a spinning ballerina
		// always replaces this creature with an on-foot creature spat by the ballerina.
		if(otherPillbug is PillBugBallerina && otherPillbug.currentState == STATE_THROW_BOX_WAIT)
		{
			PillBugOnFoot nillbugOnFoot = PillBugOnFoot.LaunchObj(pos);
			if(nillbugOnFoot != null)
				nillbugOnFoot.SpitMe(otherPillbug,true,0);
			SetDeleted();
		}
	}

	/// <summary>
	/// Casts line probes from kh to two front corners of the body, rotated by angle and offset 8
	/// units to each side of the facing direction. Showers are skipped by the first two probes.
	/// </summary>
	public override void WallTestAll(PigGameObj[] wallList, int wallListCurr)
	{
			///LEFT
			PigGameObj.lineStartPos.set(kh);
			PigGameObj.lineEndPos.set(hitWidthHalf,0);
			PigGameObj.scrapVec1.set(0,hitWidthHalf*0.5f);
				MathHelp.RotateVector(PigGameObj.lineEndPos,angle);
				MathHelp.RotateVector(PigGameObj.scrapVec1,angle);
				PigGameObj.lineEndPos.add(PigGameObj.scrapVec1);
				PigGameObj.lineEndPos.add(pos);
			PigGameObj wallObj = MidGame.CurrentLevel().LineHitWallObjs6(PigGameObj.lineStartPos, PigGameObj.lineEndPos, collHitFlags,collIgnoreFlags,PushObj.CLASSTYPE_SHOWER,-1,-1);
			PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos,PigGameObj.lineEndPos,1f,0.3f,0.3f);

			if(wallObj != null)
			{
				// If a probe starts inside something other than a crispy block, there is no
				// bounce; a bike is added to the ignore list.
				if(CollHelp.resultCollHit.startInside && wallObj.classType != PushObj.CLASSTYPE_CRISPY_BLOCK)
				{
					PigGameObj tmpCoolGameObj = (PigGameObj)CollHelp.resultCollHit.gameObj;

					if(tmpCoolGameObj.classType == CLASSTYPE_PUSHOBJ_BIKE)
					{
						AddToIgnoreList(tmpCoolGameObj);
					}
				}
				else
				{
					// Any other hit records the normal and bounces.
					lastNormalHit.set(CollHelp.finalCollHit.normal);
					HitWallBounce(CollHelp.finalCollHit);
				}
			}
			
			///ACROSS
			PigGameObj.lineEndPos.set(hitWidthHalf,0);
			PigGameObj.scrapVec1.set(0,hitWidthHalf*0.5f);
				MathHelp.RotateVector(PigGameObj.lineEndPos,angle);
				MathHelp.RotateVector(PigGameObj.scrapVec1,angle);
				PigGameObj.lineEndPos.subtract(PigGameObj.scrapVec1);
				PigGameObj.lineEndPos.add(pos);
			wallObj = MidGame.CurrentLevel().LineHitWallObjs6(PigGameObj.lineStartPos, PigGameObj.lineEndPos, collHitFlags,collIgnoreFlags,PushObj.CLASSTYPE_SHOWER,-1,-1);
				PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos,PigGameObj.lineEndPos,1f,0.6f,0);

			if(wallObj != null)
			{
				if(CollHelp.resultCollHit.startInside && wallObj.classType != PushObj.CLASSTYPE_CRISPY_BLOCK)
				{
					PigGameObj tmpCoolGameObj = (PigGameObj)CollHelp.resultCollHit.gameObj;

					if(tmpCoolGameObj.classType == CLASSTYPE_PUSHOBJ_BIKE)
					{
						AddToIgnoreList(tmpCoolGameObj);
					}
				}
				else
				{
					lastNormalHit.set(CollHelp.finalCollHit.normal);
					HitWallBounce(CollHelp.finalCollHit);
				}
			}

			// Repeats the across segment with no ignore flags and no skipped class. It reacts only
			// when the object hit is a crispy block, so such blocks still bounce the creature.
			wallObj = MidGame.CurrentLevel().LineHitWallObjs6(PigGameObj.lineStartPos, PigGameObj.lineEndPos, collHitFlags,0,-1,-1,-1);
			if(wallObj != null)
			{
				if(wallObj	.classType == PushObj.CLASSTYPE_CRISPY_BLOCK) 
				{
					lastNormalHit.set(CollHelp.finalCollHit.normal);
					HitWallBounce(CollHelp.finalCollHit);
				}
			}
	}
	/// <summary>
	/// Reads CollHelp.finalCollHit instead of its collHit parameter. Once hadWallCollision is set,
	/// later calls only restore pos to kh.
	/// </summary>
	public override void HitWallBounce(CollHit collHit)
	{
		if(!hadWallCollision)
		{
			if(CollHelp.finalCollHit.startInside)
			{
				// The first start-inside hit, with no player collision, snaps back to kh and
				// stops. Repeats restore kh and the old velocity instead.
				if(stuckInsideSameCount == 0 && !hadPlayerCollision)
				{
					stuckInsideSameCount++;
					pos.set(kh);
					vel.set(0);
				}
				else
				{
					pos.set(kh);
					vel.set(oldVel);
				}
				
			}
			else
			{
				// Moves the body back by the distance the probe passed the hit point. For example,
				// a probe ending at x = 100 that hits at x = 94 moves pos by -6 in x.
				pushVec.set(CollHelp.finalCollHit.pos);
				pushVec.subtract(PigGameObj.lineEndPos);
				
				pos.add(pushVec);

				vel.set(0);
			}
		}
		else
		{
			pos.set(kh);
		}
		hadWallCollision = true;

	}

	public override bool HitPlayerCheck(Player player)
	{
		return false;
	}
	public override void SetDeleted()
	{
		base.SetDeleted();
		SetState(STATE_DELETED);
	}

	/// <summary>
	/// Does nothing when the state does not change. Otherwise exit actions run first, then the base
	/// change, then the entry actions for the new state.
	/// </summary>
	public override void SetState(int newState)
	{
		if(currentState != newState)
		{
			// Leaving the throw puts the mug on the ground and restores scale and collision.
			if(currentState == STATE_THROWN_MUG)
			{
				mugjumpPosZ = 0;
				mugisJumping = false;

				Scale(defaultScale);
				CollOn(true);

			}

			base.SetState(newState);
			switch(currentState)
			{
				case STATE_IDLE:
				drinkingTimer.reset();
				PlayAnim(ANIMS_SITTING,playSpeed);
				// Idle starts at a random time between 0 and 500.
				currentStateTime = (float)CalnoLioBase.Rand.NextDouble()*500;
				break;
				case STATE_STUNNED:
				FlashEffects(mugpos);
				DustCircleHit();
				
				if(OnScreen())	PigGameObj.PlaySound(PigGameObj.SOUND_CUTESLOTH_END);

				PlayAnim(ANIMS_STUNNED,playSpeed);
				
				angle = 0;
				break;
				// Volume comes from the distance to the current player. Both sounds play only when
				// the creature is on screen.
				case STATE_THROWN_MUG:
					float mugStartSoundVol;
					 mugStartSoundVol = GetVolumeFromPos(
				 MidGame.CurrentPlayer().pos,
				 300,
				 30);
					if(OnScreen())	
					{
						PigGameObj.PlaySound(PigGameObj.SOUND_CUTESLOTH_END);
				 
						PigGameObj.PlaySound(PigGameObj.SOUND_COFFEE_MUG_THROW,mugStartSoundVol);
					}

					// The mug starts at the body. CalculateJumpInfo must run after mugvel is
					// zeroed, because it sets the real horizontal velocity.
					mugpos.set(pos);
					mugvel.set(0);

					mugisJumping = true;
					mugjumpSpeedZ = mugjumpSpeedZStart;
					CalculateJumpInfo();
					if(mugjumpPosZ < 0) mugjumpPosZ = 0;
					
					// Collision stays off until SetState leaves STATE_THROWN_MUG.
					CollOn(false);

					FlashEffects(pos);

					// Two identical spark showers along +x and one along a random direction.
					PigGameObj.scrapVec1.set(1,0);
					SparksShower(PigGameObj.scrapVec1,pos);
					
					PigGameObj.scrapVec1.set(1,0);
					SparksShower(PigGameObj.scrapVec1,pos);
					
					MathHelp.RandVector2(PigGameObj.scrapVec1,CalnoLioBase.Rand,1);
					SparksShower(PigGameObj.scrapVec1,pos);

					// This slide sound plays even when the creature is off screen.
					PigGameObj.PlaySoundRand(PigGameObj.SOUND_COFFEE_MUG_SLIDE,2);

				break;
				// Same launch as the visible throw, without flash or sparks. Resetting
				// addedStateTime to 0 marks the mug as not yet landed.
				case STATE_INVIS_THROWN_MUG:
					float mugStartSoundVol_invis;
					 mugStartSoundVol_invis = GetVolumeFromPos(
				 MidGame.CurrentPlayer().pos,
				 300,
				 30);
					if(OnScreen())	
					{
						PigGameObj.PlaySound(PigGameObj.SOUND_CUTESLOTH_END);
				 
						PigGameObj.PlaySound(PigGameObj.SOUND_COFFEE_MUG_THROW,mugStartSoundVol_invis);
					}
					addedStateTime = 0;
					mugpos.set(pos);
					mugvel.set(0);

					mugisJumping = true;
					mugjumpSpeedZ = mugjumpSpeedZStart;
					CalculateJumpInfo();
					if(mugjumpPosZ < 0) mugjumpPosZ = 0;
					
					CollOn(false);

					PigGameObj.PlaySoundRand(PigGameObj.SOUND_COFFEE_MUG_SLIDE,2);
					PlayAnim(ANIMS_STUNNED,playSpeed);
				
					break;

			}
		}
	}

	/// <summary>
	/// Game-time steps are scaled by lm. The state machine runs only outside the editor, but the
	/// collision rectangle follows pos in both modes.
	/// </summary>
	public override void Update(FrameTime frameTime)
	{
		float timeAmount = frameTime.GetStep()*lm;

		if(PigGameBase.editorActive == false)
		{
			base.Update(frameTime);
		}
		// State time advances only while level gameplay runs, so state timeouts pause with it. The
		// two timers advance regardless.
		if(PigGameBase.staticGame.LevelGameplayRunning())
		{
			currentStateTime += timeAmount;
		}
		
		pillbugHitTimer.update(timeAmount);
		drinkingTimer.update(timeAmount);

		if(!PigGameBase.editorActive)
		{
			
			switch(currentState)
			{
				case STATE_IDLE:
				if(currentAnim.AnimIndex() == ANIMS_SITTING)
				{
					// Drinking plays at one eighth speed; steam comes out only between drinks.
					if(drinkingTimer.isReady())
					{
						drinkingTimer.reset();
						PlayAnim(ANIMS_DRINKING,playSpeed/8);
					}
					else
					{
						SizzleParticleSpawn(timeAmount);
					}
				}
				else if(currentAnim.AnimIndex() == ANIMS_DRINKING)
				{
					if(currentAnim.AnimDone())
					{
						PlayAnim(ANIMS_SITTING,playSpeed);	
					}
				}

				break;

				case STATE_THROWN_MUG:

				UpdateStunned(timeAmount);
				
				// Spin angle falls as time passes: 270000 / 1000 = 270, 270000 / 3000 = 90.
				mugangle = (270f*1000)/(currentStateTime);
					mugpos.add(timeAmount*mugvel.x,timeAmount*mugvel.y);

					// Velocity is updated before position each step, so the Z arc uses the new
					// speed.
					mugjumpSpeedZ += mugjumpAccZ*timeAmount;
					mugjumpPosZ += mugjumpSpeedZ*timeAmount;
					
					// SetState(STATE_STUNNED) runs first, because leaving the throw clears Z and
					// turns collision back on. MugLandingCheck then damages what is under the mug
					// and requests steam.
					if(mugjumpPosZ < 0)
					{
						mugjumpPosZ = 0;

						SetState(STATE_STUNNED);
						MugLandingCheck();
					}

				break;

				case STATE_INVIS_THROWN_MUG:

					// The mug moves only while airborne or rising. After landing its speed stays
					// negative at Z = 0, so it stays put.
					if(mugjumpPosZ > 0 || mugjumpSpeedZ > 0)
					{
						mugangle = (270f*1000)/(currentStateTime);
						
						mugpos.add(timeAmount*mugvel.x,timeAmount*mugvel.y);

						mugjumpSpeedZ += mugjumpAccZ*timeAmount;
						mugjumpPosZ += mugjumpSpeedZ*timeAmount;
						
					}

					// The second test catches a landing at exactly 0 on the first frame only,
					// because addedStateTime then takes the landing time.
					if(mugjumpPosZ < 0 || (mugjumpPosZ == 0 && addedStateTime == 0))
					{
						mugjumpPosZ = 0;

						mugisJumping = false;

						MugLandingCheck();
						addedStateTime = currentStateTime;


						// Sparkles are shown only above the PARTICLE_OPTION_SOME setting.
						if(MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
						{
							FxInfoPack.staticPack.Clear();
							FxInfoPack.staticPack.startPos.set(mugpos);
							FxInfoPack.staticPack.spawnRangeX = 16;
							FxInfoPack.staticPack.spawnRangeY = 16;
							FxInfoPack.staticPack.speedAdd = 0.02f;
							FxInfoPack.staticPack.speedMin = 0.1f;
							FxInfoPack.staticPack.decelSpeed = 0.00035f;

							FxInfoPack.staticPack.launchAngleRange = 360;
							FxInfoPack.staticPack.newIdleAnimIndex = ANIM_INDEX_ANIMMISC6_EFFECT_PHYSICAL_GLOW_SPIN;
							FxInfoPack.staticPack.newLoopingAnim = false;
							FxInfoPack.staticPack.randomizeFrame = true;
							FxInfoPack.staticPack.spinSpeedAdd = 0.01f;
							FxInfoPack.staticPack.spinSpeedMin = 0.01f;
							FxInfoPack.staticPack.startScale = 2;
							FxInfoPack.staticPack.endScale = 0;
							FxInfoPack.staticPack.lifetime = 1000;

							FxChunksGeneralBig.LaunchGroupSpread(3);
						}
					}

					if(mugjumpPosZ == 0)
					{
						if(addSteam)
						{
							SizzleParticleSpawn(timeAmount);
						}
						// The object is deleted stunnedTime after the landing, not after the
						// throw.
						if(currentStateTime > stunnedTime + addedStateTime)
						{
							SetDeleted();
						}
					}

				break;

				case STATE_STUNNED:

				if(addSteam)
				{
					SizzleParticleSpawn(timeAmount);
				}

				// The stun motion stops 1000 units before the stun ends.
				if(currentStateTime < stunnedTime-1000)
				{
					UpdateStunned(timeAmount);
				}

				// When the stun ends, an idle on-foot creature replaces this one.
				if(currentStateTime > stunnedTime)
				{
					PillBugOnFoot nillbugOnFoot = PillBugOnFoot.LaunchObj(pos);
					if(nillbugOnFoot != null)
						nillbugOnFoot.SetState(PillBugOnFoot.STATE_IDLE);
					SetDeleted();
				}
				WatchBounds();
				break;
			}
		}

		// Keeps the collision rectangle on pos in every mode and state.
		collRect.FindCollRect(pos.x,pos.y,hitWidthHalf,hitHeightHalf);
		UpdateCollExtents();
	}
	/// <summary>
	/// Emits steam above the mug or the body. steamTimer advances on every call but limits only the
	/// non-stunned puffs.
	/// </summary>
	public void SizzleParticleSpawn(float timestep)
	{
		steamTimer.update(timestep*1);

			FxInfoPack.staticPack.Clear();

			// When stunned, a single burst spawns: one 4000-long puff 24 above the mug, then two
			// more spread 30 units around it.
			if(currentState == STATE_STUNNED)
			{
				if(MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
				{
					FxInfoPack.staticPack.startPos.set(mugpos);

					FxInfoPack.staticPack.startPos.y += steamOfsY;

					FxInfoPack.staticPack.newIdleAnimIndex = ANIM_INDEX_ANIMMISC6_EFFECT_NOISE_STEAM;
					FxInfoPack.staticPack.newLoopingAnim = true;
					FxInfoPack.staticPack.randomizeFrame = true;
					
					FxInfoPack.staticPack.startScale = scale.x;
					FxInfoPack.staticPack.endScale = scale.x;
					FxInfoPack.staticPack.lifetime = 1000*4;

					FxInfoPack.staticPack.attachMatchAngle = false;
					FxInfoPack.staticPack.newOwner = this;

					FxChunksGeneral.LaunchGroupSpread(1);

					FxInfoPack.staticPack.startPos.set(mugpos);
					FxInfoPack.staticPack.spawnRangeX = 30;
					FxInfoPack.staticPack.spawnRangeY = 30;
					FxChunksGeneral.LaunchGroupSpread(2);
					// addSteam is cleared only inside the particle check. At low particle settings
					// it stays true and the burst is retried each frame.
					addSteam = false;

				}
			}
			else
			{
				// Outside the stunned state, one 1000-long puff spawns per timer period. It is
				// offset by steamOfsX * scale.x, so a mirrored scale moves it to the other side.
				if(steamTimer.isReady())
				{
					steamTimer.reset();
					if(MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
					{
						FxInfoPack.staticPack.startPos.set(pos.x + steamOfsX*scale.x,pos.y + steamOfsY);

						FxInfoPack.staticPack.newIdleAnimIndex = ANIM_INDEX_ANIMMISC6_EFFECT_NOISE_STEAM;
						FxInfoPack.staticPack.newLoopingAnim = true;
						FxInfoPack.staticPack.randomizeFrame = true;
						
						FxInfoPack.staticPack.startScale = scale.x;
						FxInfoPack.staticPack.endScale = scale.x;
						FxInfoPack.staticPack.lifetime = 1000*1;

						FxInfoPack.staticPack.attachMatchAngle = false;
						FxInfoPack.staticPack.newOwner = this;

						FxChunksGeneral.LaunchGroupSpread(1);

					}
				}
			}

			
	}
	
	/// <summary>
	/// Writes three text lines at x = 300 from y = 330, 35 apart: state name, animation name and
	/// scale. A state with no case prints only its label.
	/// </summary>
	public void pillBugDebugger()
	{
		PigGameObj.scrapDrawVec1.set(300,300);
		
		PigGameBase.fontDrawer.color = new UnityEngine.Color(1,1,1,1);				
		PigGameBase.fontDrawer.Clear();

		float xOfs = 300;
		float yOfs = 330;
		float ySkip = 35;
		
		PigGameBase.fontDrawer.Append("Current State:"); PigGameBase.fontDrawer.Append(" ");

		switch(currentState)
		{
			case STATE_IDLE:	PigGameBase.fontDrawer.Append("STATE_IDLE"); break;
			case STATE_PLAYER_HIT:	PigGameBase.fontDrawer.Append("STATE_PLAYER_HIT"); break;
			case STATE_START_UP:	PigGameBase.fontDrawer.Append("STATE_START_UP"); break;
			case STATE_IDLE_UP:	PigGameBase.fontDrawer.Append("STATE_IDLE_UP"); break;
			case STATE_IDLE_DOWN:	PigGameBase.fontDrawer.Append("STATE_IDLE_DOWN"); break;
			case STATE_IDLE_LEFT:	PigGameBase.fontDrawer.Append("STATE_IDLE_LEFT"); break;
			case STATE_IDLE_RIGHT:	PigGameBase.fontDrawer.Append("STATE_IDLE_RIGHT"); break;
			case STATE_WALL_HIT_WAIT:	PigGameBase.fontDrawer.Append("STATE_WALL_HIT_WAIT"); break;
			case STATE_SETUP_WAIT:	PigGameBase.fontDrawer.Append("STATE_SETUP_WAIT"); break;
			case STATE_STUNNED:	PigGameBase.fontDrawer.Append("STATE_STUNNED"); break;
			case STATE_ATTACK_WAIT:	PigGameBase.fontDrawer.Append("STATE_ATTACK_WAIT"); break;
			case STATE_THROWN_MUG:	PigGameBase.fontDrawer.Append("STATE_THROWN_MUG"); break;
			case STATE_INVIS_THROWN_MUG:	PigGameBase.fontDrawer.Append("STATE_INVIS_THROWN_MUG"); break;
		}
		PigGameObj.scrapDrawVec1.set(xOfs,yOfs);
		yOfs += ySkip;
		
		PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x,PigGameObj.scrapDrawVec1.y);
		PigGameBase.fontDrawer.Clear();

		PigGameBase.fontDrawer.Append("Current Anim:"); PigGameBase.fontDrawer.Append(" ");
		switch(GetAnimIndex())
		{
			case ANIMS_SITTING:	PigGameBase.fontDrawer.Append("ANIMS_SITTING"); break;
			case ANIMS_STUNNED:	PigGameBase.fontDrawer.Append("ANIMS_STUNNED"); break;
			case ANIMS_MUG_FLYING:	PigGameBase.fontDrawer.Append("ANIMS_MUG_FLYING"); break;
			case ANIMS_MUG_BROKEN:	PigGameBase.fontDrawer.Append("ANIMS_MUG_BROKEN"); break;
			case ANIMS_DRINKING:	PigGameBase.fontDrawer.Append("ANIMS_DRINKING"); break;
			
		}
		PigGameObj.scrapDrawVec1.set(xOfs,yOfs);
		yOfs += ySkip;
		
		PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x,PigGameObj.scrapDrawVec1.y);
		PigGameBase.fontDrawer.Clear();

		PigGameBase.fontDrawer.Append("Current Scale:"); PigGameBase.fontDrawer.Append(" ");
		PigGameBase.fontDrawer.Append(scale.x +", " +scale.y);
		PigGameObj.scrapDrawVec1.set(xOfs,yOfs);
		yOfs += ySkip;
		
		PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x,PigGameObj.scrapDrawVec1.y);

	}

	/// <summary>
	/// The drawComplete flag allows at most one draw until it is cleared.
	/// </summary>
	public override void Draw() 
	{
		if(currentState == STATE_DELETED) return;

		if(!drawComplete )
		{
			// Draws the body in every state except the invisible throw. That state shows the
			// flying mug until landing and the broken mug after it.
			if(currentState != STATE_INVIS_THROWN_MUG) currentAnim.Draw(
												pos, angle, 
												origin, scale, 
												Red(),Green(),Blue(),Alpha());
			else if(addedStateTime == 0)
			{
				// Projects the mug's ground position and scale by its height before drawing.
				PigGameObj.PrepScrapDrawVecsCamera(
					mugpos,mugjumpPosZ,
					scale,
					mugjumpPosZ);
					anims[ANIMS_MUG_FLYING].Draw(
											PigGameObj.scrapDrawVec1, mugangle, 
											origin, PigGameObj.scrapDrawVec2, 
											Red(),Green(),Blue(),Alpha());
			}
			else
			{	
					anims[ANIMS_MUG_BROKEN].Draw(
												mugpos,angle, 
												origin, scale, 
												color);
			}

			// In the visible throw the flying mug is drawn over the body.
			if(currentState == STATE_THROWN_MUG)
			{
				PigGameObj.PrepScrapDrawVecsCamera(
					mugpos,mugjumpPosZ,
					scale,
					mugjumpPosZ);
					anims[ANIMS_MUG_FLYING].Draw(
											PigGameObj.scrapDrawVec1, mugangle, 
											origin, PigGameObj.scrapDrawVec2, 
										color);
				
			}
			
			// While stunned, the broken mug stays at its landing spot next to the body.
			if(currentState == STATE_STUNNED)
			{
				anims[ANIMS_MUG_BROKEN].Draw(
											mugpos,angle, 
											origin, scale, 
											color);
			}


				// Debug line from pos to lt, plus a marker rectangle at lt.
				PigGameBase.debugDraw.DrawLine(pos,lt,0,1,0.5f);
				PigGameBase.debugDraw.DrawRect(lt,10,10,0,0,1,0.5f);
					drawComplete = true;
		}
	}
	/// <summary>
	/// Draws nothing, so this creature casts no shadow.
	/// </summary>
	public override void DrawShadow() 
	{
	}
}
