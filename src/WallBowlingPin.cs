/*
 * A pooled bowling-pin wall object that wobbles when a boosting player hits it and can be knocked
 * over by certain balls or by a neighboring pin. StaticLoad prepares BowlingPinBall, the two
 * animations, and game and editor pools of 1800 pins, all marked deleted; LaunchObj reuses a
 * deleted slot, and Launch puts the pin in STATE_INIT. Update runs the state machine only while
 * gameplay runs. A knocked-over pin spawns a BowlingPinBall with its stored velocity, knocks over
 * nearby standing pins, records the hit on world-map levels and deletes itself, so one hit can
 * spread through a group over successive updates.
 */
using UnityEngine;
using System.IO;

// Shake the wallblock
public sealed class WallBowlingPin : WallBlock
{
    private static SpriteAnimationSet spriteAnimSet;

    private const int ANIMS_IDLE = 0;
    private const int ANIMS_BUMP = 1;
    private const int ANIMS_MAX = 2;

    private const int STATE_IDLE = 0;
    private const int STATE_BUMPED = 1;
    private const int STATE_KNOCKED_OVER = 2;
    private const int STATE_INIT = 3;
    private const int STATE_DELETED = 30;

    public const int objMax = 1800;

    /// <summary>
    /// Time spent in STATE_BUMPED, in the scaled step units that Update adds, before the pin
    /// returns to idle.
    /// </summary>
    private static float playerHitTime = 1500;
    private static WallBowlingPin[] objList;	
	private static WallBowlingPin[] objListGame;
    private static WallBowlingPin[] objListEditor;

    private static float defaultScale = 2f;
    private static float spinSpeedStart = 0.1f;

    private DelayTimer hitTimer = new DelayTimer(1000);
    /// <summary>
    /// Limits how often a boosting player can start a new wobble; Launch readies it so the first
    /// hit counts.
    /// </summary>
    private DelayTimer bumpTimer = new DelayTimer(1500);

    float totalTime;
    /// <summary>
    /// shakeSize is 15 when the object is constructed, and Launch does not reset it. Update shrinks
    /// it by shakeSpeed per step unit, so 15 lasts 300 units and a player's 20 lasts 400.
    /// </summary>
    float shakeAngle, shakeSpeed = 0.05f, shakeSize = 15f;
    bool shakeSide;

    public float playSpeed = 1f;
    private Vec2 oldPos = new Vec2();

    // The velocity we're getting popped in
    private Vec2 knockedOverVel = new Vec2();

    // Snap back to being upright
    private float spinSpeed = 0.10f;
    /// <summary>
    /// Compared against squared distances in TestNeighbors: pins closer than 113 units (113 squared
    /// is 12769) get knocked over.
    /// </summary>
    private static float hitDistSquared = 12769;

    public WallBowlingPin()
	{
        cellWidth = 48;
        cellHeight = 64;
        hitWidthHalf = 32f;
        hitHeightHalf = 32f;
        worldType = 5;
        breakable = false;
        cancelsBoostOnTouch = true;
        collFlags = 7;
    }

	// Relaunch from another object
	public void Launch(Vec2 spawnPos, float newAngle)
    {
        Spawn();

        pos.set(spawnPos);
        angle = newAngle;
        scale.set(defaultScale);

        currentAnimation = NewAnimationFull(spriteAnimSet, 0, animTimePerFrame, playSpeed);

        bumpTimer.readyUp();
        hitWidthHalf = 32f;
        hitHeightHalf = 32f;

        collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();

        SetState(STATE_INIT);
    }

	// Relaunch an old thing
	public static WallBowlingPin LaunchObj(Vec2 spawnPos, float newAngle)
	{
		if (editorActive)	
			objList = objListEditor;
		else
			objList = objListGame;
			
		for (int i = 0; i < objList.Length; i++)
        {	
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewWallObj(objList[i]) >= 0)
			{			
				objList[i].Launch(spawnPos, newAngle);
				return objList[i];
			}			
        }
		
		CouldntGetNewObj();
		return null;
	}
	
	//Relaunch from another object
	public static WallBowlingPin LaunchObj(StringReader scanner, bool verbose)
	{
		objList = objListGame;
		
		for (int i = 0; i < objList.Length; i++)
        {	
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewWallObj(objList[i]) >= 0)
			{
				objList[i].LoadLevelData(scanner, verbose);

				objList[i].Launch(objList[i].pos, objList[i].angle);
				return objList[i];
			}			
        }
		
		CouldntGetNewObj();
		return null;
	}
	
	/// <summary>
	/// The sprite set and pools are built once, but every call marks all pins in both pools
	/// deleted.
	/// </summary>
	public static void StaticLoad()
	{
		BowlingPinBall.StaticLoad();

        if (spriteAnimSet == null)
        {
            spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", ANIMS_MAX, 48, 64);

            int width = 48;
            int height = 64;
            spriteAnimSet.InitAnimData(ANIMS_IDLE, true, new Point(22 * 48, 10 * 64), 1, width, height);
            spriteAnimSet.InitAnimData(ANIMS_BUMP, true, new Point(23 * 48, 10 * 64), 1, width, height);
        }
		
		if (objListGame == null)
		{
		    objListGame = new WallBowlingPin[objMax];
		    for (int i = 0; i < objListGame.Length; i++)
            {	
                objListGame[i] = new WallBowlingPin();
                objListGame[i].LoadContent();
            }
             objListEditor = new WallBowlingPin[objMax];
		    for (int i = 0; i < objListEditor.Length; i++)
            {	
                objListEditor[i] = new WallBowlingPin();
                objListEditor[i].LoadContent();
            }
		}
		
		objList = objListGame;
		for (int i = 0; i < objList.Length; i++)
            objList[i].SetDeleted();

        objList = objListEditor;
		for (int i = 0; i < objList.Length; i++)
            objList[i].SetDeleted();
	}
	
	public override void LoadContent()
	{
		pos.x = 600f;
		pos.y = 600f;

        Scale(defaultScale);
		origin.set(0.5f, 0.7f);
	}

	public override void SetDeleted ()
	{
		base.SetDeleted();
	}

	/// <summary>
	/// CollOn(true) runs before the switch so that STATE_KNOCKED_OVER can turn collision back off;
	/// a knocked-over pin then ignores balls, because BallBumped checks collOn.
	/// </summary>
	public override void SetState(int newState)
	{
		CollOn(true);
		currentState = (int)newState;
		currentStateTime = 0f;

		switch (currentState)
		{
		    case STATE_IDLE:
			    PlayAnim(ANIMS_IDLE, playSpeed);
			    break;
		    case STATE_BUMPED:
			   
			    break;
		    case STATE_KNOCKED_OVER:
			    PlayAnim(ANIMS_BUMP, playSpeed);
                collOn = false;
			    break;
		}
	}

    /// <summary>
    /// Knocks over every live, standing pin in the game pool on the same level within
    /// hitDistSquared, pushing each with a velocity of length 0.3 that points away from this pin.
    /// This pin is already in STATE_KNOCKED_OVER when this runs, so it skips itself, and pins that
    /// have already fallen are skipped, which keeps the chain from revisiting them.
    /// </summary>
    private void TestNeighbors()
    {
        for (int i = 0; i < objListGame.Length; i++)
        {
            WallBowlingPin testObj = objListGame[i];
            if (testObj != null && testObj.deleted == false && testObj.currentState != STATE_KNOCKED_OVER && testObj.currentLevel == this.currentLevel)
            {
                scrapVec1.set(testObj.pos);
                scrapVec1.subtract(pos);

                if (scrapVec1.length2() < hitDistSquared)
                {
                    scrapVec1.normalize();
                    scrapVec1.multiply(0.3f);
                    testObj.KnockItOver(scrapVec1);
                }
            }
        }
    }

	public override void Update(FrameTime frameTime)
	{
        // All timing below uses this step, scaled by lm.
        float step = frameTime.GetStep() * lm;

        // Only show the shake on level load or on restart/death
        #region
        if (shakeSize > 0)
        {
            totalTime += step;
            // Example: with totalTime 1.3 and shakeSize 20, sin(1.56) is about 1, giving a tilt of
            // about 20 that Draw adds to the angle.
            shakeAngle = shakeSize * Mathf.Sin(1.2f * totalTime);
            shakeSize -= step * shakeSpeed;
        }
        #endregion

        if (MidGame.staticMidGame.LevelGameplayRunning())
		{
            currentStateTime += step;

            hitTimer.update(step);
            bumpTimer.update(step);

            switch (currentState)
            {
                case STATE_INIT:
                    // On world-map levels the pin waits until more than 1500 units have passed or
                    // the game data has loaded, then deletes itself if it was already recorded as
                    // knocked over; on other levels it goes straight to idle.
                    if (currentLevel.goalType == LevelObj.GOAL_WORLD_MAP)
                    {
                        if (currentStateTime > 1500 || MidGame.staticMidGame.gameDataLoaded)
                        {
                            if (MidGame.playerProgress.ActivatedObjectCheckSaved(GetID(), MidGame.CurrentLevel().levelFileName) == true)
                            {
                                SetDeleted();
                                return;
                            }
                            else
                            {
                                SetState(STATE_IDLE);
                            }
                        }
                    }
                    else
                    {
                        SetState(STATE_IDLE);
                    }
                    break;
                case STATE_BUMPED:
                    if (currentStateTime >= playerHitTime)
                    {
                        SetState(STATE_IDLE);
                    }
                    break;
                case STATE_KNOCKED_OVER:
                    // Everything happens in the first update after the knock: the sound plays, a
                    // BowlingPinBall launches from the pin's position with knockedOverVel,
                    // neighbors are knocked over, the world-map record is saved and the pin is
                    // deleted. Neighbors act in their own updates.
                    PlaySoundRand(MidGame.BOWLING_PIN_HIT1_SOUND, 3);
                    BowlingPinBall.LaunchObj(pos.x, pos.y, angle, knockedOverVel.x, knockedOverVel.y, true, -1, null);
                    TestNeighbors();

                    // Set them as already recorded as hit
                    if (currentLevel.goalType == LevelObj.GOAL_WORLD_MAP)
                    {
                        MidGame.playerProgress.ActivatedObjectSave(GetID(), MidGame.CurrentLevel().levelFileName);
                    }
                    SetDeleted();
                    break;
            }

            // Keeps the collision rectangle at the pin's current position while gameplay runs.
            collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
			UpdateCollExtents();
		}

        base.Update(frameTime);
    }

    public void OtherPillbugHit(PillBugBase otherPillbug)
    {

    }

    //React to other pillbug colloding
    public bool PillbugTest(PillBugBase otherPillbug)
    {
        // A pillbug registers a hit only while collision is on, so a knocked-over pin does not
        // react.
        if (CollOn())
        {
            return true;
        }
        return false;
    }

    public void KnockItOver(Vec2 outsideVel)
    {
        knockedOverVel.set(outsideVel);
        SetState(STATE_KNOCKED_OVER);
    }

    /// <summary>
    /// Whether a ball knocks the pin over depends on specialAttribute: 35 always does, 33 does once
    /// currSpeed has reached flySpeed, and 32 does only when the ball is also in STATE_SPIT. A ball
    /// with one of these values that is too slow changes nothing, while any other ball sets
    /// STATE_BUMPED. The pin falls with the ball's own vel.
    /// </summary>
    public override bool BallBumped(BallObj ballObj)
    {
        if (collOn)
        {
            if (ballObj.specialAttribute == 35 && currentState != STATE_KNOCKED_OVER)
            {
                KnockItOver(ballObj.vel);
            }
            else if (ballObj.specialAttribute == 32 && currentState != STATE_KNOCKED_OVER)
            {
                if (ballObj.currSpeed >= ballObj.flySpeed && ballObj.currentState == BallObj.STATE_SPIT)
                {
                    KnockItOver(ballObj.vel);
                }
            }
            else if (ballObj.specialAttribute == 33 && currentState != STATE_KNOCKED_OVER)
            {
                if (ballObj.currSpeed >= ballObj.flySpeed)
                {
                    KnockItOver(ballObj.vel);
                }
            }
            else
            {
                SetState(STATE_BUMPED);
            }
        }
        return base.BallBumped(ballObj);
    }

    /// <summary>
    /// A boosting attack faster than 0.2, with bumpTimer ready, restarts the wobble at size 20. A
    /// hit from mostly the side starts at full tilt, and one from above or below starts at 0. The
    /// base handler always runs afterwards.
    /// </summary>
    public override bool PlayerBumped(Player bumpPlayer)
    {
        if (bumpPlayer.IsBoostingAttack() && bumpPlayer.GetVelocity().length() > 0.2f && bumpTimer.isReady())
        {
            bumpTimer.reset();
            PlaySound(MidGame.BOWLING_PIN_WOBBLE_SOUND);

            #region
            // Shake the bowling pins when they're hit
            shakeSize = 20;
            totalTime = 0;
            scrapVec1.set(bumpPlayer.pos);
            scrapVec1.subtract(pos);

            shakeSide = true;

            if (Mathf.Abs(scrapVec1.x) > Mathf.Abs(scrapVec1.y))
                shakeAngle = shakeSize;
            else
            {
                shakeSide = false;
                shakeAngle = 0;
            }
            #endregion
        }

        return base.PlayerBumped(bumpPlayer);
    }
        
    public override void DrawShadow()
    {
    }
	
	// Draw our object to the screen
	public override void Draw()
	{
        // The wobble tilt is added to angle only for this draw call and then removed, so the
        // stored angle is unchanged after drawing.
        float oldAngle = angle;

        oldPos.set(pos);

        // Shake the bowling pins when they're hit
        if (shakeSize > 0)
            angle += shakeAngle;

        DrawSpriteAnimationCamera(0, currentAnimation);

        pos.set(oldPos);
        angle = oldAngle;
    }
}
