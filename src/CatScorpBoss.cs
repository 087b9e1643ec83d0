using System.IO;
using Rewired;
using UnityEngine;

/// <summary>
/// Boss controller that owns the head, body, tail and attack segments; it has no collision of its
/// own and, once assembled, just follows the head segment.
/// </summary>
public sealed class CatScorpBoss : CatScorpBase
{
	private static SpriteSheet spriteSheet = null;

	private static SpriteAnimShared[] spriteAnimShared = null;

	private static float acc = 0.0005f;

	private const int ANIMS_HEAD = 0;

	private const int ANIMS_MAX = 1;

	public const int objMax = 6;

	private static CatScorpBoss[] objList;

	private static CatScorpBoss[] objListGame;

	private static CatScorpBoss[] objListEditor;

	public float playSpeed = 0.4f;

	public CatScorpBase[] bodySegments;

	public CatScorpBase[] bodySegmentsAttack;

	public int[] bodySegLen = new int[] { 72, 72, 60, 72, 68, 64, 88, 104, 72 };

	public CatScorpBoss()
	{
		// Hit radius 80 is set here, but collision is switched off in Launch and again every frame
		// while in state 0.
		classType = 162;
		anims = new SpriteAnim[1];
		spriteAnimShared = new SpriteAnimShared[1];
		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = 80f;
		hitHeightHalf = hitWidthHalf;
		worldType = 1;
		hitWidthSquared = hitWidthHalf * hitWidthHalf;
		suctionBallMag = 0f;
		flySpeed = 0.4f;
	}

	public override void SetState(int newState)
	{
		base.SetState(newState);
		switch (currentState)
		{
		case 201:
			break;
		case 202:
			break;
		}
	}

	/// <summary>
	/// Builds two pools of 6 instances, one for gameplay and one for the editor, and on every call
	/// marks all of them deleted so no boss survives a level reload.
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
		// objList is left pointing at the editor pool; LaunchObj reassigns it before every use, so
		// the leftover value does not matter.
		objList = objListEditor;
		for (int l = 0; l < objList.Length; l++)
		{
			objList[l].SetDeleted();
		}
		// Head and body pools are reset with the boss, since the boss launches segments from them.
		CatScorpHead.StaticLoad();
		CatScorpBody.StaticLoad();
	}

	/// <summary>
	/// Segments are pooled objects shared with other bosses, so each one is returned to its pool
	/// and the reference cleared before the arrays are dropped.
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
			// bodySegmentsAttack is only touched inside the bodySegments check because both arrays
			// are created together in state 229.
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
		int num = 32;
		int num2 = 0;
		cellWidth = num * 3;
		cellHeight = num * 2;
		anims[num2] = new SpriteAnim(spriteAnimShared[num2], num2, newLooping: true, spriteSheet, cellWidth, cellHeight, 0, new Point(1104, 1344), 1, animTimePerFrame);
		PlayAnim(0, playSpeed);
		scale.set(2f);
		origin.set(0.5f, 0f);
	}

	/// <summary>
	/// Returns null when all 6 pooled bosses are in use or the level refuses another object;
	/// callers must handle null.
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
	/// Level-file path: always uses the game pool and spawns at the position read from the file.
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
		// State 229 defers segment creation to the first Update, when the level is running rather
		// than still loading.
		SetState(229);
		kh.set(pos);
		lastSpawnPos.set(pos);
		oldVel.set(vel);
	}

	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, spriteSheet, cellWidth, cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
		spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
	}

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
		// num is the scaled timestep for this frame; lm multiplies the raw step.
		float num = frameTime.GetStep() * lm;
		if (!PigGameBase.editorActive)
		{
			base.Update(frameTime);
		}
		currentStateTime += num;
		if (PigGameBase.staticGame.LevelGameplayRunning())
		{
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
		float num2 = vel.length();
		if (!PigGameBase.editorActive)
		{
			switch (currentState)
			{
			case 0:
				pos.set(bodySegments[0].pos);
				CollOn(newCollOn: false);
				break;
			case 229:
			{
				num2 = MathHelp.Decel(num2, num, lu);
				vel.normalize();
				vel.multiply(num2);
				int num3 = 4;
				int num4 = 4;
				// Layout is 1 head + 4 body + 2 attack + 4 tail = 11 entries; the two attack slots
				// come last in the array even though they are launched after the tail.
				bodySegments = new CatScorpBase[1 + num3 + 2 + num4];
				bodySegmentsAttack = new CatScorpBase[2];
				int num5 = 0;
				bodySegments[num5] = CatScorpHead.LaunchObj(pos);
				bodySegments[num5].bodySegmentLen = bodySegLen[num5];
				// Segments start in a line to the left of the spawn point: segment i sits at -i *
				// bodySegLen[i]. For example, body segment 2 starts 2 * 60 = 120 units left.
				PigGameObj.scrapVec1.set(-num5 * bodySegLen[0], 0f);
				PigGameObj.scrapVec1.add(pos);
				bodySegments[num5].pos.set(PigGameObj.scrapVec1);
				bodySegments[num5].collOn = false;
				CatScorpHead catScorpHead = (CatScorpHead)bodySegments[num5];
				catScorpHead.catScorpBoss = this;
				num5++;
				for (int i = 0; i < num3; i++)
				{
					bodySegments[num5 + i] = CatScorpBody.LaunchObj(pos);
					bodySegments[num5 + i].bodySegmentLen = bodySegLen[num5 + i];
					PigGameObj.scrapVec1.set(-(num5 + i) * bodySegLen[num5 + i], 0f);
					PigGameObj.scrapVec1.add(pos);
					bodySegments[num5 + i].pos.set(PigGameObj.scrapVec1);
					// Body segments use animation slots 0-3, tail segments use 4-7, and attack
					// parts use 8-9.
					bodySegments[num5 + i].PlayAnimSegment(i);
					bodySegments[num5 + i].collOn = false;
					// Staggering animation time by 200 per segment keeps neighbouring parts from
					// moving in lockstep.
					bodySegments[num5 + i].partLeft.animTimeX = i * 200;
					bodySegments[num5 + i].partLeft.animTimeY = i * 200;
				}
				num5 += num3;
				for (int j = 0; j < num4; j++)
				{
					bodySegments[num5 + j] = CatScorpBody.LaunchObj(pos);
					bodySegments[num5 + j].SetTail(j);
					bodySegments[num5 + j].bodySegmentLen = bodySegLen[num5 + j];
					PigGameObj.scrapVec1.set(-(num5 + j) * bodySegLen[num5 + j], 0f);
					PigGameObj.scrapVec1.add(pos);
					bodySegments[num5 + j].pos.set(PigGameObj.scrapVec1);
					bodySegments[num5 + j].PlayAnimSegment(j + 4);
					bodySegments[num5 + j].collOn = false;
					bodySegments[num5 + j].partLeft.animTimeX = j * 200;
					bodySegments[num5 + j].partLeft.animTimeY = j * 200;
				}
				num5 += num4;
				int num6 = 2;
				for (int k = 0; k < num6; k++)
				{
					CatScorpBodyAttack catScorpBodyAttack = CatScorpBodyAttack.LaunchObj(pos);
					bodySegments[num5 + k] = catScorpBodyAttack;
					bodySegments[num5 + k].SetTail(k + 2);
					catScorpBodyAttack.SetCanAttack(canAttackSet: false);
					// Attack parts copy the length and position of the two entries just before
					// them (the last two tail slots), so each one overlaps the tail piece it
					// belongs to.
					bodySegments[num5 + k].bodySegmentLen = bodySegLen[num5 + k - num6];
					PigGameObj.scrapVec1.set(-(num5 + k - num6) * bodySegLen[num5 + k - num6], 0f);
					PigGameObj.scrapVec1.add(pos);
					bodySegments[num5 + k].pos.set(PigGameObj.scrapVec1);
					bodySegments[num5 + k].PlayAnimSegment(k + 8);
					bodySegments[num5 + k].collOn = false;
					bodySegments[num5 + k].partLeft.animTimeX = k * 200;
					bodySegments[num5 + k].partLeft.animTimeY = k * 200;
					// ownerBodyPart is the segment two slots back, which is the tail segment this
					// attack part is drawn with.
					catScorpBodyAttack.ownerBodyPart = (CatScorpBody)bodySegments[num5 + k - 2];
					// Attack parts are skipped in the main draw loop and drawn last in Draw, so
					// they appear above the whole body.
					bodySegments[num5 + k].doesRegularDraw = false;
					bodySegmentsAttack[k] = bodySegments[num5 + k];
				}
				// Links the chain: nextSegment points toward the head and prevSegment toward the
				// tail. Every segment, including the last, gets headSegment set.
				for (int l = 0; l < bodySegments.Length - 1; l++)
				{
					bodySegments[l + 1].nextSegment = bodySegments[l];
					bodySegments[l].prevSegment = bodySegments[l + 1];
					bodySegments[l].headSegment = catScorpHead;
				}
				bodySegments[bodySegments.Length - 1].headSegment = catScorpHead;
				// State 0 from here on: the boss snaps to the head's position each frame.
				SetState(0);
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
		ForceDraw();
	}

	/// <summary>
	/// Draw order is back to front from the tail: first all shadows, then the body, then the attack
	/// parts, so no shadow lands on top of a body part.
	/// </summary>
	public override void Draw()
	{
		if (!forceDrawn)
		{
			return;
		}
		if (!drawComplete)
		{
			for (int num = bodySegments.Length - 1; num >= 0; num--)
			{
				bodySegments[num].DrawPartShadow();
			}
			for (int num2 = bodySegments.Length - 1; num2 >= 0; num2--)
			{
				if (bodySegments[num2].doesRegularDraw)
				{
					bodySegments[num2].DrawPart();
				}
			}
			for (int num3 = bodySegmentsAttack.Length - 1; num3 >= 0; num3--)
			{
				bodySegmentsAttack[num3].DrawPart();
			}
			drawComplete = true;
		}
	}
}
