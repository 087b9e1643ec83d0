/*
 * Draws the cheese-and-vein body attached to a NachoBoss. StaticLoad must run before LoadContent,
 * because LoadContent builds two one-frame animations from the shared sheet and scatters six vein
 * offsets in a squashed ring. LaunchObj creates a fresh instance for each call, registers it with
 * the level and binds it to the boss. Each frame, Update pins the body below the boss's position.
 * Draw then stacks scaled, wobbling copies of those frames at fixed cheese offsets and the random
 * vein offsets, all multiplied by the boss's x scale.
 */
using UnityEngine;

public sealed class NachoCheeseBody : NachoPart
{
	public NachoCheeseBody()
	{
		this.classType = 846;
		this.anims = new SpriteAnim[NachoCheeseBody.ANIMS_MAX];
		NachoCheeseBody.spriteAnimShared = new SpriteAnimShared[NachoCheeseBody.ANIMS_MAX];
		this.cellWidth = 32;
		this.cellHeight = 32;
		this.hitWidthHalf = 30f;
		this.hitHeightHalf = 30f;
		this.worldType = 5;
	}

	public static void StaticLoad()
	{
		if (NachoCheeseBody.spriteSheet == null)
		{
			NachoCheeseBody.spriteSheet = new SpriteSheet("data/levelobjs.png");
		}
	}

	public override void LoadContent()
	{
		int animIndex = NachoCheeseBody.ANIMS_CHEESE;
		this.cellWidth = 128;
		this.cellHeight = 64;
		// cellWidth and cellHeight are set before each SpriteAnim because the constructor reads
		// the current cell size; the cheese frame is 128x64 and the vein frame is 64x64.
		this.anims[animIndex] = new SpriteAnim(NachoCheeseBody.spriteAnimShared[animIndex], animIndex, true, NachoCheeseBody.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(1024, 1184), 1, this.animTimePerFrame);
		this.PlayAnim(NachoCheeseBody.ANIMS_CHEESE, 1f);
		animIndex = NachoCheeseBody.ANIMS_VEINS;
		this.cellWidth = 64;
		this.cellHeight = 64;
		this.anims[animIndex] = new SpriteAnim(NachoCheeseBody.spriteAnimShared[animIndex], animIndex, true, NachoCheeseBody.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(1312, 1184), 1, this.animTimePerFrame);
		this.PlayAnim(NachoCheeseBody.ANIMS_CHEESE, 1f);
		// The vein animation is held outside currentAnim, so Draw can render cheese and veins from
		// the same object.
		this.veinAnim = this.PlayAnimExternal(NachoCheeseBody.ANIMS_VEINS, 1f);
		this.pos.x = 600f;
		this.pos.y = 600f;
		this.Scale(NachoCheeseBody.defaultScale);
		this.origin.@set(0.5f, 0.5f);
		this.veinOfs = new Vec2[6];
		int veinCount = 6;
		// Six veins give a 60 degree step. At 60 degrees, the base (150,0) rotates to about
		// (75,130) and then has y halved to (75,65), plus the random jitter.
		float angleStep = 360f / (float)veinCount;
		float veinAngle = 0f;
		for (int i = 0; i < veinCount; i++)
		{
			MathHelp.RandVector2(PigGameObj.scrapVec2, CalnoLioBase.Rand, 20f);
			PigGameObj.scrapVec2.add(150f, 0f);
			// 0.017453292 converts degrees to radians for RotateVector.
			MathHelp.RotateVector(PigGameObj.scrapVec2, 0.017453292f * veinAngle);
			PigGameObj.scrapVec2.y *= 0.5f;
			// A new Vec2 is stored because scrapVec2 is a shared scratch vector reused every
			// iteration.
			this.veinOfs[i] = new Vec2(PigGameObj.scrapVec2);
			veinAngle += angleStep;
		}
	}

	public static NachoCheeseBody LaunchObj(NachoBoss newBoss)
	{
		NachoCheeseBody nachoCheeseBody = new NachoCheeseBody();
		nachoCheeseBody.LoadContent();
		// A negative slot index means the level refused the object, so it is marked deleted and
		// null is returned.
		if (MidGame.CurrentLevel().GetNewFloorTopGameplayObj(nachoCheeseBody) < 0)
		{
			nachoCheeseBody.SetDeleted();
			PigGameObj.CouldntGetNewObj();
			return null;
		}
		nachoCheeseBody.Launch(newBoss);
		return nachoCheeseBody;
	}

	private void Launch(NachoBoss newBoss)
	{
		this.Spawn();
		// Collision is switched off; the body is only drawn.
		this.CollOn(false);
		this.ownerBoss = newBoss;
		this.PlayAnim(NachoCheeseBody.ANIMS_CHEESE, 1f);
		this.cheeseAnimTime = 0f;
		this.veinAnimTime = 0f;
		this.SetForceDrawAlways();
	}

	public override void Update(FrameTime frameTime)
	{
		float step = frameTime.GetStep();
		base.Update(frameTime);
		this.cheeseAnimTime += step;
		this.veinAnimTime += step;
		// Base update runs first, then the position is overwritten as attachPos (0,80) plus the
		// boss position. The offset is not scaled by the boss.
		this.pos.@set(this.attachPos);
		this.pos.add(this.ownerBoss.pos);
	}

	public override void Draw()
	{
		float backAlpha = 0.6f;
		float wobbleFreq = 0.004f;
		// The back cheese layer uses alpha 0.6 and scale 3.8 times the boss x scale. The wobble
		// adds to x and subtracts from y, so with boss scale 1 and sin at 1 the blob is 4.1 by
		// 3.5.
		for (int i = 0; i < this.cheeseOfs.Length; i++)
		{
			PigGameObj.scrapDrawVec1.@set(this.cheeseOfs[i]);
			PigGameObj.scrapDrawVec1.multiply(this.ownerBoss.scale.x);
			PigGameObj.scrapDrawVec1.add(this.pos);
			float wobble = 0.3f * Mathf.Sin(wobbleFreq * (this.cheeseAnimTime + (float)i * 1100f));
			float blobScale = 3.8f * this.ownerBoss.scale.x;
			PigGameObj.scrapDrawVec2.@set(blobScale + wobble, blobScale - wobble);
			this.currentAnim.Draw(PigGameObj.scrapDrawVec1, this.angle, this.origin, PigGameObj.scrapDrawVec2, 1f, 1f, 1f, backAlpha, 0);
		}
		// The front cheese layer is fully opaque, slightly smaller at 3.5, and uses a different
		// phase spacing (800 instead of 1100).
		for (int j = 0; j < this.cheeseOfs.Length; j++)
		{
			PigGameObj.scrapDrawVec1.@set(this.cheeseOfs[j]);
			PigGameObj.scrapDrawVec1.multiply(this.ownerBoss.scale.x);
			PigGameObj.scrapDrawVec1.add(this.pos);
			float wobble = 0.3f * Mathf.Sin(wobbleFreq * (this.cheeseAnimTime + (float)j * 800f));
			float blobScale = 3.5f * this.ownerBoss.scale.x;
			PigGameObj.scrapDrawVec2.@set(blobScale + wobble, blobScale - wobble);
			this.currentAnim.Draw(PigGameObj.scrapDrawVec1, this.angle, this.origin, PigGameObj.scrapDrawVec2, 1f, 1f, 1f, 1f, 0);
		}
		// Two darker centre blobs are tinted 0.7 and 0.5, with the second offset by 500 in wobble
		// phase.
		PigGameObj.scrapDrawVec1.@set(this.pos);
		float centreWobble = 0.3f * Mathf.Sin(wobbleFreq * this.cheeseAnimTime);
		float centreScale = 3.6f * this.ownerBoss.scale.x;
		PigGameObj.scrapDrawVec2.@set(centreScale + centreWobble, centreScale - centreWobble);
		float centreTint = 0.7f;
		this.currentAnim.Draw(PigGameObj.scrapDrawVec1, this.angle, this.origin, PigGameObj.scrapDrawVec2, centreTint, centreTint, centreTint, 0.7f, 0);
		PigGameObj.scrapDrawVec1.@set(this.pos);
		centreWobble = 0.3f * Mathf.Sin(wobbleFreq * (500f + this.cheeseAnimTime));
		centreScale = 2.6f * this.ownerBoss.scale.x;
		PigGameObj.scrapDrawVec2.@set(centreScale + centreWobble, centreScale - centreWobble);
		centreTint = 0.5f;
		this.currentAnim.Draw(PigGameObj.scrapDrawVec1, this.angle, this.origin, PigGameObj.scrapDrawVec2, centreTint, centreTint, centreTint, 0.7f, 0);
		// The veins wobble at half the cheese frequency and with a smaller amplitude of 0.2.
		wobbleFreq = 0.002f;
		for (int k = 0; k < this.veinOfs.Length; k++)
		{
			PigGameObj.scrapDrawVec1.@set(this.veinOfs[k]);
			PigGameObj.scrapDrawVec1.multiply(this.ownerBoss.scale.x);
			PigGameObj.scrapDrawVec1.add(this.pos);
			float wobble = 0.2f * Mathf.Sin(wobbleFreq * (this.veinAnimTime + (float)k * 100f));
			float veinScale = 2f * this.ownerBoss.scale.x;
			PigGameObj.scrapDrawVec2.@set(veinScale + wobble, veinScale - wobble);
			this.veinAnim.Draw(PigGameObj.scrapDrawVec1, this.angle, this.origin, PigGameObj.scrapDrawVec2, 1f, 1f, 1f, 1f, 0);
		}
		PigGameObj.scrapDrawVec1.@set(this.pos);
		float midVeinWobble = -0.2f * Mathf.Sin(wobbleFreq * (this.veinAnimTime + 700f));
		// A negative scale mirrors the central vein on both axes, so it does not repeat the ring
		// veins' orientation.
		float midVeinScale = -2f * this.ownerBoss.scale.x;
		PigGameObj.scrapDrawVec2.@set(midVeinScale + midVeinWobble, midVeinScale - midVeinWobble);
		this.veinAnim.Draw(PigGameObj.scrapDrawVec1, this.angle, this.origin, PigGameObj.scrapDrawVec2, 1f, 1f, 1f, 1f, 0);
	}

	private static SpriteSheet spriteSheet;

	private static SpriteAnimShared[] spriteAnimShared;

	private const int ANIMS_CHEESE = 0;

	private const int ANIMS_VEINS = 1;

	private const int ANIMS_MAX = 2;

	private Vec2[] veinOfs;

	private SpriteAnim veinAnim;

	private float cheeseAnimTime;

	private float veinAnimTime;

	private NachoBoss ownerBoss;

	public float playSpeed = 1f;

	/// <summary>
	/// These cheese blob offsets are in unscaled units; Draw multiplies them by the boss x scale.
	/// </summary>
	private Vec2[] cheeseOfs = new Vec2[]
	{
		new Vec2(-170f, -150f),
		new Vec2(-90f, -160f),
		new Vec2(160f, -170f),
		new Vec2(-200f, -50f),
		new Vec2(-80f, -40f),
		new Vec2(200f, -30f),
		new Vec2(-150f, 50f),
		new Vec2(-50f, 60f),
		new Vec2(150f, 70f)
	};

	private Vec2 attachPos = new Vec2(0f, 80f);

	private static float defaultScale = 2f;
}
