/*
 * Breakable jello wall tile, 32 by 32 cells drawn at double scale, with separate bottom and top
 * animations. Each LaunchObj call builds a new instance, registers it with the current level and
 * only then calls Launch, which sets up both sprites, the rotated collision rect and the idle
 * state. A player bump either explodes it into a JelloBall at the pig head or starts a wiggle and
 * pushes the player back. Update times the wiggle, and Draw alternates between the two parts on
 * successive calls.
 */
using UnityEngine;
using System.IO;

public sealed class WallJello : WallBlock
{

	protected static int ANIMS_JELLO_BOT = 11;
	protected static int ANIMS_JELLO_TOP = 12;

	private static float steamOfsY = -30f;
	private static float steamOfsYAdd = 6f;

	/// <summary>
	/// Shared by all instances and built once in StaticLoad, which must run before any Launch
	/// because Launch calls NewAnimation on it.
	/// </summary>
	private static SpriteAnimationSet spriteAnimSet;

	public SpriteAnimation TopAnim;
	public float playSpeed = 0.5f;

	private static int nextAnimFrame;

	public WallJello ()
	{
		cellWidth = 32;
		cellHeight = 32;

		hitWidthHalf = 16;
		hitHeightHalf = 16;

		worldType = 7;

		SetMaterialAttributes ();

		collFlags = 525;
	}

	override public void SetMaterialAttributes()
	{
		breakable = true;
		frictionMod = 0f;
		bounceFactor = 0;
		frictionBallMod = 1f;
		bounceBallFactor = 3;
	}

	public static void StaticLoad ()
	{
		if (spriteAnimSet == null) {
			spriteAnimSet = new SpriteAnimationSet ("data/levelobjs.png", 24, 64, 64);

			int coreCellWidth = 32;
			int coreCellHeight = 32;

			spriteAnimSet.InitAnimData (ANIMS_JELLO_TOP, true, 64, 64, coreCellWidth, coreCellHeight, new Point (33, 0), 1);
			spriteAnimSet.InitAnimData (ANIMS_JELLO_BOT, true, 64, 64, coreCellWidth, coreCellHeight, new Point (32, 0), 1);
		}
	}

	/// <summary>
	/// Advances the shared randNextFloat by 0.1 and wraps it to 0 once it reaches 1, so it cycles
	/// through roughly ten values; float rounding decides whether the wrap lands exactly on the
	/// tenth step.
	/// </summary>
	public static void IncRandFloat()
	{
		randNextFloat += 0.1f;

		if (randNextFloat >= 1f) {
			randNextFloat = 0;
		}
	}

	public override void LoadContent()
	{
		pos.x = 800;
		pos.y = 800;

		scale.set(2f);
		origin.set(0.5f);

		hitWidthHalf = 16;
		hitHeightHalf = 16;
		// Half sizes are scaled by scale.x before Launch uses them: 16 * 2 gives 32 on each axis.
		hitWidthHalf *= scale.x;
		hitHeightHalf *= scale.x;
	}

	Vec2 startSide = new Vec2 ();
	Vec2 diffSide = new Vec2 ();
	float diffLenSquared = 1f;
	Vec2 originTopPart = new Vec2(0.5f, 0.5f);

	Vec2 originalPos = new Vec2 (0f);
	Vec2 wigglePos = new Vec2 (0f);

	public void Launch (Vec2 spawnPos, float newAngle)
	{
		activeJello = true;

		Spawn ();

		currentAnimation = spriteAnimSet.NewAnimation (ANIMS_JELLO_BOT, animTimePerFrame, playSpeed);

		pos.set(spawnPos);
		angle = newAngle;

		originalPos.set (pos);
		wigglePos.set (pos);

		drawCount = 0;

		currentAnimation.CreateSprites (1);
		currentAnimation.SetupSprite (0, false,
			origin,
			0, pos, angle, scale, color);

		// These are the endpoints of the rotated horizontal centre line: at angle 0, with pos
		// (100, 50) and half width 32, startSide is (68, 50), the right end is (132, 50), diffSide
		// is (64, 0) and diffLenSquared is 4096.
		startSide.set (-hitWidthHalf, 0);
		MathHelp.RotateVector (startSide, MathHelp.toRadians (angle));
		startSide.add (pos);

		PigGameObj.scrapVec1.set (hitWidthHalf, 0);
		MathHelp.RotateVector (PigGameObj.scrapVec1, MathHelp.toRadians (angle));
		PigGameObj.scrapVec1.add (pos);

		diffSide.set (PigGameObj.scrapVec1);
		diffSide.subtract (startSide);

		diffLenSquared = diffSide.length2 ();

		TopAnim = spriteAnimSet.NewAnimation (ANIMS_JELLO_TOP, animTimePerFrame, playSpeed);
		TopAnim.CreateSprites (1);
		TopAnim.SetupSprite (0, false, origin, 0, pos, angle, scale, color);

		// Uses the scaled half sizes from LoadContent together with the spawn angle, so
		// LoadContent has to run before Launch.
		collRect.FindCollRect (spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf, angle);
		UpdateCollExtents ();

		SetState(STATE_IDLE);
	}

	public static WallJello LaunchObj (Vec2 spawnPos, float newAngle)
	{
		WallJello newWallObj = new WallJello ();
		newWallObj.LoadContent ();

		if (MidGame.CurrentLevel ().GetNewFloorTopGameplayObj (newWallObj) >= 0)
		{
			newWallObj.Launch (spawnPos, newAngle);
			return newWallObj;
		}

		return null;
	}

	public static WallJello LaunchObj (StringReader scanner, bool verbose)
	{
		WallJello newWallObj = new WallJello ();
		newWallObj.LoadContent ();

		// The file path registers the object both as a floor-top gameplay object and as decor; the
		// decor request is made only if the first one succeeds, and LoadLevelData supplies the pos
		// and angle that are then passed to Launch.
		if (MidGame.CurrentLevel ().GetNewFloorTopGameplayObj (newWallObj) >= 0 && MidGame.CurrentLevel ().GetNewDecorObj (newWallObj) >= 0)
		{
			newWallObj.LoadLevelData (scanner, verbose);
			newWallObj.Launch (newWallObj.pos, newWallObj.angle);
			return newWallObj;
		}
		return null;
	}

	public override bool PlayerBumped (Player bumpPlayer)
	{
		// ObjBumped is true while the object is not deleted; only then can the pig head eat it,
		// which explodes it and spawns a ball at the head.
		if (ObjBumped (bumpPlayer))
		{
			if (bumpPlayer.pigHead.CanEatBall ()) 
			{
				Explode ();

				JelloBall newObj = JelloBall.LaunchObj (bumpPlayer.pigHead.pos.x, bumpPlayer.pigHead.pos.y, 0, 0, 0, true, 15, this);

				if (newObj != null) {newObj.SetSafeSpawnPos (bumpPlayer.pigHead.pos);}

			}
			else if (currentState == STATE_IDLE) {
				SetState (STATE_WIGGLE);
			}
			
		} else {
			if (currentState == STATE_IDLE) {
				SetState (STATE_WIGGLE);
			}

			// The pushback opposes the player's velocity, scaled by step/1000: a velocity of (2,
			// 0) with a step of 16 gives (-0.032, 0).
			PigGameObj.scrapVec1.set (bumpPlayer.totalVel);

			float step = MidGame.staticMidGame.frameTime.GetStep () * lm;

			PigGameObj.scrapVec1.multiply (-step / 1000f);

			bumpPlayer.AddExternalVelocity (PigGameObj.scrapVec1, true);
		}

		return true;
	}

	override public bool BallBumped (BallObj bumpBall)
	{
		bumpBall.SlowDownGoop ();

		return true;
	}

	override public bool DamageHit (DamageInfo damageInfo)
	{
		return Explode ();
	}

	override public bool AirSuckBumped (Player bumpPlayer)
	{
		return bumpPlayer.testAirSuck;
	}

	public const int EXPLODE_MARK = 1;

	override public bool ObjBumped (PigGameObj bumpObj)
	{
		if (!deleted) {
			return true;
		}

		return false;
	}

	bool resetOnIdle = false;

	public static float randNextFloat = 0f;
	int drawCount = 0;

	/// <summary>
	/// Returns false and does nothing if the object is already deleted. resetOnIdle is only ever
	/// set to true, so each instance spawns at most one JelloBall here, offset by 32 on both axes
	/// and given two values from NextDouble.
	/// </summary>
	bool Explode ()
	{
		if (!deleted) {

			if (!resetOnIdle) {
				float prevNextFloat = randNextFloat;
				IncRandFloat ();
				float maxStep = randNextFloat;
				IncRandFloat ();

				JelloBall.LaunchObj (pos.x + 32, pos.y + 32, 0, 1f * (float)CalnoLioBase.Rand.NextDouble (), 1f * (float)CalnoLioBase.Rand.NextDouble (), true, 15, this);
				resetOnIdle = true;
			}

			SetDeleted ();
			// staticPack is shared, so it is cleared before its fields are filled for the flash
			// launched next.
			FxInfoPack.staticPack.Clear ();
			FxInfoPack.staticPack.startPos.set (pos);
			FxInfoPack.staticPack.newIdleAnimIndex = 0;
			FxInfoPack.staticPack.newLoopingAnim = false;
			FxInfoPack.staticPack.startScale = 4f;
			FxInfoPack.staticPack.endScale = 4f;
			FlashObj.LaunchGroupSpread (1);
			return true;
		}
		return false;
	}

	public override void SetState (int newState)
	{
		currentState = newState;
		currentStateTime = 0;

		switch (currentState) {
		case STATE_IDLE:
			boostCounter = 0;
			pos.x = originalPos.x;
			wigglePos.set (originalPos);

			break;
		case STATE_WIGGLE:
			boostCounter++;
			break;
		}
	}

	public const int STATE_IDLE = 0;
	public const int STATE_WIGGLE = 1;
	public int boostCounter = 0;


	public static bool activeJello = false;

	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
		TopAnim.Update (frameTime);

		float step = frameTime.GetStep () * lm;
		currentStateTime += step;

		if (MidGame.staticMidGame.LevelGameplayRunning()) {
				switch (currentState) {

				case STATE_IDLE:
					break;
				case STATE_WIGGLE:
				// Wiggle moves x by up to 10 with sin(boostCounter * t / 100) and ends once t
				// reaches boostCounter * 1000. PlayerBumped enters wiggle only from idle, where
				// boostCounter is 0, so it is 1 here: a period of about 628 time units over a
				// wiggle of 1000.
				wigglePos.x = originalPos.x + 10f * Mathf.Sin (boostCounter * currentStateTime / 100f);

					if (currentStateTime >= boostCounter * 1000) {
						SetState (STATE_IDLE);
					}
					break;

				}
		}
	}

	public override void Draw()
	{
		// Each call draws only one part and flips drawCount: first the base sprite, then on the
		// next call the top animation at wigglePos raised by 16, so a full image takes two calls.
		if (drawCount <= 0) {
			drawCount = 1;
			base.Draw ();
		} else if (drawCount >= 1) {
			drawCount = 0;

			PigGameObj.scrapDrawVec1.set (wigglePos.x, wigglePos.y - 16f);
			TopAnim.Draw (0, PigGameObj.scrapDrawVec1, angle, originTopPart, scale, 1, 1, 1, 0.5f);
		}
	}

	override public void EditorDraw()
	{
		base.EditorDraw ();
	}

	public override void Copy(PigGameObj src)
	{
		base.Copy (src);
		WallJello wallObj = (WallJello)src;

	}
}
