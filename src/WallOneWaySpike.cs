/*
 * A rotatable wall spike that lets players through from its facing side and hurts or bounces
 * things from the other sides. Its facing is (1,0) rotated by angle. A player whose direction from
 * the centre has a dot product above 0.5 with the facing opens the spike, while any other bump on
 * a closed spike deals damage. The open state closes on the first Update with no bump. The
 * inactive state turns closed, with a fill animation, after a player has bumped it and then left.
 * The startsActive setting picks the starting state, and the editor hooks save, load, edit and
 * copy it.
 */
using System.IO;
using UnityEngine;


public sealed class WallOneWaySpike : WallBlock
{
	/// Static Resources
	//
	private static SpriteAnimationSet spriteAnimSet = null;
	public float playSpeed = .85f;

	/// <summary>
	/// Animation played when an inactive spike fills and becomes closed.
	/// </summary>
	public const int ANIMS_FILLING = 9;

	public const int STATE_CLOSED = 0;
	public const int STATE_OPEN = 1;
	public const int STATE_INACTIVE = 2;

	private const float bouncedTime = 1000;
	private const float bouncedPlaySpeed = 2.0f;


	/// For Instances
	private int shapeType = 0;

	/// <summary>
	/// Set by PlayerBumped and cleared by Update, so it means a player bumped the spike since the
	/// last Update.
	/// </summary>
	private bool playerBumping = false;
	/// <summary>
	/// Remembers that a player touched the spike while it was inactive, so the fill can start once
	/// they leave.
	/// </summary>
	private bool fillWhenOff = false;

	//settings
	public const int EDITOR_START_ACTIVE = 8;
	private bool startsActive;
	/// <summary>
	/// editorNames[0] is the label for startsActive, used both as the save field name and in the
	/// info box.
	/// </summary>
	private static string[] editorNames = new string[] {
		 "Start Active"
 };
	DelayTimer flashTimer = new DelayTimer(300);

	private static int nextAnimFrame = 0;

	public WallOneWaySpike()
	{
		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = 16;
		hitHeightHalf = 16;
		worldType = 9;

		collFlags = (EditObj.COLL_FLAG_SOLID | EditObj.COLL_FLAG_PIG_HITS | EditObj.COLL_FLAG_BALL_HITS );

        needsEditorAngleArrow = true;
        editorCanRotate = true;
        editorSinglePlacement = true;
		damagesPlayerWhenJumpedOn = true;
	}
	/// <summary>
	/// Closed and inactive both turn collision on and play animation 8 or 7. Open changes neither,
	/// so the closed look and collision remain.
	/// </summary>
	override public void SetState(int newState)
	{
		currentState = newState;
		currentStateTime = 0;
		switch (currentState)
		{
			default:
				break;
			case STATE_CLOSED:
				CollOn(true);
				PlayAnim(8, playSpeed);
				break;
			case STATE_OPEN:
				break;
			case STATE_INACTIVE:
				CollOn(true);
				PlayAnim(7, playSpeed);
				break;
		}
	}
	public static void StaticLoad()
	{
		if (spriteAnimSet == null)
		{
			spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 24, 32, 32);
			int extraWidth = 64;
			// Animation 8 is the closed look, 7 the inactive look, and 9 the fill, loaded with a
			// final argument of 4 rather than 1.
			spriteAnimSet.InitAnimData( 8, false, extraWidth, extraWidth, 32, 32, new Point( 24+32, 3), 1);
			spriteAnimSet.InitAnimData( 7, false, extraWidth, extraWidth, 32, 32, new Point( 20+32, 3), 1);
			spriteAnimSet.InitAnimData( 9, false, extraWidth, extraWidth, 32, 32, new Point( 21+32, 3), 4);
		}
	}
	public override void LoadContent()
	{
		pos.x = 800;
		pos.y = 800;
		/// Standard
		scale.set(2);
		origin.set(.5f);
		/// Modifications
		hitWidthHalf = 16;
		hitHeightHalf = 16;
        hitWidthHalf *= scale.x;
        hitHeightHalf *= scale.x;
	}

	public override void SetDeleted()
	{
		base.SetDeleted();
	}

	public void Launch(Vec2 spawnPos, float newAngle, int newShapeType)
	{
		Spawn();

		shapeType = newShapeType;
		playerBumping = false;
		fillWhenOff = false;
		// startsActive has to be set before Launch. The level-data LaunchObj loads it first. The
		// Vec2 LaunchObj leaves it at its default of false, so those spikes start inactive.
		if (!startsActive)
			SetState(STATE_INACTIVE);
		else
		{
				SetState(STATE_CLOSED);
		}
		// Set after SetState, so the closed or inactive animation SetState just played is replaced
		// by a new animation for the same state.
		currentAnimation = spriteAnimSet.NewAnimation(startsActive ? 8 : 7, animTimePerFrame, playSpeed);
		RandomizeAnimFrame();

		pos.set(spawnPos);
		angle = newAngle;
		// Two sprites are set up; Draw uses sprite 1 for the camera shadow.
		currentAnimation.CreateSprites(2);
		currentAnimation.SetupSprite(0, false,
									 origin, 0, pos, angle,
									 scale, color);
		currentAnimation.SetupSprite(1, false,
									 origin, 0, pos, angle,
									 scale, color);

		// No angle is passed, so the collision box stays axis-aligned even though the spike
		// rotates.
		collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();
	}

	public static WallOneWaySpike LaunchObj(Vec2 spawnPos, float newAngle, int newShapeType)
	{
		WallOneWaySpike returnObj = new WallOneWaySpike();
		returnObj.LoadContent();
		if(MidGame.CurrentLevel().GetNewWallObj(returnObj) >= 0)
		{
			returnObj.Launch(spawnPos, newAngle, newShapeType);
			return returnObj as WallOneWaySpike;
		}
		else
			return null;
	}
	public static WallOneWaySpike LaunchObj(StringReader scanner, bool verbose)
	{
		WallOneWaySpike returnObj = new WallOneWaySpike();
		returnObj.LoadContent();
		if(MidGame.CurrentLevel().GetNewWallObj(returnObj) >= 0)
		{
			returnObj.LoadLevelData(scanner, verbose);
			returnObj.Launch(returnObj.pos,returnObj.angle,returnObj.loadAnimIndex);
			return returnObj as WallOneWaySpike;
		}
		else
			return null;
	}

	public override bool BallBumped(BallObj ballObj)
	{
		// A ball within about 37° of the facing (dot above 0.8) always gets true. Otherwise a
		// closed spike tests the ball's velocity direction, and a ball moving along the facing is
		// damaged and gets false. Example at angle 0: a ball at relative (-10,0) has a position
		// dot of -1; with velocity (5,1) the normalized dot is about 0.98, so it takes 1 damage.
		scrapVec1.set(1,0);
		MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(angle)); 
		
		scrapVec2.set(ballObj.pos);
		scrapVec2.subtract(pos);
		if (scrapVec2.isZero() == false)
			scrapVec2.normalize();
		float dotRes = Vec2.dot(scrapVec1, scrapVec2);
		if (currentState == STATE_CLOSED && dotRes <= .8f)
		{
			scrapVec1.set(1,0);
			MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(angle)); 
		
			scrapVec2.set(ballObj.vel);
			if (scrapVec2.isZero() == false)
				scrapVec2.normalize();
			dotRes = Vec2.dot(scrapVec1, scrapVec2);
			if (dotRes > .8f)
			{ //bounce them off!
				DamageInfo.staticDamage.Clear();
				DamageInfo.staticDamage.instigator = this;
				DamageInfo.staticDamage.attackPos.set( pos );
				DamageInfo.staticDamage.damageAmount = 1;
				DamageInfo.staticDamage.damageType = 1;
				ballObj.DamageHit(DamageInfo.staticDamage);
				return false;
			}
		}
		return true;
	}
	/// <summary>
	/// Same test as BallBumped for any object. A null velocity counts as zero, which gives a dot of
	/// 0, so a still object never takes damage here and the result stays true.
	/// </summary>
	public bool OutsideHitTest(PigGameObj testingObj)
	{
		bool addInForceAnyway = true;

		scrapVec1.set(1,0);
		MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(angle)); 
		
		scrapVec2.set(testingObj.pos);
		scrapVec2.subtract(pos);
		if (scrapVec2.isZero() == false)
			scrapVec2.normalize();
		float dotRes = Vec2.dot(scrapVec1, scrapVec2);
		if (currentState == STATE_CLOSED && dotRes <= .8f)
		{
			scrapVec1.set(1, 0);
			MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(angle));

			scrapVec2.set(0);
			if(testingObj.GetVelocity() != null)
				scrapVec2.set(testingObj.GetVelocity());

			if (scrapVec2.isZero() == false)
				scrapVec2.normalize();
			dotRes = Vec2.dot(scrapVec1, scrapVec2);
			if (dotRes > .8f)
			{ //bounce them off!
				DamageInfo.staticDamage.Clear();
				DamageInfo.staticDamage.instigator = this;
				DamageInfo.staticDamage.attackPos.set( pos );
				DamageInfo.staticDamage.damageAmount = 1;
				DamageInfo.staticDamage.damageType = 1;
				testingObj.DamageHit(DamageInfo.staticDamage);
				return false;
			}
		}

		return addInForceAnyway;
	}
	public override bool PlayerBumped(Player bumpPlayer)
	{
		// Set before the direction test, so every bump, from any side, keeps an open spike open
		// and counts toward filling while inactive.
		playerBumping = true;

		scrapVec1.set(1,0);
		MathHelp.RotateVector(scrapVec1, MathHelp.toRadians(angle)); 
		
		scrapVec2.set(bumpPlayer.pos);
		scrapVec2.subtract(pos);
		if (scrapVec2.isZero() == false)
			scrapVec2.normalize();

		// A dot above 0.5 means within 60° of the facing. That side opens a closed spike and
		// always passes.
		if (Vec2.dot(scrapVec1, scrapVec2) > .5f)
		{
			if (currentState == STATE_CLOSED)
				SetState(STATE_OPEN);
			return true;
		}
		
		// Open and inactive spikes let bumps from any side through without damage.
		if (currentState == STATE_OPEN || currentState == STATE_INACTIVE)
			return true;

		if (currentState == STATE_CLOSED)
		{
			DamageInfo.staticDamage.Clear();
			DamageInfo.staticDamage.instigator = this;
			DamageInfo.staticDamage.attackPos.set( pos );
			DamageInfo.staticDamage.damageType = 1;
			bumpPlayer.DamageHit(DamageInfo.staticDamage);
		}

		return false;
	}
	public override bool AirSuckBumped(Player bumpPlayer)
	{
		return bumpPlayer.testAirSuck;
	}

	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);

		float step = frameTime.GetStep() * lm;
		currentStateTime += step;
		switch (currentState)
		{
			// Stays open only while a player keeps bumping; the first frame without a bump closes
			// it.
			case STATE_OPEN:
				if (playerBumping == false)
				{
					SetState(STATE_CLOSED);
				}
				else
				{
					playerBumping = false;
				}
			break;
			case STATE_CLOSED:
				break;
			case STATE_INACTIVE:
				// A frame with a bump arms fillWhenOff. The first later frame without a bump calls
				// SetState(STATE_CLOSED), which plays 8, and then PlayAnim(9) replaces that with
				// the fill animation.
				if (playerBumping && fillWhenOff == false)
				{
					fillWhenOff = true;
				}
				else if (playerBumping == false && fillWhenOff)
				{
					SetState(STATE_CLOSED);
					PlayAnim(9, playSpeed);
					fillWhenOff = false;
				}
				if (playerBumping)
					playerBumping = false;
			break;
		}
	}
	public override void Draw()
	{
		// The angle is turned by 180° only while drawing and then restored, so the facing tests
		// and collision keep the stored angle.
		float origAngle = angle;
        angle += 180;
        DrawSpriteAnimationCameraShadow(1, currentAnimation, PigGameObj.shadowOfsExtraHigh);
		base.Draw();
        angle = origAngle;
	}
	public override void EditorDraw()
	{
		float origAngle = angle;
        angle += 180;
        base.EditorDraw();
        angle = origAngle;
	}

	public override string SaveEditorData(string saveStr, bool verbose)
	{
		// The write order here must match LoadLevelData: a verbose label, then the boolean.
		int ei = 0;
		saveStr = base.SaveEditorData(saveStr, verbose);
		
		saveStr = PigGameObj.SaveVerbose( saveStr, editorNames[ei], verbose );
		saveStr = EditObj.saveValue(saveStr, startsActive);
		ei++;
		
		return saveStr;
	}

	public override void LoadLevelData(StringReader scanner, bool verbose)
	{
		base.LoadLevelData(scanner, verbose);
		PigGameObj.LoadVerbose(scanner, verbose);
		startsActive = PigGameObj.LoadBoolean(scanner);
	}

	public override EditorButtonBase[] InfoBoxPopulateExtra( EditorButtonBase[] infoButtons, MenuBase pmenu )
	{
		int ei = 0;
		// InfoBoxUpdateExtra and InfoBoxEditValueExtra use the fixed slot EDITOR_START_ACTIVE (8).
		// They only match this entry when infoIndex is 8 at this call.
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateBool(infoButtons[PigGameObj.infoIndex], pmenu, editorNames[ei], PigGameObj.infoIndex);
		ei++;
		
		PigGameObj.infoIndex++;
		return infoButtons;
	}
	
	public override void InfoBoxUpdateExtra( EditorButtonBase[] infoButtons )
	{
		PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_START_ACTIVE], startsActive);
	}
	
	public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
	{
		switch (functionNumber)
		{
			case EDITOR_START_ACTIVE:
				startsActive = inputButton.GetBoolean();
				break;
		}
	}

	public override void Copy( PigGameObj src )
	{
		base.Copy(src);
		// The cast throws InvalidCastException if src is not a WallOneWaySpike.
		WallOneWaySpike srcObj = (WallOneWaySpike)src;
		startsActive = srcObj.startsActive;
	}
}
