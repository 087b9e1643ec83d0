/*
 * Runs a pool of twelve chicks that hop on a ground line and drift sideways until they leave the
 * level. Launch picks a random hop strength and facing, records origPos as the ground line, and
 * sets the idle state. Update applies gravity and sends the chick back up with a chirp whenever it
 * falls past origPos. It also accelerates the chick in its facing direction and deletes it once it
 * is 100 units outside the level extents. FinishBigMove moves the ground line along with the
 * chick.
 */
using UnityEngine;

public sealed class BirdChick : AnimSpriteObj
{
	public BirdChick()
	{
		// On tablets the shared scale grows by Player.tabletExtraScale, and LoadContent applies it
		// to each instance.
		if (MidGame.IsTablet())
		{
			BirdChick.ballScale = BirdChick.ballScaleOrig + Player.tabletExtraScale;
		}
		this.anims = new SpriteAnim[BirdChick.ANIMS_MAX];
		BirdChick.spriteAnimShared = new SpriteAnimShared[BirdChick.ANIMS_MAX];
		this.cellWidth = 32;
		this.cellHeight = 32;
		this.hitWidthHalf = 16f;
		this.hitHeightHalf = 16f;
	}

	public static void StaticLoad()
	{
		if (BirdChick.spriteSheet == null)
		{
			BirdChick.spriteSheet = new SpriteSheet("data/levelobjs.png");
		}
		if (BirdChick.objList == null)
		{
			BirdChick.objList = new BirdChick[12];
			for (int i = 0; i < BirdChick.objList.Length; i++)
			{
				BirdChick.objList[i] = new BirdChick();
				BirdChick.objList[i].LoadContent();
			}
		}
		for (int j = 0; j < BirdChick.objList.Length; j++)
		{
			BirdChick.objList[j].SetDeleted();
		}
	}

	public override void SetState(int newState)
	{
		this.currentState = newState;
		this.currentStateTime = 0f;
		if (this.currentState == STATE_IDLE)
		{
			this.vel.setZero();
			this.PlayAnim(BirdChick.ANIMS_IDLE, this.playSpeed);
		}
	}

	public override void LoadContent()
	{
		int gridEnd = 16;
		this.InitAnim(BirdChick.ANIMS_IDLE, true, gridEnd, gridEnd, new Point(8, 7), 2);
		this.PlayAnim(BirdChick.ANIMS_IDLE, this.playSpeed);
		this.pos.x = 600f;
		this.pos.y = 600f;
		this.scale.set(BirdChick.ballScale);
		this.origin.set(0.5f);
	}

	public static BirdChick LaunchObj(float spawnPosX, float spawnPosY)
	{
		for (int i = 0; i < BirdChick.objList.Length; i++)
		{
			if (BirdChick.objList[i].Deleted())
			{
				if (MidGame.CurrentLevel().GetNewOtherObj(BirdChick.objList[i]) >= 0)
				{
					BirdChick.objList[i].Launch(spawnPosX, spawnPosY);
					return BirdChick.objList[i];
				}
			}
		}
		return null;
	}

	public void Launch(float spawnPosX, float spawnPosY)
	{
		this.Spawn();
		this.pos.set(spawnPosX, spawnPosY);
		// bounceSpeed ends up between -0.85 and -0.35. A negative vel.y carries the chick toward
		// smaller y, away from the ground line.
		this.bounceSpeed = (float)CalnoLioBase.Rand.NextDouble() * BirdChick.bounceSpeedAdd + BirdChick.bounceSpeedBase;
		// The sign of scale.x sets both the drawn facing and the direction that Update accelerates
		// in.
		if (CalnoLioBase.Rand.NextDouble() > 0.5)
		{
			this.scale.x = Mathf.Abs(this.scale.x);
		}
		else
		{
			this.scale.x = -Mathf.Abs(this.scale.x);
		}
		this.origPos.set(this.pos);
		this.angle = 0f;
		this.collRect.FindCollRect(spawnPosX, spawnPosY, this.hitWidthHalf, this.hitHeightHalf);
		this.UpdateCollExtents();
		this.vel.set(0f, 0f);
		this.SetState(STATE_IDLE);
		this.CollOn(false);
	}

	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		this.anims[newAnimIndex] = new SpriteAnim(BirdChick.spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, BirdChick.spriteSheet, this.cellWidth, this.cellHeight, 0, rowEnd, columnEnd, startFrame, frames, this.animTimePerFrame);
		BirdChick.spriteAnimShared[newAnimIndex] = this.anims[newAnimIndex].sharedData;
	}

	public override void FinishBigMove()
	{
		this.origPos.set(this.pos);
	}

	public override void Update(FrameTime frameTime)
	{
		float step = frameTime.GetStep() * this.lm;
		this.currentStateTime += step;
		// gravityY is negative, so subtracting it adds 0.002 per time unit, pulling vel.y toward
		// positive values and back to the ground line.
		this.vel.y = this.vel.y - step * BirdChick.gravityY;
		this.pos.add(step * this.vel.x, step * this.vel.y);
		// The bounce fires only while vel.y is positive, so the clamp does not fire again on the
		// frame the chick starts rising. For example, with bounceSpeed -0.5, vel.y comes back to
		// zero after 250 units.
		if (this.pos.y > this.origPos.y && this.vel.y > 0f)
		{
			this.pos.y = this.origPos.y;
			this.vel.y = this.bounceSpeed;
			PigGameObj.PlaySound(MidGame.BIRD_CHICK_CHIRP_SOUND);
		}
		if (this.currentState == STATE_IDLE)
		{
			// vel.x grows by 0.0005 per unit toward flySpeed in the facing direction and reaches
			// 0.3 after about 600 units. It can pass that limit by one step.
			if (this.vel.x < this.flySpeed && this.scale.x > 0f)
			{
				this.vel.x = this.vel.x + this.moveSideAcc * step;
			}
			else if (this.vel.x > -this.flySpeed && this.scale.x < 0f)
			{
				this.vel.x = this.vel.x - this.moveSideAcc * step;
			}
			float offLevelMargin = 100f;
			if (this.pos.x < -offLevelMargin + MidGame.CurrentLevel().levelExtentsMin.x || this.pos.x > offLevelMargin + MidGame.CurrentLevel().levelExtentsMax.x || this.pos.y < -offLevelMargin + MidGame.CurrentLevel().levelExtentsMin.y || this.pos.y > offLevelMargin + MidGame.CurrentLevel().levelExtentsMax.y)
			{
				this.SetDeleted();
			}
		}
		base.Update(frameTime);
	}

	public override void Draw()
	{
		this.currentAnim.ClampFrameNum();
		base.DrawSpriteAnimCamera(this.currentAnim, 0);
	}

	public const int objMax = 12;

	protected static int ANIMS_IDLE = 0;

	protected static int ANIMS_MAX = 10;

	protected const int STATE_IDLE = 0;

	public float playSpeed = 1f;

	private Vec2 forwardVec = new Vec2(0f);

	private Vec2 origPos = new Vec2(0f);

	private Vec2 vel = new Vec2(0f);

	private static float lastSpitterTime = 500f;

	private static float spitFlyFastTime = 800f;

	private static float spinSpeed = 0.1f;

	private float moveSideAcc = 0.0005f;

	private float flySpeed = 0.3f;

	private static float ballScaleOrig = 2.5f;

	private static float ballScale = 2.5f;

	private static float gravityY = -0.002f;

	private static float bounceSpeedAdd = -0.5f;

	private static float bounceSpeedBase = -0.35f;

	private static SpriteSheet spriteSheet;

	private static SpriteAnimShared[] spriteAnimShared;

	private static BirdChick[] objList;

	private float bounceSpeed = -0.3f;

	private static int nextAnimFrame;
}
