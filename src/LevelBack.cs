/*
 * Scrolling, slowly swaying background quad that also fills the screen with drifting star
 * particles. Update advances a clock that drives a sine rotation and texture scroll offsets, and
 * it fires a small-star effect on a 200-unit timer and a big-star effect on a 5000-unit timer. It
 * also steps an alpha fade loop: BLEND_IN raises alpha to 1, BLEND_IDLE waits, BLEND_OUT lowers it
 * to 0, BLEND_IDLE_OFF waits, and then the loop returns to BLEND_IN. STATE_NO_BLEND has no case,
 * so alpha is left alone. Draw renders the quad plus a faint, flipped, slightly larger copy that
 * scrolls the other way.
 */
using UnityEngine;
public class LevelBack : QuadGameObj
{
	protected static SpriteSheet sheetBack1 = null;

	/// <summary>
	/// Texture scroll rates per unit of scaled step; both offsets keep growing for the object's
	/// lifetime.
	/// </summary>
	private float scrollSpeedX = 0.000002f;

	private float scrollSpeedY = 0.0000015f;

	private float scrollX;

	private float scrollY;

	private float spinSpeed = 5f;

	private float totalTime;

	public const int STATE_NO_BLEND = 0;

	public const int STATE_BLEND_IN = 4;

	public const int STATE_BLEND_IDLE = 2;

	public const int STATE_BLEND_IDLE_OFF = 3;

	public const int STATE_BLEND_OUT = 1;

	private DelayTimer starTimer = new DelayTimer(200f);

	private DelayTimer bigStarTimer = new DelayTimer(5000f);

	/// <summary>
	/// Alpha change per unit of step; a full fade from 0 to 1 takes 1000 units.
	/// </summary>
	private float blendSpeed = 0.001f;

	private float blendIdleTime = 2000f;

	private float blendIdleTimeAdd = 2000f;

	private float blendIdleTimeBase = 5000f;

	public LevelBack(string resourceId)
		: base(resourceId)
	{
	}

	/// <summary>
	/// Unlike the one-argument constructor, this one centres the quad on the game area, sets a
	/// centred origin and scales it 3.2x.
	/// </summary>
	public LevelBack(string resourceId, int startFrameX, int startFrameY, int frameWidth, int frameHeight)
		: base(resourceId, startFrameX, startFrameY, frameWidth, frameHeight)
	{
		this.pos.set((float)CalnoLioBase.GameWidth * 0.5f, (float)CalnoLioBase.GameHeight * 0.5f);
		this.origin.set(0.5f);
		this.Scale(3.2f);
	}

	/// <summary>
	/// Rolls a random wait in [5000, 7000) when entering BLEND_IDLE or BLEND_OUT. BLEND_IDLE_OFF
	/// rolls none, so it waits out the value rolled when BLEND_OUT began.
	/// </summary>
	public override void SetState(int newState)
	{
		this.currentStateTime = 0f;
		this.currentState = newState;
		switch (this.currentState)
		{
		case 2:
			this.blendIdleTime = (float)CalnoLioBase.Rand.NextDouble() * this.blendIdleTimeAdd + this.blendIdleTimeBase;
			break;
		case 1:
			this.blendIdleTime = (float)CalnoLioBase.Rand.NextDouble() * this.blendIdleTimeAdd + this.blendIdleTimeBase;
			break;
		}
	}

	/// <summary>
	/// Channels not written here keep the values left by Clear in MakeStarFx. A roll of 0 writes
	/// nothing, and case 1 changes only green.
	/// </summary>
	private void StarFxColorsSet()
	{
		switch (CalnoLioBase.Rand.Next(4))
		{
		default:
			return;
		case 1:
			FxInfoPack.staticPack.newGreen = 0.5f;
			return;
		case 2:
			FxInfoPack.staticPack.newRed = 0.6f;
			FxInfoPack.staticPack.newGreen = 0.4f;
			return;
		case 3:
			FxInfoPack.staticPack.newRed = 0.2f;
			FxInfoPack.staticPack.newGreen = 0.2f;
			return;
		}
	}

	/// <summary>
	/// Next(4) yields 0 to 3, but only 1 and 2 have cases. Rolls of 0 and 3 leave the colours as
	/// Clear left them.
	/// </summary>
	private void BigStarFxColorsSet()
	{
		switch (CalnoLioBase.Rand.Next(4))
		{
		default:
			return;
		case 1:
			FxInfoPack.staticPack.newBlue = 0.8f;
			return;
		case 2:
			FxInfoPack.staticPack.newRed = 0.8f;
			FxInfoPack.staticPack.newGreen = 0.8f;
			return;
		}
	}

	private void MakeStarFx()
	{
		FxInfoPack.staticPack.Clear();
		FxInfoPack.staticPack.fxType = 2;
		// Start point is a random spot in the game area divided by camera zoom; at zoom 2, for
		// example, stars land in the top-left quarter of that range.
		FxInfoPack.staticPack.startPos.set(CalnoLioBase.GameWidth * (float)CalnoLioBase.Rand.NextDouble() / PigGameBase.camera2D.zoom, CalnoLioBase.GameHeight * (float)CalnoLioBase.Rand.NextDouble() / PigGameBase.camera2D.zoom);
		// One random value drives both size and speed. With starSize 0 the star is at scale 0.25 and
		// minimum speed 0.051; with starSize 1 it is at scale 5.25 and speed 0.001, so big stars drift
		// slowest.
		float starSize = (float)CalnoLioBase.Rand.NextDouble();
		FxInfoPack.staticPack.speedAdd = 0.001f;
		FxInfoPack.staticPack.speedMin = 0.001f + (1f - starSize) * 0.05f;
		FxInfoPack.staticPack.velLaunchAngle = 180f;
		FxInfoPack.staticPack.spinSpeedAdd = 0.004f;
		FxInfoPack.staticPack.launchAngleRange = 4f;
		FxInfoPack.staticPack.newIdleAnimIndex = 22;
		FxInfoPack.staticPack.newLoopingAnim = true;
		this.StarFxColorsSet();
		FxInfoPack.staticPack.startScale = 5f * starSize + 0.25f;
		FxInfoPack.staticPack.endScale = 5f * starSize + 0.25f;
		FxInfoPack.staticPack.playSpeed = 0.3f;
		FxInfoPack.staticPack.lifetime = 8000f;
		FxChunksGeneral.LaunchGroupSpread(1);
	}

	private void MakeBigStarFx()
	{
		FxInfoPack.staticPack.Clear();
		FxInfoPack.staticPack.fxType = 2;
		FxInfoPack.staticPack.startPos.set(CalnoLioBase.GameWidth * (float)CalnoLioBase.Rand.NextDouble() / PigGameBase.camera2D.zoom, CalnoLioBase.GameHeight * (float)CalnoLioBase.Rand.NextDouble() / PigGameBase.camera2D.zoom);
		float unusedRandom = (float)CalnoLioBase.Rand.NextDouble();
		FxInfoPack.staticPack.velLaunchAngle = 180f;
		FxInfoPack.staticPack.newIdleAnimIndex = FxBigStarParticles.ANIMS_BIG_STAR;
		FxInfoPack.staticPack.newLoopingAnim = true;
		FxInfoPack.staticPack.startScale = 2f;
		FxInfoPack.staticPack.endScale = 2f;
		this.BigStarFxColorsSet();
		FxInfoPack.staticPack.playSpeed = 0.3f;
		FxInfoPack.staticPack.lifetime = 10000f;
		FxChunksGeneral.LaunchGroupSpread(1, FxBigStarParticles.fxList);
	}

	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
		float step = frameTime.GetStep() * this.lm;
		this.totalTime += step;
		// Sways ±5 (spinSpeed) with a period of about 69800 time units (2π / 9e-5).
		this.angle = this.spinSpeed * Mathf.Sin(9E-05f * this.totalTime);
		this.scrollX += this.scrollSpeedX * step;
		this.scrollY += this.scrollSpeedY * step;
		this.currentStateTime += step;
		this.starTimer.update(step);
		if (this.starTimer.isReady())
		{
			this.starTimer.reset();
			this.MakeStarFx();
		}
		this.bigStarTimer.update(step);
		if (this.bigStarTimer.isReady())
		{
			this.bigStarTimer.reset();
			this.MakeBigStarFx();
		}
		switch (this.currentState)
		{
		case STATE_BLEND_IN:
			// Adds blendSpeed * step to alpha; once it reaches 1 it is pinned to exactly 1 before
			// the state moves to BLEND_IDLE.
			this.Alpha(this.blendSpeed * step + this.color.a);
			if (this.color.a >= 1f)
			{
				this.color.a = 1f;
				this.Alpha(this.color.a);
				this.SetState(STATE_BLEND_IDLE);
			}
			break;
		case STATE_BLEND_OUT:
			this.Alpha(-this.blendSpeed * step + this.color.a);
			if (this.color.a <= 0f)
			{
				this.color.a = 0f;
				this.Alpha(this.color.a);
				this.SetState(STATE_BLEND_IDLE_OFF);
			}
			break;
		// Waits out blendIdleTime while invisible, then fades back in.
		case STATE_BLEND_IDLE_OFF:
			if (this.currentStateTime > this.blendIdleTime)
			{
				this.SetState(STATE_BLEND_IN);
			}
			break;
		case STATE_BLEND_IDLE:
			if (this.currentStateTime > this.blendIdleTime)
			{
				this.SetState(STATE_BLEND_OUT);
			}
			break;
		}
	}

	public override void Draw()
	{
		// Skips both draws while fully transparent, including during BLEND_IDLE_OFF.
		if (this.color.a <= 0f)
		{
			return;
		}
		// In UI mode the world position and scale are used directly. Otherwise the position goes
		// through the camera transform and the scale is divided by zoom to keep the on-screen size
		// fixed.
		if (BatchQuad.isUI)
		{
			BatchQuad.draw(this.spriteSheet.texture, this.pos.x, this.pos.y, this.spriteSheet.spriteDefinitions[this.dictStartIndex], this.angle, this.origin.x, this.origin.y, this.color, this.scale.x, this.scale.y, 0, this.scrollX, this.scrollY, this.dictStartIndex, this);
		}
		else
		{
			PigGameObj.PrepScrapDrawVecsCameraPosInverseNoRes(this.pos);
			BatchQuad.draw(this.spriteSheet.texture, PigGameObj.scrapDrawVecCam.x, PigGameObj.scrapDrawVecCam.y, this.spriteSheet.spriteDefinitions[this.dictStartIndex], this.angle, this.origin.x, this.origin.y, this.color, this.scale.x / PigGameBase.camera2D.Zoom(), this.scale.y / PigGameBase.camera2D.Zoom(), 0, this.scrollX, this.scrollY, this.dictStartIndex, this);
		}
		// The overlay copy is 10% larger, at 15% alpha, and scrolls at half speed. With scale 3.2
		// it is drawn at -3.52, and its angle is 0 so it does not sway.
		float copyScale = 1.1f;
		float copyAlpha = 0.15f;
		float copyScrollFactor = 0.5f;
		if (BatchQuad.isUI)
		{
			// The negated scale flips the copy on both axes, and the negated scroll moves its
			// texture opposite to the main quad.
			BatchQuad.draw(this.spriteSheet.texture, this.pos.x, this.pos.y, this.spriteSheet.spriteDefinitions[this.dictStartIndex], 0f, this.origin.x, this.origin.y, new Color(this.Red(), this.Green(), this.Blue(), copyAlpha), -this.scale.x * copyScale, -this.scale.y * copyScale, 0, -this.scrollX * copyScrollFactor, -this.scrollY * copyScrollFactor, this.dictStartIndex, this);
			return;
		}
		PigGameObj.PrepScrapDrawVecsCameraPosInverseNoRes(this.pos);
		BatchQuad.draw(this.spriteSheet.texture, PigGameObj.scrapDrawVecCam.x, PigGameObj.scrapDrawVecCam.y, this.spriteSheet.spriteDefinitions[this.dictStartIndex], 0f, this.origin.x, this.origin.y, new Color(this.Red(), this.Green(), this.Blue(), copyAlpha), -this.scale.x * copyScale / PigGameBase.camera2D.Zoom(), -this.scale.y * copyScale / PigGameBase.camera2D.Zoom(), 0, -this.scrollX * copyScrollFactor, -this.scrollY * copyScrollFactor, this.dictStartIndex, this);
	}
}
