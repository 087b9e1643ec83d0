/*
 * Runs a timed sandwich round. The constructor multiplies levelGoal by 1000 to match play time (30
 * becomes 30000). Update adds the medal step outside the intro, and once play time passes the
 * goal, SortMostSandwiches decides the winner. Scores are sandwich part counts measured against
 * levelGoalDefault. AI targeting matches the untimed sandwich mode, and BallOnWrongTarget makes
 * CPU players spit on their own plate.
 */
using UnityEngine;

public sealed class GameModeSandwichTimed : GameMode
{
    private float totalPlayTime;

    public GameModeSandwichTimed(int _levelGoal) : base(_levelGoal * 1000)
    {
        this.scoreName = "Sammich Parts";
        this.timedLevel = true;
        this.goalType = LevelObj.GOAL_SANDWICH_TIMER;
        this.spitReminder = true;
    }

    public override HudSprite getBeginGameIcon()
    {
        return HudObj.hudClock;
    }

    public override void Update(FrameTime frameTime)
    {
        base.Update(frameTime);
        if (!MidGame.CurrentLevel().inIntro)
        {
            this.totalPlayTime += frameTime.GetStepMedal();
        }
    }

    public override void testWinConditions()
    {
        MidGame staticMidGame = MidGame.staticMidGame;
        // The cast truncates, so 2500 left shows as 2 here while getLevelGoalHud rounds it up to
        // 3. Past the goal this value goes negative.
        this.countdownValue = (int)(((float)this.levelGoal - this.totalPlayTime) / 1000f);
        if (this.totalPlayTime > (float)this.levelGoal)
        {
            this.SortMostSandwiches(this.levelGoal);
            staticMidGame.LevelGoalReached(this.playerWinIndex);
        }
    }

    public override void assembleBeginningMessage(FontDrawer drawer)
    {
        drawer.Clear();
        drawer.AppendLocal("GAME_MODE_SANDWICH_TIMED");
    }

    public override int getPlayerScore(Player player)
    {
        return player.SandwichPartCount();
    }

    public override float getPlayerScoreLerp(Player player)
    {
        // Capped at 1: with a default goal of 10, 12 parts give 1 and 4 parts give 0.4.
        if (player.SandwichPartCount() > this.levelGoalDefault)
        {
            return 1f;
        }
        return (float)player.SandwichPartCount() / (float)this.levelGoalDefault;
    }

    public override int getLevelGoalHud()
    {
        if ((float)this.levelGoal < this.totalPlayTime)
        {
            return 0;
        }
        return (int)Mathf.Ceil(((float)this.levelGoal - this.totalPlayTime) / 1000f);
    }

    public override int getLevelGoalTime()
    {
        return this.levelGoal;
    }

    public override void reset()
    {
        // Only the elapsed time is cleared, so the countdown restarts at the full goal.
        this.totalPlayTime = 0f;
    }

    public override void FindTargetSpecific(Player thisPlayer)
    {
        if (thisPlayer.ballCapturedObj == null || thisPlayer.ballCapturedObj.Deleted())
        {
            thisPlayer.SetNewTarget(SandwichPlate.GetObjClosest(SandwichPlate.objListGame, thisPlayer.pos, thisPlayer.playerNum), 1);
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
        // Only a CPU player whose own target plate is the object it landed on spits the ball out
        // deliberately. The two are compared as object references.
        if (playerObj.cpuControlled && (object)playerObj.targetPlate == (object)testObj)
        {
            playerObj.SpitBallIntentional();
        }
    }
}
