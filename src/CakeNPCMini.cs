/*
 * Runs a small hopping NPC built on a ball-grab base. It waits after landing, hops in a gravity
 * arc, and then picks a new signed step count that sets the next hop's direction. StaticLoad fills
 * a game pool and an editor pool, and LaunchObj launches a deleted slot that the level accepts.
 * Launch leaves it in STATE_LANDED: SetState(LANDED) chooses a random wait and the next step, and
 * Update hops once the wait ends. Being eaten does not swallow it; it starts hopping and records
 * the eater as targetObj. STATE_CIRCLING moves it through eight offsets around targetObj.
 */
using UnityEngine;
using System.IO;

public sealed class CakeNPCMini : BallGrabObj
{
	/// <summary>
	/// Animations come in pairs per appearance group: group g uses idle 2g and jump 2g+1.
	/// </summary>
	public const int ANIMS_CHARACTER_TOTAL=2;
	public const int ANIMS_SUB_TOTAL=2;

	public const int ANIMS_IDLE1=0;
	public const int ANIMS_JUMP1=1;
	public const int ANIMS_IDLE2=2;
	public const int ANIMS_JUMP2=3;
	public const int ANIMS_MAX=4;

	public const int STATE_IDLE=0;
	public const int STATE_HOPPING=1;
	public const int STATE_CIRCLING=2;
	public const int STATE_LANDED=3;
	public const int STATE_HELD=5;

	private static SpriteSheet spriteSheet=null;
	private static SpriteAnimShared[] spriteAnimShared=null;
	private static int nextAnimFrame=0;
	public const int objMax=12;

	private static CakeNPCMini[] objList;
	private static CakeNPCMini[] objListGame;
	private static CakeNPCMini[] objListEditor;

	public int ballType;
	private int animGroup;
	private PigGameObj targetObj;
	private int numFromTarget;
	private bool changeDir=false;
	private static float lastSpitterTime=500f;

	private float yVel=0f;
	private int moveOffIndex=0;

	public float playSpeed=1f;
	private static float moveToPointTime=1000f;

	private static float ballScale=2f;

	/// <summary>
	/// Eight points 64 px from the target at 45° steps; the diagonals use 48, which is close to
	/// 64/√2.
	/// </summary>
	private static Vec2[] moveRotOffs=
	{
		new Vec2(0f,64f),
		new Vec2(48f,48f),
		new Vec2(64f,0f),
		new Vec2(48f,-48f),
		new Vec2(0f,-64f),
		new Vec2(-48f,-48f),
		new Vec2(-64f,0f),
		new Vec2(-48f,48f),
	};
	private Vec2 targetPos=new Vec2(0f);
	private Vec2 lastTargetPos=new Vec2(0f);
	/// <summary>
	/// Over a full 1000 ms hop, xVel moves the NPC 64 px sideways. yVel goes from -0.5 to +0.5, and
	/// since -0.5*1000 + 0.0005*1000² = 0, the hop ends close to its starting height.
	/// </summary>
	private float xVel=0.064f;
	private float yKick=-0.5f;
	private float yGrav=0.001f;
	private float landedWaitTime=1000f;

	public CakeNPCMini()
	:	base()
	{
		suckableBall=false;
		suctionBallMag=0f;
		suckInSpeedMax=0.4f;
		suckInSpeedMaxSquared=suckInSpeedMax*suckInSpeedMax;
		// ballScale is static, so the tablet value applies to every instance once any of them is
		// constructed.
		if (MidGame.IsTablet())
		{
			ballScale=BallObj.ballScaleOrig+Player.tabletExtraScale;
		}

		anims = new SpriteAnim[ANIMS_MAX];
		spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];
		cellWidth=32;
		cellHeight=32;
		worldType=5;
		flySpeed=0.3f;
		spitSpeed=1f;
		classType=208;
		doesFastDamage=true;
	}

	public override float GetMyBallScale()
	{
		// While held by an owner the size is reduced by capturedScaleMod; otherwise the plain
		// ballScale is used.
		if (currentState==STATE_HELD && specialOwnerObj!=null)
		{
			return ballScale*capturedScaleMod;
		}
		return ballScale;
	}

	/// <summary>
	/// Steps by whole groups. For example, 0 with dir +1 gives 2; 2 with dir +1 gives 4, which
	/// wraps to 0; and 0 with dir -1 gives -2, which becomes 2. animGroup is then recomputed from
	/// the result.
	/// </summary>
	public override int CycleAnim (int dir)
	{
		int newIndex=currentAnim.AnimIndex();
		int tryCount=0;
		for(bool valid=false;!valid && tryCount<ANIMS_SUB_TOTAL;tryCount++)
		{
			newIndex+=dir*ANIMS_SUB_TOTAL;
			if (newIndex>=ANIMS_MAX)
			{
				newIndex=0;
			}
			else if (newIndex<0)
			{
				newIndex=ANIMS_SUB_TOTAL;
			}
			if (anims[newIndex]!=null)
			{
				valid=true;
				PlayAnim(newIndex,currentAnim.GetPlaySpeed());
			}
		}
		animGroup=newIndex/ANIMS_SUB_TOTAL;
		return newIndex;
	}

	public static void StaticLoad()
	{
		if (spriteSheet==null)
		{
			spriteSheet=new SpriteSheet("data/levelobjs.png");
		}
		if (objListGame==null)
		{
			objListGame=new CakeNPCMini[objMax];
			for(int i = 0; i < objListGame.Length; i++)
			{
				objListGame[i]=new CakeNPCMini();
				objListGame[i].LoadContent();
			}
			objListEditor=new CakeNPCMini[objMax];
			for(int i = 0; i < objListEditor.Length; i++)
			{
				objListEditor[i]=new CakeNPCMini();
				objListEditor[i].LoadContent();
			}
		}
		objList=objListGame;
		for(int i = 0; i < objList.Length; i++)
		{
			objList[i].SetDeleted();
		}
		objList=objListEditor;
		for(int i = 0; i < objList.Length; i++)
		{
			objList[i].SetDeleted();
		}
	}

	public override float SuctionBallMag()
	{
		// Only a NPC in STATE_IDLE reports any suction pull; every other state returns 0.
		if (currentState==STATE_IDLE)
		{
			return suctionBallMag;
		}
		return 0f;
	}

	/// <summary>
	/// The four 32x32 frames sit side by side in columns 23 to 26 of row 59 of the sheet.
	/// </summary>
	public override void LoadContent()
	{
		cellWidth=32;
		cellHeight=32;
		int animIndex=ANIMS_IDLE1;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex],animIndex,true,spriteSheet,cellWidth,cellHeight,0,new Point(23*cellWidth,59*cellHeight),1,animTimePerFrame);
		animIndex=ANIMS_JUMP1;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex],animIndex,true,spriteSheet,cellWidth,cellHeight,0,new Point((23+1)*cellWidth,59*cellHeight),1,animTimePerFrame);
		animIndex=ANIMS_IDLE2;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex],animIndex,true,spriteSheet,cellWidth,cellHeight,0,new Point((23+2)*cellWidth,59*cellHeight),1,animTimePerFrame);
		animIndex=ANIMS_JUMP2;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex],animIndex,true,spriteSheet,cellWidth,cellHeight,0,new Point((23+3)*cellWidth,59*cellHeight),1,animTimePerFrame);
		PlayAnim(0,playSpeed);

		pos.x=600f;
		pos.y=600f;

		scale.set(2f);

		// Set the origin to the very center of the first frame.
		origin.set(0.5f);
	}

	public override bool AcceptsCollisionChanges(BallObj otherBallObj)
	{
		return false;
	}

	public override void SetState (int newState)
	{
		currentState=newState;
		currentStateTime=0f;
		switch(currentState)
		{
		case STATE_IDLE:
		{
			// Idle and landed show the group's first anim; hopping and circling show the group's
			// second.
			PlayAnim(animGroup*ANIMS_SUB_TOTAL,1f);
			break;
		}
		case STATE_HOPPING:
		{
			PlayAnim(1+animGroup*ANIMS_SUB_TOTAL,1f);
			yVel=yKick;
			// A negative numFromTarget hops toward -x and a non-negative one toward +x, and
			// changeDir reverses either. For example, -2 with changeDir true gives vel.x = +0.064.
			if (numFromTarget<0)
			{
				if (changeDir)
				{
					vel.x=xVel;
				}
				else
				{
					vel.x=-xVel;
				}
			}
			else
			{
				if (changeDir)
				{
					vel.x=-xVel;
				}
				else
				{
					vel.x=xVel;
				}
			}
			// Flips the sprite so that it faces the direction of the hop.
			if (vel.x>0f)
			{
				scale.x=Mathf.Abs(scale.x);
			}
			else
			{
				scale.x=-Mathf.Abs(scale.x);
			}
			break;
		}
		case STATE_CIRCLING:
		{
			PlayAnim(1+animGroup*ANIMS_SUB_TOTAL,1f);
			moveOffIndex=0;
			lastTargetPos.set(pos);
			// targetObj must be set before this state is entered, because its position is read
			// right away.
			targetPos.set(targetObj.pos);
			targetPos.add(moveRotOffs[moveOffIndex]);
			break;
		}
		case STATE_LANDED:
		{
			PlayAnim(animGroup*ANIMS_SUB_TOTAL,1f);
			// The wait before the next hop is a random 500 to 1000 ms. The next numFromTarget is
			// chosen now, so the direction of the next hop is already fixed.
			landedWaitTime=500f+(float)CalnoLioBase.Rand.NextDouble()*500f;
			vel.set(0f);
			numFromTarget=GetNewTarget(Mathf.Abs(numFromTarget),(numFromTarget>0));
			break;
		}
		}
	}

	/// <summary>
	/// The chance to step one further is 2/(2+absNum): 1.0 at 0, about 0.67 at 1, and 0.5 at 2.
	/// Otherwise, at 1 the side flips and the magnitude stays; at larger values it drops by one and
	/// changeDir is set. The sign is negative when isPosi is false, or from 0 when rollTest &lt;
	/// 0.5. For example, the caller passes absNum 0 with isPosi false, which yields -1.
	/// </summary>
	public int GetNewTarget(int absNum,bool isPosi)
	{
		int newNum=0;
		changeDir=false;
		const float mod=2f;
		float myChance=mod/(mod+absNum);
		double rollTest=CalnoLioBase.Rand.NextDouble();
		if (CalnoLioBase.Rand.NextDouble()<myChance)
		{
			//get further
			newNum=absNum+1;
		}
		else if (absNum==1)
		{
			isPosi=!isPosi;
			newNum=absNum;
		}
		else
		{
			newNum=absNum-1;
			changeDir=true;
		}
		if (!isPosi || (absNum==0 && rollTest<0.5))
		{
			newNum=-newNum;
		}
		return newNum;
	}

	/// <summary>
	/// Chooses the pool by editorActive and returns null if no deleted slot is accepted by
	/// GetNewBallObj.
	/// </summary>
	public static CakeNPCMini LaunchObj(float spawnPosX,float spawnPosY,int newAnimIndex)
	{
		if (PigGameBase.editorActive)
		{
			objList=objListEditor;
		}
		else
		{
			objList=objListGame;
		}
		for(int i = 0; i < objList.Length; i++)
		{

			//object must have already been loaded
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewBallObj(objList[i])>=0)
			{
				objList[i].Launch(spawnPosX,spawnPosY,newAnimIndex);
				return objList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Always uses the game pool, and launches at the loaded pos with the loaded loadAnimIndex.
	/// </summary>
	public static CakeNPCMini LaunchObj(StringReader scanner,bool verbose)
	{
		objList=objListGame;
		for(int i = 0; i < objList.Length; i++)
		{
			//object must have already been loaded
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewBallObj(objList[i])>=0)
			{
				objList[i].LoadLevelData(scanner,verbose);
				objList[i].Launch(objList[i].pos.x,objList[i].pos.y,objList[i].loadAnimIndex);
				return objList[i];
			}
		}
		return null;
	}

	public void Launch(float spawnPosX,float spawnPosY,int newAnimIndex)
	{
		partType=-1;//no particles
		pos.set(spawnPosX,spawnPosY);
		Spawn();
		kh.set(pos);
		angle=0f;
		collRect.FindCollRect(spawnPosX,spawnPosY,hitWidthHalf,hitHeightHalf);
		UpdateCollExtents();

		vel.x=0f;
		vel.y=0f;
		vel.normalize();
		vel.multiply(flySpeed);

		targetPos.set(pos);
		lastTargetPos.set(pos);
		targetObj=null;
		numFromTarget=0;
		yVel=0f;

		lastSpitterObj=null;
		eaterPlayer=null;
		lastEaterPlayer=null;
		canSpitForward=true;
		// For example, newAnimIndex 2 or 3 selects group 1.
		animGroup=newAnimIndex/ANIMS_SUB_TOTAL;

		// Starting in LANDED means the first hop comes only after a 500 to 1000 ms wait.
		SetState(STATE_LANDED);
	}

	/// <summary>
	/// Left empty so that walls do not bounce the NPC.
	/// </summary>
	public override void HitWallBounce(CollHit collHit)
	{
	}

	public override bool EatenByPig(Player newEaterPlayer)
	{
		// The hop direction uses the numFromTarget already chosen, not the eater's position.
		// Returning false reports the NPC as not eaten.
		SetState(STATE_HOPPING);
		targetObj=newEaterPlayer;
		targetPos.set(targetObj.pos);
		return false;
	}

	public override void SpitBall(float newDirX,float newDirY,PigGameObj spitterObj,bool spitFromAttacked)
	{
		base.SpitBall(newDirX,newDirY,spitterObj,spitFromAttacked);
		// Recorded so that a later circle, if one happens, centers on whoever spat it.
		targetObj=spitterObj;
	}

	public override void BallHit(BallObj otherBallObj)
	{
	}

	public override void Update(FrameTime frameTime)
	{
		float step=frameTime.GetStep()*lm;
		currentStateTime+=step;
		// State time still advances while gameplay is paused, but no state moves or changes.
		if (MidGame.staticMidGame.LevelGameplayRunning())
		{
			currSpeed=vel.length();
			switch(currentState)
			{
			case STATE_HOPPING:
			{
				if (currentStateTime<moveToPointTime)
				{
					yVel+=step*yGrav;
					vel.y=yVel;
					pos.add(step*vel.x,step*vel.y);
				}
				else
				{
					SetState(STATE_LANDED);
				}
				break;
			}
			case STATE_LANDED:
			{
				if (currentStateTime<landedWaitTime)
				{

				}
				else
				{
					SetState(STATE_HOPPING);
				}
				break;
			}
			case STATE_IDLE:
			{
				kh.set(pos);
				pos.add(step*vel.x,step*vel.y);
				// When moving faster than flySpeed it decelerates, and is capped at bigSpitSpeed.
				if (currSpeed>flySpeed)
				{
					currSpeed=MathHelp.Decel(currSpeed, step, kf);
					if (currSpeed>bigSpitSpeed)
					{
						currSpeed=bigSpitSpeed;
					}
					vel.normalize();
					vel.multiply(currSpeed);
				}
				if (currentStateTime>500f)
				{
					SetState(STATE_LANDED);
				}
				WatchBounds();
				break;
			}
			case STATE_CIRCLING:
			{
				if (currentStateTime<moveToPointTime)
				{
					// Interpolates linearly over 1000 ms; at 250 ms the NPC is a quarter of the
					// way to targetPos. Each new leg is measured from targetObj's current
					// position, so the circle follows a moving target, and all eight legs take 8
					// s.
					pos.x=lastTargetPos.x+(targetPos.x-lastTargetPos.x)*currentStateTime/moveToPointTime;
					pos.y=lastTargetPos.y+(targetPos.y-lastTargetPos.y)*currentStateTime/moveToPointTime;
				}
				else
				{
					moveOffIndex++;
					if (moveOffIndex>=moveRotOffs.Length)
					{
						moveOffIndex=0;
					}
					lastTargetPos.set(targetPos);
					targetPos.set(targetObj.pos);
					targetPos.add(moveRotOffs[moveOffIndex]);
					currentStateTime=0;
				}
				break;
			}
			}
			// The collision rect is rebuilt after any movement so that it matches the new pos.
			collRect.FindCollRect(pos.x,pos.y,hitWidthHalf,hitHeightHalf);
			UpdateCollExtents();
		}
		base.Update(frameTime);
	}
}
