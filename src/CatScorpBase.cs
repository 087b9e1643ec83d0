/*
 * Base class for the linked segments of a segmented creature, built on a pill-bug base. Each
 * segment holds links to its neighbours and to a head, and every frame it repositions itself a
 * fixed distance behind its next segment. Attached parts are drawn in two steps: DrawAttachPrep
 * computes position, scale and angle into shared static slots, then the shadow and sprite draw
 * calls read those slots. Prep must therefore run immediately before each draw of the same part,
 * and pair drawing saves and restores the slots between parts. Subclasses fill in the empty
 * virtual hooks.
 */
using UnityEngine;

public class CatScorpBase : PillBugBase {
	public CatScorpBase nextSegment;

	public CatScorpBase prevSegment;

	public CatScorpHead headSegment;

	public BossPart partLeft;

	public BossPart partRight;

	/// <summary>
	/// Angle, in degrees, that the last DrawAttachPrep call computed; read by the draw calls that
	/// follow.
	/// </summary>
	protected float lastDrawAngle;

	protected float lastDrawAngleLeft;

	protected float lastDrawAngleRight;

	/// <summary>
	/// Shared half-size used as the hit radius by subclasses; changing it affects every segment
	/// type.
	/// </summary>
	protected static float hitSize = 64f;

	public float bodySegmentLen = 78f;

	/// <summary>
	/// Ball carried: -1 means none and 0 means a tennis ball, as HasBall and HasTennisBall read it.
	/// </summary>
	protected int hasBallType = -1;

	/// <summary>
	/// Scratch draw state shared by all instances; only valid between a DrawAttachPrep call and the
	/// draws that consume it.
	/// </summary>
	protected static Vec2 lastDrawPos = new Vec2();

	protected static Vec2 lastDrawScale = new Vec2();

	/// <summary>
	/// Left and right save slots let a pair of parts be prepared up front and then drawn in any
	/// order.
	/// </summary>
	protected static Vec2 lastDrawPosLeft = new Vec2();

	protected static Vec2 lastDrawScaleLeft = new Vec2();

	protected static Vec2 lastDrawPosRight = new Vec2();

	protected static Vec2 lastDrawScaleRight = new Vec2();

	public bool doesRegularDraw = true;

	public static int ballCountMax = 8;

	protected int ballCountTransfer;

	public CatScorpBase() {
	}

	public override void Spawn() {
		// Links are cleared before the base spawn so a pooled object never keeps neighbours from
		// an earlier use.
		nextSegment = null;
		prevSegment = null;
		headSegment = null;
		base.Spawn();
		hasBallType = -1;
	}

	public void SetHasBall(int value) {
		hasBallType = value;
		// Re-entering STATE_IDLE while already idle runs the idle setup again so it can react to
		// the new ball value.
		if (value > -1 && currentState == STATE_IDLE) {
			SetState(STATE_IDLE);
		}
	}

	public virtual void SetTail(int tailPart) {
	}

	public virtual bool NeedsBall() {
		return false;
	}

	public bool HasBall() {
		return !(hasBallType == -1);
	}

	public bool HasTennisBall() {
		return hasBallType == 0;
	}

	public int GetBallTransfer() {
		return ballCountTransfer;
	}

	public override void BarfedOn(Vec2 hitNormal, Vec2 hitPos, PigGameObj barfingObj, Player playerBarfer) {
	}

	public override void SetDeleted() {
		nextSegment = null;
		prevSegment = null;
		base.SetDeleted();
	}

	public virtual void MakePlainSegment() {
	}

	public override void Update(FrameTime frameTime) {
		base.Update(frameTime);
		float timestep = frameTime.GetStep();
		UpdateSegment(timestep);
	}

	public virtual void UpdateSegment(float timestep) {
		// Unlinked segments, such as the head, keep their own position.
		if (nextSegment != null) {
			// Puts the segment bodySegmentLen behind its next segment along the line joining them.
			// With next at (0,0), this at (0,100) and length 78, the direction (0,-100) normalizes
			// to (0,-1), scales to (0,-78), and pos becomes (0,78).
			PigGameObj.scrapVec1.set(nextSegment.pos);
			PigGameObj.scrapVec1.subtract(pos);
			PigGameObj.scrapVec1.normalize();
			PigGameObj.scrapVec1.multiply(bodySegmentLen);
			pos.set(nextSegment.pos);
			pos.subtract(PigGameObj.scrapVec1);
			// 57.29578 is 180/π, so this converts the direction's angle from radians to degrees.
			angle = 57.29578f * MathHelp.VectorToAng(PigGameObj.scrapVec1);
			kh.set(pos);
		}
	}

	public virtual void SpecialInit(int newSegmentIndex, CatScorpBase ownerObj, Vec2 nextSegmentPos) {
	}

	protected void DrawAttachShadowFull(BossPart drawPart, SpriteAnim drawSprite, bool usePartAngle) {
		DrawAttachPrep(drawPart, drawSprite, usePartAngle);
		DrawAttachShadow(drawPart, drawSprite, usePartAngle);
	}

	protected void DrawAttach(bool drawShadow, BossPart drawPart, SpriteAnim drawSprite, bool usePartAngle) {
		DrawAttachPrep(drawPart, drawSprite, usePartAngle);
		if (drawShadow) {
			DrawAttachShadow(drawPart, drawSprite, usePartAngle);
		}
		DrawAttach(drawPart, drawSprite, usePartAngle);
	}

	protected void DrawAttach(bool drawShadow, BossPart drawPart, SpriteAnim drawSprite) {
		DrawAttachPrep(drawPart, drawSprite, false);
		if (drawShadow) {
			DrawAttachShadow(drawPart, drawSprite, false);
		}
		DrawAttach(drawPart, drawSprite, false);
	}

	protected void DrawAttachPairShadow(BossPart drawPartRight, BossPart drawPartLeft, SpriteAnim drawSprite) {
		DrawAttachPrep(drawPartLeft, drawSprite, false);
		// DrawAttachPrep overwrites the shared slots, so the left result is saved before the right
		// part is prepared.
		lastDrawPosLeft.set(lastDrawPos);
		lastDrawScaleLeft.set(lastDrawScale);
		lastDrawAngleLeft = lastDrawAngle;
		DrawAttachPrep(drawPartRight, drawSprite, false);
		lastDrawPosRight.set(lastDrawPos);
		lastDrawScaleRight.set(lastDrawScale);
		lastDrawAngleRight = lastDrawAngle;
		// The right shadow uses the slots as left by the right prep; the left values are restored
		// before the left shadow.
		DrawAttachShadow(drawPartRight, drawSprite, false);
		lastDrawPos.set(lastDrawPosLeft);
		lastDrawScale.set(lastDrawScaleLeft);
		lastDrawAngle = lastDrawAngleLeft;
		DrawAttachShadow(drawPartLeft, drawSprite, false);
	}

	protected void DrawAttachPair(BossPart drawPartRight, BossPart drawPartLeft, SpriteAnim drawSprite, bool drawShadow) {
		DrawAttachPrep(drawPartLeft, drawSprite, false);
		lastDrawPosLeft.set(lastDrawPos);
		lastDrawScaleLeft.set(lastDrawScale);
		lastDrawAngleLeft = lastDrawAngle;
		DrawAttachPrep(drawPartRight, drawSprite, false);
		lastDrawPosRight.set(lastDrawPos);
		lastDrawScaleRight.set(lastDrawScale);
		lastDrawAngleRight = lastDrawAngle;
		// Both shadows are drawn before either sprite so that neither shadow covers a sprite.
		if (drawShadow) {
			DrawAttachShadow(drawPartRight, drawSprite, false);
			lastDrawPos.set(lastDrawPosLeft);
			lastDrawScale.set(lastDrawScaleLeft);
			lastDrawAngle = lastDrawAngleLeft;
			DrawAttachShadow(drawPartLeft, drawSprite, false);
		}
		lastDrawPos.set(lastDrawPosRight);
		lastDrawScale.set(lastDrawScaleRight);
		lastDrawAngle = lastDrawAngleRight;
		DrawAttach(drawPartRight, drawSprite, false);
		lastDrawPos.set(lastDrawPosLeft);
		lastDrawScale.set(lastDrawScaleLeft);
		lastDrawAngle = lastDrawAngleLeft;
		DrawAttach(drawPartLeft, drawSprite, false);
	}

	protected void DrawAttachPrep(BossPart drawPart, SpriteAnim drawSprite, bool usePartAngle) {
		// The part offset is scaled and then rotated by the segment's own angle even when
		// usePartAngle is set; that flag changes only the sprite angle.
		PigGameObj.scrapDrawVec1.set(drawPart.posOffset.x, drawPart.posOffset.y);
		PigGameObj.scrapDrawVec1.multiply(scale);
		float drawPartAngle = angle + drawPart.angle;
		if (usePartAngle) {
			drawPartAngle = drawPart.angle;
		}
		MathHelp.RotateVector(PigGameObj.scrapDrawVec1, MathHelp.toRadians(angle));
		PigGameObj.scrapDrawVec1.add(pos);
		// A nonzero anim scale replaces the object scale with 2 plus a sine wobble. For example,
		// animScaleX 0.006 keeps x between 1.994 and 2.006.
		if (drawPart.animScaleX != 0f || drawPart.animScaleY != 0f) {
			float animXscale = drawPart.animScaleX * Mathf.Sin(drawPart.animTimeX * drawPart.animSpeedX) + 2f;
			float animYscale = drawPart.animScaleY * Mathf.Sin(drawPart.animTimeY * drawPart.animSpeedY) + 2f;
			PigGameObj.scrapDrawVec2.set(animXscale, animYscale);
		} else {
			PigGameObj.scrapDrawVec2.set(scale);
		}
		// Stored on the part so DrawDarkAttach can later join two parts that have already been
		// prepared.
		drawPart.lastDrawPos.set(PigGameObj.scrapDrawVec1);
		PigGameObj.scrapDrawVec2.x *= drawPart.animFlipX;
		PigGameObj.scrapDrawVec2.y *= drawPart.animFlipY;
		lastDrawPos.set(PigGameObj.scrapDrawVec1);
		lastDrawScale.set(PigGameObj.scrapDrawVec2);
		lastDrawAngle = drawPartAngle;
	}

	private void DrawAttach(BossPart drawPart, SpriteAnim drawSprite, bool usePartAngle) {
		if (!drawPart.usesOrigin) {
			drawSprite.Draw(lastDrawPos, lastDrawAngle, origin, lastDrawScale, color, 0);
		} else {
			drawSprite.Draw(lastDrawPos, lastDrawAngle, drawPart.origin, lastDrawScale, color, 0);
		}
	}

	/// <summary>
	/// Draws the sprite black at shadowAlpha, shifted by the shared shadow offset.
	/// </summary>
	protected void DrawAttachShadow(BossPart drawPart, SpriteAnim drawSprite, bool usePartAngle) {
		if (!drawPart.usesOrigin) {
			PigGameObj.scrapVec1.set(lastDrawPos);
			PigGameObj.scrapVec1.add(PigGameObj.shadowOfsExtraHigh);
			drawSprite.Draw(PigGameObj.scrapVec1, lastDrawAngle, origin, lastDrawScale, 0f, 0f, 0f, PigGameObj.shadowAlpha, 0);
		} else {
			PigGameObj.scrapVec1.set(lastDrawPos);
			PigGameObj.scrapVec1.add(PigGameObj.shadowOfsExtraHigh);
			drawSprite.Draw(PigGameObj.scrapVec1, lastDrawAngle, drawPart.origin, lastDrawScale, 0f, 0f, 0f, PigGameObj.shadowAlpha, 0);
		}
	}

	public virtual void PlayAnimSegment(int newIndex, float playS = 1f) {
	}

	public override void Draw() {
	}

	public virtual void DrawPart() {
	}

	public virtual void DrawPartShadow() {
	}

	protected void DrawDarkAttach(BossPart drawPart, BossPart nextDrawPart, CatScorpBase nextS, SpriteAnim drawSprite, float darkness) {
		// Draws a darkened joint at the midpoint of two parts' last drawn positions, so both must
		// have been prepared this frame.
		PigGameObj.scrapDrawVec1.set(drawPart.lastDrawPos);
		PigGameObj.scrapDrawVec1.add(nextDrawPart.lastDrawPos);
		PigGameObj.scrapDrawVec1.multiply(0.5f);
		PigGameObj.scrapDrawVec2.set(scale);
		PigGameObj.scrapDrawVec2.x *= drawPart.animFlipX;
		PigGameObj.scrapDrawVec2.y *= drawPart.animFlipY;
		float drawPartAngle = 0f;
		// Averages angles across the 0/360 wrap. For next 350 and this 10, the result is
		// (350+370)/2 = 360 rather than 180. Without a wrap, 100 and 120 give 110.
		if ((nextS.angle > 270f && angle < 90f) || (angle > 270f && nextS.angle < 90f)) {
			drawPartAngle = (nextS.angle + (360f + angle)) * 0.5f;
		} else {
			drawPartAngle = (nextS.angle + angle) * 0.5f;
		}
		drawSprite.Draw(PigGameObj.scrapDrawVec1, drawPartAngle, origin, PigGameObj.scrapDrawVec2, darkness * Red(), darkness * Green(), darkness * Blue(), Alpha(), 0);
	}
}
