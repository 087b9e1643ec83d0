/*
 * A tree-shaped wall block that drops balls when shaken. A damage hit carrying flag 34, or a bump
 * from a boosting player, calls ShakeTree. The first three shakes each release one group: two
 * balls of that group's type, thrown to mirrored points on either side of the tree. Before each
 * drop, CheckHitPos and setNewTargetPos move a landing point elsewhere if it is already crowded.
 * Instances come from two fixed pools, one for gameplay and one for the editor, and objList points
 * at whichever pool is currently selected. The static counters and searches read only that
 * selected pool.
 */
using System;
using UnityEngine;

public sealed class WallBallTree : WallBreakableBlock
{
	public WallBallTree()
	{
		this.animUpMax = WallBallTree.ANIMS_MAX;
		this.cellWidth = 48;
		this.cellHeight = 48;
		this.hitWidthHalf = 24f;
		this.hitHeightHalf = 24f;
		this.worldType = 8;
		this.breakable = true;
		this.cancelsBoostOnTouch = false;
		this.collFlags = 71;
		this.editorSinglePlacement = true;
	}

	public static void StaticLoad()
	{
		if (WallBallTree.spriteAnimSet == null)
		{
			WallBallTree.spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", WallBallTree.ANIMS_MAX, 48, 48);
			int frameWidth = 48;
			int frameHeight = frameWidth;
			// The four frames sit side by side on one row of the sheet, each 48 pixels wide.
			WallBallTree.spriteAnimSet.InitAnimData(WallBallTree.ANIMS_LEAVES_FULL, true, new Point(1792, 368), 1, frameWidth, frameHeight);
			WallBallTree.spriteAnimSet.InitAnimData(WallBallTree.ANIMS_LEAVES_MID, true, new Point(1840, 368), 1, frameWidth, frameHeight);
			WallBallTree.spriteAnimSet.InitAnimData(WallBallTree.ANIMS_LEAVES_SPARSE, true, new Point(1888, 368), 1, frameWidth, frameHeight);
			WallBallTree.spriteAnimSet.InitAnimData(WallBallTree.ANIMS_TREE, true, new Point(1936, 368), 1, frameWidth, frameHeight);
		}
		// Both pools are built once and then reused. Every later call only marks all of their
		// objects deleted, which frees every slot for the next level.
		if (WallBallTree.objListGame == null)
		{
			WallBallTree.objListGame = new WallBallTree[WallBallTree.objMax];
			for (int i = 0; i < WallBallTree.objListGame.Length; i++)
			{
				WallBallTree.objListGame[i] = new WallBallTree();
				WallBallTree.objListGame[i].LoadContent();
			}
			WallBallTree.objListEditor = new WallBallTree[WallBallTree.objMax];
			for (int j = 0; j < WallBallTree.objListEditor.Length; j++)
			{
				WallBallTree.objListEditor[j] = new WallBallTree();
				WallBallTree.objListEditor[j].LoadContent();
			}
		}
		WallBallTree.objList = WallBallTree.objListGame;
		for (int k = 0; k < WallBallTree.objList.Length; k++)
		{
			WallBallTree.objList[k].SetDeleted();
		}
		// This leaves objList pointing at the editor pool. LaunchObj selects the pool again before
		// it takes a slot.
		WallBallTree.objList = WallBallTree.objListEditor;
		for (int l = 0; l < WallBallTree.objList.Length; l++)
		{
			WallBallTree.objList[l].SetDeleted();
		}
	}

	/// <summary>
	/// Returns the index of the first live tree at or after currIndex that belongs to the current
	/// level and still has an undropped group of type 0 or 1. Returns -1 if there is none, so
	/// callers can loop by passing the last result plus one.
	/// </summary>
	public static int GetFirstBalls(int currIndex)
	{
		for (int i = currIndex; i < WallBallTree.objList.Length; i++)
		{
			if (WallBallTree.objList[i] != null && !WallBallTree.objList[i].Deleted() && WallBallTree.objList[i].currentLevel == MidGame.CurrentLevel())
			{
				for (int j = 0; j < 3; j++)
				{
					if (!WallBallTree.objList[i].ballDropped[j] && (WallBallTree.objList[i].ballTypes[j] == 0 || WallBallTree.objList[i].ballTypes[j] == 1))
					{
						return i;
					}
				}
			}
		}
		return -1;
	}

	/// <summary>
	/// Counts undropped groups whose type is 0 or 1 and multiplies by BALLS_PER_GROUP. Example:
	/// ballTypes {0,1,5} with group 0 already dropped leaves one group, so the result is 2.
	/// </summary>
	public override int GetBallCount()
	{
		int groupsLeft = 0;
		for (int i = 0; i < 3; i++)
		{
			if (this.ballTypes[i] == 0 || this.ballTypes[i] == 1)
			{
				if (!this.ballDropped[i])
				{
					groupsLeft++;
				}
			}
		}
		return groupsLeft * WallBallTree.BALLS_PER_GROUP;
	}

	/// <summary>
	/// Reduces the ball count to 0 or 1, so each tree counts at most once.
	/// </summary>
	public override int GetBallCountForArrow()
	{
		if (this.GetBallCount() >= 1)
		{
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// Sums GetBallCountForArrow over the live trees of the current level, which gives the number
	/// of trees that still hold type 0 or 1 balls.
	/// </summary>
	public static int ActiveYellowBallCount()
	{
		int treesWithBalls = 0;
		for (int i = 0; i < WallBallTree.objList.Length; i++)
		{
			if (WallBallTree.objList[i] != null && !WallBallTree.objList[i].Deleted() && WallBallTree.objList[i].currentLevel == MidGame.CurrentLevel())
			{
				treesWithBalls += WallBallTree.objList[i].GetBallCountForArrow();
			}
		}
		return treesWithBalls;
	}

	/// <summary>
	/// Returns the same total as summing GetBallCount over the live trees of the current level.
	/// </summary>
	public static int ActiveBallCount()
	{
		int groupsLeft = 0;
		for (int i = 0; i < WallBallTree.objList.Length; i++)
		{
			if (WallBallTree.objList[i] != null && !WallBallTree.objList[i].Deleted() && WallBallTree.objList[i].currentLevel == MidGame.CurrentLevel())
			{
				for (int j = 0; j < 3; j++)
				{
					if (WallBallTree.objList[i].ballTypes[j] == 0 || WallBallTree.objList[i].ballTypes[j] == 1)
					{
						if (!WallBallTree.objList[i].ballDropped[j])
						{
							groupsLeft++;
						}
					}
				}
			}
		}
		return groupsLeft * WallBallTree.BALLS_PER_GROUP;
	}

	/// <summary>
	/// The hit size set here is 16 times the scale of 2, which is 32. Launch later replaces it with
	/// 48.
	/// </summary>
	public override void LoadContent()
	{
		this.pos.x = 800f;
		this.pos.y = 800f;
		this.scale.set(2f);
		this.origin.set(0.5f);
		this.hitWidthHalf = 16f;
		this.hitHeightHalf = 16f;
		this.hitWidthHalf *= this.scale.x;
		this.hitHeightHalf *= this.scale.x;
	}

	/// <summary>
	/// Launch resets every per-use field, because pooled objects are reused across spawns. It must
	/// run after ballTypes is set, since the leaf and ball drawing reads ballTypes.
	/// </summary>
	public void Launch(Vec2 spawnPos)
	{
		this.Spawn();
		this.pos.set(spawnPos);
		this.oldPos.set(spawnPos);
		this.currentAnimation = WallBallTree.spriteAnimSet.NewAnimation(WallBallTree.ANIMS_TREE, this.animTimePerFrame, this.playSpeed);
		this.SetAnimFrame(WallBallTree.nextAnimFrame);
		// Sprite 1 is drawn as the shadow and sprite 0 as the tree itself (see Draw).
		this.currentAnimation.CreateSprites(2);
		this.currentAnimation.SetupSprite(0, false, this.origin, 0, this.pos, this.angle, this.scale, this.color);
		this.currentAnimation.SetupSprite(1, false, this.origin, 0, this.pos, this.angle, this.scale, this.color);
		this.animUpMax = WallBallTree.ANIMS_MAX;
		this.shakeSize = 0f;
		this.leafAnim = WallBallTree.spriteAnimSet.NewAnimation(WallBallTree.ANIMS_LEAVES_FULL, this.animTimePerFrame, this.playSpeed);
		// One sprite for each of the three leaf clumps that Draw places around the trunk.
		this.leafAnim.CreateSprites(3);
		this.leafAnim.SetupSprite(0, false, this.origin, 0, this.pos, this.angle, this.scale, this.color);
		this.leafAnim.SetupSprite(1, false, this.origin, 0, this.pos, this.angle, this.scale, this.color);
		this.leafAnim.SetupSprite(2, false, this.origin, 0, this.pos, this.angle, this.scale, this.color);
		this.leafAnim.Play(0, this.playSpeed);
		this.hitCount = 0;
		this.dropCount = 0;
		this.bumpTimer.readyUp();
		this.ballSpeedZ = 0f;
		this.ballPosZ = 0f;
		for (int i = 0; i < 3; i++)
		{
			this.ballDropped[i] = false;
		}
		for (int j = 0; j < this.altTarget.Length; j++)
		{
			// An x of -1 marks an alternative target as unset. DropBalls checks for this value.
			this.altTarget[j].set(-1f);
			this.useAltTarget[j] = false;
		}
		// noneHit starts true. CheckHitPos sets it to false only when a landing spot is crowded.
		this.noneHit = true;
		this.extraSparseAnim = WallBallTree.spriteAnimSet.NewAnimation(WallBallTree.ANIMS_LEAVES_SPARSE, this.animTimePerFrame, this.playSpeed);
		this.extraSparseAnim.CreateSprites(3);
		this.extraSparseAnim.SetupSprite(0, false, this.origin, 0, this.pos, this.angle, this.scale, this.color);
		this.extraSparseAnim.SetupSprite(1, false, this.origin, 0, this.pos, this.angle, this.scale, this.color);
		this.extraSparseAnim.SetupSprite(2, false, this.origin, 0, this.pos, this.angle, this.scale, this.color);
		this.SetState(WallBallTree.STATE_IDLE);
		this.cellWidth = 48;
		this.cellHeight = 48;
		// The hit area is set to the full 48-pixel cell size after the LoadContent values are
		// overwritten. The collision rectangle is then rebuilt from it.
		this.hitWidthHalf = (float)this.cellWidth;
		this.hitHeightHalf = (float)this.cellHeight;
		this.collRect.FindCollRect(this.pos.x, this.pos.y, this.hitWidthHalf, this.hitHeightHalf);
		this.UpdateCollExtents();
	}

	/// <summary>
	/// Takes the first deleted slot that the current level also accepts. If no slot is taken, it
	/// reports through CouldntGetNewObj and returns null.
	/// </summary>
	public static WallBallTree LaunchObj(Vec2 spawnPos)
	{
		if (PigGameBase.editorActive)
		{
			WallBallTree.objList = WallBallTree.objListEditor;
		}
		else
		{
			WallBallTree.objList = WallBallTree.objListGame;
		}
		for (int i = 0; i < WallBallTree.objList.Length; i++)
		{
			if (WallBallTree.objList[i].Deleted() && MidGame.CurrentLevel().GetNewWallObj(WallBallTree.objList[i]) >= 0)
			{
				WallBallTree.objList[i].Launch(spawnPos);
				return WallBallTree.objList[i];
			}
		}
		PigGameObj.CouldntGetNewObj();
		return null;
	}

	/// <summary>
	/// Level loading always fills the game pool. LoadLevelData sets pos and the three ball types
	/// before Launch runs, so Launch spawns the tree at its saved position.
	/// </summary>
	public static WallBallTree LaunchObj(System.IO.StringReader scanner, bool verbose)
	{
		WallBallTree.objList = WallBallTree.objListGame;
		for (int i = 0; i < WallBallTree.objList.Length; i++)
		{
			if (WallBallTree.objList[i].Deleted() && MidGame.CurrentLevel().GetNewWallObj(WallBallTree.objList[i]) >= 0)
			{
				WallBallTree.objList[i].hasBalls = false;
				WallBallTree.objList[i].LoadLevelData(scanner, verbose);
				WallBallTree.objList[i].Launch(WallBallTree.objList[i].pos);
				return WallBallTree.objList[i];
			}
		}
		PigGameObj.CouldntGetNewObj();
		return null;
	}

	/// <summary>
	/// Only hits with positive damage that carry damage flag 34 shake the tree. Falling leaves are
	/// drawn only when a new shake actually starts.
	/// </summary>
	public override bool DamageHit(DamageInfo damageInfo)
	{
		bool result = false;
		if (damageInfo.damageAmount > 0 && damageInfo.HasDamage(34))
		{
			result = this.ShakeTree();
			if (result)
			{
				this.DrawFallingLeaves(this.pos);
			}
		}
		return result;
	}

	/// <summary>
	/// Does nothing while the tree is already shaking. After three hits, a shake still starts but
	/// drops nothing. hitCount is incremented before SetState, because SetState drops a group only
	/// while dropCount &lt; hitCount. Example: on the first hit, hitCount goes from 0 to 1 and
	/// SetState calls DropBalls(0).
	/// </summary>
	private bool ShakeTree()
	{
		if (this.currentState != WallBallTree.STATE_SHAKING)
		{
			if (this.hitCount < 3)
			{
				this.TestLandingPos();
				this.DropLeaves(this.hitCount);
				this.startBallKnockup();
				this.hitCount++;
			}
			this.SetState(WallBallTree.STATE_SHAKING);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Checks both landing points of the group about to drop: pos plus its offset, then pos minus
	/// its offset. A null result with noneHit false means the spot is crowded, so another target is
	/// picked and that ball's alternative target is switched on.
	/// </summary>
	public void TestLandingPos()
	{
		PigGameObj.scrapDrawVec1.set(this.pos.x + this.ballDropOffset[this.hitCount].x, this.pos.y + this.ballDropOffset[this.hitCount].y);
		if (this.CheckHitPos(PigGameObj.scrapDrawVec1, this.hitCount) == null && !this.noneHit)
		{
			this.noneHit = true;
			this.setNewTargetPos(0, this.hitCount);
			this.useAltTarget[0] = true;
		}
		PigGameObj.scrapDrawVec1.set(this.pos.x - this.ballDropOffset[this.hitCount].x, this.pos.y - this.ballDropOffset[this.hitCount].y);
		if (this.CheckHitPos(PigGameObj.scrapDrawVec1, this.hitCount) == null && !this.noneHit)
		{
			this.noneHit = true;
			this.setNewTargetPos(1, this.hitCount);
			this.useAltTarget[1] = true;
		}
	}

	/// <summary>
	/// Looks for up to BLOCKS_HIT_CHECK matching wall objects within 16 units of posToTest. The
	/// result is null with noneHit false if more than MAX_TOLERABLE are found or any sits exactly
	/// on the point. It is null with noneHit true if none are found. Otherwise it is their average
	/// position. That average is returned in the shared scrapDrawVec1, which is the same vector
	/// callers pass in, so it is overwritten by the next use.
	/// </summary>
	public Vec2 CheckHitPos(Vec2 posToTest, int passedCount)
	{
		PigGameObj[] nearbyObjs = MidGame.CurrentLevel().CircleHitWallObjsReturnGivenNumber(posToTest, 16f, WallBallTree.BALL_COLL_FLAGS, this.ballTypes[passedCount] + EDITOBJ_MATCH_OFFSET, -1, -1, -1, WallBallTree.BLOCKS_HIT_CHECK);
		int nearbyCount = 0;
		for (int i = 0; i < WallBallTree.BLOCKS_HIT_CHECK; i++)
		{
			if (nearbyObjs[i] != null)
			{
				// An exact overlap jumps the count to MAX_TOLERABLE, and the increment below
				// pushes it to 3. A single object sitting on the point therefore counts as
				// crowded.
				if (nearbyObjs[i].pos.x == posToTest.x && nearbyObjs[i].pos.y == posToTest.y)
				{
					nearbyCount = WallBallTree.MAX_TOLERABLE;
				}
				nearbyCount++;
			}
			else
			{
				// Setting i past the limit ends the loop at the first empty entry, so only leading
				// non-null results are counted.
				i = WallBallTree.BLOCKS_HIT_CHECK;
			}
		}
		if (nearbyCount > WallBallTree.MAX_TOLERABLE)
		{
			this.noneHit = false;
			return null;
		}
		float sumX = 0f;
		float sumY = 0f;
		for (int j = 0; j < nearbyCount; j++)
		{
			sumX += nearbyObjs[j].pos.x;
			sumY += nearbyObjs[j].pos.y;
		}
		if (sumX == 0f && sumY == 0f)
		{
			this.noneHit = true;
			return null;
		}
		sumX /= (float)nearbyCount;
		sumY /= (float)nearbyCount;
		PigGameObj.scrapDrawVec1.set(sumX, sumY);
		return PigGameObj.scrapDrawVec1;
	}

	/// <summary>
	/// Tries the offsets after passedCount, wrapping to 0, for at most three tries. Example:
	/// passedCount 2 tries index 0, then 1, then 2. The plus side is tried first, and the minus
	/// side only if the plus side is crowded. If all three tries fail, altTarget stays at -1 and
	/// DropBalls falls back to the normal offset. Matching uses the ball type at hitCount.
	/// </summary>
	public void setNewTargetPos(int zeroOrOne, int passedCount)
	{
		int offsetIndex = passedCount + 1;
		for (int i = 0; i < 3; i++)
		{
			bool plusSideFree = true;
			bool minusSideFree = true;
			if (offsetIndex >= 3)
			{
				offsetIndex = 0;
			}
			PigGameObj.scrapDrawVec1.set(this.pos.x + this.ballDropOffset[offsetIndex].x, this.pos.y + this.ballDropOffset[offsetIndex].y);
			if (this.CheckHitPos(PigGameObj.scrapDrawVec1, this.hitCount) == null && !this.noneHit)
			{
				this.noneHit = true;
				plusSideFree = false;
				PigGameObj.scrapDrawVec1.set(this.pos.x - this.ballDropOffset[offsetIndex].x, this.pos.y - this.ballDropOffset[offsetIndex].y);
				if (this.CheckHitPos(PigGameObj.scrapDrawVec1, this.hitCount) == null && !this.noneHit)
				{
					this.noneHit = true;
					minusSideFree = false;
				}
			}
			if (plusSideFree)
			{
				// Adding zeroOrOne to both coordinates puts ball 1's target one unit away from
				// ball 0's when they choose the same point.
				this.altTarget[zeroOrOne].set(this.pos.x + this.ballDropOffset[offsetIndex].x + (float)zeroOrOne, this.pos.y + this.ballDropOffset[offsetIndex].y + (float)zeroOrOne);
				return;
			}
			if (minusSideFree)
			{
				this.altTarget[zeroOrOne].set(this.pos.x - this.ballDropOffset[offsetIndex].x + (float)zeroOrOne, this.pos.y - this.ballDropOffset[offsetIndex].y + (float)zeroOrOne);
				return;
			}
			offsetIndex++;
		}
	}

	/// <summary>
	/// Spawns the group's two balls at the tree's position and makes each one jump to its landing
	/// point. Ball 0 goes to pos plus the offset and ball 1 to pos minus the offset, unless an
	/// alternative target was set. Each alternative target is used once and then cleared.
	/// </summary>
	public void DropBalls(int dropGroup)
	{
		if (this.OnScreen())
		{
			PigGameObj.PlaySoundRand(MidGame.TREE_HIT_SOUND1, 2);
		}
		if (this.useAltTarget[0])
		{
			if (this.altTarget[0].x == -1f)
			{
				PigGameObj.scrapDrawVec1.set(this.pos.x + this.ballDropOffset[dropGroup].x, this.pos.y + this.ballDropOffset[dropGroup].y);
			}
			else
			{
				PigGameObj.scrapDrawVec1.set(this.altTarget[0].x, this.altTarget[0].y);
			}
			this.altTarget[0].set(-1f);
			this.useAltTarget[0] = false;
		}
		else
		{
			PigGameObj.scrapDrawVec1.set(this.pos.x + this.ballDropOffset[dropGroup].x, this.pos.y + this.ballDropOffset[dropGroup].y);
		}
		// Only the first entry of the returned array is used, and one ball is requested per call.
		BallObj ballObj = WallSpaceBigBlock.SpawnOtherBalls(this.pos, 0f, null, false, -1, this, 1, this.ballTypes[dropGroup], false)[0];
		ballObj.hadWallCollision = true;
		ballObj.AddToMovingList();
		ballObj.StartJumpEndPos(this.pos, PigGameObj.scrapDrawVec1);
		if (this.useAltTarget[1])
		{
			if (this.altTarget[1].x == -1f)
			{
				PigGameObj.scrapDrawVec1.set(this.pos.x - this.ballDropOffset[dropGroup].x, this.pos.y - this.ballDropOffset[dropGroup].y);
			}
			else
			{
				PigGameObj.scrapDrawVec1.set(this.altTarget[1].x, this.altTarget[1].y);
			}
			this.altTarget[1].set(-1f);
			this.useAltTarget[1] = false;
		}
		else
		{
			PigGameObj.scrapDrawVec1.set(this.pos.x - this.ballDropOffset[dropGroup].x, this.pos.y - this.ballDropOffset[dropGroup].y);
		}
		ballObj = WallSpaceBigBlock.SpawnOtherBalls(this.pos, 0f, null, false, -1, this, 1, this.ballTypes[dropGroup], false)[0];
		ballObj.hadWallCollision = true;
		ballObj.AddToMovingList();
		ballObj.StartJumpEndPos(this.pos, PigGameObj.scrapDrawVec1);
		// Marking the group dropped removes it from GetBallCount and the other ball searches.
		this.ballDropped[dropGroup] = true;
	}

	/// <summary>
	/// Reports true while the tree is live. Nothing else happens here.
	/// </summary>
	protected override bool Explode(DamageInfo damageInfo)
	{
		return !this.deleted;
	}

	/// <summary>
	/// Needs a boosting attack with speed above 0.2 while the tree is not already shaking. It
	/// always returns false.
	/// </summary>
	public override bool PlayerBumped(Player bumpPlayer)
	{
		if (bumpPlayer.IsBoostingAttack() && bumpPlayer.GetVelocity().length() > 0.2f && this.currentState != WallBallTree.STATE_SHAKING)
		{
			this.ShakeTree();
			this.DrawFallingLeaves(this.pos);
			bumpPlayer.CrashedBlock(this.goodCrash);
			this.bumpTimer.reset();
			// Only this method raises shakeSize after Launch has zeroed it, so only bumps make the
			// sprite wobble.
			this.shakeSize = 13f;
			this.totalTime = 0f;
			PigGameObj.scrapVec1.set(bumpPlayer.pos);
			PigGameObj.scrapVec1.subtract(this.pos);
			this.shakeSide = true;
			// The wobble runs along x when the player is offset more horizontally than vertically,
			// and along y otherwise.
			if (Mathf.Abs(PigGameObj.scrapVec1.x) > Mathf.Abs(PigGameObj.scrapVec1.y))
			{
				this.shakePos.set(this.shakeSize, 0f);
			}
			else
			{
				this.shakeSide = false;
				this.shakePos.set(0f, this.shakeSize);
			}
		}
		return false;
	}

	/// <summary>
	/// When the tree enters the shaking state, it drops any pending group and advances the leaves.
	/// With hitCount at 1 or 2, the value passed to Play matches ANIMS_LEAVES_MID or
	/// ANIMS_LEAVES_SPARSE. At 3, the leaves stop.
	/// </summary>
	public override void SetState(int newState)
	{
		base.SetState(newState);
		this.currentState = newState;
		this.currentStateTime = 0f;
		int state = this.currentState;
		if (state != WallBallTree.STATE_IDLE)
		{
			if (state == WallBallTree.STATE_SHAKING)
			{
				if (this.dropCount < this.hitCount)
				{
					this.DropBalls(this.dropCount);
				}
				if (this.hitCount < 3)
				{
					this.leafAnim.Play(this.hitCount, this.playSpeed);
				}
				else
				{
					this.leafAnim.StopAnim();
				}
			}
		}
	}

	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
		// All timers below advance by the frame step scaled by lm. They advance only while level
		// gameplay is running.
		float scaledStep = frameTime.GetStep() * this.lm;
		if (MidGame.staticMidGame.LevelGameplayRunning())
		{
			this.currentStateTime += scaledStep;
			this.extraSparseAnim.Update(frameTime);
			this.bumpTimer.update(scaledStep);
			this.leafDropTimer.update(scaledStep);
			this.leafAnim.Update(frameTime);
			if (this.shakeSize > 0f)
			{
				this.totalTime += scaledStep;
				if (this.shakeSide)
				{
					// A sine wave with a shrinking amplitude. Example: from 13, a loss of 0.006
					// per step unit reaches zero after about 2167 units.
					this.shakePos.set(this.shakeSize * Mathf.Sin(1.2f * this.totalTime), 0f);
				}
				else
				{
					this.shakePos.set(0f, this.shakeSize * Mathf.Sin(1.2f * this.totalTime));
				}
				this.shakeSize -= scaledStep * this.shakeSpeed;
			}
			switch (this.currentState)
			{
			case WallBallTree.STATE_IDLE:
				break;
			case WallBallTree.STATE_SHAKING:
				this.updateBallPosZ(scaledStep);
				if (this.leafDropTimer.isReady() && this.hitCount < 3)
				{
					this.leafDropTimer.reset();
					this.DrawFallingLeaves(this.pos);
				}
				// After bumpTime (300), the dropped group is counted and the tree returns to idle,
				// which allows the next shake.
				if (this.currentStateTime >= this.bumpTime && this.dropCount < this.hitCount)
				{
					this.dropCount++;
				}
				if (this.currentStateTime >= this.bumpTime)
				{
					this.SetState(WallBallTree.STATE_IDLE);
					return;
				}
				break;
			default:
				return;
			}
		}
	}

	/// <summary>
	/// Fills the shared FxInfoPack and launches two leaf particles spread 120 units around a point
	/// 32 above targetPos. It is skipped at the lowest particle setting.
	/// </summary>
	private void DrawFallingLeaves(Vec2 targetPos)
	{
		if (MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST)
		{
			FxInfoPack.staticPack.Clear();
			FxInfoPack.staticPack.startPos.set(targetPos.x, targetPos.y - 32f);
			FxInfoPack.staticPack.spawnRangeX = 120f;
			FxInfoPack.staticPack.spawnRangeY = 120f;
			FxInfoPack.staticPack.speedAdd = 0.2f;
			FxInfoPack.staticPack.speedMin = 0.1f;
			FxInfoPack.staticPack.acc.set(0f, 2E-05f);
			FxInfoPack.staticPack.decelSpeed = 0.001f;
			FxInfoPack.staticPack.decelWaitTime = 250f;
			FxInfoPack.staticPack.decelActiveTime = 250f;
			FxInfoPack.staticPack.launchAngleRange = 360f;
			FxInfoPack.staticPack.spinSpeedAdd = 0f;
			FxInfoPack.staticPack.spinSpeedMin = 0f;
			FxInfoPack.staticPack.newIdleAnimIndex = 63;
			FxInfoPack.staticPack.newLoopingAnim = true;
			FxInfoPack.staticPack.randomizeFrame = true;
			FxInfoPack.staticPack.newAlpha = 1f;
			FxInfoPack.staticPack.endAlpha = 0f;
			FxInfoPack.staticPack.startScale = 4f;
			FxInfoPack.staticPack.endScale = 4f;
			FxInfoPack.staticPack.lifetime = 3000f;
			FxChunksGeneral.LaunchGroupSpread(2);
		}
	}

	/// <summary>
	/// Emits one particle from each of the three leaf clump positions that Draw uses. Their image
	/// index rises with passedCount. It is skipped unless particles are set above
	/// PARTICLE_OPTION_SOME.
	/// </summary>
	private void DropLeaves(int passedCount)
	{
		if (MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME)
		{
			int leafCount = 3;
			for (int i = 0; i < leafCount; i++)
			{
				FxInfoPack.staticPack.Clear();
				switch (i)
				{
				case 0:
					FxInfoPack.staticPack.startPos.set(this.pos.x + 12f, this.pos.y - 60f);
					break;
				case 1:
					FxInfoPack.staticPack.startPos.set(this.pos.x - 16f, this.pos.y - 36f);
					break;
				case 2:
					FxInfoPack.staticPack.startPos.set(this.pos.x + 12f, this.pos.y - 12f);
					break;
				default:
					FxInfoPack.staticPack.startPos.set(this.pos.x, this.pos.y - 32f);
					break;
				}
				FxInfoPack.staticPack.spawnRangeX = 0f;
				FxInfoPack.staticPack.spawnRangeY = 0f;
				FxInfoPack.staticPack.speedAdd = 0.01f;
				FxInfoPack.staticPack.speedMin = 0.07f;
				FxInfoPack.staticPack.decelSpeed = 0.00003f;
				FxInfoPack.staticPack.velLaunchAngle = 90f;
				FxInfoPack.staticPack.launchAngleRange = 10f;
				FxInfoPack.staticPack.newIdleAnimIndex = 7 + passedCount;
				FxInfoPack.staticPack.newLoopingAnim = false;
				FxInfoPack.staticPack.randomizeFrame = false;
				FxInfoPack.staticPack.newAlpha = 1f;
				FxInfoPack.staticPack.endAlpha = 0f;
				FxInfoPack.staticPack.startScale = this.scale.x;
				FxInfoPack.staticPack.endScale = 1.4f * this.scale.x;
				FxInfoPack.staticPack.SetScaleY(this.scale.x, 0f);
				FxInfoPack.staticPack.lifetime = 4000f;
				FxChunksGeneralBig.LaunchGroupSpread(1);
			}
		}
	}

	/// <summary>
	/// Starts a vertical arc at speed 0.4. With acceleration -0.00042, it peaks at about 0.16 /
	/// 0.00084, which is roughly 190 units, after about 952 step units.
	/// </summary>
	public void startBallKnockup()
	{
		this.ballSpeedZ = WallBallTree.ballSpeedZStart;
		this.ballPosZ = 0f;
	}

	public void updateBallPosZ(float timestep)
	{
		this.ballSpeedZ += this.ballAccZ * timestep;
		this.ballPosZ += this.ballSpeedZ * timestep;
		if (this.ballPosZ < -10f)
		{
			// The height is clamped at -10, so the fall stops there.
			this.ballPosZ = -10f;
		}
	}

	/// <summary>
	/// In the editor, all six balls are previewed at a quarter of their drop offsets and raised 36
	/// units. The second ball of each pair mirrors only x.
	/// </summary>
	public override void EditorDraw()
	{
		base.DrawSpriteAnimationCamera(0, this.currentAnimation);
		if (this.Alpha() == 1f)
		{
			for (int i = 0; i < 3; i++)
			{
				PigGameObj.scrapDrawVec1.set(this.pos.x + this.ballDropOffset[i].x * WallBallTree.IN_TREE_OFFSET, this.pos.y + this.ballDropOffset[i].y * WallBallTree.IN_TREE_OFFSET - 36f);
				BallSpawner.DrawOutside(this.ballTypes[i], PigGameObj.scrapDrawVec1, 0f);
				PigGameObj.scrapDrawVec1.set(this.pos.x - this.ballDropOffset[i].x * WallBallTree.IN_TREE_OFFSET, this.pos.y + this.ballDropOffset[i].y * WallBallTree.IN_TREE_OFFSET - 36f);
				BallSpawner.DrawOutside(this.ballTypes[i], PigGameObj.scrapDrawVec1, 0f);
			}
		}
	}

	public override void Draw()
	{
		// The shake offset is added to pos only for drawing and is undone at the end. Collision
		// keeps using the real position, and the offset does not build up across frames.
		this.oldPos.set(this.pos);
		if (this.shakeSize > 0f)
		{
			this.pos.add(this.shakePos);
		}
		base.DrawSpriteAnimationCameraShadow(1, this.currentAnimation, PigGameObj.shadowOfsHigh);
		base.DrawSpriteAnimationCamera(0, this.currentAnimation);
		base.DrawDecals();
		if (this.leafAnim.playing)
		{
			PigGameObj.scrapVec1.set(this.pos.x + 12f, this.pos.y - 60f);
			this.leafAnim.Draw(0, PigGameObj.scrapVec1, this.angle, this.origin, this.scale, this.color);
			PigGameObj.scrapVec1.set(this.pos.x - 16f, this.pos.y - 36f);
			this.leafAnim.Draw(1, PigGameObj.scrapVec1, this.angle, this.origin, this.scale, this.color);
			PigGameObj.scrapVec1.set(this.pos.x + 12f, this.pos.y - 12f);
			this.leafAnim.Draw(2, PigGameObj.scrapVec1, this.angle, this.origin, this.scale, this.color);
			// Previews the next group's two balls inside the canopy at a quarter of the drop
			// offset.
			if (this.hitCount < 3)
			{
				PigGameObj.scrapDrawVec1.set(this.pos.x + this.ballDropOffset[this.hitCount].x * WallBallTree.IN_TREE_OFFSET, this.pos.y + this.ballDropOffset[this.hitCount].y * WallBallTree.IN_TREE_OFFSET - 36f);
				BallSpawner.DrawOutside(this.ballTypes[this.hitCount], PigGameObj.scrapDrawVec1, 0f);
				PigGameObj.scrapDrawVec1.set(this.pos.x - this.ballDropOffset[this.hitCount].x * WallBallTree.IN_TREE_OFFSET, this.pos.y - this.ballDropOffset[this.hitCount].y * WallBallTree.IN_TREE_OFFSET - 36f);
				BallSpawner.DrawOutside(this.ballTypes[this.hitCount], PigGameObj.scrapDrawVec1, 0f);
			}
			// Extra sparse clumps are drawn at 0.4 alpha unless the leaf animation has already
			// reached the sparse frame.
			if (this.leafAnim.AnimIndex() != WallBallTree.ANIMS_LEAVES_SPARSE)
			{
				PigGameObj.scrapVec1.set(this.pos.x - 12f, this.pos.y - 20f);
				this.extraSparseAnim.Draw(0, PigGameObj.scrapVec1, this.angle, this.origin, this.scale, this.Red(), this.Green(), this.Blue(), 0.4f);
				PigGameObj.scrapVec1.set(this.pos.x + 16f, this.pos.y - 36f);
				this.extraSparseAnim.Draw(1, PigGameObj.scrapVec1, this.angle, this.origin, this.scale, this.Red(), this.Green(), this.Blue(), 0.4f);
				PigGameObj.scrapVec1.set(this.pos.x - 12f, this.pos.y - 52f);
				this.extraSparseAnim.Draw(2, PigGameObj.scrapVec1, this.angle, this.origin, this.scale, this.Red(), this.Green(), this.Blue(), 0.4f);
			}
		}
		this.pos.set(this.oldPos);
	}

	/// <summary>
	/// Writes a label and a value for each of the three ball types, after the base data.
	/// LoadLevelData reads them back in the same order.
	/// </summary>
	public override string SaveEditorData(string saveStr, bool verbose)
	{
		saveStr = base.SaveEditorData(saveStr, verbose);
		int editorNameIndex = 0;
		for (int i = 0; i < 3; i++)
		{
			saveStr = PigGameObj.SaveVerbose(saveStr, WallBallTree.editorNames[editorNameIndex], verbose);
			saveStr = EditObj.saveValue(saveStr, this.ballTypes[i]);
			editorNameIndex++;
		}
		return saveStr;
	}

	public override void LoadLevelData(System.IO.StringReader scanner, bool verbose)
	{
		base.LoadLevelData(scanner, verbose);
		for (int i = 0; i < 3; i++)
		{
			PigGameObj.LoadVerbose(scanner, verbose);
			this.ballTypes[i] = PigGameObj.LoadInt(scanner);
		}
	}

	/// <summary>
	/// Adds three integer fields at the shared PigGameObj.infoIndex and advances it each time.
	/// These buttons are later addressed through the fixed indexes in EDITOR_BALL_TYPE.
	/// </summary>
	public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
	{
		int editorNameIndex = 0;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, WallBallTree.editorNames[editorNameIndex], PigGameObj.infoIndex);
		editorNameIndex++;
		PigGameObj.infoIndex++;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, WallBallTree.editorNames[editorNameIndex], PigGameObj.infoIndex);
		editorNameIndex++;
		PigGameObj.infoIndex++;
		infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, WallBallTree.editorNames[editorNameIndex], PigGameObj.infoIndex);
		editorNameIndex++;
		PigGameObj.infoIndex++;
		return infoButtons;
	}

	/// <summary>
	/// A ball type of -1 is labelled " No balls". Any other value gets the name from BallSpawner.
	/// </summary>
	private void SetupDetails(EditorButtonBase[] infoButtons, int ballNum, int _BALL_TYPE)
	{
		EditorButtonInput editorButtonInput = (EditorButtonInput)infoButtons[_BALL_TYPE];
		if (ballNum == -1)
		{
			editorButtonInput.AddToButtonName(" No balls");
			return;
		}
		string ballString = BallSpawner.GetBallString(ballNum);
		editorButtonInput.AddToButtonName(" " + ballString);
	}

	public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
	{
		for (int i = 0; i < 3; i++)
		{
			this.SetupDetails(infoButtons, this.ballTypes[i], this.EDITOR_BALL_TYPE[i]);
			PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[this.EDITOR_BALL_TYPE[i]], this.ballTypes[i]);
		}
	}

	/// <summary>
	/// Clamps the entered value to the range -1 to 32 and flags the info button for refresh when it
	/// clamps. Example: 40 becomes 32. The value is stored in the slot whose button index matches
	/// functionNumber. An index that matches no slot changes nothing.
	/// </summary>
	public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
	{
		int maxBallType = 32;
		int i = inputButton.GetInt();
		if (i < -1)
		{
			i = -1;
			PigGameObj.updateInfoButton = true;
		}
		else if (i > maxBallType)
		{
			i = maxBallType;
			PigGameObj.updateInfoButton = true;
		}
		for (int j = 0; j < 3; j++)
		{
			if (functionNumber == this.EDITOR_BALL_TYPE[j])
			{
				this.ballTypes[j] = i;
				return;
			}
		}
	}

	/// <summary>
	/// Copies only the editable settings. Shake, hit and drop state are set again by Launch.
	/// </summary>
	public override void Copy(PigGameObj src)
	{
		base.Copy(src);
		WallBallTree wallBallTree = (WallBallTree)src;
		this.hasBalls = wallBallTree.hasBalls;
		for (int i = 0; i < 3; i++)
		{
			this.ballTypes[i] = wallBallTree.ballTypes[i];
		}
	}

	private static SpriteAnimationSet spriteAnimSet;

	protected static int ANIMS_LEAVES_FULL = 0;

	protected static int ANIMS_LEAVES_MID = 1;

	protected static int ANIMS_LEAVES_SPARSE = 2;

	protected static int ANIMS_TREE = 3;

	protected static int ANIMS_MAX = 4;

	private static int nextAnimFrame = 0;

	/// <summary>
	/// Size of each of the two pools.
	/// </summary>
	private const int objMax = 1800;

	/// <summary>
	/// Points at either objListGame or objListEditor. Every static count and search reads whichever
	/// pool it points at.
	/// </summary>
	public static WallBallTree[] objList;

	private static WallBallTree[] objListGame;

	private static WallBallTree[] objListEditor;

	private SpriteAnimation leafAnim;

	private SpriteAnimation extraSparseAnim;

	public const int STATE_IDLE = 0;

	public const int STATE_SHAKING = 1;

	/// <summary>
	/// Restarted on each bump.
	/// </summary>
	private DelayTimer bumpTimer = new DelayTimer(500f);

	/// <summary>
	/// Length of one shake in step units. A new shake cannot start before it ends.
	/// </summary>
	private float bumpTime = 300f;

	private static float minShakeTime = 350f;

	private float shakeSpeed = 0.006f;

	private float shakeSize = 15f;

	private Vec2 shakePos = new Vec2();

	private Vec2 oldPos = new Vec2();

	private float totalTime;

	private bool shakeSide;

	/// <summary>
	/// Number of shakes that have started a drop, from 0 to 3. It also selects the current group.
	/// </summary>
	private int hitCount;

	/// <summary>
	/// Number of groups whose shake has finished. SetState drops group dropCount while it trails
	/// hitCount.
	/// </summary>
	private int dropCount;

	public int[] ballTypes = new int[3];

	private bool[] ballDropped = new bool[3];

	public float playSpeed = 0.041666668f;

	private DelayTimer leafDropTimer = new DelayTimer(100f);

	/// <summary>
	/// One offset per group. Each group's two balls land at pos plus and pos minus this offset.
	/// </summary>
	private Vec2[] ballDropOffset = new Vec2[]
	{
		new Vec2(96f, -128f),
		new Vec2(128f, 0f),
		new Vec2(96f, 128f)
	};

	public const int HIT_MAX = 3;

	private const int BALLS_PER_GROUP = 2;

	private float ballSpeedZ;

	private float ballPosZ;

	private float ballAccZ = -0.00042f;

	private static float ballSpeedZStart = 0.4f;

	private const int BALL_COLL_FLAGS = 132;

	private const int BLOCKS_HIT_CHECK = 4;

	/// <summary>
	/// CheckHitPos treats more than this many nearby objects as a crowded landing spot.
	/// </summary>
	private const int MAX_TOLERABLE = 2;

	/// <summary>
	/// One alternative landing point for each ball of a group. An x of -1 means unset.
	/// </summary>
	private Vec2[] altTarget = new Vec2[]
	{
		new Vec2(-1f),
		new Vec2(-1f)
	};

	private bool[] useAltTarget = new bool[2];

	private bool noneHit = true;

	private const float IN_TREE_OFFSET = 0.25f;

	/// <summary>
	/// Info-box button indexes for ball types 1 to 3, in slot order.
	/// </summary>
	public readonly int[] EDITOR_BALL_TYPE = new int[]
	{
		8,
		9,
		10
	};

	private static string[] editorNames = new string[]
	{
		"Ball Type 1",
		"Ball Type 2",
		"Ball Type 3"
	};
}
