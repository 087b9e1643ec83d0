/*
 * Runs the floor-scrub mode, where the goal is the number of live FloorTilesBarf objects in the
 * current level rather than the constructor value. FinalLevelPrep stores the starting count for
 * the score fraction, and each win check recounts. At zero the player with most scrubs wins, while
 * a tie in the first two sorted amounts respawns blocks from firstBlocks. CPU players carrying a
 * ball head for a tile, otherwise for a kind 828 ball, and boost only when close to and facing
 * their target.
 */
using UnityEngine;

public sealed class GameModeScrubFloor : GameMode
{
    /// <summary>
    /// The boost range is kept squared: 150 units.
    /// </summary>
    private static float closeBoxDistSquared = 22500f;
    private int originalLevelGoal;
    private int numSpawns;
    /// <summary>
    /// Up to four blocks that SpawnBlock brings back in index order. This class never assigns the
    /// entries.
    /// </summary>
    public PigGameObj[] firstBlocks = new PigGameObj[4];

    public GameModeScrubFloor(int _levelGoal) : base(_levelGoal)
    {
        this.goalType = LevelObj.GOAL_SCRUB_FLOOR;
        this.iconRotates = false;
        this.scoreName = "Scrubs";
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
        // Returns the live tile count from the last win check, not a time.
        return this.levelGoal;
    }

    public override void reset()
    {
        // The spawn counter is cleared before the base reset so respawning starts again from slot
        // 0.
        this.numSpawns = 0;
        base.reset();
    }

    private int CountLiveBlocks()
    {
        int liveCount = 0;
        LevelObj levelObj = MidGame.CurrentLevel();
        for (int i = 0; i < FloorTilesBarf.objList.Length; i++)
        {
            // Counts non-null, undeleted tiles of the current level only; tiles belonging to other
            // levels in the shared list are ignored.
            if (FloorTilesBarf.objList[i] != null && !FloorTilesBarf.objList[i].Deleted() && FloorTilesBarf.objList[i].currentLevel == levelObj)
            {
                liveCount++;
            }
        }
        return liveCount;
    }

    public override void FinalLevelPrep()
    {
        // The starting count is kept separately because every win check overwrites levelGoal.
        this.originalLevelGoal = this.CountLiveBlocks();
        this.levelGoal = this.originalLevelGoal;
        base.FinalLevelPrep();
    }

    public override void assembleBeginningMessage(FontDrawer drawer)
    {
        drawer.Clear();
        drawer.AppendLocal("GAME_MODE_SCRUB_FLOOR");
    }

    public override HudSprite getBeginGameIcon()
    {
        return HudObj.hudScrubFloor;
    }

    public override void testWinConditions()
    {
        MidGame staticMidGame = MidGame.staticMidGame;
        this.levelGoal = this.CountLiveBlocks();
        this.countdownValue = this.levelGoal;
        if (this.levelGoal == 0)
        {
            this.SortMostScrubs(1000);
            // On a tie, four SpawnBlock calls bring blocks back so the count is no longer 0 and
            // play continues.
            if (this.playerWinAmount[0] == this.playerWinAmount[1])
            {
                this.tieBreakerActive = true;
                for (int i = 0; i < 4; i++)
                {
                    this.SpawnBlock();
                }
                return;
            }
            staticMidGame.LevelGoalReached(this.playerWinIndex);
        }
    }

    public void SpawnBlock()
    {
        // After all four slots are used, the cycle restarts only once all four first blocks are
        // deleted again. If just 3 of 4 are deleted, numSpawns stays 4 and the call spawns
        // nothing.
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
        if (this.numSpawns < 4 && this.firstBlocks[this.numSpawns] != null)
        {
            // A flash at scale 4 plays at the block's position, then the block is respawned with
            // collision turned on.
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
        return player.scrubCount;
    }

    public override float getPlayerScoreLerp(Player player)
    {
        // This divides by the count frozen at FinalLevelPrep, so 5 scrubs with 20 starting tiles
        // give 0.25 even as tiles vanish.
        return (float)player.scrubCount / (float)this.originalLevelGoal;
    }

    public override void FindTargetSpecific(Player thisPlayer)
    {
        if (thisPlayer.ballCapturedObj != null)
        {
            PigGameObj pigGameObj = LevelObj.GetObjClosest(FloorTilesBarf.objList, thisPlayer.pos, MidGame.CurrentLevel());
            // When LevelObj.closeObj2 is set, a random value above 0.7 (about 30% of the time)
            // sends the carrier there instead of the nearest tile.
            if (LevelObj.closeObj2 != null && (float)CalnoLioBase.Rand.NextDouble() > 0.7f)
            {
                pigGameObj = LevelObj.closeObj2;
            }
            thisPlayer.SetNewTarget(pigGameObj, 6);
            return;
        }
        // This searches from the shared scratch vector, not the player's position.
        thisPlayer.SetNewTarget(MidGame.CurrentLevel().GetBallClosest(PigGameObj.scrapVec1, false, 828), 2);
    }

    public override void CheckToBoost(Player thisPlayer, float timestep)
    {
        if (!thisPlayer.IsBoosting())
        {
            // The facing vector from the player's angle is compared with the unit direction to the
            // target. A dot above 0.99 means within about 8 degrees.
            MathHelp.AngToVector(thisPlayer.angle, PigGameObj.scrapVec1);
            PigGameObj.scrapVec2.set(thisPlayer.primaryTargetPos);
            PigGameObj.scrapVec2.subtract(thisPlayer.pos);
            if (!PigGameObj.scrapVec2.isZero())
            {
                float distSquared = PigGameObj.scrapVec2.length2();
                if (distSquared < GameModeScrubFloor.closeBoxDistSquared)
                {
                    PigGameObj.scrapVec2.normalize();
                    float facingDot = PigGameObj.scrapVec2.dot(PigGameObj.scrapVec1);
                    if (facingDot > 0.99f)
                    {
                        // Boosting here ignores newBoostChance and the countdown; the timer is
                        // only refilled.
                        thisPlayer.newBoostTimer = thisPlayer.newBoostTime;
                        thisPlayer.StartBoost();
                    }
                }
            }
        }
    }
}
