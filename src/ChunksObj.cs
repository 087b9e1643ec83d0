/// <summary>
/// Drives one short-lived effect sprite. LaunchInternal seeds its position, motion, spin, scale
/// growth and alpha fade, partly from the shared FxInfoPack.staticPack, and then enters the idle
/// state. Each Update adds the scaled frame step to the state timer. In idle, IdleUpdate integrates
/// acceleration, velocity, an optional height (posZ), growth, spin, fade, color drift and
/// deceleration, then kills the object once its lifetime runs out or its unlocked animation
/// finishes. Entering the dead state drops the owner and marks the object deleted, after which Draw
/// stops; until then Draw picks a screen-space, raised-perspective or normal camera draw.
/// </summary>
public class ChunksObj : FxObj
{
    protected const int STATES_DEAD = 0;
    protected const int STATES_IDLE = 1;
    protected const int STATES_INIT = 2;
    
	protected static float gravityY = -0.002f;
	
    protected static Vec2 gravity = new Vec2(0, -0.001f);
    
	public const int ANIMS_IDLE = 0;
	public const int ANIMS_MAX = 1;
	
	private int renderMode;
	private bool screenSpace;
	
	protected PigGameObj owner;
	
	protected bool livesForever;
	protected float lifeTime;
	protected bool isSpark;
	protected bool animLocked;
	
	protected float posZ;
	public float speedZ, accZ;
	protected float rotateSpeed, decelSpeedSpin, growSpeed, growSpeedY, growTime;
	protected Vec2 acc = new Vec2(0);
    protected float animPlaySpeed = 1;
    public float kn { get { return animPlaySpeed; } set { animPlaySpeed = value; } }
	protected int animFramesPerSecond = 12;
	
	protected float fadeSpeed, fadeRed, fadeGreen, fadeBlue;
	
	protected bool advancedColors;
	
	protected float decelSpeed;
	public float decelWaitTime;
	public float decelActiveTime;
	private bool useDecelActiveTime;
	
    public ChunksObj()
        : base()
    {
    }

    public override void SetState(int value)
    {
        // Each state change restarts currentStateTime, so the lifetime and fade checks in
        // IdleUpdate count from the last SetState, not from launch.
        currentState = value;
        currentStateTime = 0;

        switch (currentState)
        {
            case STATES_IDLE:
                PlayIdle();
                break;
            case STATES_DEAD:
                owner = null;
                SetDeleted();
                break;
        }
    }
	
	public float LifeTime()
	{
		return lifeTime;
	}
	
	public void LifeTime(float value)
	{
		lifeTime = value;
	}
	public Vec2 Acceleration()
	{
        return acc;
	}
	public Vec2 Velocity()
	{
		return vel;
	}
	
    public float GrowSpeed()
    {
        return growSpeed;
    }
    public void GrowSpeed(float value)
    {
        growSpeed = value;
    }
	
	public virtual void PlayIdle()
	{
		PlayAnim(ChunksObj.ANIMS_IDLE, animPlaySpeed);
	}
	
	public bool IsDead()
	{
		return (currentState == STATES_DEAD);
	}
	
	/// <summary>
	/// Only a positive time turns the limit on; zero or less leaves the flag as it was. IdleUpdate
	/// counts decelActiveTime down while decelerating.
	/// </summary>
	public void SetDecelActiveTime(float newTime)
	{
		decelActiveTime = newTime;
		if (newTime > 0)
			useDecelActiveTime = true;
	}
	
	/// <summary>
	/// Rates are per unit of step spread over lifeTime, so lifeTime must already be positive. For
	/// example, red going from 1 to 0 over 1000 gives fadeRed -0.001. With lifeTime 0 or less
	/// nothing is changed and advancedColors stays as it was.
	/// </summary>
	public void SetAdvColors(float newEndRed, float newEndGreen, float newEndBlue)
	{
		if (lifeTime > 0)
		{
			advancedColors = true;
			fadeRed = (newEndRed - Red()) / lifeTime;
			fadeGreen = (newEndGreen - Green()) / lifeTime;
			fadeBlue = (newEndBlue - Blue()) / lifeTime;
		}
	}
	
    public void LaunchInternal(PigGameObj newOwner, Vec2 startPos, Vec2 startVel, Vec2 useAcc, float newScale, float startAngle, float newSpinSpeed, float newStartAlpha, float newEndAlpha, float newEndScale, float newLifetime, bool newIsSpark, bool newScreenSpace, float newDecelSpinSpeed)
    {
		lm = 1;
		// Reads the shared FxInfoPack.staticPack here and below, so the caller must fill it before
		// launching.
		renderMode = FxInfoPack.staticPack.renderMode;
		owner = newOwner;
		drawOn = true;
		
		// A lifetime of -1 disables the death check in IdleUpdate; being negative, it also falls
		// into the zero-rate branch below, so such chunks neither grow nor fade.
		if (newLifetime == -1)
			livesForever = true;
		else
			livesForever = false;
		
        lifeTime = newLifetime;

        Scale(newScale);

        origin.set(0.5f);
		pos.set(startPos);
		posZ = 0;
        angle = startAngle;
		
        isSpark = newIsSpark;

		advancedColors = false;
        Alpha(newStartAlpha);
        screenSpace = newScreenSpace;
		
        rotateSpeed = newSpinSpeed;
		
		decelSpeedSpin = newDecelSpinSpeed;
		
        // Calcualte Growth Speed
        if (lifeTime > 0)
        {
            // Growth and fade span lifeTime scaled by lifetimeScaleMod. For example, scale 4 to 0
            // with lifetime 1000 and mod 1 gives growSpeed -0.004 per step unit.
            growTime = lifeTime * FxInfoPack.staticPack.lifetimeScaleMod;
            growSpeed = (newEndScale - newScale) / growTime;
			
			if (FxInfoPack.staticPack.useYScale)
			{
				growSpeedY = (FxInfoPack.staticPack.endScaleY - FxInfoPack.staticPack.startScaleY) / growTime;
				scale.y = FxInfoPack.staticPack.startScaleY;
			}
			else
				growSpeedY = growSpeed;

            fadeSpeed = (newEndAlpha - newStartAlpha) / growTime;
        }
        else
        {
            growTime = 0;
            growSpeed = 0;
            growSpeedY = 0;
            fadeSpeed = 0;
        }

		decelSpeed = 0;
		decelWaitTime = 0;
		decelActiveTime = 0;
		useDecelActiveTime = false;

        vel.set(startVel);
        acc.set(useAcc);
        Spawn();
        SetFirstState();
    }

    public virtual void SetFirstState()
    {
        SetState(STATES_IDLE);
    }

    public void InitUpdate(FrameTime frameTime)
    {
        SetState(STATES_IDLE);
    }

    public void SetDead()
    {
        SetState(STATES_DEAD);
    }
	
	public virtual void AttachUpdate(FrameTime frameTime)
	{
	}
	
    public virtual void IdleUpdate(FrameTime frameTime)
    {
		float step = frameTime.GetStep() * lm;
		
		// Apply Accerlation to Velocity
		scrapVec1.set(acc);
		scrapVec1.multiply(step);
		vel.add(scrapVec1);
		
		// Height is integrated only while speedZ is nonzero, so accZ alone never starts it.
		// Dropping below zero clamps posZ to 0 and stops vertical motion.
		if (speedZ != 0)
		{
			speedZ += accZ * step;
			posZ += speedZ * step;
			
			if (posZ < 0)
			{
				posZ = 0;
				speedZ = 0;
			}
		}
		
        // Move by Velocity
		scrapVec1.set(vel);
		scrapVec1.multiply(step);
		pos.add(scrapVec1);
		
		AttachUpdate(frameTime);
		
        // Apply Growth
        if (growSpeed != 0 || growSpeedY != 0)
        {
            // growTime counts down, so growth stops once the planned span is used up even if the
            // object still lives.
            if (growTime > 0)
            {
                growTime -= step;
				
                scale.x += growSpeed * step;
                scale.y += growSpeedY * step;
            }
        }

        if (rotateSpeed != 0)
        {
            angle += rotateSpeed * step;
			
			if (decelSpeedSpin != 0)
			{
				rotateSpeed = MathHelp.Decel(rotateSpeed, step, decelSpeedSpin);
			}
        }
		
		if (fadeSpeed != 0)
		{
			// Alpha holds for the first half of the state's lifetime and then changes at twice
			// fadeSpeed, so the full change lands near the end. For example, alpha 1 to 0 over
			// 1000 with mod 1 gives -0.002 per step unit from 500 on.
			if (currentStateTime > 0.5f * lifeTime)
			{
				Alpha(Alpha() + 2f * fadeSpeed * step);
			}
		}
		
		if (advancedColors)
		{
			if (fadeRed != Red())
				Red(Red() + fadeRed * step);
			if (fadeGreen != Green())
				Green(Green() + fadeGreen * step);
			if (fadeBlue != Blue())
				Blue(Blue() + fadeBlue * step);
		}
		
		if (decelSpeed != 0)
		{
			if (currentStateTime > decelWaitTime)
			{
				// Deceleration begins after decelWaitTime. With the active-time limit on, it runs
				// only while decelActiveTime stays positive. Speed shrinks while the direction is
				// kept, and a zero velocity is skipped so it is never normalized.
				if ((useDecelActiveTime && decelActiveTime > 0) || !useDecelActiveTime)
				{
					float vt = vel.length();
					
					if (vt > 0)
					{
						vt = MathHelp.Decel(vt, step, decelSpeed);
						vel.normalize();
						vel.multiply(vt);
					}
						
					decelActiveTime -= step;
				}
			}
		}
		
        if (!livesForever)
		{
			// Reaching lifeTime, or a finished animation that is not locked, kills the object.
			if (currentStateTime >= lifeTime ||
				(AnimDone() && !animLocked))
			{
				SetState(STATES_DEAD);
			}
		}
    }

    public override void Update(FrameTime frameTime)
    {
        base.Update(frameTime);
        // State time advances after the base update and before the state's own update, scaled by
        // lm like the movement step.
        currentStateTime += frameTime.GetStep() * lm;


        switch (currentState)
        {
            case STATES_INIT:
                InitUpdate(frameTime);
                break;
            case STATES_IDLE:
                IdleUpdate(frameTime);
                break;
        }
    }

    public override void Draw()
    {
        if (currentState != STATES_DEAD && currentAnimation != null)
        {
            if (screenSpace)
            {
                DrawSpriteAnimation(ChunksObj.ANIMS_IDLE, currentAnimation);
            }
			else if (posZ != 0)
			{
				PigGameObj.scrapDrawVec2.set(scale);
				PigGameObj.PrepScrapDrawVecsCamera(pos, posZ, scrapDrawVec2, posZ);
				// Raised chunks draw darker by posZ times 0.0015; for example, posZ 100 subtracts
				// 0.15 from each color channel.
				float perspMod = posZ * 0.0015f;
				
				currentAnimation.Draw(0, PigGameObj.scrapDrawVec1, angle, origin,
					PigGameObj.scrapDrawVec2, Red() - perspMod, Green() - perspMod, Blue() - perspMod, Alpha());
			}
            else
            {
                DrawSpriteAnimationCamera(ChunksObj.ANIMS_IDLE, currentAnimation);
            }
        }
    }
	
	public virtual void SpecialInit()
	{
	}
}
