/// <summary>
/// A banana part that spins while trailing a point lockDist in front of the owning player, grows
/// in, then fires bursts of banana splats. ResetBanana must run with ownerPlayer set; it restarts
/// the part in STATE_START with full health. Update grows it over 300 time units, then switches to
/// STATE_ACTIVE, where each spitTimer period fires a burst. In STATE_DYING it shrinks until it
/// reaches STATE_DEAD.
/// </summary>
public sealed class PigBananas : PigPart
{
	public const int  STATE_START  = 0;
	public const int  STATE_ACTIVE = 1;
	public const int  STATE_DYING  = 2;
	public const int  STATE_DEAD   = 3;
	
	private static int healthMax = 2;
	private DelayTimer stopTimer = new DelayTimer(500);
	private int health;

	private DelayTimer spitTimer = new DelayTimer(800);

	private float rotateSpeed = 0.01f;
	private float bananaScale = 2;
	private float bananaSpitAngle = 0;
	private float lerpTarget = 0.05f;
	private float lockDist = 100;
	
	private bool  bunchCountOdd = true;
	
	private float bananaSpitSpin    = 4.3f;
	private int   bananaBunchCount  = 6;
	
	private Vec2 targetPos = new Vec2(0);

	public PigBananas()
	{
	}

	public override void SetState(int newState)
	{
		currentState = newState;
		currentStateTime  = 0;
	}

	public void ResetBanana(LevelObj newLevel)
	{
		currentLevel = newLevel;
		
		health = healthMax;
		SetState(STATE_START);
		bunchCountOdd = true;
		targetPos.set(ownerPlayer.pos);
	}

	public bool BananaIsDead()
	{
		return false;
	}
	
	public override void LoadContent()
	{
		base.LoadContent();
		int loadX = 32;
		int loadY = 32;
		idleAnimIndex = 30;
		InitAnim(idleAnimIndex, true, loadX,   loadY,   new Point(0, 16), 1);
		
		respondsToBarf = false;
		
		Alpha(0.5f);
	}

	private void SpitBanana(float angleOfs)
	{
		float ang = angleOfs;
		scrapVec2.set(1, 0);
		
		MathHelp.RotateVector(scrapVec2, MathHelp.toRadians(ang));
		
		scrapVec1.set(pos);
		
		WallBananaSplat.LaunchObj(scrapVec1, scrapVec2.x, scrapVec2.y, ownerPlayer);
	}

	public override void Update(FrameTime frameTime)
	{
		float step = frameTime.GetStep() * lm;
		
		if (ownerPlayer != null)
		{
			// The target point is recomputed each frame from the owner's facing, and pos is
			// blended toward it with lerpTarget as the amount, so the banana trails behind turns.
			scrapVec1.set(lockDist, 0);
			MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(ownerPlayer.angle));
			scrapVec1.add(ownerPlayer.pos);
			targetPos.set(scrapVec1);

			angle += rotateSpeed * step;
			
			pos.set(MathHelp.Lerp(pos.x, targetPos.x, lerpTarget),
					MathHelp.Lerp(pos.y, targetPos.y, lerpTarget));
		}

		if(currentAnim != null)
		{
			currentAnim.Update(frameTime);
		}
		
		currentStateTime += step;

		switch (currentState)
		{
			case STATE_START:
				lerpTarget = 0.05f;
				float growTime = 300;
				// Scale ramps linearly: at currentStateTime 150 it is 2 * 150 / 300 = 1. At 300 it
				// is pinned to bananaScale and the follow blend doubles to 0.1.
				Scale(bananaScale * currentStateTime / growTime);
				if (currentStateTime >= growTime)
				{
					lerpTarget = 0.1f;
					Scale(bananaScale);
					SetState(STATE_ACTIVE);
				}
				break;
				
			case STATE_ACTIVE:
				float spitFlashTime = 0.1f;
				spitTimer.update(step);
				if (spitTimer.isReady())
				{
					spitTimer.reset();
					if (MidGame.staticMidGame.LevelGameplayRunning())
					{
						PigGameObj.PlaySound(MidGame.BANANA_SHOOT_SOUND);
						// Each shot adds step * bananaSpitSpin degrees to the running angle, and
						// the angle carries over to the next burst. With step 1, the six shots go
						// out 4.3 degrees apart. Shots fire only while level gameplay runs, though
						// the timer resets either way.
						for (int i = 0; i < bananaBunchCount; i++)
						{
							bananaSpitAngle += step * bananaSpitSpin;
							SpitBanana(bananaSpitAngle);
						}
					}
				}
				break;
				
			case STATE_DYING:
				float deathTime = 1000;
				if (currentStateTime >= deathTime)
				{
					SetState(STATE_DEAD);
				}
				else
				{
					// Shrinks linearly from bananaScale toward 0 over deathTime.
					Scale(bananaScale * (deathTime - currentStateTime) / deathTime);
				}
				break;
		}
	}

	public override void Draw()
	{
		currentAnim.ClampFrameNum();

		currentAnim.Draw(pos,   0,      origin, scale, color, 0);
		
		currentAnim.Draw(pos, 0, origin, scale, color, 1);
	}
}
