/*
 * Runs the sandwich mode, where a player wins on reaching levelGoal full sandwiches.
 * testWinConditions keeps the countdown at the goal minus the leader's count. A CPU player with no
 * live carried object picks its closest plate from objListGame, then the closest part matching
 * that plate's sandwichPartHas. A carrier instead targets its closest plate from objList at
 * priority 6. BallOnWrongTarget does nothing here.
 */
using UnityEngine;

public sealed class GameModeSandwich : GameMode
{
    public GameModeSandwich(int _levelGoal) : base(_levelGoal)
    {
        this.scoreName = "Sammich Parts";
        this.goalType = LevelObj.GOAL_SANDWICH;
        this.iconRotates = false;
        int slot = 0;
        this.newTargetTimeStart[slot] = 5000f;
        slot++;
        this.newTargetTimeStart[slot] = 100f;
        slot++;
        this.spitReminder = true;
    }

    public override HudSprite getBeginGameIcon()
    {
        return HudObj.hudSandwich;
    }

    public override void Update(FrameTime frameTime)
    {
        base.Update(frameTime);
    }

    public override void testWinConditions()
    {
        MidGame staticMidGame = MidGame.staticMidGame;
        Player[] playerList = staticMidGame.playerList;
        int leaderSandwichCount = 0;
        for (int i = 0; i < playerList.Length; i++)
        {
            Player player = playerList[i];
            if (player != null && player.CollOn() && !player.Deleted())
            {
                if (player.sandwichFullCount > leaderSandwichCount)
                {
                    leaderSandwichCount = player.sandwichFullCount;
                }
                if (player.sandwichFullCount >= this.levelGoal)
                {
                    // The sort is given a fixed 10000 instead of levelGoal.
                    this.SortMostSandwiches(10000);
                    staticMidGame.LevelGoalReached(this.playerWinIndex);
                    return;
                }
            }
        }
        this.countdownValue = this.levelGoal - leaderSandwichCount;
    }

    public override void assembleBeginningMessage(FontDrawer drawer)
    {
        drawer.Clear();
        // The goal is passed as the format argument, so the message can include the number needed.
        drawer.AppendFormatLocal("GAME_MODE_SANDWICH", new object[]
        {
            this.levelGoal
        });
    }

    public override int getPlayerScore(Player player)
    {
        return player.SandwichFullCount();
    }

    public override float getPlayerScoreLerp(Player player)
    {
        return (float)player.SandwichFullCount() / (float)this.levelGoal;
    }

    public override void FindTargetSpecific(Player thisPlayer)
    {
        if (thisPlayer.ballCapturedObj == null || thisPlayer.ballCapturedObj.Deleted())
        {
            thisPlayer.SetNewTarget(SandwichPlate.GetObjClosest(SandwichPlate.objListGame, thisPlayer.pos, thisPlayer.playerNum), 1);
            // If targetPlate is set after the plate call, the target is replaced by the closest
            // part for that plate. Otherwise the plate stays the target.
            if (thisPlayer.targetPlate != null)
            {
                thisPlayer.SetNewTarget(SandwichPart.GetObjClosest(SandwichPart.objList, thisPlayer.pos, thisPlayer.targetPlate.sandwichPartHas), 1);
                return;
            }
        }
        else
        {
            thisPlayer.SetNewTarget(SandwichPlate.GetObjClosest(SandwichPlate.objList, thisPlayer.pos, thisPlayer.playerNum), 6);
        }
    }

    public override void BallOnWrongTarget(Player playerObj, PigGameObj testObj)
    {
    }
}
