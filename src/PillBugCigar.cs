/// <summary>
/// Places a cigar-smoking pill bug that sits on the spot cycling idle, inhale, exhale and cough,
/// and that only ever leaves by turning into a PillBugOnFoot and dropping or throwing a cigar ball.
/// Instances come from two static pools of objMax slots, one for play and one for the editor;
/// StaticLoad must run before either LaunchObj so the pools exist. Update drives the timed smoking
/// cycle and SetState runs each state's entry work. Player proximity, damage, fire or other balls,
/// other pill bugs and stun all end in the same swap: launch an on-foot bug, spawn a cigar, then
/// SetDeleted, which turns collision off.
/// </summary>
public class PillBugCigar : PillBugBase
{
	protected static SpriteSheet spriteSheet = null;
	protected static SpriteAnimShared[] spriteAnimShared = null;
	protected const int ANIMS_IDLE = 0;
	protected const int ANIMS_INHALE = 1;
	protected const int ANIMS_EXHALE = 2;
	protected const int ANIMS_COUGH = 3;
	protected const int ANIMS_MAX = 4;
	/// <summary>
	/// Own smoking-cycle states, handled in SetState and Update beside the shared AI_STATE values.
	/// </summary>
	private const int STATE_INHALE = 13;
	private const int STATE_EXHALE = 14;
	private const int STATE_COUGH = 15;
	// Names for the shared pill bug states; idle is state 0, the state cleaning resets to.
	protected enum AI_STATE
	{
		IDLE = 0, PLAYER_HIT = STATE_PLAYER_HIT, START_UP = STATE_START_UP, IDLE_UP = STATE_IDLE_UP,
		IDLE_DOWN = STATE_IDLE_DOWN, IDLE_LEFT = STATE_IDLE_LEFT, IDLE_RIGHT = STATE_IDLE_RIGHT,
		WALL_HIT_WAIT = STATE_WALL_HIT_WAIT, SETUP_WAIT = STATE_SETUP_WAIT, STUNNED = STATE_STUNNED,
		ATTACK_WAIT = STATE_ATTACK_WAIT
	}
	// the names this bug uses for numbers that the other classes hold
	protected static class ClassType
	{
		public const int PILLBUG_CIGAR = 110; //editor object number
	}
	protected static class Globals
	{
		/// <summary>
		/// Damage flags DamageHit tests; charge is the type PlayerTestAll sends for a boost hit
		/// below ram stage.
		/// </summary>
		public const int DAMAGE_BURN = DamageInfo.DAMAGE_TYPE_FIRE;
		public const int DAMAGE_ELECTRIC = DamageInfo.DAMAGE_TYPE_ELECTRIC;
		public const int DAMAGE_EXPLOSION = DamageInfo.DAMAGE_TYPE_EXPLOSION;
		public const int DAMAGE_CHARGE = DamageInfo.DAMAGE_TYPE_PLAYER_BOOST;
	}
	protected enum GameObjectType
	{
		PILL_BUG_LAUNCH = 20, //the attribute the other bugs carry too
		FIRE_HEX = ATTR_FIRE,
		WATER_HEX = ATTR_CHILI
	}
	protected enum PartType { INVALID = -1 }
	protected enum PILLBUGONFOOT_STATE
	{
		SPOOKED = PillBugOnFoot.STATE_STARTLED,
		BURN_WAKE = STATE_ON_FIRE
	}
	protected enum PILLBUGONFOOT_SPIT_TYPE { SMALL = 0 } //no barf blobs
	// the blocks PillBugDriller tests the same way: 78 is passed, 8 is ignored once inside
	protected enum ObjClass { DIAGONALOBJ = 78, WALLOBJ = 8 }
	protected enum PILLBUG_STATE { DELETED = STATE_DELETED }
	protected enum ParticleAnim { PARTICLESMOKE_ANIM = FxChunksGeneral.ANIMS_SMOKE_TRAIL }
	/// <summary>
	/// Slot count of each pool; LaunchObj returns null once all slots in the active pool are live.
	/// </summary>
	public const int objMax = 50;
	/// <summary>
	/// Points at whichever pool was last chosen; StaticLoad and both LaunchObj overloads reassign
	/// it before use.
	/// </summary>
	private static PillBugCigar[] objList;
	private static PillBugCigar[] objListGame;
	private static PillBugCigar[] objListEditor;
	private static float newShadowOfs = 16f;
	protected static float defaultScale = PillBugOnFoot.defaultScale;
	protected static float steamOfsY = -24f;
	protected static float steamOfsX = 5f;
	public float playSpeed = 1f;
	/// <summary>
	/// Cycle lengths, in the same units as the scaled timestep that Update adds to
	/// currentStateTime.
	/// </summary>
	private float idleTime = 3000f;
	private float inhaleTime = 1000f;
	private float exhaleTime = 1000f;
	private float coughTime = 2500f;
	private float currSpeed;
	private float decelMag = 0.005f;
	private bool addSteam;
	private Vec2 pushVec = new Vec2();
	private Vec2 aimDir = new Vec2();
    /// <summary>
    /// Gates the flash in OtherPillbugHit so repeated contact with other pill bugs flashes at most
    /// once per 3000 units.
    /// </summary>
    protected DelayTimer pillbugHitTimer = new DelayTimer(3000f);
	protected DelayTimer sizzleTimer = new DelayTimer(1000f);
	private float soundMaxDist = 1000f;
	private float soundFullVolume = 600f;
	private Vec2 lastNormalHit = new Vec2();

	public PillBugCigar()
	{
		classType = ClassType.PILLBUG_CIGAR;
		anims = new SpriteAnim[ANIMS_MAX];
		spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];
		cellWidth = 32;
		cellHeight = 32;


		hitWidthHalf = 16f;
		hitHeightHalf = 16f;
		// 16 squared, so 256.
		hitWidthSquared = hitWidthHalf * hitWidthHalf;

        flySpeed = 0.4f;

	}

	public static void StaticLoad()
	{
		// Resources and pools are built once; later calls only mark every slot of both pools
		// deleted, so a level reload starts with all 100 slots free.
		if (spriteSheet == null) {
				spriteSheet = new SpriteSheet ("data/playeranims.png");
			}
			if (objListGame == null) {
				objListGame = new PillBugCigar[objMax];
				for (int i = 0; i < objListGame.Length; i++) {
					objListGame [i] = new PillBugCigar ();
					objListGame [i].LoadContent ();
				}
				objListEditor = new PillBugCigar[objMax];
				for (int i = 0; i < objListEditor.Length; i++) {
					objListEditor [i] = new PillBugCigar ();
					objListEditor [i].LoadContent ();
				}


			} 

		// The loops leave objList on the editor pool; LaunchObj picks its own pool before
		// searching.
		objList = objListGame;
		for (int i = 0; i < objList.Length; i++) {
			objList [i].SetDeleted ();
		}
		objList = objListEditor;
		for (int i = 0; i < objList.Length; i++) {
			objList [i].SetDeleted ();
		}

	}



	public override void LoadContent()
	{
		// Frames are 32 pixel cells on row 14 of the sheet: idle at column 25, inhale 26, exhale
		// 27 to 28, cough 29 to 30. Only inhale does not loop, holding its single frame.
		int xWidth = 32;
		cellWidth = xWidth; cellHeight = xWidth;

		int currAnim;

		currAnim = ANIMS_IDLE; 
		anims[currAnim] = new SpriteAnim(spriteAnimShared[currAnim], currAnim, true, spriteSheet, cellWidth, cellHeight, 0, new Point(25 * xWidth, 14 * xWidth), 1, animTimePerFrame);

		currAnim = ANIMS_INHALE; 
		anims[currAnim] = new SpriteAnim(spriteAnimShared[currAnim], currAnim, false, spriteSheet, cellWidth, cellHeight, 0, new Point(26 * xWidth, 14 * xWidth), 1, animTimePerFrame);

		currAnim = ANIMS_EXHALE; 
		anims[currAnim] = new SpriteAnim(spriteAnimShared[currAnim], currAnim, true, spriteSheet, cellWidth, cellHeight, 0, new Point(27 * xWidth, 14 * xWidth), 2, animTimePerFrame);

		currAnim = ANIMS_COUGH; 
		anims[currAnim] = new SpriteAnim(spriteAnimShared[currAnim], currAnim, true, spriteSheet, cellWidth, cellHeight, 0, new Point(29 * xWidth, 14 * xWidth), 2, animTimePerFrame);

		PlayAnim (ANIMS_IDLE, playSpeed);

		// Placeholder position; Launch overwrites it with the spawn point.
		pos.x = 600;
		pos.y = 600;

		Scale(defaultScale);
		origin.set(0.5f);

	}	

	public static PillBugCigar LaunchObj(Vec2 newSpawnPos)
	{
		// Uses the first slot that is deleted and that the current level accepts (GetNewPillBugObj
		// not negative); returns null if none qualifies.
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
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(objList[i]) >= 0)
			{
				objList[i].Launch(newSpawnPos);
				return objList[i];
			}

		}
		return null;
	}
		
	public static PillBugCigar LaunchObj(System.IO.StringReader scanner, bool verbose)
	{
		// Level loading always fills the game pool; LoadLevelData sets pos, which Launch then
		// reuses as the spawn point.
		objList = objListGame;
		for (int i = 0; i < objList.Length; i++)
		{
            if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(objList[i]) >= 0)
			{
                objList[i].LoadLevelData(scanner, verbose);
				objList[i].Launch(objList[i].pos);
				return objList[i];
			}

		}
		return null;
	}


	public void Launch(Vec2 newPos)
	{
        // Gives the bug the launch attribute that the other pill bugs also carry.
        specialAttribute = (int)GameObjectType.PILL_BUG_LAUNCH;

		Spawn();
		partType = (int)PartType.INVALID;

		pos.set(newPos);

		collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();

		// Clears the collision bookkeeping that HitWallBounce and the pill bug contact code read,
		// so a reused slot keeps nothing from its last life.
		stuckInsideSameCount = 0;
		hadPlayerCollision = false;
		lastHitPillBug = null;
		addSteam = false;
   
		CollOn(true);
		vel.set(0);
		// kh, lastSpawnPos and oldVel all start at the spawn values, so the first wall rays start
		// from the bug itself and a stuck bounce restores zero velocity.
		kh.set(pos);
		lastSpawnPos.set(pos);
		oldVel.set(vel);


		if (!PigGameBase.editorActive)
		{
			for (int i = 0; angle < 0 && i < 10; i++)
			{
				angle += 360;
			}
			// A pooled slot freed through SetDeleted holds the DELETED state, so this change is
			// never skipped and the idle entry code runs.
			SetState((int)AI_STATE.IDLE);
		}
		else
		{
			PlayAnim(ANIMS_IDLE, playSpeed);
		}
		// Angle is forced to 0 in both modes, which points the wall rays along +x.
		angle = 0;

	}

	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		// Stores the anim's shared data back in the static array so later instances build from it.
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
		spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
	}

	public override bool EatenByPig(Player newEaterPlayer)
	{
		return false;
	}

	public override void BurnMe()
	{
		// Burning swaps the cigar bug for a burning on-foot bug plus a dropped cigar; the cigar
		// drops even if no on-foot bug could be launched.
		PillBugOnFoot newPillBug = PillBugOnFoot.LaunchObj(pos);
		if (newPillBug != null)
			newPillBug.BurnMe();
		SpawnCigar();
		SetDeleted();
	}

	public override bool DamageHit(DamageInfo damageInfo)
	{

		// Any positive damage is consumed (returns true) unless the bug is stunned, even when none
		// of the three flags below matches; order decides overlaps, so burn beats electric beats
		// explosion.
		if (damageInfo.damageAmount > 0 && currentState != (int)AI_STATE.STUNNED)
		{

			if (damageInfo.HasDamage(Globals.DAMAGE_BURN))
			{
				BurnMe();
			}
			else if (damageInfo.HasDamage(Globals.DAMAGE_ELECTRIC))
			{
				// Entering STUNNED launches a stunned on-foot bug and deletes this one inside
				// SetState.
				SetState((int)AI_STATE.STUNNED);
			}
			else if(damageInfo.HasDamage(Globals.DAMAGE_EXPLOSION))
			{
				PillBugOnFoot pillBugOnFootObj = PillBugOnFoot.LaunchObj(pos);
				if (pillBugOnFootObj != null)
					pillBugOnFootObj.SetState((int)PILLBUGONFOOT_STATE.SPOOKED);
				SpawnCigar();
				SetDeleted();
			}

			return true;
		}

		return false;
	}

	public override void PlayerTestAll(Player[] playerList, int playerListCurr)
	{
		// Only the first playerListCurr entries are checked; a scare or laugh deletes the bug and
		// returns, so later players are skipped that frame.
		for (int i = 0; i < playerListCurr; i++)
		{
			Player player = playerList[i];
			if (player != null && player.CollOn() && CanCheckPlayerColl(player) && !player.Deleted())
			{
				CollHelp.finalCollHit.Reset();
				pushVec.set(0);
				normalVec.set(0);

				int contactCount = 0;
				PigGameObj.scrapVec1.set(pos);
				PigGameObj.scrapVec1.subtract(player.getTargetingPos());
				// Squared distance from the player's targeting point, compared with squared
				// thresholds to avoid a square root; the scare test runs before the laugh test, so
				// a player inside both triggers the scare.
				float tempDist = PigGameObj.scrapVec1.length2();
				if (tempDist < player.getScareDistAddSquared() && (testLOS(player.getTargetingPos()) || onTopWall))
				{
					PillBugOnFoot newPillBug = PillBugOnFoot.LaunchObj(pos);
					if (newPillBug != null)
						newPillBug.ScareMe(player);
					ThrowCigar(player.getTargetingPos());
					SetDeleted();
					return;
				}
				if(tempDist < player.getLaughDistAddSquared() && (testLOS(player.getTargetingPos()) || onTopWall))
				{
					PillBugOnFoot newPillBug = PillBugOnFoot.LaunchObj(pos);
					if (newPillBug != null)
						newPillBug.LaughMe(player,player.dancingPillbugs);
					ThrowCigar(player.getTargetingPos());
					SetDeleted();
					return;
				}

				float compoundHitWidthHalf = hitWidthHalf + player.hitWidthHalf;
				PigGameObj.scrapVec1.set(pos);
				PigGameObj.scrapVec1.subtract(player.pos);
				// Overlap when centre distance is below the summed half widths; a zero offset is
				// skipped because it has no direction to normalize.
				if (PigGameObj.scrapVec1.length() < compoundHitWidthHalf && !PigGameObj.scrapVec1.isZero())
				{
					// normalVec becomes the player-to-bug offset stretched to exactly the summed
					// half widths, and pushVec that contact point measured from the player.
					PigGameObj.scrapVec1.normalize();
					PigGameObj.scrapVec1.multiply(compoundHitWidthHalf);
					this.normalVec.add(PigGameObj.scrapVec1);
					PigGameObj.scrapVec1.add(player.pos);

					contactCount += 1;
					pushVec.add(PigGameObj.scrapVec1);
				}

				// With one player per pass contactCount is at most 1, so the averages divide by 1.
				if (contactCount > 0)
				{
					pushVec.multiply(1f / contactCount);
					normalVec.multiply(1f / contactCount);
					if (!normalVec.isZero())
					{
						normalVec.normalize();
						// Negating the player-to-bug direction points from the bug out past the
						// player; the magnitude is random between one and two times
						// wallHitSpeedBounce.
						normalVec.multiply(-(wallHitSpeedBounce + (float)CalnoLioBase.Rand.NextDouble() * wallHitSpeedBounce));
						if (player.IsBoostingAttack())
						{
							
							// A boost at ram stage or above knocks the on-foot bug out spitting a
							// small blob and drops the cigar; a weaker boost sends charge damage
							// through DamageHit instead, and a boosting player is not pushed.
							if (player.boostStage >= (int)Player.BOOST_STAGES.ATTACK_RAM)
							{
								PillBugOnFoot pillBugOnFoot = PillBugOnFoot.LaunchObj(pos);
								if (pillBugOnFoot != null)
									pillBugOnFoot.SpitMe(player, true, (int)PILLBUGONFOOT_SPIT_TYPE.SMALL);
								SpawnCigar();
								SetDeleted();
								return;
							}
							else
							{
								PigGameObj.scrapVec1.set(player.pos);
								PigGameObj.scrapVec1.subtract(pos);
								if (!PigGameObj.scrapVec1.isZero())
									PigGameObj.scrapVec1.normalize();
								
								MathHelp.AngToVector(angle, PigGameObj.scrapVec2);
								float dotResult = Vec2.dot(PigGameObj.scrapVec1,PigGameObj.scrapVec2);
								
								DamageInfo.staticDamage.Clear();
								DamageInfo.staticDamage.instigator = player;
								DamageInfo.staticDamage.damager = player;
								DamageInfo.staticDamage.attackDir.set(player.mainVel);
								DamageInfo.staticDamage.attackPos.set(player.pos);
								DamageInfo.staticDamage.damageAmount = 1;
								DamageInfo.staticDamage.damageType = Globals.DAMAGE_CHARGE;
								DamageHit (DamageInfo.staticDamage);
							}
						}
						else
						{
							// A plain contact only shoves the player back; the bug itself does not
							// move.
							player.AddExternalVelocity(normalVec);
						}

					}
				}
			}
		}
	}



	public override void BallHit(BallObj otherBallObj)
	{
		// A fire ball wakes a burning on-foot bug and removes this one without spawning a cigar.
		if (otherBallObj.specialAttribute == (int)GameObjectType.FIRE_HEX)
		{
			PillBugOnFoot pillBugOnFootObj = PillBugOnFoot.LaunchObj(pos);
			if (pillBugOnFootObj != null)
				pillBugOnFootObj.SetState((int)PILLBUGONFOOT_STATE.BURN_WAKE);
			SetDeleted();
		}
		else if(otherBallObj.specialAttribute == (int)GameObjectType.WATER_HEX)
		{
            // Any other state value lets the ball set the bug alight through BurnMe.
            if (currentState != (int)PILLBUGONFOOT_STATE.BURN_WAKE)
			{ 
				BurnMe();
			}
		}
		else
			base.BallHit(otherBallObj);
	}

	public override void OtherPillbugHit(PillBugBase otherPillbug)
	{
		// lastHitPillBug and the hit normal are recorded only while the timer is ready; the normal
		// points from the other bug toward this one and the flash appears halfway between the two.
		if (pillbugHitTimer.isReady())
		{
			lastHitPillBug = otherPillbug;
			PigGameObj.scrapVec1.set(pos);
			PigGameObj.scrapVec1.subtract(otherPillbug.pos);

			if (!PigGameObj.scrapVec1.isZero())
			{
				lastNormalHit.set(PigGameObj.scrapVec1);
				lastNormalHit.normalize();

				pillbugHitTimer.reset();

				PigGameObj.scrapVec1.set(pos);
				PigGameObj.scrapVec1.add(otherPillbug.pos);
				PigGameObj.scrapVec1.multiply(.5f);
				FlashEffects(PigGameObj.scrapVec1);
			}
		}

		// A ballerina in its jump wait state knocks this bug out whatever the timer says.
		if(otherPillbug is PillBugBallerina && otherPillbug.currentState == PillBugBallerina.STATE_JUMP_WAIT)
		{
			PillBugOnFoot newPillBug = PillBugOnFoot.LaunchObj(pos);
			if (newPillBug != null)
				newPillBug.SpitMe(otherPillbug,true,0);
			SpawnCigar();
			SetDeleted();
		}


	}

	public override void WallTestAll(PigGameObj[] wallList, int wallListCurr)
	{
		//adding "LINE" raycasting
		PigGameObj.lineStartPos.set(kh);
		// Two rays start from kh and end ahead of pos at the rotated offsets (hitWidthHalf,
		// +hitWidthHalf/2) and (hitWidthHalf, -hitWidthHalf/2); with hitWidthHalf 16 and angle 0
		// they reach pos+(16,8) and pos+(16,-8).
		PigGameObj.lineEndPos.set(hitWidthHalf, 0f);

		PigGameObj.scrapVec1.set(0f, hitWidthHalf/2);
		MathHelp.RotateVector(PigGameObj.lineEndPos, angle);
		MathHelp.RotateVector(PigGameObj.scrapVec1, angle);
		PigGameObj.lineEndPos.add(PigGameObj.scrapVec1);
		PigGameObj.lineEndPos.add(pos);

		PigGameObj hitWall = MidGame.CurrentLevel().LineHitWallObjs6(PigGameObj.lineStartPos, PigGameObj.lineEndPos, this.collHitFlags, this.collIgnoreFlags, 158, -1, -1);//6, KingHidePlayerSpot
		PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1, .3f, .3f);
		if (hitWall != null)
		{
			// A ray starting inside a non-diagonal block only bounces nothing; if that block is
			// class 8 it is put on the ignore list so later tests skip it.
			if (CollHelp.resultCollHit.startInside && hitWall.classType != (int)ObjClass.DIAGONALOBJ)
			{
				PigGameObj temp = (PigGameObj)(CollHelp.resultCollHit.gameObj);
				if (temp.classType == (int)ObjClass.WALLOBJ)
				{
					this.AddToIgnoreList(temp);
				}
			}
			else
			{
				this.lastNormalHit.set(CollHelp.finalCollHit.normal);
				this.HitWallBounce(CollHelp.finalCollHit);
			}
		}


		PigGameObj.lineEndPos.set(hitWidthHalf, 0f);

		PigGameObj.scrapVec1.set(0f, hitWidthHalf/2);
		MathHelp.RotateVector(PigGameObj.lineEndPos, angle);
		MathHelp.RotateVector(PigGameObj.scrapVec1, angle);
		PigGameObj.lineEndPos.subtract(PigGameObj.scrapVec1);
		PigGameObj.lineEndPos.add(pos);

		hitWall = MidGame.CurrentLevel().LineHitWallObjs6(PigGameObj.lineStartPos, PigGameObj.lineEndPos, this.collHitFlags, this.collIgnoreFlags, 158, -1, -1);
		PigGameBase.debugDraw.DrawLine(PigGameObj.lineStartPos, PigGameObj.lineEndPos, 1, 0.6f, 0f);
		if (hitWall != null)
		{
			if (CollHelp.resultCollHit.startInside && hitWall.classType != (int)ObjClass.DIAGONALOBJ)
			{
				PigGameObj temp = (PigGameObj)(CollHelp.resultCollHit.gameObj);
				if (temp.classType == (int)ObjClass.WALLOBJ)
				{
					this.AddToIgnoreList(temp);
				}
			}
			else
			{
				this.lastNormalHit.set(CollHelp.finalCollHit.normal);
				this.HitWallBounce(CollHelp.finalCollHit);
			}
		}
			
		// Third pass reuses the second ray with no ignore flags and only bounces off diagonal
		// blocks, so a diagonal already on the ignore list is still hit.
		hitWall = MidGame.CurrentLevel().LineHitWallObjs6(PigGameObj.lineStartPos, PigGameObj.lineEndPos, this.collHitFlags, 0, -1, -1, -1);

		if (hitWall != null)	
		{	
			if (hitWall.classType == (int)ObjClass.DIAGONALOBJ) 
			{				
				this.lastNormalHit.set(CollHelp.finalCollHit.normal);
				this.HitWallBounce(CollHelp.finalCollHit);
			}
			return;
		}

	}
		
	public override void HitWallBounce(CollHit collHit)
	{
		// Only the first hit after hadWallCollision is cleared does a real bounce; any further hit
		// before it is cleared snaps the bug back to kh.
		if (hadWallCollision == false)
		{
			// Starting inside: the first time, with no player contact, the bug returns to kh and
			// stops; after that it returns to kh but keeps oldVel.
			if (CollHelp.finalCollHit.startInside)
			{
				if (stuckInsideSameCount == 0 && !hadPlayerCollision)
				{
					stuckInsideSameCount += 1;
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
				// Otherwise the bug shifts by the gap between the hit point and the ray end, so
				// the tip of the ray lands on the wall, and stops.
				pushVec.set(CollHelp.finalCollHit.pos);
				pushVec.subtract(PigGameObj.lineEndPos);
				pos.add(pushVec);				
				vel.set(0f);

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
		// The base deletion runs before the state change; the DELETED entry then turns collision
		// off.
		base.SetDeleted(); //happens first
		SetState((int)PILLBUG_STATE.DELETED);
	}

	public override void SetState(int newState)
	{
		// Re-entering the current state does nothing, so entry effects such as the cough sound
		// fire once per entry.
		if (currentState != newState)
		{
			base.SetState(newState); // do base first
			switch (currentState)
			{
				case (int)AI_STATE.IDLE:
					{
						PlayAnim(ANIMS_IDLE, playSpeed);
						// Idle starts with up to 500 units already counted, so with idleTime 3000
						// the first inhale comes after 2500 to 3000 units.
						currentStateTime = 500*(float)CalnoLioBase.Rand.NextDouble();
					}
					break;
				case STATE_INHALE:
					{
						PlayAnim(ANIMS_INHALE, playSpeed);
					}
				break;
				case STATE_EXHALE:
				{						
					PlayAnim(ANIMS_EXHALE, playSpeed);
				}
				break;
				case STATE_COUGH:
				{
						PlaySoundInRangeRandFull(Sfx.PERSON_COUGH_1_F, 2, 800f, 10f);
						PlayAnim(ANIMS_COUGH, playSpeed);
				}
				break;
	
				case (int)AI_STATE.STUNNED:
					{
						PillBugOnFoot pillBugObj = PillBugOnFoot.LaunchObj(pos);
						if (pillBugObj != null)
							pillBugObj.StunMeBasic();
						// SetDeleted here re-enters SetState with DELETED from inside this switch.
						SpawnCigar();
						SetDeleted();
					}
					break;
				case (int)PILLBUG_STATE.DELETED:
					{
						CollOn(false);
					}
					break;
			}
		}
	}

	public virtual void SpawnCigar()
	{
		// Drops the cigar ball at the bug's position with no direction.
		WallSpaceBigBlock.SpawnOtherBalls(pos,0f,null,true, -1, this, 1, BallSpawner.ANIMS_CIGAR);
	}
	public virtual void ThrowCigar(Vec2 scarerPos)
	{
		// Cigar appears two cell widths (64 with 32 pixel cells) from the bug toward the scarer
		// and is given that unit direction.
		PigGameObj.scrapDrawVec1.set(scarerPos);
		PigGameObj.scrapDrawVec1.subtract(pos);
		PigGameObj.scrapDrawVec1.normalize();	
		PigGameObj.scrapDrawVec2.set(PigGameObj.scrapDrawVec1);

		PigGameObj.scrapDrawVec1.multiply(cellWidth*2f);
		PigGameObj.scrapDrawVec1.add(pos);
		WallSpaceBigBlock.SpawnOtherBalls(PigGameObj.scrapDrawVec1,0f,PigGameObj.scrapDrawVec2,true, -1, this, 1, BallSpawner.ANIMS_CIGAR);
	}

	public override void Update(FrameTime frameTime)
	{
		// Timestep is the frame step multiplied by lm; the editor skips the base update and the
		// state cycle, but the collision rect below is refreshed in both modes.
		float timestep = frameTime.GetStep() * lm;
		if (!PigGameBase.editorActive)
		{
			base.Update(frameTime); 

		}


		// State time only advances while level gameplay runs, so pauses hold the cycle in place.
		if (PigGameBase.staticGame.LevelGameplayRunning())
		{
			currentStateTime += timestep;
		}

		pillbugHitTimer.update(timestep);

		if (!PigGameBase.editorActive)
		{
			switch (currentState)
			{
				case (int)AI_STATE.IDLE:
					{
						if (this.currentStateTime > this.idleTime)
						{
							SetState(STATE_INHALE);
						}
						// Smoke is only emitted while idle; the other cycle states do not advance
						// the sizzle timer.
						SizzleParticleUpdate(timestep);
					}
					break;

				case STATE_INHALE:
					{						
						if (this.currentStateTime > this.inhaleTime)
						{
							SetState(STATE_EXHALE);
						}
					}
				break;

				case STATE_EXHALE:
				{						
					if (this.currentStateTime > this.exhaleTime)
					{
						SetState(STATE_COUGH);
					}
				}
				break;
					
				case STATE_COUGH:
				{						
					if (this.currentStateTime > this.coughTime)
					{
						SetState((int)AI_STATE.IDLE);
					}
				}
				break;
			}
		}

		collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
	}

	public virtual void SizzleParticleUpdate(float timestep)
	{
		sizzleTimer.update(timestep);
		// The shared pack is cleared on every call, ready or not; a puff is launched once per 1000
		// units, and only above the SOME particle option.
		FxInfoPack.staticPack.Clear();
		if (sizzleTimer.isReady())
		{
			sizzleTimer.reset();
			if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
			{
				// The x offset scales with scale.x so it follows a flipped sprite, while the y
				// offset of -24 is not scaled.
				FxInfoPack.staticPack.startPos.set(pos.x + steamOfsX*scale.x, pos.y + steamOfsY);
				FxInfoPack.staticPack.newIdleAnimIndex = (int)ParticleAnim.PARTICLESMOKE_ANIM;
				FxInfoPack.staticPack.newLoopingAnim = true;
				FxInfoPack.staticPack.randomizeFrame = true;
				FxInfoPack.staticPack.startScale = scale.x;
				FxInfoPack.staticPack.endScale = scale.x; 
				FxInfoPack.staticPack.lifetime = 1f * 1000;
				FxInfoPack.staticPack.attachMatchAngle = false;
				FxInfoPack.staticPack.newOwner = this;
				FxChunksGeneral.LaunchGroupSpread(1);
			}
		}
	}

	public void pillBugDebugger()
	{
		// Text starts at (300, 330) and each of the three lines moves down 35, to 365 and 400; the
		// first set is overwritten before any draw.
		PigGameObj.scrapDrawVec1.set(300, 300);
		PigGameBase.fontDrawer.color =  new UnityEngine.Color(1,1,1,1);
		PigGameBase.fontDrawer.Clear();
		float xPos = 300;
		float yPos = 330;
		float lineFeed = 35;
		PigGameBase.fontDrawer.Append("Current State:");
		PigGameBase.fontDrawer.Append(" ");

		switch (currentState)
		{
			case (int) AI_STATE.IDLE:
				PigGameBase.fontDrawer.Append("STATE_IDLE");
				break;
			case (int) AI_STATE.PLAYER_HIT:
				PigGameBase.fontDrawer.Append("STATE_PLAYER_HIT");
				break;
			case (int) AI_STATE.START_UP:
				PigGameBase.fontDrawer.Append("STATE_START_UP");
				break;
			case (int) AI_STATE.IDLE_UP:
				PigGameBase.fontDrawer.Append("STATE_IDLE_UP");
				break;
			case (int) AI_STATE.IDLE_DOWN:
				PigGameBase.fontDrawer.Append("STATE_IDLE_DOWN");
				break;
			case (int) AI_STATE.IDLE_LEFT:
				PigGameBase.fontDrawer.Append("STATE_IDLE_LEFT");
				break;
			case (int) AI_STATE.IDLE_RIGHT:
				PigGameBase.fontDrawer.Append("STATE_IDLE_RIGHT");
				break;
			case (int) AI_STATE.WALL_HIT_WAIT:
				PigGameBase.fontDrawer.Append("STATE_WALL_HIT_WAIT");
				break;
			case (int) AI_STATE.SETUP_WAIT:
				PigGameBase.fontDrawer.Append("STATE_SETUP_WAIT");
				break;
			case (int) AI_STATE.STUNNED:
				PigGameBase.fontDrawer.Append("STATE_STUNNED");
				break;
			case (int)AI_STATE.ATTACK_WAIT:
				PigGameBase.fontDrawer.Append("STATE_ATTACK_WAIT");
				break;
			case STATE_INHALE:
				PigGameBase.fontDrawer.Append("STATE_INHALE");
				break;
			case STATE_EXHALE:
				PigGameBase.fontDrawer.Append("STATE_EXHALE");
				break;
			case STATE_COUGH:
				PigGameBase.fontDrawer.Append("STATE_COUGH");
				break;
		}
		PigGameObj.scrapDrawVec1.set(xPos, yPos);
		yPos += lineFeed;
		PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y);

		PigGameBase.fontDrawer.Clear();
		PigGameBase.fontDrawer.Append("Current Anim:");
		PigGameBase.fontDrawer.Append(" ");
		switch(GetAnimIndex())
		{
			case ANIMS_IDLE:
				PigGameBase.fontDrawer.Append("ANIMS_IDLE");
				break;
			case ANIMS_INHALE:
				PigGameBase.fontDrawer.Append("ANIMS_INHALE");
				break;
			case ANIMS_EXHALE:
				PigGameBase.fontDrawer.Append("ANIMS_EXHALE");
				break;
			case ANIMS_COUGH:
				PigGameBase.fontDrawer.Append("ANIMS_COUGH");
				break;
		}
		PigGameObj.scrapDrawVec1.set(xPos, yPos);
		yPos += lineFeed;
		PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y);

		PigGameBase.fontDrawer.Clear();
		PigGameBase.fontDrawer.Append("Current Scale:");
		PigGameBase.fontDrawer.Append(" ");
		PigGameBase.fontDrawer.Append(this.scale.x.ToString() + ", " + this.scale.y.ToString());
		PigGameObj.scrapDrawVec1.set(xPos, yPos);
		yPos += lineFeed;
		PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y);
	}

	public override void Draw()
	{		
		// drawComplete keeps the bug from drawing more than once until it is cleared again.
		if (drawComplete == false)
		{
			currentAnim.Draw(pos, angle, origin, scale, color);
			PigGameBase.debugDraw.DrawLine(pos, lt, 0, 1f, .5f);
			PigGameBase.debugDraw.DrawRect(lt, 10, 10, 0, 0f, 1f, .5f);
			drawComplete = true;
		}
	}

	/// <summary>
	/// Left empty, so this bug draws no shadow.
	/// </summary>
	public override void DrawShadow()
	{
	}
		
}
