/*
 * Runs the race mode: the first live player in list order whose race count reaches levelGoal
 * triggers SortMostRaces and the level goal. CPU players aim past the next AI node for their
 * player number. They boost on a fixed timer with a chance of newBoostChance. The constructor
 * turns revenge checks off in both slots and gives boost chances of 0 and 1.
 */
using UnityEngine;

public sealed class GameModeRace : GameMode
{
    public GameModeRace(int _levelGoal) : base(_levelGoal)
    {
        this.goalType = LevelObj.GOAL_RACE;
        this.iconRotates = false;
        this.intermediatePerpendicularMag = 0f;
        int slot = 0;
        this.newTargetTimeStart[slot] = 5000f;
        slot++;
        this.newTargetTimeStart[slot] = 100f;
        slot++;
        slot = 0;
        this.newRevengeCheck[slot] = 0f;
        slot++;
        this.newRevengeCheck[slot] = 0f;
        slot++;
        slot = 0;
        this.newBoostChanceStart[slot] = 0f;
        slot++;
        this.newBoostChanceStart[slot] = 1f;
        slot++;
        slot = 0;
        this.newBoostTimeStart[slot] = 2500f;
        slot++;
        this.newBoostTimeStart[slot] = 100f;
        slot++;
    }

    public override HudSprite getBeginGameIcon()
    {
        return HudObj.hudRace;
    }

    public override void Update(FrameTime frameTime)
    {
        base.Update(frameTime);
    }

    public override void testWinConditions()
    {
        MidGame staticMidGame = MidGame.staticMidGame;
        Player[] playerList = staticMidGame.playerList;
        int leaderRaceCount = 0;
        for (int i = 0; i < playerList.Length; i++)
        {
            Player player = playerList[i];
            if (player != null && player.CollOn() && !player.Deleted())
            {
                if (player.raceCount > leaderRaceCount)
                {
                    leaderRaceCount = player.raceCount;
                }
                if (player.raceCount >= this.levelGoal)
                {
                    this.SortMostRaces(this.levelGoal);
                    staticMidGame.LevelGoalReached(this.playerWinIndex);
                    return;
                }
            }
        }
        // Example: a goal of 3 with the leader on 1 gives 2. On a win the method returns before
        // this line, so the countdown keeps its last value.
        this.countdownValue = this.levelGoal - leaderRaceCount;
    }

    public override void assembleBeginningMessage(FontDrawer drawer)
    {
        drawer.Clear();
        drawer.AppendLocal("GAME_MODE_RACE");
    }

    public override int getPlayerScore(Player player)
    {
        return player.RaceCount();
    }

    public override float getPlayerScoreLerp(Player player)
    {
        return (float)player.RaceCount() / (float)this.levelGoal;
    }

    public override void FindTargetSpecific(Player thisPlayer)
    {
        RaceLinkNode raceLinkNode = RaceTeamNode.FindNextAINode(thisPlayer.playerNum);
        PigGameObj.scrapVec1.set(raceLinkNode.pos);
        // The unit direction from player to node is scaled to 60 and added to the node position.
        // The target therefore lies 60 beyond the node along the approach line, so the player
        // drives through the node.
        PigGameObj.scrapVec1.subtract(thisPlayer.pos);
        PigGameObj.scrapVec1.normalize();
        PigGameObj.scrapVec1.multiply(60f);
        thisPlayer.primaryTargetPos.set(raceLinkNode.pos);
        thisPlayer.primaryTargetPos.add(PigGameObj.scrapVec1);
        thisPlayer.targetObjValid = true;
    }

    public override void CheckToBoost(Player thisPlayer, float timestep)
    {
        // The timer counts down on every call. Only when the player is not boosting and the timer
        // is below zero is it refilled and one random roll made, so a chance of 0.5 boosts on
        // about half the rolls.
        thisPlayer.newBoostTimer -= timestep;
        if (!thisPlayer.IsBoosting() && thisPlayer.newBoostTimer < 0f)
        {
            thisPlayer.newBoostTimer = thisPlayer.newBoostTime;
            if (CalnoLioBase.Rand.NextDouble() < (double)thisPlayer.newBoostChance)
            {
                thisPlayer.StartBoost();
            }
        }
    }
}
