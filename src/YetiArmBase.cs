/*
 * Shared base for yeti arm segments. It holds the prev/next links, the path and dying timings, and
 * the sprite-attachment drawing. Drawing is two steps. DrawAttachPrep works out a part's world
 * position, scale and angle into static lastDraw fields. The private DrawAttach and
 * DrawAttachShadow then draw from those fields. The fields are shared by every instance, so the
 * prep and its draws must run back to back. Dying goes through StartDying, which guards against
 * repeats, and subclasses advance the states.
 */
using UnityEngine;

public class YetiArmBase : PillBugBase
{
	protected static float hitSize = 64f;

	/// <summary>
	/// Static scratch for the latest prepped draw. The Left and Right copies let DrawAttachPair
	/// keep two parts at once.
	/// </summary>
	protected static Vec2 lastDrawPos = new Vec2();

	protected static Vec2 lastDrawScale = new Vec2();

	protected static Vec2 lastDrawPosLeft = new Vec2();

	protected static Vec2 lastDrawScaleLeft = new Vec2();

	protected static Vec2 lastDrawPosRight = new Vec2();

	protected static Vec2 lastDrawScaleRight = new Vec2();

	protected static float damageHitPreTime = 50f;

	protected static float damageHitGreenTime = 250f;

	protected static float dyingExplodeTimeMax = 100f;

	protected static float dyingTimeTrigger = 200f;

	protected static float dyingTime = 400f;

	/// <summary>
	/// Time for a segment to travel between two neighbouring path points.
	/// </summary>
	protected static float movePathTimeMax = 250f;

	protected static float accMag = 0.001f;

	protected static float defaultScale = 3f;

	public YetiArmBase nextSegment;

	public YetiArmBase prevSegment;

	public YetiHand handSegment;

	public float bodySegmentLen = 64f;

	public const int STATE_PUNCH_PLAYER = 300;

	public const int STATE_RETURN = 301;

	public const int STATE_WAIT = 302;

	public const int STATE_SANDWICH_GO_TO = 303;

	public const int STATE_INITIAL_MOVIE_WAIT = 305;

	public const int STATE_HIDDEN = 306;

	public const int STATE_BREAK_OUT_WAIT = 307;

	public const int STATE_BREAK_OUT = 308;

	public const int STATE_HOME = 309;

	public const int STATE_TRYING_TO_DIE = 310;

	public BossPart partSegmentCurrent;

	protected float lastDrawAngle;

	protected float lastDrawAngleLeft;

	protected float lastDrawAngleRight;

	protected float dyingExplodeTimer;

	protected const int punchTravelSeconds = 4;

	protected const int intervalPoints = 4;

	protected int movePathIndex;

	protected float movePathTime;

	protected float maxShakeDist = 1200f;

	protected Vec2 acc = new Vec2();

	protected Vec2 smoothVel = new Vec2();

	public override void Spawn()
	{
		// Links are cleared before the base spawn, so a reused pool entry never keeps old
		// neighbours.
		nextSegment = null;
		prevSegment = null;
		handSegment = null;
		base.Spawn();
		collFlags |= 8192;
		classFlags |= 65536;
	}

	public virtual void StartDying()
	{
		// Only the first call takes effect; a segment already dying or deleted is left alone.
		if (currentState != STATE_DYING && !deleted)
		{
			ExplosionBig.LaunchObj(this, pos);
			PigGameBase.camera2D.CameraShake(250f, 20f);
			PlaySoundRand(MidGame.BIG_EXPLODE_SOUND1, 2, 1f);
			SetState(STATE_DYING);
		}
	}

	public void DoDyingExplosions(float timestep)
	{
		// Renews player invincibility on every call, so it lasts for as long as any segment keeps
		// calling this.
		MidGame.staticMidGame.SetPlayerInvincibility(1500f);
		dyingExplodeTimer += timestep;
		// Cycles the explode timer from 0 up to 100, then back to 0.
		if (dyingExplodeTimer > dyingExplodeTimeMax)
		{
			dyingExplodeTimer = 0f;
		}
	}

	public override void BarfedOn(Vec2 hitNormal, Vec2 hitPos, PigGameObj barfingObj, Player playerBarfer)
	{
	}

	public override void SetDeleted()
	{
		nextSegment = null;
		prevSegment = null;
		base.SetDeleted();
	}

	public virtual void SetTryingToDie()
	{
		if (currentState != STATE_DYING && currentState != STATE_TRYING_TO_DIE)
		{
			SetState(STATE_TRYING_TO_DIE);
		}
	}

	public virtual void MakePlainSegment()
	{
	}

	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
		float step = frameTime.GetStep();
		// Needs partSegmentCurrent set first, as YetiArm.Launch does.
		partSegmentCurrent.Update(step);
	}

	public override bool EatenByPig(Player newEaterPlayer)
	{
		// Segments refuse being eaten and take no damage through DamageHit.
		return false;
	}

	public override bool DamageHit(DamageInfo damageInfo)
	{
		return false;
	}

	protected void DrawAttach(bool drawShadow, BossPart drawPart, SpriteAnim drawSprite, bool usePartAngle)
	{
		// Prep fills the static fields first. The shadow, when asked for, is drawn before the
		// sprite so it sits underneath.
		DrawAttachPrep(drawPart, drawSprite, usePartAngle);
		if (drawShadow)
		{
			DrawAttachShadow(drawPart, drawSprite, usePartAngle);
		}
		DrawAttach(drawPart, drawSprite, usePartAngle);
	}

	protected void DrawAttach(bool drawShadow, BossPart drawPart, SpriteAnim drawSprite)
	{
		DrawAttachPrep(drawPart, drawSprite, usePartAngle: false);
		if (drawShadow)
		{
			DrawAttachShadow(drawPart, drawSprite, usePartAngle: false);
		}
		DrawAttach(drawPart, drawSprite, usePartAngle: false);
	}

	protected void DrawAttachPair(BossPart drawPartRight, BossPart drawPartLeft, SpriteAnim drawSprite, bool drawShadow)
	{
		// Both parts are prepped and their results saved before drawing. Each draw restores its
		// part's saved values into the shared fields. Both shadows go down first, then the right
		// sprite, then the left on top.
		DrawAttachPrep(drawPartLeft, drawSprite, usePartAngle: false);
		lastDrawPosLeft.set(lastDrawPos);
		lastDrawScaleLeft.set(lastDrawScale);
		lastDrawAngleLeft = lastDrawAngle;
		DrawAttachPrep(drawPartRight, drawSprite, usePartAngle: false);
		lastDrawPosRight.set(lastDrawPos);
		lastDrawScaleRight.set(lastDrawScale);
		lastDrawAngleRight = lastDrawAngle;
		if (drawShadow)
		{
			DrawAttachShadow(drawPartRight, drawSprite, usePartAngle: false);
			lastDrawPos.set(lastDrawPosLeft);
			lastDrawScale.set(lastDrawScaleLeft);
			lastDrawAngle = lastDrawAngleLeft;
			DrawAttachShadow(drawPartLeft, drawSprite, usePartAngle: false);
		}
		lastDrawPos.set(lastDrawPosRight);
		lastDrawScale.set(lastDrawScaleRight);
		lastDrawAngle = lastDrawAngleRight;
		DrawAttach(drawPartRight, drawSprite, usePartAngle: false);
		lastDrawPos.set(lastDrawPosLeft);
		lastDrawScale.set(lastDrawScaleLeft);
		lastDrawAngle = lastDrawAngleLeft;
		DrawAttach(drawPartLeft, drawSprite, usePartAngle: false);
	}

	protected void DrawAttachPrep(BossPart drawPart, SpriteAnim drawSprite, bool usePartAngle)
	{
		PigGameObj.scrapDrawVec1.set(drawPart.posOffset.x, drawPart.posOffset.y);
		// The part offset is scaled by the object's scale and rotated by the object angle alone,
		// even when usePartAngle is set; then it is moved to the object position.
		PigGameObj.scrapDrawVec1.multiply(scale);
		float drawAngle = angle + drawPart.angle;
		if (usePartAngle)
		{
			drawAngle = drawPart.angle;
		}
		MathHelp.RotateVector(PigGameObj.scrapDrawVec1, MathHelp.toRadians(angle));
		PigGameObj.scrapDrawVec1.add(pos);
		if (drawPart.animScaleX != 0f || drawPart.animScaleY != 0f)
		{
			// Parts with animated scale wobble around defaultScale: amplitude 0.1 at a sine peak
			// gives 3.1.
			float scaleX = drawPart.animScaleX * Mathf.Sin(drawPart.animTimeX * drawPart.animSpeedX) + defaultScale;
			float scaleY = drawPart.animScaleY * Mathf.Sin(drawPart.animTimeY * drawPart.animSpeedY) + defaultScale;
			PigGameObj.scrapDrawVec2.set(scaleX, scaleY);
		}
		else
		{
			PigGameObj.scrapDrawVec2.set(scale);
		}
		// Kept on the part so DrawDarkAttach can later find the midpoint between two parts.
		drawPart.lastDrawPos.set(PigGameObj.scrapDrawVec1);
		PigGameObj.scrapDrawVec2.y *= drawPart.animFlipX;
		PigGameObj.scrapDrawVec2.y *= drawPart.animFlipY;
		lastDrawPos.set(PigGameObj.scrapDrawVec1);
		lastDrawScale.set(PigGameObj.scrapDrawVec2);
		lastDrawAngle = drawAngle;
	}

	private void DrawAttach(BossPart drawPart, SpriteAnim drawSprite, bool usePartAngle)
	{
		// Uses the object's origin unless the part carries its own.
		if (!drawPart.usesOrigin)
		{
			drawSprite.Draw(lastDrawPos, lastDrawAngle, origin, lastDrawScale, color, 0);
		}
		else
		{
			drawSprite.Draw(lastDrawPos, lastDrawAngle, drawPart.origin, lastDrawScale, color, 0);
		}
	}

	protected void DrawAttachShadow(BossPart drawPart, SpriteAnim drawSprite, bool usePartAngle)
	{
		if (!drawPart.usesOrigin)
		{
			// The shadow is the same sprite, offset by shadowOfsExtraHigh and drawn black at
			// shadowAlpha.
			PigGameObj.scrapVec1.set(lastDrawPos);
			PigGameObj.scrapVec1.add(PigGameObj.shadowOfsExtraHigh);
			drawSprite.Draw(PigGameObj.scrapVec1, lastDrawAngle, origin, lastDrawScale, 0f, 0f, 0f, PigGameObj.shadowAlpha, 0);
		}
		else
		{
			PigGameObj.scrapVec1.set(lastDrawPos);
			PigGameObj.scrapVec1.add(PigGameObj.shadowOfsExtraHigh);
			drawSprite.Draw(PigGameObj.scrapVec1, lastDrawAngle, drawPart.origin, lastDrawScale, 0f, 0f, 0f, PigGameObj.shadowAlpha, 0);
		}
	}

	public override void Draw()
	{
		DrawPart();
	}

	public virtual void DrawPart()
	{
	}

	/// <summary>
	/// Draws between two parts at the midpoint of their last prepped positions, so both must have
	/// been prepped this frame. The colour is scaled by darkness and the alpha is unchanged.
	/// </summary>
	protected void DrawDarkAttach(BossPart drawPart, BossPart nextDrawPart, YetiArm nextS, SpriteAnim drawSprite, float darkness)
	{
		PigGameObj.scrapDrawVec1.set(drawPart.lastDrawPos);
		PigGameObj.scrapDrawVec1.add(nextDrawPart.lastDrawPos);
		PigGameObj.scrapDrawVec1.multiply(0.5f);
		PigGameObj.scrapDrawVec2.set(scale);
		PigGameObj.scrapDrawVec2.y *= drawPart.animFlipX;
		PigGameObj.scrapDrawVec2.y *= drawPart.animFlipY;
		float drawAngle = 0f;
		// Averages the angles across the 0/360 wrap: 350 and 10 give (10 + 710) / 2 = 360, not
		// 180.
		if (nextS.angle > 270f && angle < 90f || angle > 270f && nextS.angle < 90f)
		{
			drawAngle = (nextS.angle + (360f + angle)) * 0.5f;
		}
		else
		{
			drawAngle = (nextS.angle + angle) * 0.5f;
		}
		drawSprite.Draw(PigGameObj.scrapDrawVec1, drawAngle, origin, PigGameObj.scrapDrawVec2, darkness * Red(), darkness * Green(), darkness * Blue(), Alpha(), 0);
	}
}
