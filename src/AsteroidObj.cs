/*
 * Runs a pooled falling-rock effect that warms up over a target point, then flies in and explodes
 * there. Launch places the rock at a random offset from its destination and sets a velocity that
 * covers that offset in flyTime. SetState spawns an optional target marker when warming up and
 * plays a throttled fall sound when turning on. Update works only while level gameplay runs: it
 * waits warmUpTime, then moves, jitters, shrinks and fades the rock in until flyTime passes,
 * launches an Explosion and deletes the rock. Separate pools of 60 serve the game and the editor.
 */
using UnityEngine;

public sealed class AsteroidObj:FxObj
{

    //states (shared states with sub objects if we have sub objects
	public const int STATE_WARMING_UP = 1;
	public const int STATE_ON = 2;
	public const int STATE_DELETED = 10;
	
	protected static int ANIMS_IDLE;
	protected static int ANIMS_MAX = 1;
	
	public const float expandTime = 200f;
	
	public bool superSized = false;
	
	protected static SpriteAnimationSet spriteAnimSet;
	
	protected Vec2 vel = new Vec2(0);
	
	public float playSpeed = 1f;
	public bool forceSound = false;
	
	private bool showXMark = true;
	protected DelayTimer attackTimer = new DelayTimer(100);
	protected DelayTimer soundTimer = new DelayTimer(1000);
	
	//object list
	public const int objMax = 60;
	private static AsteroidObj[] objList;
	private static AsteroidObj[] objListGame;
	private static AsteroidObj[] objListEditor;
	
	private static float warmUpTime = 1500;
	private static float flyTime = 1000;
	private static float jiggleSpeed = 0.1f;
	private static float startAddScale = 6f;
	
	private static float baseScaleRegular = 2f;
	private static float baseScaleSuper = 3f;
	private float baseScale = baseScaleRegular;
	
	private int internalIndex;

	//internal objects
	private Vec2 destination = new Vec2(0);
	
	private DelayTimer jiggleTimer = new DelayTimer(80);
	private Vec2 jiggleVel = new Vec2(0);
	
	public AsteroidObj() : base()
	{
		cellWidth = 64;
		cellHeight = 64;
		
		hitWidthHalf = 24;
		hitHeightHalf = 24;

	}
	
	public override void LoadContent()
	{
		pos.x = 600;
		pos.y = 600;
		
		scale.set(baseScale);

		origin.set(0.5f);
	}
	public void Launch(Vec2 spawnPos,bool newShowMark, bool dropNow)
	{
		Spawn();
		superSized = false;
		baseScale = baseScaleRegular;
		forceSound = false;
		destination.set(spawnPos);
		
		// The offset comes from RandVector2 with radius expandTime (200), and vel ends up equal to
		// -offset/flyTime. For example, offset (200,0) gives vel (-0.2,0), which reaches the
		// destination after 1000 step units.
		float rad = expandTime;
		MathHelp.RandVector2(scrapVec1,CalnoLioBase.Rand,rad);
		pos.set(scrapVec1.x + destination.x, scrapVec1.y + destination.y);
		vel.set(scrapVec1);
		float tempLength = vel.length();
		vel.normalize();
		vel.multiply(-tempLength / flyTime);

		angle = MathHelp.toDegrees(MathHelp.VectorToAng(vel));
		
		currentAnimation = spriteAnimSet.NewAnimation(ANIMS_IDLE,animTimePerFrame,playSpeed);
		currentAnimation.CreateSprites(1);
		currentAnimation.SetupSprite(0,false,origin,0,pos,angle,scale,color);
		
		showXMark = newShowMark;
		
		// dropNow still passes through STATE_WARMING_UP, so the marker, start scale and zero alpha
		// are set up before STATE_ON.
		if(dropNow)
		{
			SetState(STATE_WARMING_UP);
			SetState(STATE_ON);
		}
		else
		{
			SetState(STATE_WARMING_UP);
		}
		
		// The collision box sits on the target point, not on the rock's starting position.
		collRect.FindCollRect(spawnPos.x,spawnPos.y,hitWidthHalf,hitHeightHalf);
		UpdateCollExtents();
		FxSparkLists.SparkWorldChange(this);
	}
	
	public override void SetDeleted()
	{
		base.SetDeleted();
		// Forcing STATE_DELETED keeps Draw and the state switch in Update from acting on a freed
		// slot.
		SetState(STATE_DELETED);
	}
	
    public static AsteroidObj LaunchObj(Vec2 spawnPos,bool newShowMark, bool dropNow)
	{
		if(PigGameBase.editorActive)
		{
			objList = objListEditor;
		}
		else
		{
			objList = objListGame;
		}
		for(int i = 0; i < objList.Length; i++)
		{
			// A slot is used only if it is deleted and fxSparkLists accepts it; otherwise the
			// method returns null.
			if(objList[i].Deleted() && MidGame.fxSparkLists.NewFxSparkEmpty(objList[i]))
			{
				objList[i].Launch(spawnPos,newShowMark,dropNow);
				return objList[i];
			}
		}
		return null;
	}
	
	public static void LevelResetStatic()
	{
		// Resets only the pool that objList last pointed to, game or editor.
		if(objList != null)
		{
			for(int i = 0; i < objList.Length; i++)
			{
				objList[i].Deleted(true);
			}
		}
	}
	
	public override void SetState(int newState)
	{
		switch(newState)
		{
		case STATE_WARMING_UP:
			if(showXMark)
			{
				FxInfoPack.staticPack.Clear();
				//custom xmark
				FxInfoPack.staticPack.fxType = 6;
				FxInfoPack.staticPack.startPos.set(destination);
				FxInfoPack.staticPack.newIdleAnimIndex = 0;
				FxInfoPack.staticPack.newLoopingAnim = true;
				FxInfoPack.staticPack.newRed = 1.0f;
				FxInfoPack.staticPack.newGreen = 0.0f/255f + 50/255f;
				FxInfoPack.staticPack.newBlue = 0.0f/255f + 60/255f;
				// A marker lifetime of warmUpTime+flyTime = 2500 matches the time until impact for
				// a rock launched without dropNow.
				FxInfoPack.staticPack.lifetime = warmUpTime + flyTime;
				FxInfoPack.staticPack.startScale = 1;
				FxInfoPack.staticPack.endScale = 6;
				
				FxAirTarget.Launch();
			}
			color.a = 0.0f;
			Scale(startAddScale + baseScale);
			break;
		case STATE_ON:
			// soundTimer (1000) throttles the fall sound when several rocks turn on close
			// together.
			if(soundTimer.isReady())
			{
				soundTimer.reset();
				PigGameObj.PlaySoundRand(MidGame.ASTEROID_FALL1_SOUND,2);
			}
			break;
		}
		
		// The new state is stored after the switch, so the cases above still see the previous
		// currentState.
		currentState = newState;
		currentStateTime = 0;
		
		PlayAnim(ANIMS_IDLE,0);
	}
	
	public static void StaticLoad()
	{
		if(spriteAnimSet == null)
		{
			spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png",ANIMS_MAX,64,64);
			
			int countc = 8;
			spriteAnimSet.InitAnimData(ANIMS_IDLE,true,  countc,countc,64,64,   new Point(0,2),1);
		}
		if(objListGame == null)
		{
			objListGame = new AsteroidObj[objMax];
			for(int i = 0; i < objListGame.Length; i++)
			{
				objListGame[i] = new AsteroidObj();
				objListGame[i].LoadContent();
				objListGame[i].internalIndex = i;
			}
			objListEditor = new AsteroidObj[objMax];
			for(int i = 0; i < objListEditor.Length; i++)
			{
				objListEditor[i] = new AsteroidObj();
				objListEditor[i].LoadContent();
				objListEditor[i].internalIndex = i;
			}
		}
		objList = objListGame;
		for(int i = 0; i < objList.Length; i++)
		{
			objList[i].SetDeleted();
		}
		objList = objListEditor;
		for(int i = 0; i < objList.Length; i++)
		{
			objList[i].SetDeleted();
		}
	}
	
	/// <summary>
	/// Skips the rest of the warm-up and does nothing if the rock is already falling. FireNowSuper
	/// differs only in base scale 3 and a larger explosion.
	/// </summary>
	public void FireNow()
	{
		if(currentState != STATE_ON)
		{
			superSized = false;
			baseScale = baseScaleRegular;
			SetState(STATE_ON);
		}
	}
	
	public void FireNowSuper()
	{
		if(currentState != STATE_ON)
		{
			superSized = true;
			baseScale = baseScaleSuper;
			SetState(STATE_ON);
		}
	}

	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);

		if(MidGame.staticMidGame.LevelGameplayRunning())
		{
			float step = frameTime.GetStep()*lm;
			
			currentStateTime += step;
	
			soundTimer.update(step);
			
			switch(currentState)
			{
			case STATE_WARMING_UP:
				// A ghosting player cancels pending rocks before they fall.
				if(MidGame.CurrentPlayer().IsGhosting())
				{
					SetDeleted();
				}
				else if(currentStateTime > warmUpTime)
				{
					SetState(STATE_ON);
				}
				break;
			case STATE_ON:
				//fade in
	
				jiggleTimer.update(step);
				// Every 80 step units a new random jitter velocity of radius 0.1 is drawn; it is
				// added on top of vel.
				if(jiggleTimer.isReady())
				{
					jiggleTimer.reset();
					MathHelp.RandVector2(jiggleVel, CalnoLioBase.Rand, jiggleSpeed);
				}
				
				pos.add(step*jiggleVel.x,step*jiggleVel.y);
				pos.add(step*vel.x,step*vel.y);
	
				// ratio runs from 0 to 1 over flyTime. At 500 the scale is 6*0.5+2 = 5 and every
				// colour channel is 0.5.
				float ratio = currentStateTime / flyTime;
				
				Scale(startAddScale*(1.0f-ratio) + baseScale);
				
				color.g = color.b = color.a = color.r = ratio;

				if(currentStateTime > flyTime)
				{
					// Super rocks pass 10 to Explosion.LaunchObj and regular ones pass 3.
					if(superSized)
					{
						Explosion.LaunchObj(this,pos,10,1,forceSound);
					}
					else
					{
						Explosion.LaunchObj(this,pos,3,1,forceSound);
					}
					SetDeleted();
				}
				break;
			}
		}
	}

    public override void Draw()
    {
		if(currentState == STATE_ON)
		{
			DrawSpriteAnimationCamera(0, currentAnimation);
		}
    }
}
