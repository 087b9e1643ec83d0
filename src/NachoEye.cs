/*
 * Pooled eye sprites (20 each for game and editor) pinned to a NachoHead. StaticLoad builds the
 * pools once and frees every entry on each call. LaunchObj takes the first free game-pool eye and
 * reports a failure if none is free. Update follows the head's scaled attach point and, while the
 * look animation plays with a target set, chooses a frame from the angle to the target. SetToHurt
 * and SetToAngry switch to single-frame animations.
 */
using UnityEngine;

public sealed class NachoEye : NachoPart
{
	public NachoEye()
	{
		this.classType = 844;
		this.anims = new SpriteAnim[NachoEye.ANIMS_MAX];
		NachoEye.spriteAnimShared = new SpriteAnimShared[NachoEye.ANIMS_MAX];
		this.cellWidth = 32;
		this.cellHeight = 32;
		this.hitWidthHalf = 30f;
		this.hitHeightHalf = 30f;
		this.worldType = 5;
	}

	public static void StaticLoad()
	{
		if (NachoEye.spriteSheet == null)
		{
			NachoEye.spriteSheet = new SpriteSheet("data/levelobjs.png");
		}
		if (NachoEye.objListGame == null)
		{
			NachoEye.objListGame = new NachoEye[NachoEye.objMax];
			for (int i = 0; i < NachoEye.objListGame.Length; i++)
			{
				NachoEye.objListGame[i] = new NachoEye();
				NachoEye.objListGame[i].LoadContent();
			}
			NachoEye.objListEditor = new NachoEye[NachoEye.objMax];
			for (int j = 0; j < NachoEye.objListEditor.Length; j++)
			{
				NachoEye.objListEditor[j] = new NachoEye();
				NachoEye.objListEditor[j].LoadContent();
			}
		}
		NachoEye.objList = NachoEye.objListGame;
		for (int k = 0; k < NachoEye.objList.Length; k++)
		{
			NachoEye.objList[k].SetDeleted();
		}
		NachoEye.objList = NachoEye.objListEditor;
		for (int l = 0; l < NachoEye.objList.Length; l++)
		{
			NachoEye.objList[l].SetDeleted();
		}
	}

	public override void LoadContent()
	{
		int cellSize = 32;
		this.cellWidth = cellSize;
		this.cellHeight = cellSize;
		int lookSheetX = 1168;
		int lookSheetY = 1296;
		int animIndex = NachoEye.ANIMS_LOOK_AIM;
		// The look animation has 8 frames; the other three animations are single frames at other
		// sheet positions.
		this.anims[animIndex] = new SpriteAnim(NachoEye.spriteAnimShared[animIndex], animIndex, true, NachoEye.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(lookSheetX, lookSheetY), 8, this.animTimePerFrame);
		animIndex = NachoEye.ANIMS_HURT;
		this.anims[animIndex] = new SpriteAnim(NachoEye.spriteAnimShared[animIndex], animIndex, true, NachoEye.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(1312, 1264), 1, this.animTimePerFrame);
		animIndex = NachoEye.ANIMS_ANGRY_FRONT;
		this.anims[animIndex] = new SpriteAnim(NachoEye.spriteAnimShared[animIndex], animIndex, true, NachoEye.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(1104, 1296), 1, this.animTimePerFrame);
		animIndex = NachoEye.ANIMS_ANGRY_BACK;
		this.anims[animIndex] = new SpriteAnim(NachoEye.spriteAnimShared[animIndex], animIndex, true, NachoEye.spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(1136, 1296), 1, this.animTimePerFrame);
		this.pos.x = 600f;
		this.pos.y = 600f;
		this.Scale(NachoEye.defaultScale);
		this.origin.@set(0.5f, 0.5f);
	}

	public static NachoEye LaunchObj(Vec2 newAttachPos, NachoHead newHead)
	{
		NachoEye.objList = NachoEye.objListGame;
		for (int i = 0; i < NachoEye.objList.Length; i++)
		{
			if (NachoEye.objList[i].Deleted())
			{
				NachoEye.objList[i].Launch(newAttachPos, newHead);
				return NachoEye.objList[i];
			}
		}
		PigGameObj.CouldntGetNewObj();
		return null;
	}

	private void Launch(Vec2 newAttachPos, NachoHead newHead)
	{
		this.Spawn();
		this.CollOn(false);
		this.headOwner = newHead;
		this.attachPos.@set(newAttachPos);
		this.SetToLookAim();
	}

	public void SetToLookAim()
	{
		this.PlayAnim(NachoEye.ANIMS_LOOK_AIM, 1f);
		// The animation is stopped so Update can set the frame directly from the look angle.
		this.StopAnim();
	}

	public void SetToHurt()
	{
		this.PlayAnim(NachoEye.ANIMS_HURT, 1f);
	}

	public void SetToAngry(bool backEye)
	{
		this.PlayAnim((!backEye) ? NachoEye.ANIMS_ANGRY_FRONT : NachoEye.ANIMS_ANGRY_BACK, 1f);
	}

	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
		PigGameObj.scrapVec1.@set(this.attachPos);
		// The eye position is attachPos scaled by the head's scale plus the head position,
		// recomputed every frame after the base update.
		PigGameObj.scrapVec1.multiply(this.headOwner.scale);
		PigGameObj.scrapVec1.add(this.headOwner.pos);
		this.pos.@set(PigGameObj.scrapVec1);
		if (this.currentAnim.AnimIndex() == NachoEye.ANIMS_LOOK_AIM && this.lookTargetObj != null)
		{
			PigGameObj.scrapVec1.@set(this.lookTargetObj.getTargetingPos());
			PigGameObj.scrapVec1.subtract(this.pos);
			// 57.29578 converts the radians from VectorToAng to degrees.
			float lookAngle = 57.29578f * MathHelp.VectorToAng(PigGameObj.scrapVec1);
			float degreesPerFrame = 22.5f;
			// For a mirrored head, frames are 45 degrees apart and counted down from the frame
			// count, clamped to [0, frame count]. With 8 frames and a 180 degree look, this gives
			// frame 4, and the sprite is flipped by a negative x scale.
			if (this.headOwner.scale.x < 0f)
			{
				degreesPerFrame = 45f;
				int frameCount = this.currentAnim.NumFrames();
				float frame = (float)frameCount - lookAngle / degreesPerFrame;
				if (frame < 0f)
				{
					frame = 0f;
				}
				else if (frame > (float)frameCount)
				{
					frame = (float)frameCount;
				}
				this.currentAnim.CurrentFrame((int)frame);
				this.Scale(-NachoEye.defaultScale, NachoEye.defaultScale);
			}
			else
			{
				// For an unmirrored head, frames are 22.5 degrees apart. Angles under 90 map to
				// frames 4 and up (45 degrees gives 6), and angles from 270 map to frames 0 and up
				// (300 degrees gives 1). Between 90 and 270 the frame is left unchanged.
				if (lookAngle < 90f)
				{
					float frame = lookAngle / degreesPerFrame + 4f;
					this.currentAnim.CurrentFrame((int)frame);
				}
				else if (lookAngle >= 270f)
				{
					float frame = (lookAngle - 270f) / degreesPerFrame;
					this.currentAnim.CurrentFrame((int)frame);
				}
				this.Scale(NachoEye.defaultScale, NachoEye.defaultScale);
			}
		}
	}

	public override void Draw()
	{
		this.currentAnim.Draw(this.pos, this.angle, this.origin, this.scale, this.color, 0);
	}

	private static float defaultScale = 2f;

	private Vec2 attachPos = new Vec2();

	private static SpriteSheet spriteSheet;

	private static SpriteAnimShared[] spriteAnimShared;

	private const int ANIMS_LOOK_AIM = 0;

	private const int ANIMS_HURT = 1;

	private const int ANIMS_ANGRY_FRONT = 2;

	private const int ANIMS_ANGRY_BACK = 3;

	private const int ANIMS_MAX = 4;

	public const int objMax = 20;

	private static NachoEye[] objList;

	private static NachoEye[] objListGame;

	private static NachoEye[] objListEditor;

	private NachoHead headOwner;

	/// <summary>
	/// This is the object the eye tracks; while it is null, the look frame is not updated.
	/// </summary>
	public PigGameObj lookTargetObj;

	public float playSpeed = 1f;
}
