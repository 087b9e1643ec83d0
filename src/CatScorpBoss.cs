/*
 * Coordinates a boss built from chained segments. StaticLoad creates two fixed pools of six
 * instances, one for gameplay and one for the editor, and marks them all deleted. LaunchObj reuses
 * the first deleted instance the level accepts, and Launch resets it into the setup-wait state. On
 * the first Update outside the editor in that state, the boss launches a head, four body, four
 * tail and two attack segments from their own pools, links them into one chain and turns idle,
 * after which its position follows the head. Draw renders the chain's shadows and parts, and
 * SetDeleted releases every segment.
 */
using System.IO;
using Rewired;
using UnityEngine;

public sealed class CatScorpBoss : CatScorpBase
{
	private static SpriteSheet spriteSheet = null;

	/// <summary>
	/// Static, so shared by every instance; the constructor replaces it with a fresh one-slot array
	/// each time an instance is built.
	/// </summary>
	private static SpriteAnimShared[] spriteAnimShared = null;

	private static float acc = 0.0005f;

	private const int ANIMS_HEAD = 0;

	private const int ANIMS_MAX = 1;

	public const int objMax = 6;

	/// <summary>
	/// objList is a scratch pointer that StaticLoad and LaunchObj aim at either the game pool or
	/// the editor pool before scanning it.
	/// </summary>
	private static CatScorpBoss[] objList;

	private static CatScorpBoss[] objListGame;

	private static CatScorpBoss[] objListEditor;

	public float playSpeed = 0.4f;

	/// <summary>
	/// Built in the setup-wait step: index 0 is the head, 1 to 4 are body, 5 to 8 are tail and 9 to
	/// 10 are the attack segments. It is null before that step and again after SetDeleted.
	/// </summary>
	public CatScorpBase[] bodySegments;

	/// <summary>
	/// The two attack segments, also held at indexes 9 and 10 of bodySegments; keeping them here
	/// lets Draw draw them in a separate pass.
	/// </summary>
	public CatScorpBase[] bodySegmentsAttack;

	/// <summary>
	/// Spacing for segment indexes 0 to 8; the attack segments reuse entries 7 and 8 rather than
	/// having their own.
	/// </summary>
	public int[] bodySegLen = new int[] { 72, 72, 60, 72, 68, 64, 88, 104, 72 };

	public CatScorpBoss()
	{
		classType = 162;
		anims = new SpriteAnim[1];
		spriteAnimShared = new SpriteAnimShared[1];
		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = 80f;
		hitHeightHalf = hitWidthHalf;
		worldType = 1;
		// Derived from the half width: 80 * 80 = 6400.
		hitWidthSquared = hitWidthHalf * hitWidthHalf;
		suctionBallMag = 0f;
		flySpeed = 0.4f;
	}

	public override void SetState(int newState)
	{
		base.SetState(newState);
		switch (currentState)
		{
		case STATE_PLAYER_HIT:
			break;
		case STATE_START_UP:
			break;
		}
	}

	/// <summary>
	/// Can be called repeatedly. The sprite sheet and both pools are created only on the first
	/// call, but every call marks all twelve pooled bosses deleted, which also releases any
	/// segments they own. It then loads the head and body pools that the setup step launches from.
	/// </summary>
	public static void StaticLoad()
	{
		if (spriteSheet == null)
		{
			spriteSheet = new SpriteSheet("data/levelobjs.png");
		}
		if (objListGame == null)
		{
			objListGame = new CatScorpBoss[6];
			for (int i = 0; i < objListGame.Length; i++)
			{
				objListGame[i] = new CatScorpBoss();
				objListGame[i].LoadContent();
			}
			objListEditor = new CatScorpBoss[6];
			for (int j = 0; j < objListEditor.Length; j++)
			{
				objListEditor[j] = new CatScorpBoss();
				objListEditor[j].LoadContent();
			}
		}
		objList = objListGame;
		for (int k = 0; k < objList.Length; k++)
		{
			objList[k].SetDeleted();
		}
		objList = objListEditor;
		for (int l = 0; l < objList.Length; l++)
		{
			objList[l].SetDeleted();
		}
		CatScorpHead.StaticLoad();
		CatScorpBody.StaticLoad();
	}

	/// <summary>
	/// Deletes and drops every segment before the base deletion runs. Both arrays are filled
	/// together in the setup step, so only bodySegments is checked for null.
	/// </summary>
	public override void SetDeleted()
	{
		if (bodySegments != null)
		{
			for (int i = 0; i < bodySegments.Length; i++)
			{
				if (bodySegments[i] != null)
				{
					bodySegments[i].SetDeleted();
					bodySegments[i] = null;
				}
			}
			bodySegments = null;
			for (int j = 0; j < bodySegmentsAttack.Length; j++)
			{
				if (bodySegmentsAttack[j] != null)
				{
					bodySegmentsAttack[j].SetDeleted();
					bodySegmentsAttack[j] = null;
				}
			}
			bodySegmentsAttack = null;
		}
		base.SetDeleted();
	}

	public override void LoadContent()
	{
		int cellUnit = 32;
		int animIndex = 0;
		// The cell is 3 by 2 units of 32, i.e. 96 by 64. It is drawn at scale 2 with the origin at
		// half width and zero height.
		cellWidth = cellUnit * 3;
		cellHeight = cellUnit * 2;
		anims[animIndex] = new SpriteAnim(spriteAnimShared[animIndex], animIndex, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(1104, 1344), 1, animTimePerFrame);
		PlayAnim(0, playSpeed);
		scale.set(2f);
		origin.set(0.5f, 0f);
	}

	/// <summary>
	/// Launches the first deleted slot for which GetNewPillBugObj returns a non-negative result.
	/// Returns null when every instance in the active pool is live or the level refuses each free
	/// one.
	/// </summary>
	public static CatScorpBoss LaunchObj(Vec2 newSpawnPos)
	{
		if (PigGameBase.editorActive)
		{
			objList = objListEditor;
		}
		else
		{
			objList = objListGame;
		}
		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(objList[i]) >= 0)
			{
				objList[i].Launch(newSpawnPos);
				return objList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Level-file variant: always uses the game pool, and LoadLevelData reads the spawn position
	/// into pos before Launch reuses it.
	/// </summary>
	public static CatScorpBoss LaunchObj(StringReader scanner, bool verbose)
	{
		objList = objListGame;
		for (int i = 0; i < objList.Length; i++)
		{
			if (objList[i].Deleted() && MidGame.CurrentLevel().GetNewPillBugObj(objList[i]) >= 0)
			{
				objList[i].LoadLevelData(scanner, verbose);
				objList[i].Launch(objList[i].pos);
				return objList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Resets a pooled instance for reuse with collision off, zero velocity and the setup-wait
	/// state, so the next Update builds the segments. kh, lastSpawnPos and oldVel all start from
	/// the launch position and velocity.
	/// </summary>
	public void Launch(Vec2 newPos)
	{
		specialAttribute = 20;
		Spawn();
		partType = -1;
		pos.set(newPos);
		angle = 0f;
		collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
		stuckInsideSameCount = 0;
		hadPlayerCollision = false;
		CollOn(newCollOn: false);
		vel.set(0f);
		SetState(STATE_SETUP_WAIT);
		kh.set(pos);
		lastSpawnPos.set(pos);
		oldVel.set(vel);
	}

	/// <summary>
	/// Builds one animation slot and stores its shared data back into the static table, so
	/// instances built later pass it into their SpriteAnim.
	/// </summary>
	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
		spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
	}

	/// <summary>
	/// Neither override lets the boss be eaten or damaged: both return false unconditionally.
	/// </summary>
	public override bool EatenByPig(Player newEaterPlayer)
	{
		return false;
	}

	public override bool DamageHit(DamageInfo damageInfo)
	{
		return false;
	}

	public override void Update(FrameTime frameTime)
	{
		// step is the scaled timestep for this frame; lm multiplies the raw step.
		float step = frameTime.GetStep() * lm;
		// In the editor, both the base update and the state machine are skipped, so segments are
		// never built there; only the collision rectangle is refreshed.
		if (!PigGameBase.editorActive)
		{
			base.Update(frameTime);
		}
		currentStateTime += step;
		if (PigGameBase.staticGame.LevelGameplayRunning())
		{
			// A frame without wall contact resets stuckInsideSameCount, while a contact only
			// clears the flag for the next frame. While the count is zero, kh and oldVel snapshot
			// this frame's position and velocity.
			if (!hadWallCollision)
			{
				stuckInsideSameCount = 0;
			}
			else
			{
				hadWallCollision = false;
			}
			hadPlayerCollision = false;
			if (stuckInsideSameCount == 0)
			{
				kh.set(pos);
				oldVel.set(vel);
			}
		}
		float speed = vel.length();
		if (!PigGameBase.editorActive)
		{
			switch (currentState)
			{
			case STATE_IDLE:
				// Idle only tracks the head's position, with the boss's own collision kept off.
				pos.set(bodySegments[0].pos);
				CollOn(newCollOn: false);
				break;
			case STATE_SETUP_WAIT:
			{
				// Brakes the current speed by lu while keeping its direction, before the chain is
				// built.
				speed = MathHelp.Decel(speed, step, lu);
				vel.normalize();
				vel.multiply(speed);
				int bodyCount = 4;
				int tailCount = 4;
				// 1 head + 4 body + 2 attack + 4 tail = 11 slots, filled in the order head, body,
				// tail, with the attack pair last.
				bodySegments = new CatScorpBase[1 + bodyCount + 2 + tailCount];
				bodySegmentsAttack = new CatScorpBase[2];
				int segIndex = 0;
				bodySegments[segIndex] = CatScorpHead.LaunchObj(pos);
				bodySegments[segIndex].bodySegmentLen = bodySegLen[segIndex];
				// Each segment is placed its index times its own length to the left of the boss.
				// The head (index 0) therefore sits on pos, and index 3, for example, sits 3 * 72
				// = 216 units left.
				PigGameObj.scrapVec1.set(-segIndex * bodySegLen[0], 0f);
				PigGameObj.scrapVec1.add(pos);
				bodySegments[segIndex].pos.set(PigGameObj.scrapVec1);
				bodySegments[segIndex].collOn = false;
				CatScorpHead catScorpHead = (CatScorpHead)bodySegments[segIndex];
				catScorpHead.catScorpBoss = this;
				segIndex++;
				for (int i = 0; i < bodyCount; i++)
				{
					bodySegments[segIndex + i] = CatScorpBody.LaunchObj(pos);
					bodySegments[segIndex + i].bodySegmentLen = bodySegLen[segIndex + i];
					PigGameObj.scrapVec1.set(-(segIndex + i) * bodySegLen[segIndex + i], 0f);
					PigGameObj.scrapVec1.add(pos);
					bodySegments[segIndex + i].pos.set(PigGameObj.scrapVec1);
					bodySegments[segIndex + i].PlayAnimSegment(i);
					bodySegments[segIndex + i].collOn = false;
					// Staggers each segment's animation time by 200 per index, giving body segment
					// 3 a start of 600.
					bodySegments[segIndex + i].partLeft.animTimeX = i * 200;
					bodySegments[segIndex + i].partLeft.animTimeY = i * 200;
				}
				segIndex += bodyCount;
				for (int j = 0; j < tailCount; j++)
				{
					bodySegments[segIndex + j] = CatScorpBody.LaunchObj(pos);
					// SetTail receives the tail position 0 to 3, while PlayAnimSegment continues
					// the numbering at 4 to 7 after the four body segments.
					bodySegments[segIndex + j].SetTail(j);
					bodySegments[segIndex + j].bodySegmentLen = bodySegLen[segIndex + j];
					PigGameObj.scrapVec1.set(-(segIndex + j) * bodySegLen[segIndex + j], 0f);
					PigGameObj.scrapVec1.add(pos);
					bodySegments[segIndex + j].pos.set(PigGameObj.scrapVec1);
					bodySegments[segIndex + j].PlayAnimSegment(j + 4);
					bodySegments[segIndex + j].collOn = false;
					bodySegments[segIndex + j].partLeft.animTimeX = j * 200;
					bodySegments[segIndex + j].partLeft.animTimeY = j * 200;
				}
				segIndex += tailCount;
				int attackCount = 2;
				for (int k = 0; k < attackCount; k++)
				{
					CatScorpBodyAttack catScorpBodyAttack = CatScorpBodyAttack.LaunchObj(pos);
					bodySegments[segIndex + k] = catScorpBodyAttack;
					bodySegments[segIndex + k].SetTail(k + 2);
					catScorpBodyAttack.SetCanAttack(canAttackSet: false);
					// With segIndex at 9 and attackCount 2, k = 0 and 1 read their length and
					// placement from indexes 7 and 8. Each attack segment therefore starts on a
					// tail segment: -7 * 72 = -504 and -8 * 104 = -832.
					bodySegments[segIndex + k].bodySegmentLen = bodySegLen[segIndex + k - attackCount];
					PigGameObj.scrapVec1.set(-(segIndex + k - attackCount) * bodySegLen[segIndex + k - attackCount], 0f);
					PigGameObj.scrapVec1.add(pos);
					bodySegments[segIndex + k].pos.set(PigGameObj.scrapVec1);
					bodySegments[segIndex + k].PlayAnimSegment(k + 8);
					bodySegments[segIndex + k].collOn = false;
					bodySegments[segIndex + k].partLeft.animTimeX = k * 200;
					bodySegments[segIndex + k].partLeft.animTimeY = k * 200;
					// Each attack segment is owned by the tail segment at index 7 or 8 and is
					// excluded from the regular draw pass.
					catScorpBodyAttack.ownerBodyPart = (CatScorpBody)bodySegments[segIndex + k - 2];
					bodySegments[segIndex + k].doesRegularDraw = false;
					bodySegmentsAttack[k] = bodySegments[segIndex + k];
				}
				// Links neighbours: nextSegment points one step toward the head and prevSegment
				// one step toward the tail, so the chain runs head, body, tail, then the two
				// attack segments. The loop stops before the last element, whose head link is set
				// just after it.
				for (int l = 0; l < bodySegments.Length - 1; l++)
				{
					bodySegments[l + 1].nextSegment = bodySegments[l];
					bodySegments[l].prevSegment = bodySegments[l + 1];
					bodySegments[l].headSegment = catScorpHead;
				}
				bodySegments[bodySegments.Length - 1].headSegment = catScorpHead;
				// Switching to idle means this branch runs once per launch.
				SetState(STATE_IDLE);
				WatchBounds();
				break;
			}
			}
		}
		collRect.FindCollRect(pos.x, pos.y, hitWidthHalf, hitHeightHalf);
		UpdateCollExtents();
	}

	public override void DrawJumpingCheck()
	{
		// Always forces drawing, because Draw returns early unless forceDrawn is set.
		ForceDraw();
	}

	public override void Draw()
	{
		if (!forceDrawn)
		{
			return;
		}
		// Shadows for every segment go first, tail to head, so no shadow covers a part. Regular
		// parts follow, tail to head, leaving the head on top. The attack segments, skipped by the
		// regular pass, are drawn last over everything, and drawComplete stops further calls from
		// repeating this until it is cleared.
		if (!drawComplete)
		{
			for (int i = bodySegments.Length - 1; i >= 0; i--)
			{
				bodySegments[i].DrawPartShadow();
			}
			for (int i = bodySegments.Length - 1; i >= 0; i--)
			{
				if (bodySegments[i].doesRegularDraw)
				{
					bodySegments[i].DrawPart();
				}
			}
			for (int i = bodySegmentsAttack.Length - 1; i >= 0; i--)
			{
				bodySegmentsAttack[i].DrawPart();
			}
			drawComplete = true;
		}
	}
}
