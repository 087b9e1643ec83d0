/*
 * Runs a pool of 50 ball sprites that trail around a player, each eased toward a point beside its
 * owner. PreLoad builds the shared animation set and the pool once, and each ball's LoadContent
 * leaves it dead so Launch sees it as free. Launch claims a ball that is dead, deleted, ownerless
 * or whose owner is deleted, places it at the start point in the inactive state and shows a random
 * still frame. SetActive and SetInActive switch it between idle and inactive, and Update runs the
 * same follow step in both, though Draw only shows init and idle balls.
 */
using UnityEngine;

public sealed class FxPlayerBodyBall : FxObj
{
	public const int ANIMS_IDLE = 0;
	public const int ANIMS_MAX = 1;

    public static FxPlayerBodyBall[] fxList = null;
	static private int fxMax = 50;

	public const int STATES_DEAD = 0;
	public const int STATES_IDLE = 1;
	public const int STATES_INIT = 2;
	public const int STATES_INACTIVE = 3;

	static protected SpriteAnimationSet spriteAnimSet = null;
	
	protected float playSpeed = 1;
	protected int animFramesPerSecond = 12;

	private float ownerOffsetAngle;
	
	private float offsetMag = 10;
	private float targetAngle;
	private float targetMag;

	private Vec2 ownerOffset = new Vec2( 0f );

	private float posLerpVal = 0.025f;
	static private float posLerpValStart = 0.1f;
	static private float posLerpValAdd = 0.2f;

	private Vec2 targetPos = new Vec2( 0f );
	static private float targetLerp = 0.035f;

	protected Vec2 acc = new Vec2( 0f );
	/// <summary>
	/// This is a separate field from FxObj's public vel; Velocity returns this one.
	/// </summary>
	protected Vec2 vel = new Vec2( 0f );

	protected Player owner = null;

	public FxPlayerBodyBall()
	{
		cellWidth = 32;
		cellHeight = cellWidth;
	}

	override public void SetState(int value)
	{
		currentState = value;
		currentStateTime = 0;
		
		// Only idle and dead have side effects; any other state just records the value and zeroes
		// the state time.
		switch (currentState)
		{
			case STATES_IDLE:
				PlayIdle();
				break;
			case STATES_DEAD:
				SetDeleted();
				break;
		}
	}

	// Fx specific
	public Vec2 Acceleration()
	{
		return acc;
	}
	public Vec2 Velocity()
	{
		return vel;
	}

	static public void LevelDestroyStatic()
	{
		fxList = null;
	}

	static public void LevelResetStatic()
	{
        if (fxList != null)
        {
			for (int i = 0; i < fxList.Length; i++)
			{
				// Marking every ball deleted makes each one claimable again by Launch.
				fxList[i].Deleted(true);
			}
        }
    }

    static public void PreLoad()
	{
		if (spriteAnimSet == null)
		{
			spriteAnimSet = new SpriteAnimationSet("data/playerbody.png", 1, 32, 32);
			
			int frameCountPerAnimIndex = 32;
	
			// Idle
			spriteAnimSet.InitAnimData(ANIMS_IDLE, false, frameCountPerAnimIndex, frameCountPerAnimIndex, new Point(0, 8), 6);
		}
		
		if (fxList == null)
		{
			fxList = new FxPlayerBodyBall[fxMax];
			
			for (int i = 0; i < fxList.Length; i++)
			{
				fxList[i] = new FxPlayerBodyBall();
				fxList[i].LoadContent();
			}
		}
	}

	override public void LoadContent()
	{
		float idleFrameRate = 1000f / 12f;
	
		currentAnimation = spriteAnimSet.NewAnimation(ANIMS_IDLE, idleFrameRate, playSpeed);
		currentAnimation.CreateSprites(2);

		{
			currentAnimation.SetupSprite(0, false, origin, 0, pos, angle, scale, color);
			currentAnimation.SetupSprite(1, false, origin, 1, pos, angle, scale, color);
		}

		currentAnimation.ChangeToWorld();
	
		SetState(STATES_DEAD);
	}

	public void PlayIdle()
	{
		// Skipped when idle is already playing, so the chosen frame is kept. Otherwise the idle
		// clip starts at a random frame and stops there, leaving each ball on a fixed frame.
		if (this.currentAnimation == null || currentAnimation.AnimIndex() != ANIMS_IDLE)
		{
			PlayAnim(ANIMS_IDLE, playSpeed);
			RandomizeAnimFrame();
			StopAnim();
		}
	}

	public bool IsDead()
	{
		return (currentState == STATES_DEAD);
	}

	public void LaunchInternal(Player newOwner, Vec2 startPos)
	{
		owner = newOwner;
		drawOn = true;

		Scale(2f);
		origin.set(0.5f);
		
		targetPos.set( startPos );
		
		pos.set(targetPos);
		Spawn();

		SetState(STATES_INACTIVE);
	}

	static public FxPlayerBodyBall Launch(Player newOwner, Vec2 startPos)
	{
		for (int i = 0; i < fxList.Length; i++)
		{
			// The first match wins; with all 50 balls held by live owners, Launch returns null.
			if (fxList[i].IsDead() || fxList[i].Deleted() || fxList[i].owner == null || (fxList[i].owner != null && fxList[i].owner.Deleted()))
			{
				fxList[i].LaunchInternal(newOwner, startPos);
				fxList[i].PlayIdle();
				return fxList[i];
			}
		}

		return null;
	}

	public void SetActive(float newAngle, float ofsMagBias)
	{
		SetState(STATES_IDLE);
		// targetMag falls in [0.4, 1.0) and posLerpVal in [0.1, 0.3), so balls settle at different
		// distances and catch up at different speeds.
		targetMag = 0.6f * (float)(CalnoLioBase.Rand.NextDouble()) + 0.4f;
		
		targetAngle = newAngle;

		posLerpVal = posLerpValStart + (float)(CalnoLioBase.Rand.NextDouble()) * posLerpValAdd;
	}
	
	public void SetInActive()
	{
		SetState(STATES_INACTIVE);
		offsetMag = 0f;
	}

	// the update functions
	public void InitUpdate(FrameTime frameTime)
	{
		SetState(STATES_IDLE);
	}

	public void AttachUpdate()
	{
		// Each call moves the angle and magnitude 3.5% of the way to their targets; the step does
		// not scale with frame time.
		ownerOffsetAngle = MathHelp.Lerp(ownerOffsetAngle, targetAngle, targetLerp);

		offsetMag = MathHelp.Lerp(offsetMag, targetMag, targetLerp);
		scale.set(1f);
		
		Red(owner.Red());
		Green(owner.Green());
		Blue(owner.Blue());
		
		// Local x offset from the owner. Example: hitWidthHalf 20 and offsetMag 0.5 give 30 minus
		// 20.8 (0.65 of the 32-pixel cell), which is 9.2.
		float myX = (1.0f + offsetMag)*owner.hitWidthHalf - cellWidth * 0.65f;

		targetPos.set( myX, 0f );
		// Rotates the offset by the ball's own angle plus the owner's, both in degrees, before
		// moving it to the owner's position.
		MathHelp.RotateVector( targetPos, MathHelp.toRadians( ownerOffsetAngle + owner.angle ) );
		angle = 0.01f*owner.angle;
		
		targetPos.add(owner.pos);

		pos.x = MathHelp.Lerp(pos.x, targetPos.x, posLerpVal);
		pos.y = MathHelp.Lerp(pos.y, targetPos.y, posLerpVal);

		scrapVec1.set( pos );
		scrapVec1.subtract( targetPos );
		
		float maxSpeed = 6f;
		
		// After the lerp, the ball is clamped to within 6 units of its target along the same
		// direction, so a ball left 10 units back is pulled in to 6.
		if (scrapVec1.length() > maxSpeed)
		{
			scrapVec1.normalize();
			scrapVec1.multiply( maxSpeed );
			pos.set( targetPos );
			pos.add( scrapVec1 );
		}
	}

	public void IdleUpdate(FrameTime frameTime)
	{
		float step = frameTime.GetStep() * lm;

		AttachUpdate();
	}

	override public void Update(FrameTime frameTime)
	{
		base.Update(frameTime);

		currentStateTime += frameTime.GetStep();

		switch (currentState)
		{
			case STATES_INIT:
				InitUpdate(frameTime);
				break;
			case STATES_IDLE:
				IdleUpdate(frameTime);
				break;
			case STATES_INACTIVE:
				IdleUpdate(frameTime);
				break;
		}
	}
	
	override public void Draw()
	{
		switch (currentState)
		{
			case STATES_INIT:
			case STATES_IDLE:
				// Reads owner.jumpPosZ, so a drawn ball needs a non-null owner.
				PrepScrapDrawVecsCamera(pos, owner.jumpPosZ, scale, owner.jumpPosZ);
				currentAnimation.Draw(ANIMS_IDLE, scrapDrawVec1, angle, origin, scrapDrawVec2, color);
				
				// While the owner is barfing or boosting, a second frame is layered on top, tinted
				// with the ball's colour at the owner's boost alpha.
				if (owner.BarfingActive() == true)
				{
					float perc = Player.sickColor;
                    
                    currentAnimation.Draw(ANIMS_IDLE+1, scrapDrawVec1, angle, origin, scrapDrawVec2, Red(), Green(), Blue(), owner.GetBoostAlpha());
				}
				else if (owner.IsBoosting())
				{
					currentAnimation.Draw(ANIMS_IDLE+1, scrapDrawVec1, angle, origin, scrapDrawVec2, Red(), Green(), Blue(), owner.GetBoostAlpha());
				}
				break;
		}
	}
	
	//----------------------------------------------
	static public void DrawMyBalls(Player checkPlayer)
	{
		for (int i = 0; i < fxList.Length; i++)
        {
			var ball = fxList[i];

			// Only balls that are neither dead nor deleted and belong to checkPlayer are drawn.
			if( ball.IsDead() == false && ball.Deleted() == false && ball.owner == checkPlayer )
            {
				ball.Draw();
            }
		}
	}
}
