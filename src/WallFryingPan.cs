/*
 * A timed frying-pan hazard that cycles between cold and hot. It damages players and balls that
 * touch it, but only in the middle of its hot phase. LaunchObj builds a fresh object, registers it
 * with the level and calls Launch, which sets up the hot animation, a separate cold overlay
 * animation and the collision box, then enters the init state. Update advances a state timer and
 * steps the cycle: init, optional first wait, off, warm-up, on, cool-down. Draw fades the cold
 * overlay in and out over the warm-up and cool-down, and the four editor values are saved, loaded,
 * shown and edited in one shared order.
 */
using System.IO;
using UnityEngine;

public sealed class WallFryingPan:WallBlock
{
	protected new static int ANIMS_PAN_ON = 11;
	protected new static int ANIMS_PAN_OFF = 12;
	private static SpriteAnimationSet spriteAnimSet;
	private static int nextAnimFrame = 0;
	public SpriteAnimation panOffAnim;
	private static float centerMoveRange = 7f;
	private static float steamOfsY = -30f;
	private static float steamOfsYAdd = 6f;
	/// <summary>
	/// Squared distance limit for the sizzle sound: 5*5*50*50 = 62500, so the sound needs the
	/// player within 250 units.
	/// </summary>
	private static float distSqrdPlaySizzle = 5 * 5 * 50 * 50;
	public const int STATE_INIT = 0;
	public const int STATE_PAN_OFF = 1;
	public const int STATE_PAN_FIRST_WAIT = 2;
	public const int STATE_PAN_WAIT_ON = 3;
	public const int STATE_PAN_TURNING_OFF = 4;
	public const int STATE_PAN_ON = 5;
	public float playSpeed = 0.5f;
	private float slideSpeed = 0.3f;
	private Vec2 startSide = new Vec2();
	private Vec2 diffSide = new Vec2();
	private float diffLenSquared = 1f;
	private float warmupTimeGrace = 400f;
	/// <summary>
	/// Length in ms of the warm-up state; cooldownTime below is the cool-down length and is taken
	/// out of the off time, so one full cycle lasts offTime + warmupTime + onTime.
	/// </summary>
	public  float warmupTime = 1000f;
	public float cooldownTime = 200f;
	private Vec2 originTopPart = new Vec2(0.5f,0.5f);
	/// <summary>
	/// These numbers are both the info-button indices and the edit function numbers of the four
	/// editor values, in editorNames order.
	/// </summary>
	public const int EDITOR_ON_TIME = 8;
	public const int EDITOR_OFF_TIME = 9;
	public const int EDITOR_FIRST_OFFSET_TIME = 10;
	public const int EDITOR_STARTS_ON = 11;
	private static string[] editorNames = new string[] {"On Seconds","Off Seconds","First Offset Seconds","Starts On"};
	/// <summary>
	/// Editor values in seconds; the init state multiplies them by 1000 so they can be compared
	/// with the ms state timer.
	/// </summary>
	private float onTime = 3f,offTime = 3f,firstOffsetTime = 0f;
	private bool startsOn = true;
	
	public WallFryingPan()
	{
		cellWidth = 32;
		cellHeight = 32;

		// Half size before scaling; LoadContent rescales it by scale.x.
		hitWidthHalf = 4 * 2;
		hitHeightHalf = 4 * 2;

		worldType = 7;
		collFlags = EditObj.COLL_FLAG_SOLID | EditObj.COLL_FLAG_PIG_HITS | EditObj.COLL_FLAG_BALL_HITS;

		playerCanJumpAgainOnMe = false;

		editorSinglePlacement = true;
		editorCanRotate = true;
		wallBlockType = false;
	}

	public static void StaticLoad()
	{
		if (spriteAnimSet != null)
		{
			return;
		}

		int cellWidthTemp = 32;
		int cellHeightTemp = cellWidthTemp;

		spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png",24,cellWidthTemp,cellHeightTemp);

		// Frames are 80x48 pixels, and the on frame sits directly to the right of the off frame.
		Point start = new Point(126 * 8,250 * 8);
		int animWidth = 10 * 8;
		int animHeight = 6 * 8;
		int numOfFrames = 1;
		spriteAnimSet.InitAnimData(ANIMS_PAN_OFF,true,start,numOfFrames,animWidth,animHeight);
		
		start.x += animWidth;
		spriteAnimSet.InitAnimData(ANIMS_PAN_ON,true,start,numOfFrames,animWidth,animHeight);
	}

	public override void LoadContent()
	{
		pos.x = 100 * 8;
		pos.y = 100 * 8;
		
		scale.set(2f);
		origin.set(0.7f,0.5f);
		
		hitWidthHalf = 4 * 2;
		hitHeightHalf = 4 * 2;
		// With scale 2 the half-extents become 16, giving a hit box 32 units wide.
		hitWidthHalf *= scale.x;
		hitHeightHalf *= scale.x;
	}

	public void Launch(Vec2 spawnPos,float newAngle)
	{
		Spawn();
		
		pos.set(spawnPos);
		angle = newAngle;

		// The hot pan gets two sprites and the cold overlay one, all at the same position, angle
		// and scale; panOffAnim must exist before Update or Draw runs, since both use it.
		currentAnimation = spriteAnimSet.NewAnimation(ANIMS_PAN_ON,animTimePerFrame,playSpeed);
		currentAnimation.CreateSprites(2);
		currentAnimation.SetupSprite(0,false,origin,0,pos,angle,scale,color);
		currentAnimation.SetupSprite(1,false,origin,0,pos,angle,scale,color);

		panOffAnim = spriteAnimSet.NewAnimation(ANIMS_PAN_OFF,animTimePerFrame,playSpeed);
		panOffAnim.CreateSprites(1);
		panOffAnim.SetupSprite(0,false,origin,0,pos,angle,scale,color);

		// startSide is the pan's left end (pos plus the rotated offset (-hitWidthHalf,0)) and
		// diffSide runs from there to the right end, so with hitWidthHalf 16 diffLenSquared is
		// 32*32 = 1024.
		startSide.set(-hitWidthHalf,0f);
		MathHelp.RotateVector(startSide,MathHelp.toRadians(angle));
		startSide.add(pos);
		scrapVec1.set(hitWidthHalf,0f);
		MathHelp.RotateVector(scrapVec1,MathHelp.toRadians(angle));
		scrapVec1.add(pos);
		
		diffSide.set(scrapVec1);
		diffSide.subtract(startSide);
		
		diffLenSquared = diffSide.length2();
		
		collRect.FindCollRect(spawnPos.x,spawnPos.y,hitWidthHalf,hitHeightHalf,angle);
		UpdateCollExtents();

		// The editor times are converted on the first gameplay update in this state.
		SetState(STATE_INIT);
	}

	public static WallFryingPan LaunchObj(Vec2 spawnPos,float newAngle)
	{
		WallFryingPan newObj = new WallFryingPan();
		
		// LoadContent runs before the level slot is requested so the hit sizes are already scaled;
		// a negative slot drops the object and null is returned.
		newObj.LoadContent();
		if (MidGame.CurrentLevel().GetNewFloorTopGameplayObj(newObj) >=0)
		{
			newObj.Launch(spawnPos,newAngle);
			return newObj;
		}
		return null;
	}

	public static WallFryingPan LaunchObj(StringReader scanner,bool verbose)
	{
		WallFryingPan newObj = new WallFryingPan();
		
		newObj.LoadContent();
		if (MidGame.CurrentLevel().GetNewFloorTopGameplayObj(newObj) >=0)
		{
			// Level data supplies pos, angle and the four timer values, and Launch then uses the
			// loaded pos and angle.
			newObj.LoadLevelData(scanner,verbose);
			newObj.Launch(newObj.pos,newObj.angle);
			return newObj;
		}
		return null;
	}
	
	public override bool PlayerBumped(Player bumpPlayer)
	{
		if (ObjBumped(bumpPlayer) && currentState == STATE_PAN_ON)
		{
			// Damage only lands mid-phase: with onTime 3000 ms it hits between 400 and 2600 ms,
			// and an onTime of 800 ms or less never hits. The method returns true whether or not
			// damage was dealt.
			if (currentStateTime > warmupTimeGrace && currentStateTime < onTime - warmupTimeGrace)
			{
				DamageInfo.staticDamage.Clear();
				
				DamageInfo.staticDamage.instigator = this;
				DamageInfo.staticDamage.damageAmount = 1;
				DamageInfo.staticDamage.damageType = DamageInfo.DAMAGE_TYPE_SPIKE_HIT;
				
				bumpPlayer.DamageHit(DamageInfo.staticDamage);
			}
		}
		
		return true;
	}
	
	public override bool BallBumped(BallObj bumpBall)
	{
		if (ObjBumped(bumpBall) && currentState == STATE_PAN_ON)
		{
			// Same damage window and amount as for players.
			if (currentStateTime > warmupTimeGrace && currentStateTime < onTime - warmupTimeGrace)
			{	
				DamageInfo.staticDamage.Clear();
				
				DamageInfo.staticDamage.instigator = this;
				DamageInfo.staticDamage.damageAmount = 1;
				DamageInfo.staticDamage.damageType = DamageInfo.DAMAGE_TYPE_SPIKE_HIT;
				
				bumpBall.DamageHit(DamageInfo.staticDamage);
			}
		}
		
		return true;
	}
	
	public override bool AirSuckBumped(Player bumpPlayer)
	{
		return bumpPlayer.testAirSuck;
	}

	public override bool ObjBumped(PigGameObj bumpObj)
	{
		// Counts as touched whenever the pan is not deleted.
		if (deleted == false)
		{
			return true;
		}
		
		return false;
	}
	
	public void SizzleParticleSpawn()
	{
		// The sound needs the pan on screen and the player within the squared distance limit.
		if (OnScreen())
		{
			scrapVec1.set(pos);
			float distToPlayer = scrapVec1.distanceSquared(MidGame.CurrentPlayer().pos);
		
			if (distToPlayer < distSqrdPlaySizzle)
			{
				PlaySoundRand(MidGame.FRYING_PAN_START1_SOUND,2);
			}
		}

		// spawn front steam...
		FxInfoPack.staticPack.Clear();
		
		FxInfoPack.staticPack.startPos.set(pos);
		// The steam y offset is -30 plus a random 0 to 6, so it lies between -30 and -24.
		FxInfoPack.staticPack.startPos.y +=  (steamOfsY + (float)CalnoLioBase.Rand.NextDouble() * steamOfsYAdd);
		FxInfoPack.staticPack.newIdleAnimIndex = 37;
		FxInfoPack.staticPack.newLoopingAnim = true;
		FxInfoPack.staticPack.randomizeFrame = true;
	 	FxInfoPack.staticPack.startScale = scale.x;
		FxInfoPack.staticPack.endScale = scale.y;
		// This runs on entering the on state after init, so onTime is already in ms; 3000 gives a
		// 3500 ms steam life.
		FxInfoPack.staticPack.lifetime = onTime + 500f;
		FxInfoPack.staticPack.attachMatchAngle = false;
		FxInfoPack.staticPack.newOwner = this;

		// The least-particles setting spawns no steam and anything above it spawns one group;
		// above the some setting, two more groups spread over 30x30 around the pan. These reuse
		// the pack with startPos reset to pos.
		if (MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)
		{
			FxChunksGeneral.LaunchGroupSpread(1);
		}
		
		if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
		{
			FxInfoPack.staticPack.startPos.set(pos);
	 	
			FxInfoPack.staticPack.spawnRangeX = 30f;
			FxInfoPack.staticPack.spawnRangeY = 30f;
	 	
			FxChunksGeneral.LaunchGroupSpread(2);
		}
	}

	public override void SetState(int newState)
	{
		currentState = newState;
		currentStateTime = 0;
		
		// Entering the on state is the only entry action, and it triggers the sizzle sound and
		// steam.
		switch (currentState)
		{
			case STATE_PAN_ON:
				SizzleParticleSpawn();
				break;
			case STATE_INIT:
				break;
			case STATE_PAN_OFF:
				break;
		}
	}

	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
		panOffAnim.Update(frameTime);
		
		// The step is scaled by lm, and the timer only advances while gameplay runs, so pauses
		// freeze the cycle.
		float did = frameTime.GetStep() * lm;
		
		if (MidGame.staticMidGame.LevelGameplayRunning())
		{
			currentStateTime += did;

			switch (currentState)
			{
				case STATE_INIT:
					// Seconds become ms once, on the first update after Launch; onTime 3 becomes
					// 3000.
					onTime *= 1000f;
					offTime *= 1000f;
					firstOffsetTime *= 1000f;
					
					if (firstOffsetTime > 0f)
					{
						SetState(STATE_PAN_FIRST_WAIT);
					}
					else
					{
						// With no offset, startsOn goes straight to on without a warm-up.
						if (startsOn == true)
						{
							SetState(STATE_PAN_ON);
						}
						else
						{
							SetState(STATE_PAN_OFF);
						}
					}
					break;
				case STATE_PAN_TURNING_OFF:
					if (currentStateTime > cooldownTime)
					{
						SetState(STATE_PAN_OFF);
					}
					break;
				case STATE_PAN_OFF:
					// The cool-down already used cooldownTime of the off time, so an off time of
					// 3000 ms is 200 ms cooling plus 2800 ms here.
					if (currentStateTime > offTime - cooldownTime)
					{
						SetState(STATE_PAN_WAIT_ON);
					}
					break;
				case STATE_PAN_FIRST_WAIT:
					if (currentStateTime > firstOffsetTime)
					{
						if (startsOn == true)
						{
							// After the first offset the pan warms up before it turns on.
							SetState(STATE_PAN_WAIT_ON);
						}
						else
						{
							SetState(STATE_PAN_OFF);
						}
					}
					break;
				case STATE_PAN_WAIT_ON:
					if (currentStateTime > warmupTime)
					{
						SetState(STATE_PAN_ON);
					}
					break;
				case STATE_PAN_ON:
					if (currentStateTime > onTime)
					{
						SetState(STATE_PAN_TURNING_OFF);
					}
					break;
			}			
		}
	}

	public override void Draw()
	{
		base.Draw();
		
		float playerOfAlpha = 1f;

		// The overlay fades from 1 to 0 over the warm-up (250 ms of 1000 gives 0.75) and rises
		// from 0 to 1 over the cool-down. It is 0 while on and 1 otherwise; at 0 it is skipped,
		// leaving only the hot animation drawn by base.Draw.
		if (currentState == STATE_PAN_WAIT_ON)
		{
			if (currentStateTime >= warmupTime)
			{
				playerOfAlpha = 0f;
			}
			else
			{
				playerOfAlpha = 1f - currentStateTime / warmupTime ;
			}
		}
		else if (currentState == STATE_PAN_TURNING_OFF)
		{
			if (currentStateTime >= cooldownTime)
			{
				playerOfAlpha = 1f;
			}
			else
			{
				playerOfAlpha = currentStateTime / cooldownTime;
			}
		}
		else if (currentState == STATE_PAN_ON)
		{
			playerOfAlpha = 0f;
		}
		
		if (playerOfAlpha != 0f)
		{
			panOffAnim.Draw(0,pos,angle,originTopPart,scale,1f,1f,1f,playerOfAlpha);
		}
	}

	public override void EditorDraw()
	{
		base.EditorDraw();
	}

	public override string SaveEditorData(string saveStr, bool verbose)
	{
		int i = 0;
		
		saveStr = base.SaveEditorData(saveStr,verbose);

		// Values are written in editorNames order, each labelled when verbose, and LoadLevelData
		// must read them back in the same order.
		saveStr = PigGameObj.SaveVerbose(saveStr,editorNames[i],verbose);
		saveStr = EditObj.saveValue(saveStr,onTime);
		i++;
		
		saveStr = PigGameObj.SaveVerbose(saveStr,editorNames[i],verbose);
		saveStr = EditObj.saveValue(saveStr,offTime);
		i++;
		
		saveStr = PigGameObj.SaveVerbose(saveStr,editorNames[i],verbose);
		saveStr = EditObj.saveValue(saveStr,firstOffsetTime);
		i++;

		saveStr = PigGameObj.SaveVerbose(saveStr,editorNames[i],verbose);
		saveStr = EditObj.saveValue(saveStr,startsOn);
		i++;

		return saveStr;
	}

	public override void LoadLevelData(StringReader scanner,bool verbose)
	{
		base.LoadLevelData(scanner,verbose);
	
		LoadVerbose(scanner,verbose);
		onTime = LoadFloat(scanner);
		LoadVerbose(scanner,verbose);
		offTime = LoadFloat(scanner);
		LoadVerbose(scanner,verbose);
		firstOffsetTime = LoadFloat(scanner);
		LoadVerbose(scanner,verbose);
		startsOn = LoadBoolean(scanner);
	}

	public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons,MenuBase pmenu)
	{
		int i = 0;
		
		// Appends four buttons from infoIndex onward and advances it; InfoBoxUpdateExtra expects
		// them at indices 8 to 11.
		infoButtons[infoIndex] = InternalInfoBoxPopulateFloat(infoButtons[infoIndex],pmenu,editorNames[i],infoIndex);
		i++;
		infoIndex++;

		infoButtons[infoIndex] = InternalInfoBoxPopulateFloat(infoButtons[infoIndex],pmenu,editorNames[i],infoIndex);
		i++;
		infoIndex++;

		infoButtons[infoIndex] = InternalInfoBoxPopulateFloat(infoButtons[infoIndex],pmenu,editorNames[i],infoIndex);
		i++;
		infoIndex++;
		
		infoButtons[infoIndex] = InternalInfoBoxPopulateBool(infoButtons[infoIndex],pmenu,editorNames[i],infoIndex);
		i++;
		infoIndex++;

		return infoButtons;
		
	}

	public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
	{
		UpdateEditorBox((EditorButtonInput)infoButtons[8],onTime);
		UpdateEditorBox((EditorButtonInput)infoButtons[9],offTime);
		UpdateEditorBox((EditorButtonInput)infoButtons[10],firstOffsetTime);
		UpdateEditorBox((EditorButtonInput)infoButtons[11],startsOn);
	}

	public override void InfoBoxEditValueExtra(int functionNumber,EditorButtonInput inputButton,PigGameObj gameplayRefObj)
	{
		switch (functionNumber)
		{
			case EDITOR_ON_TIME:
				onTime = inputButton.GetFloat();
				// On and off times are kept at 1 second or more, and updateInfoButton makes the
				// clamped value show in the box. The first offset is not clamped; zero or less
				// means there is no first wait.
				if (onTime < 1f)
				{
					onTime = 1f;
					updateInfoButton = true;
				}
				break;
			case EDITOR_OFF_TIME:
				offTime = inputButton.GetFloat();
				if (offTime < 1f)
				{
					offTime = 1f;
					updateInfoButton = true;
				}
				break;
			case EDITOR_FIRST_OFFSET_TIME:
				firstOffsetTime = inputButton.GetFloat();
				break;
			case EDITOR_STARTS_ON:
				startsOn = inputButton.GetBoolean();
				break;
			}
	}

	public override void Copy(PigGameObj src)
	{
		base.Copy(src);
		
		// The cast throws InvalidCastException if src is not a WallFryingPan; only the four editor
		// values are copied here.
		WallFryingPan objSrc = (WallFryingPan)src;
		
		onTime = objSrc.onTime;
		offTime = objSrc.offTime;
		firstOffsetTime = objSrc.firstOffsetTime;
		startsOn = objSrc.startsOn;
	}
}
