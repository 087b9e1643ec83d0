/*
 * Base class for one segment of a chained boss. Segments link through nextSegment and prevSegment,
 * and each Update drags a segment to sit bodySegmentLen behind the one it follows. Drawing is a
 * two-step protocol: a Prep method writes position, scale and angle into the shared static
 * lastDraw fields and lastDrawAngle, then a draw method reads them, so nothing may prep another
 * part in between. Most virtual members have empty bodies here.
 */
using UnityEngine;

public class PigBossBase : PillBugBase
{
	/// <summary>
	/// The segment this one trails. UpdateSegment repositions this segment relative to it; when it
	/// is null, UpdateSegment leaves the position alone.
	/// </summary>
	public PigBossBase nextSegment;
	
	public PigBossBase prevSegment;
	
	protected static float hitSize = 128f;
	
	/// <summary>
	/// Static scratch slot shared by every instance, filled by DrawAttachPrep or DrawDetachPrep and
	/// read by the draw calls that follow. Each prep overwrites it.
	/// </summary>
	protected static Vec2 lastDrawPos = new Vec2();
	
	protected static Vec2 lastDrawScale = new Vec2();
	
	/// <summary>
	/// Left and right copies let the pair methods keep two prepped results, because the second prep
	/// overwrites lastDrawPos and lastDrawScale.
	/// </summary>
	protected static Vec2 lastDrawPosLeft = new Vec2();
	
	protected static Vec2 lastDrawScaleLeft = new Vec2();
	
	protected static Vec2 lastDrawPosRight = new Vec2();
	
	protected static Vec2 lastDrawScaleRight = new Vec2();
	
	/// <summary>
	/// Per-instance counterpart of the static lastDrawPos, written by the same prep calls.
	/// </summary>
	protected float lastDrawAngle;
	
	protected float lastDrawAngleLeft;
	
	protected float lastDrawAngleRight;
	
	protected int ballCountTransfer;
	
	protected static float damageHitPreTime = 50f;
	
	protected static float damageHitGreenTime = 250f;
	
	protected static float maxGreen = 0.5f;
	
	public static int ballCountMax = 8;
	
	public float bodySegmentLen;
	
	public PigBossBase pigBoss;
	
	public PigBossManager pBManager;
	
	public int health;
	
	/// <summary>
	/// Launch assigns the literals 12 and 4, the same values as these two constants.
	/// </summary>
	public const int DEFAULT_BOSS_HEALTH_PIG = 12;
	
	public const int DEFAULT_BOSS_SUB_HEALTH_PIG = 4;
	
	public BossPart partLeft;
	
	public BossPart partRight;
	
	protected int hasBallType;
	
	protected int subHealth;
	
	protected int[] foodDesire;
	
	public float foodScale;
	
	public PigBossBase headSegment;
	
	public Vec2 startPos;
	
	public Vec2 rFPos;
	
	public Vec2 headFlashPos;
	
	/// <summary>
	/// State ids passed to SetState; SetState only forwards to the base class.
	/// </summary>
	public const int STATE_MOVE_LEFT = 301;
	
	public const int STATE_MOVE_DOWN = 302;
	
	public const int STATE_MOVE_RIGHT = 303;
	
	public const int STATE_MOVE_UP = 304;
	
	public const int STATE_RETURN_START = 305;
	
	public const int STATE_PICK_MOVE = 306;
	
	public const int STATE_DO_BOMBS = 307;
	
	public const int STATE_DO_LASERS_LEFT = 308;
	
	public const int STATE_DO_LASERS_RIGHT = 309;
	
	public PigBossBase()
	{
		this.bodySegmentLen = 78f;
		this.hasBallType = -1;
		// Launch later replaces this with 4.
		this.subHealth = 2;
		// Three slots, all starting at -1.
		this.foodDesire = new int[]
		{
			-1,
			-1,
			-1
		};
		this.foodScale = 2f;
		this.startPos = new Vec2(0f);
		this.rFPos = new Vec2(0f);
		this.headFlashPos = new Vec2(0f);
	}
	
	public override void Spawn()
	{
		// Links are cleared before base.Spawn, so a reused object starts unchained; headSegment is
		// cleared here but not in SetDeleted.
		this.nextSegment = null;
		this.prevSegment = null;
		this.headSegment = null;
		base.Spawn();
		this.hasBallType = -1;
		// The bitwise ORs add these bits and leave any others that are already set.
		this.collFlags |= 8192;
		this.classFlags |= 65536;
	}
	
	public void Launch(Vec2 newPos)
	{
		this.specialAttribute = 20;
		// Spawn runs before pos, startPos, health, subHealth and vel are assigned, so those
		// assignments are the values the launch ends with.
		this.Spawn();
		this.pos.set(newPos);
		this.startPos.set(newPos);
		this.health = 12;
		this.subHealth = 4;
		this.CollOn(false);
		this.vel.set(0f);
	}
	
	public virtual void ResetFat()
	{
	}
	
	public virtual void AddFat()
	{
	}
	
	public virtual void SetFat(float newFat)
	{
	}
	
	public virtual float GetFat()
	{
		return 0f;
	}
	
	public virtual void StartDying()
	{
		if (this.currentState != STATE_DYING && !this.deleted)
		{
		}
	}
	
	public virtual void PartHitPlayer()
	{
	}
	
	public virtual int GetFoodDesire()
	{
		return -1;
	}
	
	public override void BarfedOn(Vec2 hitNormal, Vec2 hitPos, PigGameObj barfingObj, Player playerBarfer)
	{
	}
	
	public virtual void EatFood(bool foodWanted)
	{
	}
	
	public override void SetDeleted()
	{
		// Drops the chain, manager and boss references before base deletion runs.
		this.nextSegment = null;
		this.prevSegment = null;
		this.pBManager = null;
		this.pigBoss = null;
		this.startPos.set(0f);
		base.SetDeleted();
	}
	
	public virtual void MakePlainSegment()
	{
	}
	
	public override void SetState(int newState)
	{
		base.SetState(newState);
	}
	
	public override void Update(FrameTime frameTime)
	{
		// The base update runs first. UpdateSegment then sets pos entirely from nextSegment.pos,
		// so any base movement only affects the direction used.
		base.Update(frameTime);
		this.UpdateSegment();
	}
	
	public virtual void UpdateSegment()
	{
		// Example: next at (100,0), this at (0,0), bodySegmentLen 78. The direction is (1,0),
		// scaled to (78,0), so pos becomes (22,0) and the angle comes from (78,0).
		if (this.nextSegment != null)
		{
			PigGameObj.scrapVec1.set(this.nextSegment.pos);
			PigGameObj.scrapVec1.subtract(this.pos);
			PigGameObj.scrapVec1.normalize();
			PigGameObj.scrapVec1.multiply(this.bodySegmentLen);
			this.pos.set(this.nextSegment.pos);
			this.pos.subtract(PigGameObj.scrapVec1);
			// 57.29578 is 180/pi, so the angle is stored in degrees, which the drawing code
			// converts back with toRadians.
			this.angle = 57.29578f * MathHelp.VectorToAng(PigGameObj.scrapVec1);
			// kh receives a copy of the new position.
			this.kh.set(this.pos);
		}
	}
	
	public virtual void SpecialInit(int newSegmentIndex, PigBossBase ownerObj, Vec2 nextSegmentPos)
	{
	}
	
	/// <summary>
	/// Runs the prep and then only the shadow, without drawing the body.
	/// </summary>
	protected void DrawAttachShadowFull(BossPart drawPart, SpriteAnim drawSprite, bool usePartAngle)
	{
		this.DrawAttachPrep(drawPart, drawSprite, usePartAngle);
		this.DrawAttachShadow(drawPart, drawSprite, usePartAngle);
	}
	
	/// <summary>
	/// DrawDetachInternal relies on scrapDrawVec1 still holding the prepped position, which holds
	/// because nothing runs between these two calls.
	/// </summary>
	protected void DrawDetach(BossPart drawPart, SpriteAnim drawSprite, bool drawShadow)
	{
		this.DrawDetachPrep(drawPart, drawSprite);
		this.DrawDetachInternal(drawPart, drawSprite, drawShadow);
	}
	
	protected void DrawAttach(bool drawShadow, BossPart drawPart, SpriteAnim drawSprite, bool usePartAngle)
	{
		// The prep must come first, because both the shadow and the body read the static lastDraw
		// fields it writes.
		this.DrawAttachPrep(drawPart, drawSprite, usePartAngle);
		if (drawShadow)
		{
			this.DrawAttachShadow(drawPart, drawSprite, usePartAngle);
		}
		this.DrawAttach(drawPart, drawSprite, usePartAngle);
	}
	
	protected void DrawAttach(bool drawShadow, BossPart drawPart, SpriteAnim drawSprite)
	{
		// Same as the overload above, with usePartAngle fixed to false.
		this.DrawAttachPrep(drawPart, drawSprite, false);
		if (drawShadow)
		{
			this.DrawAttachShadow(drawPart, drawSprite, false);
		}
		this.DrawAttach(drawPart, drawSprite, false);
	}
	
	protected void DrawAttachPairShadow(BossPart drawPartRight, BossPart drawPartLeft, SpriteAnim drawSprite)
	{
		// Left is prepped first and saved, then right is prepped and saved. The left values are
		// restored before the left shadow, since right's prep overwrote them.
		this.DrawAttachPrep(drawPartLeft, drawSprite, false);
		PigBossBase.lastDrawPosLeft.set(PigBossBase.lastDrawPos);
		PigBossBase.lastDrawScaleLeft.set(PigBossBase.lastDrawScale);
		this.lastDrawAngleLeft = this.lastDrawAngle;
		this.DrawAttachPrep(drawPartRight, drawSprite, false);
		PigBossBase.lastDrawPosRight.set(PigBossBase.lastDrawPos);
		PigBossBase.lastDrawScaleRight.set(PigBossBase.lastDrawScale);
		this.lastDrawAngleRight = this.lastDrawAngle;
		this.DrawAttachShadow(drawPartRight, drawSprite, false);
		PigBossBase.lastDrawPos.set(PigBossBase.lastDrawPosLeft);
		PigBossBase.lastDrawScale.set(PigBossBase.lastDrawScaleLeft);
		this.lastDrawAngle = this.lastDrawAngleLeft;
		this.DrawAttachShadow(drawPartLeft, drawSprite, false);
	}
	
	protected void DrawAttachPair(BossPart drawPartRight, BossPart drawPartLeft, SpriteAnim drawSprite, bool drawShadow)
	{
		this.DrawAttachPrep(drawPartLeft, drawSprite, false);
		PigBossBase.lastDrawPosLeft.set(PigBossBase.lastDrawPos);
		PigBossBase.lastDrawScaleLeft.set(PigBossBase.lastDrawScale);
		this.lastDrawAngleLeft = this.lastDrawAngle;
		this.DrawAttachPrep(drawPartRight, drawSprite, false);
		PigBossBase.lastDrawPosRight.set(PigBossBase.lastDrawPos);
		PigBossBase.lastDrawScaleRight.set(PigBossBase.lastDrawScale);
		this.lastDrawAngleRight = this.lastDrawAngle;
		// Both shadows are drawn before either body, then right and finally left. Each is restored
		// from its saved slot just before its own draw.
		if (drawShadow)
		{
			this.DrawAttachShadow(drawPartRight, drawSprite, false);
			PigBossBase.lastDrawPos.set(PigBossBase.lastDrawPosLeft);
			PigBossBase.lastDrawScale.set(PigBossBase.lastDrawScaleLeft);
			this.lastDrawAngle = this.lastDrawAngleLeft;
			this.DrawAttachShadow(drawPartLeft, drawSprite, false);
		}
		PigBossBase.lastDrawPos.set(PigBossBase.lastDrawPosRight);
		PigBossBase.lastDrawScale.set(PigBossBase.lastDrawScaleRight);
		this.lastDrawAngle = this.lastDrawAngleRight;
		this.DrawAttach(drawPartRight, drawSprite, false);
		PigBossBase.lastDrawPos.set(PigBossBase.lastDrawPosLeft);
		PigBossBase.lastDrawScale.set(PigBossBase.lastDrawScaleLeft);
		this.lastDrawAngle = this.lastDrawAngleLeft;
		this.DrawAttach(drawPartLeft, drawSprite, false);
	}
	
	protected void DrawDetachPrep(BossPart drawPart, SpriteAnim drawSprite)
	{
		// The offset is used as the position as-is: it is not scaled or rotated and the segment's
		// pos is not added. The angle is the part's own angle.
		PigGameObj.scrapDrawVec1.set(drawPart.posOffset.x, drawPart.posOffset.y);
		float drawAngle = drawPart.angle;
		// When both pulse amplitudes are zero, the plain segment scale is used and no sine is
		// computed.
		if (drawPart.animScaleX != 0f || drawPart.animScaleY != 0f)
		{
			// Pulse scale is animScale times sin(animTime times animSpeed), plus the segment's
			// scale. For example, animScaleX 0.1 with a sine of 1 and scale.x 1 gives 1.1.
			float pulseScaleX = drawPart.animScaleX * Mathf.Sin(drawPart.animTimeX * drawPart.animSpeedX) + this.scale.x;
			float pulseScaleY = drawPart.animScaleY * Mathf.Sin(drawPart.animTimeY * drawPart.animSpeedY) + this.scale.y;
			PigGameObj.scrapDrawVec2.set(pulseScaleX, pulseScaleY);
		}
		else
		{
			PigGameObj.scrapDrawVec2.set(this.scale);
		}
		drawPart.lastDrawPos.set(PigGameObj.scrapDrawVec1);
		// Multiplying by animFlip values allows mirroring; for example, -1 flips that axis.
		PigGameObj.scrapDrawVec2.x = PigGameObj.scrapDrawVec2.x * drawPart.animFlipX;
		PigGameObj.scrapDrawVec2.y = PigGameObj.scrapDrawVec2.y * drawPart.animFlipY;
		PigBossBase.lastDrawPos.set(PigGameObj.scrapDrawVec1);
		PigBossBase.lastDrawScale.set(PigGameObj.scrapDrawVec2);
		this.lastDrawAngle = drawAngle;
	}
	
	protected void DrawAttachPrep(BossPart drawPart, SpriteAnim drawSprite, bool usePartAngle)
	{
		// The offset is scaled by the segment scale, rotated by the segment angle, then moved to
		// pos. For example, offset (10,0) with scale (2,2) becomes (20,0) before rotation.
		PigGameObj.scrapDrawVec1.set(drawPart.posOffset.x, drawPart.posOffset.y);
		PigGameObj.scrapDrawVec1.multiply(this.scale);
		float drawAngle = this.angle + drawPart.angle;
		// usePartAngle only changes the sprite's angle. The offset at the rotation step is still
		// rotated by this.angle.
		if (usePartAngle)
		{
			drawAngle = drawPart.angle;
		}
		MathHelp.RotateVector(PigGameObj.scrapDrawVec1, MathHelp.toRadians(this.angle));
		PigGameObj.scrapDrawVec1.add(this.pos);
		if (drawPart.animScaleX != 0f || drawPart.animScaleY != 0f)
		{
			float pulseScaleX = drawPart.animScaleX * Mathf.Sin(drawPart.animTimeX * drawPart.animSpeedX) + this.scale.x;
			float pulseScaleY = drawPart.animScaleY * Mathf.Sin(drawPart.animTimeY * drawPart.animSpeedY) + this.scale.y;
			PigGameObj.scrapDrawVec2.set(pulseScaleX, pulseScaleY);
		}
		else
		{
			PigGameObj.scrapDrawVec2.set(this.scale);
		}
		// The part remembers its world position so DrawDarkAttach can later find the midpoint
		// between two parts.
		drawPart.lastDrawPos.set(PigGameObj.scrapDrawVec1);
		PigGameObj.scrapDrawVec2.x = PigGameObj.scrapDrawVec2.x * drawPart.animFlipX;
		PigGameObj.scrapDrawVec2.y = PigGameObj.scrapDrawVec2.y * drawPart.animFlipY;
		PigBossBase.lastDrawPos.set(PigGameObj.scrapDrawVec1);
		PigBossBase.lastDrawScale.set(PigGameObj.scrapDrawVec2);
		this.lastDrawAngle = drawAngle;
	}
	
	private void DrawDetachInternal(BossPart drawPart, SpriteAnim drawSprite, bool drawShadow)
	{
		// A part with usesOrigin draws around its own origin; otherwise the segment's origin is
		// used.
		if (!drawPart.usesOrigin)
		{
			if (drawShadow)
			{
				// The shadow shifts scrapDrawVec1 in place. The body draw below uses lastDrawPos,
				// which was copied earlier and keeps the unshifted position.
				PigGameObj.scrapDrawVec1.add(PigGameObj.shadowOfsHigh);
				// The shadow is drawn with zero RGB and shadowAlpha.
				drawSprite.Draw(PigGameObj.scrapDrawVec1, this.lastDrawAngle, this.origin, PigBossBase.lastDrawScale, 0f, 0f, 0f, PigGameObj.shadowAlpha, 0);
			}
			drawSprite.Draw(PigBossBase.lastDrawPos, this.lastDrawAngle, this.origin, PigBossBase.lastDrawScale, this.color, 0);
		}
		else
		{
			if (drawShadow)
			{
				PigGameObj.scrapDrawVec1.add(PigGameObj.shadowOfsHigh);
				drawSprite.Draw(PigGameObj.scrapDrawVec1, this.lastDrawAngle, drawPart.origin, PigBossBase.lastDrawScale, 0f, 0f, 0f, PigGameObj.shadowAlpha, 0);
			}
			drawSprite.Draw(PigBossBase.lastDrawPos, this.lastDrawAngle, drawPart.origin, PigBossBase.lastDrawScale, this.color, 0);
		}
	}
	
	private void DrawAttach(BossPart drawPart, SpriteAnim drawSprite, bool usePartAngle)
	{
		if (!drawPart.usesOrigin)
		{
			drawSprite.Draw(PigBossBase.lastDrawPos, this.lastDrawAngle, this.origin, PigBossBase.lastDrawScale, this.color, 0);
		}
		else
		{
			drawSprite.Draw(PigBossBase.lastDrawPos, this.lastDrawAngle, drawPart.origin, PigBossBase.lastDrawScale, this.color, 0);
		}
	}
	
	protected void DrawAttachShadow(BossPart drawPart, SpriteAnim drawSprite, bool usePartAngle)
	{
		if (!drawPart.usesOrigin)
		{
			// The shadow works on a copy in scrapVec1, so lastDrawPos stays valid for the body
			// draw that follows in DrawAttach.
			PigGameObj.scrapVec1.set(PigBossBase.lastDrawPos);
			PigGameObj.scrapVec1.add(PigGameObj.shadowOfsHigh);
			drawSprite.Draw(PigGameObj.scrapVec1, this.lastDrawAngle, this.origin, PigBossBase.lastDrawScale, 0f, 0f, 0f, PigGameObj.shadowAlpha, 0);
		}
		else
		{
			PigGameObj.scrapVec1.set(PigBossBase.lastDrawPos);
			PigGameObj.scrapVec1.add(PigGameObj.shadowOfsHigh);
			drawSprite.Draw(PigGameObj.scrapVec1, this.lastDrawAngle, drawPart.origin, PigBossBase.lastDrawScale, 0f, 0f, 0f, PigGameObj.shadowAlpha, 0);
		}
	}
	
	public virtual void PlayAnimSegment(int newIndex, float playS)
	{
	}
	
	public override void Draw()
	{
	}
	
	public virtual void DrawPart()
	{
	}
	
	public virtual void DrawPartShadow()
	{
	}
	
	protected void DrawDarkAttach(BossPart drawPart, BossPart nextDrawPart, PigBossBase nextS, SpriteAnim drawSprite, float darkness)
	{
		// This is the midpoint of the two parts' lastDrawPos values, so both parts must have been
		// prepped earlier in the same frame.
		PigGameObj.scrapDrawVec1.set(drawPart.lastDrawPos);
		PigGameObj.scrapDrawVec1.add(nextDrawPart.lastDrawPos);
		PigGameObj.scrapDrawVec1.multiply(0.5f);
		PigGameObj.scrapDrawVec2.set(this.scale);
		PigGameObj.scrapDrawVec2.x = PigGameObj.scrapDrawVec2.x * drawPart.animFlipX;
		PigGameObj.scrapDrawVec2.y = PigGameObj.scrapDrawVec2.y * drawPart.animFlipY;
		float rotBetween = 0f;
		// Handles angles on opposite sides of 0/360. For example, this at 350 and next at 10 gives
		// (10+360+350)/2 = 360, where a plain average would give 180.
		if ((nextS.angle > 270f && this.angle < 90f) || (this.angle > 270f && nextS.angle < 90f))
		{
			rotBetween = (nextS.angle + (360f + this.angle)) * 0.5f;
		}
		else
		{
			rotBetween = (nextS.angle + this.angle) * 0.5f;
		}
		// RGB is multiplied by darkness while alpha is kept; a darkness of 0.5 halves each colour
		// channel.
		drawSprite.Draw(PigGameObj.scrapDrawVec1, rotBetween, this.origin, PigGameObj.scrapDrawVec2, darkness * this.Red(), darkness * this.Green(), darkness * this.Blue(), this.Alpha(), 0);
	}
	
	public virtual void DrawFromManager()
	{
	}
}
