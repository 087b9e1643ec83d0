/*
 * Holds the shared behaviour of one segment of a chained boss: segments link through nextSegment,
 * prevSegment and headSegment, and each follows the roosterBoss object it hangs from, placed
 * bodySegmentLen units out along their combined angle on every Update. Most gameplay hooks are
 * empty virtuals for subclasses to fill. Drawing runs in two steps: a Prep method computes a
 * part's world position, scale and angle into the static lastDraw fields, then a draw method
 * renders from those fields, so a Prep must come directly before the draw it feeds. The Pair
 * methods keep left and right results in separate statics because each Prep overwrites the shared
 * ones.
 */
using UnityEngine;


public class RoosterBossBase : PillBugBase
{
	/// <summary>
	/// Shared by every segment class; the RoosterBossBody constructor overwrites it with 164.
	/// </summary>
	protected static float hitSize = 128;
	public static float defaultScale = 3;

	protected const int CollFlagBossHits = EditObj.COLL_FLAG_BOSS_HITS;
	protected const int ClassFlagBoss = EditObj.CLASS_FLAG_BOSS;
	protected const int HpMax = 20; //the boss parts' specialAttribute
	protected const int StateDying = PillBugBase.STATE_DYING;
	protected const int WorldTypeFarm = PigGameObj.WORLD_TYPE_FARM;
	/// <summary>
	/// Output of the last DrawAttachPrep or DrawDetachPrep call, shared by all instances; it stays
	/// valid only until the next Prep or restore overwrites it.
	/// </summary>
	protected static Vec2 lastDrawPos = new Vec2();
	protected static Vec2 lastDrawScale = new Vec2();
	/// <summary>
	/// Copies kept by the Pair draw methods so the left and right results survive the second Prep.
	/// </summary>
	protected static Vec2 lastDrawPosLeft = new Vec2();
	protected static Vec2 lastDrawScaleLeft = new Vec2();
	protected static Vec2 lastDrawPosRight = new Vec2();
	protected static Vec2 lastDrawScaleRight = new Vec2();

	protected static float damageHitPreTime = 50;
	protected static float damageHitGreenTime = 250;
	protected static float maxGreen = 0.5f;
	public static int ballCountMax = 8;

	protected float lastDrawAngle, lastDrawAngleLeft, lastDrawAngleRight;

	/// <summary>
	/// Chain links; Spawn clears all three, SetDeleted clears the two neighbour links.
	/// </summary>
	public RoosterBossBase nextSegment;
	public RoosterBossBase prevSegment;
	public RoosterBossHead headSegment;

	public BossPart partLeft;
	public BossPart partRight;
	public float bodySegmentLen = 78;

	public const int STATE_MOVE_LEFT = 301;
	public const int STATE_MOVE_DOWN = 302;
	public const int STATE_MOVE_RIGHT = 303;
	public const int STATE_MOVE_UP = 304;
	public const int STATE_RETURN_START = 305;
	public const int STATE_PICK_MOVE = 306;
	public const int STATE_DO_BOMBS = 307;
	public const int STATE_DO_LASERS_LEFT = 308;
	public const int STATE_DO_LASERS_RIGHT = 309;

	protected int hasBallType = -1;
	protected int subHealth = 2;
	protected int[] foodDesire = { -1, -1, -1 };
	public float foodScale = 2.0f;
	public Vec2 startPos = new Vec2(0,0);
	public Vec2 rFPos = new Vec2(0,0);
	public Vec2 headFlashPos = new Vec2(0, 0);
	protected int ballCountTransfer;
	/// <summary>
	/// Object this segment hangs from; UpdateSegment positions relative to it and DrawAttachPrep
	/// reads its angle, so it must be set before attached drawing.
	/// </summary>
	public RoosterBossBase roosterBoss;
	public RoosterBossManager pBManager;
    public int health;
	protected BallObj targetBall;

	public RoosterBossBase()
	{
	}

	public BallObj GetTargetBall() {
		return targetBall;
	}

	public void SetTargetBall(BallObj newBall) {
		targetBall = newBall;
	}

	/// <summary>
	/// Clears the chain links, runs the base spawn, then adds the boss collision and class flags
	/// with |=, so flags already set are kept.
	/// </summary>
	public override void Spawn()
	{
		nextSegment = null;
		prevSegment = null;
		headSegment = null;
		base.Spawn();
		hasBallType = -1;
		collFlags |= CollFlagBossHits;
		classFlags |= ClassFlagBoss;
	}

	/// <summary>
	/// Resets hit points to HpMax (20) and respawns with collision off and velocity zeroed.
	/// RoosterBossBody hides this with its own Launch, which runs only when called through that
	/// type.
	/// </summary>
	public void Launch(Vec2 newPos)
	{
		specialAttribute = HpMax;
		Spawn();
		CollOn(false);
		vel.set(0f);
	}

	public virtual void ResetFat(){
	}
	public virtual void AddFat(){
	}
    public virtual void SetFat(float newFat)
    {
	}
	public virtual float GetFat(){
		return 0;
	}
	public virtual void StartDying(){
		if(currentState != StateDying && deleted==false){
		}
	}
	public virtual void PartHitPlayer(){
	}
	public virtual int GetFoodDesire(){
		return -1;
	}
	public override void BarfedOn(Vec2 hitNormal, Vec2 hitPos, PigGameObj barfingObj, Player playerBarfer)
	{
	}

	public virtual void EatFood(bool foodWanted){
	}
	/// <summary>
	/// Drops references to neighbours, manager and owner and zeroes startPos before base deletion,
	/// so a deleted segment no longer refers to other objects.
	/// </summary>
	public override void SetDeleted()
	{
		nextSegment = null;
		prevSegment = null;
		pBManager = null;
		roosterBoss = null;
		startPos.set(0f);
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
		base.Update(frameTime);
		UpdateSegment();
	}

	/// <summary>
	/// Runs only when attached. With a combined angle of 0 the segment sits bodySegmentLen (78 by
	/// default) along +x from roosterBoss.pos; any other angle rotates that same 78-unit offset.
	/// angle is relative to the owner's angle, and kh is set to the same position.
	/// </summary>
	public virtual void UpdateSegment()
	{
		if (roosterBoss != null)
		{
			PigGameObj.scrapVec1.set(bodySegmentLen, 0);
			MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(roosterBoss.angle + angle));
			pos.set(roosterBoss.pos);
			pos.add(PigGameObj.scrapVec1);
			kh.set(pos);
		}
	}

	public virtual void SpecialInit(int newSegmentIndex, RoosterBossBase ownerObj, Vec2 nextSegmentPos)
	{
	}

	protected void DrawAttachShadowFull(BossPart drawPart, SpriteAnim drawSprite, bool usePartAngle){
		DrawAttachPrep(drawPart, drawSprite, usePartAngle);
		DrawAttachShadow(drawPart, drawSprite, usePartAngle);
	}

	/// <summary>
	/// Detached parts are placed by posOffset alone, unrotated and unscaled, as a world position.
	/// </summary>
	protected void DrawDetach(BossPart drawPart, SpriteAnim drawSprite, bool drawShadow){
		DrawDetachPrep(drawPart, drawSprite);
		DrawDetachInternal(drawPart, drawSprite, drawShadow);
	}

	/// <summary>
	/// The shadow is drawn before the sprite so the sprite covers it.
	/// </summary>
	protected void DrawAttach(bool drawShadow, BossPart drawPart, SpriteAnim drawSprite, bool usePartAngle)
	{
		DrawAttachPrep(drawPart, drawSprite, usePartAngle);
		if(drawShadow){
			DrawAttachShadow(drawPart, drawSprite, usePartAngle);
		}
		DrawAttach(drawPart, drawSprite, usePartAngle);
	}

	/// <summary>
	/// Same as the four-argument overload with usePartAngle false.
	/// </summary>
	protected void DrawAttach(bool drawShadow, BossPart drawPart, SpriteAnim drawSprite)
	{
		DrawAttachPrep(drawPart, drawSprite, false);
		if(drawShadow){
			DrawAttachShadow(drawPart, drawSprite, false);
		}
		DrawAttach(drawPart, drawSprite, false);
	}

	/// <summary>
	/// Prepares both parts first, keeping copies, then draws the right shadow, restores the left
	/// values and draws the left shadow; the statics are left holding the left part's values.
	/// </summary>
	protected void DrawAttachPairShadow(BossPart drawPartRight, BossPart drawPartLeft, SpriteAnim drawSprite){
		DrawAttachPrep(drawPartLeft, drawSprite, false);
		lastDrawPosLeft.set(lastDrawPos);
		lastDrawScaleLeft.set(lastDrawScale);
		lastDrawAngleLeft = lastDrawAngle;
		DrawAttachPrep(drawPartRight, drawSprite, false);
		lastDrawPosRight.set(lastDrawPos);
		lastDrawScaleRight.set(lastDrawScale);
		lastDrawAngleRight = lastDrawAngle;
		DrawAttachShadow(drawPartRight, drawSprite, false);
		lastDrawPos.set(lastDrawPosLeft);
		lastDrawScale.set(lastDrawScaleLeft);
		lastDrawAngle = lastDrawAngleLeft;
		DrawAttachShadow(drawPartLeft, drawSprite, false);
	}

	/// <summary>
	/// Both shadows are drawn before either sprite, so no shadow lands on top of the other part's
	/// sprite. The saved copies are restored before each draw because every Prep overwrites
	/// lastDrawPos, lastDrawScale and lastDrawAngle.
	/// </summary>
	protected void DrawAttachPair(BossPart drawPartRight, BossPart drawPartLeft, SpriteAnim drawSprite, bool drawShadow)
	{
		DrawAttachPrep(drawPartLeft, drawSprite, false);
		lastDrawPosLeft.set(lastDrawPos);
		lastDrawScaleLeft.set(lastDrawScale);
		lastDrawAngleLeft = lastDrawAngle;
		DrawAttachPrep(drawPartRight, drawSprite, false);
		lastDrawPosRight.set(lastDrawPos);
		lastDrawScaleRight.set(lastDrawScale);
		lastDrawAngleRight = lastDrawAngle;
		if(drawShadow){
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

	protected void DrawDetachPrep(BossPart drawPart, SpriteAnim drawSprite){
		PigGameObj.scrapDrawVec1.set(drawPart.posOffset.x, drawPart.posOffset.y);
		float drawAngle = drawPart.angle; 
		// Scale oscillates around the object's scale: with scale.x 3, animScaleX 0.05 and a sine
		// of 1, the x scale is 3.05. When both animScale values are 0, the plain scale is used.
		if(drawPart.animScaleX != 0 || drawPart.animScaleY != 0){
			float xMod = drawPart.animScaleX * Mathf.Sin(drawPart.animTimeX * drawPart.animSpeedX) + scale.x;
			float yMod = drawPart.animScaleY * Mathf.Sin(drawPart.animTimeY * drawPart.animSpeedY) + scale.y;
			PigGameObj.scrapDrawVec2.set(xMod, yMod);
		}else{
			PigGameObj.scrapDrawVec2.set(scale);
		}
		// part.lastDrawPos keeps the position for DrawDarkAttach; the flips affect only the scale.
		drawPart.lastDrawPos.set(PigGameObj.scrapDrawVec1);
		PigGameObj.scrapDrawVec2.x *= drawPart.animFlipX;
		PigGameObj.scrapDrawVec2.y *= drawPart.animFlipY;
		lastDrawPos.set(PigGameObj.scrapDrawVec1);
		lastDrawScale.set(PigGameObj.scrapDrawVec2);
		lastDrawAngle = drawAngle;
	}

	/// <summary>
	/// The offset is scaled by the object's scale, rotated by the owner's angle plus this segment's
	/// angle, then added to pos. For example, offset (0,60) at scale 3 becomes 180 units from the
	/// segment centre. usePartAngle changes only the sprite angle, not the offset rotation.
	/// roosterBoss must be non-null.
	/// </summary>
	protected void DrawAttachPrep(BossPart drawPart, SpriteAnim drawSprite, bool usePartAngle)
	{
		PigGameObj.scrapDrawVec1.set(drawPart.posOffset.x, drawPart.posOffset.y);
		PigGameObj.scrapDrawVec1.multiply(scale);
		float drawAngle = roosterBoss.angle + angle + drawPart.angle;
		if(usePartAngle){
			drawAngle = drawPart.angle;
		}
		MathHelp.RotateVector(PigGameObj.scrapDrawVec1, MathHelp.toRadians(roosterBoss.angle + angle));
		PigGameObj.scrapDrawVec1.add(pos);
		if(drawPart.animScaleX != 0 || drawPart.animScaleY != 0){
			float xMod = drawPart.animScaleX * Mathf.Sin(drawPart.animTimeX * drawPart.animSpeedX) + scale.x;
			float yMod = drawPart.animScaleY * Mathf.Sin(drawPart.animTimeY * drawPart.animSpeedY) + scale.y;
			PigGameObj.scrapDrawVec2.set(xMod, yMod);
		}else{
			PigGameObj.scrapDrawVec2.set(scale);
		}
		drawPart.lastDrawPos.set(PigGameObj.scrapDrawVec1);
		PigGameObj.scrapDrawVec2.x *= drawPart.animFlipX;
		PigGameObj.scrapDrawVec2.y *= drawPart.animFlipY;
		lastDrawPos.set(PigGameObj.scrapDrawVec1);
		lastDrawScale.set(PigGameObj.scrapDrawVec2);
		lastDrawAngle = drawAngle;
	}

	/// <summary>
	/// Relies on scrapDrawVec1 still holding the position DrawDetachPrep left there; the shadow
	/// offset is added to that shared vector in place. The shadow uses black with shadowAlpha and
	/// is drawn first. usesOrigin picks the part's own origin over the object's.
	/// </summary>
	private void DrawDetachInternal(BossPart drawPart, SpriteAnim drawSprite, bool drawShadow)
	{
		if (!drawPart.usesOrigin)
		{
			if(drawShadow){
				PigGameObj.scrapDrawVec1.add(PigGameObj.shadowOfsHigh);
				drawSprite.Draw(PigGameObj.scrapDrawVec1, lastDrawAngle, origin, lastDrawScale, 0, 0, 0, PigGameObj.shadowAlpha, SpriteAnim.RENDER_MODE_NORMAL);
			}
			drawSprite.Draw(lastDrawPos, lastDrawAngle, origin, lastDrawScale, color, SpriteAnim.RENDER_MODE_NORMAL);
		}
		else
		{
			if(drawShadow){
				PigGameObj.scrapDrawVec1.add(PigGameObj.shadowOfsHigh);
				drawSprite.Draw(PigGameObj.scrapDrawVec1, lastDrawAngle, drawPart.origin, lastDrawScale, 0, 0, 0, PigGameObj.shadowAlpha, SpriteAnim.RENDER_MODE_NORMAL);
			}
			drawSprite.Draw(lastDrawPos, lastDrawAngle, drawPart.origin, lastDrawScale, color, SpriteAnim.RENDER_MODE_NORMAL);
		}
	}

	private void DrawAttach(BossPart drawPart, SpriteAnim drawSprite, bool usePartAngle)
	{
		if(!drawPart.usesOrigin){
			drawSprite.Draw(lastDrawPos, lastDrawAngle, origin, lastDrawScale, color, SpriteAnim.RENDER_MODE_NORMAL);
		}else{
			drawSprite.Draw(lastDrawPos, lastDrawAngle, drawPart.origin, lastDrawScale, color, SpriteAnim.RENDER_MODE_NORMAL);
		}
	}

	/// <summary>
	/// Copies lastDrawPos into scrapVec1 before offsetting, so lastDrawPos stays intact for the
	/// sprite draw that follows.
	/// </summary>
	protected void DrawAttachShadow(BossPart drawPart, SpriteAnim drawSprite, bool usePartAngle){
		if(!drawPart.usesOrigin){
			PigGameObj.scrapVec1.set(lastDrawPos);
			PigGameObj.scrapVec1.add(PigGameObj.shadowOfsHigh);
			drawSprite.Draw(PigGameObj.scrapVec1, lastDrawAngle, origin, lastDrawScale, 0, 0, 0, PigGameObj.shadowAlpha, SpriteAnim.RENDER_MODE_NORMAL);
		}else{
			PigGameObj.scrapVec1.set(lastDrawPos);
			PigGameObj.scrapVec1.add(PigGameObj.shadowOfsHigh);
			drawSprite.Draw(PigGameObj.scrapVec1, lastDrawAngle, drawPart.origin, lastDrawScale, 0, 0, 0, PigGameObj.shadowAlpha, SpriteAnim.RENDER_MODE_NORMAL);
		}
	}

	public virtual void PlayAnimSegment(int newIndex, float playS)
	{
	}

	public override void Draw()
	{
	}

	public virtual void DrawPart(){
	}

	public virtual void DrawPartShadow(){
	}

	/// <summary>
	/// Draws a connector sprite midway between two parts' lastDrawPos values, so both parts must
	/// have been prepared this frame. Angles on either side of the 0/360 seam are averaged across
	/// it: with nextS.angle 350 and angle 10 the plain mean is 180, but the code gives (350 + 370)
	/// / 2 = 360, so results of 360 or more occur. darkness scales red, green and blue but not
	/// alpha; 0.5 halves the colour.
	/// </summary>
	protected void DrawDarkAttach(BossPart drawPart, BossPart nextDrawPart, RoosterBossBase nextS, SpriteAnim drawSprite, float darkness)
	{
		PigGameObj.scrapDrawVec1.set(drawPart.lastDrawPos);
		PigGameObj.scrapDrawVec1.add(nextDrawPart.lastDrawPos);
		PigGameObj.scrapDrawVec1.multiply(0.5f);
		PigGameObj.scrapDrawVec2.set(scale);
		PigGameObj.scrapDrawVec2.x *= drawPart.animFlipX;
		PigGameObj.scrapDrawVec2.y *= drawPart.animFlipY;
		float drawAngle = 0;
		if(nextS.angle > 270 && angle < 90 || angle > 270 && nextS.angle < 90){
			drawAngle = (nextS.angle + (360 + angle)) * 0.5f;
		}else{
			drawAngle = (nextS.angle + angle) * 0.5f;
		}
		drawSprite.Draw(PigGameObj.scrapDrawVec1, drawAngle, origin, PigGameObj.scrapDrawVec2, darkness * Red(), darkness * Green(), darkness * Blue(), Alpha(), SpriteAnim.RENDER_MODE_NORMAL);
	}

	public virtual void DrawFromManager()
	{
	}
}
