/*
 * Runs a block-breaking mode. FinalLevelPrep counts the breakable objects of five kinds in the
 * current level, fixes that count as the original goal, and picks the start icon from the kinds
 * present. Each testWinConditions call recounts the live blocks into levelGoal and countdownValue.
 * When none remain, it sorts players by breaks and either ends the level or, if the top two tie,
 * turns on the tie breaker and spawns the firstBlocks one after another. CountLiveBlocks also
 * rebuilds the polarity cat lists that FindTargetSpecific uses to steer computer pigs, and
 * CheckToBoost boosts a pig that faces its target.
 */
using UnityEngine;

public sealed class GameModeSpaceBlock : GameMode
{
	/// <summary>
	/// Block count taken once in FinalLevelPrep; it stays fixed as the denominator of
	/// getPlayerScoreLerp while levelGoal falls.
	/// </summary>
	private int originalLevelGoal;

	/// <summary>
	/// Per-kind tallies, zeroed and refilled by every CountLiveBlocks call; GetHudSpriteInternal
	/// reads them.
	/// </summary>
	private int spaceCrates;

	private int luckyCats;

	private int polarityCats;

	private int beerSteins;

	private int bubbleBlocks;

	/// <summary>
	/// Tie-breaker blocks; SpawnBlock spawns them in index order and acts only on a non-null slot.
	/// </summary>
	public PigGameObj[] firstBlocks = new PigGameObj[4];

	private HudSprite hudSpriteUse;

	/// <summary>
	/// Count of firstBlocks spawned so far; reset() sets it to 0, and so does SpawnBlock once all
	/// four are deleted.
	/// </summary>
	private int numSpawns;

	private static float closeBoxDistSquared = 22500f;

	/// <summary>
	/// Polarity cats with goodCrash set, found by the last CountLiveBlocks, packed from index 0 up
	/// to goodCatCurrent.
	/// </summary>
	private WallPolarityCatBreak[] goodCatList = new WallPolarityCatBreak[1800];

	private int goodCatCurrent;

	/// <summary>
	/// Polarity cats without goodCrash, packed the same way as goodCatList.
	/// </summary>
	private WallPolarityCatBreak[] badCatList = new WallPolarityCatBreak[1800];

	private int badCatCurrent;

	public GameModeSpaceBlock(int _levelGoal) : base(_levelGoal)
	{
		this.goalType = LevelObj.GOAL_BREAK_SPACE_BLOCK;
		this.iconRotates = false;
		this.scoreName = "Breaks";
		// slot goes back to 0 before each tuning array, so each array gets exactly its first two
		// entries.
		int slot = 0;
		this.newTargetTimeStart[slot] = 3000f;
		slot++;
		this.newTargetTimeStart[slot] = 100f;
		slot++;
		slot = 0;
		this.newRevengeCheck[slot] = 0.001f;
		slot++;
		this.newRevengeCheck[slot] = 0.05f;
		slot++;
		slot = 0;
		this.newBoostChanceStart[slot] = 0f;
		slot++;
		this.newBoostChanceStart[slot] = 1f;
		slot++;
		slot = 0;
		this.newBoostTimeStart[slot] = 2500f;
		slot++;
		this.newBoostTimeStart[slot] = 1500f;
		slot++;
		this.intermediatePerpendicularAddMag = 0.5f;
	}

	public override int getLevelGoalHud()
	{
		// Shows the live block count that testWinConditions keeps refreshing, not the original
		// goal.
		return this.levelGoal;
	}

	public override void reset()
	{
		// Clears spawn progress and the icon; hudSpriteUse stays null until FinalLevelPrep picks
		// one.
		this.numSpawns = 0;
		this.hudSpriteUse = null;
		base.reset();
	}

	/// <summary>
	/// Counts objects that are non-null, not deleted and in the current level across the five
	/// static lists, and returns the total while filling the per-kind tallies and both cat lists.
	/// </summary>
	private int CountLiveBlocks()
	{
		int result = 0;
		this.spaceCrates = 0;
		this.luckyCats = 0;
		this.polarityCats = 0;
		this.beerSteins = 0;
		this.bubbleBlocks = 0;
		LevelObj levelObj = MidGame.CurrentLevel();
		for (int i = 0; i < WallSpaceBreakBlock.objList.Length; i++)
		{
			if (WallSpaceBreakBlock.objList[i] != null && !WallSpaceBreakBlock.objList[i].Deleted() && WallSpaceBreakBlock.objList[i].currentLevel == levelObj)
			{
				result++;
				this.spaceCrates++;
			}
		}
		for (int j = 0; j < WallLuckyCatBreak.objList.Length; j++)
		{
			if (WallLuckyCatBreak.objList[j] != null && !WallLuckyCatBreak.objList[j].Deleted() && WallLuckyCatBreak.objList[j].currentLevel == levelObj)
			{
				result++;
				this.luckyCats++;
			}
		}
		// Only the slots used last time are cleared, because slots past the old counts are already
		// null.
		for (int k = 0; k < this.goodCatCurrent; k++)
		{
			this.goodCatList[k] = null;
		}
		for (int l = 0; l < this.badCatCurrent; l++)
		{
			this.badCatList[l] = null;
		}
		this.goodCatCurrent = 0;
		this.badCatCurrent = 0;
		for (int m = 0; m < WallPolarityCatBreak.objList.Length; m++)
		{
			WallPolarityCatBreak wallPolarityCatBreak = WallPolarityCatBreak.objList[m];
			if (wallPolarityCatBreak != null && !wallPolarityCatBreak.Deleted() && wallPolarityCatBreak.currentLevel == levelObj)
			{
				result++;
				this.polarityCats++;
				// Each live polarity cat goes into exactly one of the two lists, depending on
				// goodCrash.
				if (wallPolarityCatBreak.goodCrash)
				{
					this.goodCatList[this.goodCatCurrent] = wallPolarityCatBreak;
					this.goodCatCurrent++;
				}
				else
				{
					this.badCatList[this.badCatCurrent] = wallPolarityCatBreak;
					this.badCatCurrent++;
				}
			}
		}
		for (int n = 0; n < WallSteinBlock.objList.Length; n++)
		{
			if (WallSteinBlock.objList[n] != null && !WallSteinBlock.objList[n].Deleted() && WallSteinBlock.objList[n].currentLevel == levelObj)
			{
				result++;
				this.beerSteins++;
			}
		}
		for (int num = 0; num < WallBubbleBlock.objList.Length; num++)
		{
			if (WallBubbleBlock.objList[num] != null && !WallBubbleBlock.objList[num].Deleted() && WallBubbleBlock.objList[num].currentLevel == levelObj)
			{
				result++;
				this.bubbleBlocks++;
			}
		}
		return result;
	}

	/// <summary>
	/// Icon priority is stein, then polarity cat, then lucky cat, else space block; a level with 3
	/// crates and 1 lucky cat shows the lucky cat, and bubble blocks never change the choice.
	/// </summary>
	private HudSprite GetHudSpriteInternal()
	{
		if (this.beerSteins > 0)
		{
			return HudObj.hudBeerStein;
		}
		if (this.polarityCats > 0)
		{
			return HudObj.hudPolarityCat;
		}
		if (this.luckyCats > 0)
		{
			return HudObj.hudLuckyCat;
		}
		return HudObj.hudSpaceBlock;
	}

	public override void FinalLevelPrep()
	{
		// Wipes every slot of both lists before the first count, so the later partial clears in
		// CountLiveBlocks can rely on the unused slots being null.
		for (int i = 0; i < this.goodCatList.Length; i++)
		{
			this.goodCatList[i] = null;
			this.badCatList[i] = null;
		}
		this.goodCatCurrent = 0;
		this.badCatCurrent = 0;
		this.originalLevelGoal = this.CountLiveBlocks();
		// Must follow CountLiveBlocks, because the icon choice reads the tallies that the count
		// just set.
		this.hudSpriteUse = this.GetHudSpriteInternal();
		this.levelGoal = this.originalLevelGoal;
		base.FinalLevelPrep();
	}

	public override void assembleBeginningMessage(FontDrawer drawer)
	{
		drawer.Clear();
		drawer.AppendLocal("GAME_MODE_SPACE_BREAK");
	}

	public override HudSprite getBeginGameIcon()
	{
		return this.hudSpriteUse;
	}

	public override void testWinConditions()
	{
		MidGame midGame = MidGame.staticMidGame;
		// Recounted every call, so a break lowers both the HUD goal and the countdown on the next
		// test.
		this.levelGoal = this.CountLiveBlocks();
		this.countdownValue = this.levelGoal;
		if (this.levelGoal == 0)
		{
			this.SortMostBreaks(1000);
			// The top two sorted break totals are compared; if they are equal, the level goes on
			// with spawned blocks instead of ending.
			if (this.playerWinAmount[0] == this.playerWinAmount[1])
			{
				this.tieBreakerActive = true;
				for (int i = 0; i < 4; i++)
				{
					this.SpawnBlock();
				}
			}
			else
			{
				midGame.LevelGoalReached(this.playerWinIndex);
			}
		}
	}

	public void SpawnBlock()
	{
		// After all four slots are spawned and every one is deleted, the counter rewinds so a
		// later tie can spawn them again.
		if (this.numSpawns == 4)
		{
			int deletedCount = 0;
			for (int i = 0; i < 4; i++)
			{
				if (this.firstBlocks[i].Deleted())
				{
					deletedCount++;
				}
			}
			if (deletedCount == 4)
			{
				this.numSpawns = 0;
			}
		}
		// Each call spawns at most one block: it puts a flash at the block's position, then spawns
		// it and turns its collision on.
		if (this.numSpawns < 4 && this.firstBlocks[this.numSpawns] != null)
		{
			// staticPack is shared, so it is cleared and fully set up just before
			// LaunchGroupSpread reads it.
			FxInfoPack.staticPack.Clear();
			FxInfoPack.staticPack.startPos.set(this.firstBlocks[this.numSpawns].pos);
			FxInfoPack.staticPack.newIdleAnimIndex = 0;
			FxInfoPack.staticPack.newLoopingAnim = false;
			FxInfoPack.staticPack.startScale = 4f;
			FxInfoPack.staticPack.endScale = 4f;
			FlashObj.LaunchGroupSpread(1);
			this.firstBlocks[this.numSpawns].Spawn();
			this.firstBlocks[this.numSpawns].CollOn(true);
			this.numSpawns++;
		}
	}

	public override int getPlayerScore(Player player)
	{
		return player.breakCount;
	}

	public override float getPlayerScoreLerp(Player player)
	{
		// Breaks over the original count; for example, 6 breaks of 20 blocks gives 0.3.
		return (float)player.breakCount / (float)this.originalLevelGoal;
	}

	public override void FindTargetSpecific(Player thisPlayer)
	{
		// Pig type 2 picks the furthest object of each kind and then holds its target for three
		// times newTargetTime. Other pigs pick the closest crate first and fall back to the
		// furthest object of each later kind. Both search crates, lucky cats, good polarity cats,
		// steins and bubbles, in that order.
		if (thisPlayer.pigType == 2)
		{
			thisPlayer.targetObj = MidGame.CurrentLevel().GetObjFurthest(WallSpaceBreakBlock.objList, thisPlayer.pos, MidGame.CurrentLevel());
			if (thisPlayer.targetObj == null)
			{
				thisPlayer.targetObj = MidGame.CurrentLevel().GetObjFurthest(WallLuckyCatBreak.objList, thisPlayer.pos, MidGame.CurrentLevel());
			}
			if (thisPlayer.targetObj == null)
			{
				thisPlayer.targetObj = MidGame.CurrentLevel().GetObjFurthest(this.goodCatList, thisPlayer.pos, MidGame.CurrentLevel());
			}
			if (thisPlayer.targetObj == null)
			{
				thisPlayer.targetObj = MidGame.CurrentLevel().GetObjFurthest(WallSteinBlock.objList, thisPlayer.pos, MidGame.CurrentLevel());
			}
			if (thisPlayer.targetObj == null)
			{
				thisPlayer.targetObj = MidGame.CurrentLevel().GetObjFurthest(WallBubbleBlock.objList, thisPlayer.pos, MidGame.CurrentLevel());
			}
			if (thisPlayer.targetObj != null)
			{
				thisPlayer.newTargetTimer = 3f * thisPlayer.newTargetTime;
			}
		}
		else
		{
			thisPlayer.targetObj = LevelObj.GetObjClosest(WallSpaceBreakBlock.objList, thisPlayer.pos, MidGame.CurrentLevel());
			if (thisPlayer.targetObj == null)
			{
				thisPlayer.targetObj = MidGame.CurrentLevel().GetObjFurthest(WallLuckyCatBreak.objList, thisPlayer.pos, MidGame.CurrentLevel());
			}
			if (thisPlayer.targetObj == null)
			{
				thisPlayer.targetObj = MidGame.CurrentLevel().GetObjFurthest(this.goodCatList, thisPlayer.pos, MidGame.CurrentLevel());
			}
			if (thisPlayer.targetObj == null)
			{
				thisPlayer.targetObj = MidGame.CurrentLevel().GetObjFurthest(WallSteinBlock.objList, thisPlayer.pos, MidGame.CurrentLevel());
			}
			if (thisPlayer.targetObj == null)
			{
				thisPlayer.targetObj = MidGame.CurrentLevel().GetObjFurthest(WallBubbleBlock.objList, thisPlayer.pos, MidGame.CurrentLevel());
			}
		}
	}

	public override void CheckToBoost(Player thisPlayer, float timestep)
	{
		if (!thisPlayer.IsBoosting())
		{
			// scrapVec1 is the unit facing vector, and scrapVec2 becomes the direction to
			// primaryTargetPos; both are shared static scratch vectors.
			MathHelp.AngToVector(thisPlayer.angle, PigGameObj.scrapVec1);
			PigGameObj.scrapVec2.set(thisPlayer.primaryTargetPos);
			PigGameObj.scrapVec2.subtract(thisPlayer.pos);
			// Skipped when the pig sits on its target, so a zero vector is never normalized.
			if (!PigGameObj.scrapVec2.isZero())
			{
				float distSquared = PigGameObj.scrapVec2.length2();
				PigGameObj.scrapVec2.normalize();
				float facingDot = PigGameObj.scrapVec2.dot(PigGameObj.scrapVec1);
				// Boosts only when facing within about 8 degrees of the target; the distance in
				// distSquared is worked out but not used in the decision.
				if (facingDot > 0.99f)
				{
					thisPlayer.newBoostTimer = thisPlayer.newBoostTime;
					thisPlayer.StartBoost();
				}
			}
		}
	}
}
