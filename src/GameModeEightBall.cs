/*
 * Runs the eight-ball mode, where the first live player whose hole count reaches the level goal
 * wins. The constructor fills the two-slot AI timing tables. testWinConditions keeps the HUD
 * countdown in step with the leader. The scoring methods read each player's hole count.
 * CheckTargetObj and FindTargetSpecific steer CPU players: a carrier heads for a hole, player 3
 * chases the kind 803 ball or herds it toward a hole, and other players may switch to a spot above
 * a spitter.
 */
using UnityEngine;

public sealed class GameModeEightBall : GameMode
{
    public GameModeEightBall(int _levelGoal) : base(_levelGoal)
    {
        this.goalType = LevelObj.GOAL_EIGHT_BALL;
        int slot = 0;
        // Slot 0 and slot 1 of newTargetTimeStart are filled in order. The slot counter only tracks
        // which slot comes next.
        this.newTargetTimeStart[slot] = 5000f;
        slot++;
        this.newTargetTimeStart[slot] = 100f;
        slot++;
        // The counter restarts at 0, so the boost delays fill the same two slots: 10000 for slot 0
        // and 100 for slot 1.
        slot = 0;
        this.newBoostTimeStart[slot] = 10000f;
        slot++;
        this.newBoostTimeStart[slot] = 100f;
        slot++;
        this.spitReminder = true;
    }

    public override HudSprite getBeginGameIcon()
    {
        return HudObj.hudEightBall;
    }

    public override void Update(FrameTime frameTime)
    {
        base.Update(frameTime);
    }

    public override void testWinConditions()
    {
        MidGame staticMidGame = MidGame.staticMidGame;
        Player[] playerList = staticMidGame.playerList;
        // Highest hole count among live players. It stays 0 when none are live, so the countdown
        // then equals the full goal.
        int leaderHoleCount = 0;
        for (int i = 0; i < playerList.Length; i++)
        {
            Player player = playerList[i];
            if (player != null && player.CollOn() && !player.Deleted())
            {
                if (player.holeCount > leaderHoleCount)
                {
                    leaderHoleCount = player.holeCount;
                }
                // The first live player in list order at or past the goal ends the level.
                // playerWinIndex is read after SortMostHoles runs, and the countdown is zeroed
                // before returning.
                if (player.holeCount >= this.levelGoal)
                {
                    this.SortMostHoles(this.levelGoal);
                    staticMidGame.LevelGoalReached(this.playerWinIndex);
                    this.countdownValue = 0;
                    return;
                }
            }
        }
        // Example: a goal of 5 with the best count at 3 gives a countdown of 2.
        this.countdownValue = this.levelGoal - leaderHoleCount;
    }

    public override void assembleBeginningMessage(FontDrawer drawer)
    {
        drawer.Clear();
        drawer.AppendLocal("GAME_MODE_EIGHTBALL");
    }

    public override int getPlayerScore(Player player)
    {
        return player.HoleCount();
    }

    public override float getPlayerScoreLerp(Player player)
    {
        // Fraction of the goal reached, e.g. 3 holes of a goal of 4 gives 0.75. It is not clamped,
        // so counts past the goal give values above 1.
        return (float)player.HoleCount() / (float)this.levelGoal;
    }

    public override void CheckTargetObj(Player thisPlayer)
    {
        // Only player number 3 gets this retargeting, and only while it has a target of classType
        // 45 and carries nothing; for everyone else the method does nothing.
        if (thisPlayer.playerNum == 3)
        {
            if (thisPlayer.targetObj != null)
            {
                if (thisPlayer.ballCapturedObj == null)
                {
                    if (thisPlayer.targetObj.classType == 45)
                    {
                        // The ball search uses kind 803 from the player's position, and the result
                        // is cast straight to EightBall.
                        EightBall eightBall = (EightBall)MidGame.CurrentLevel().GetBallClosest(thisPlayer.pos, false, 803);
                        if (eightBall != null)
                        {
                            // Holding the same target for more than 3000 drops it. Between 1000
                            // and 3000 the player is redirected toward the hole nearest the ball.
                            if (thisPlayer.totalTimeWithTarget > 3000f)
                            {
                                thisPlayer.ClearTarget();
                                return;
                            }
                            if (thisPlayer.totalTimeWithTarget > 1000f)
                            {
                                PigGameObj objClosest = LevelObj.GetObjClosest(EightBallHole.objList, eightBall.pos, MidGame.CurrentLevel());
                                if (objClosest != null)
                                {
                                    // The scratch vector starts at the player's position and is
                                    // lerped 0.9 toward the hole, so the new target sits short of
                                    // the hole on the line from the player.
                                    PigGameObj.scrapVec1.set(thisPlayer.pos);
                                    PigGameObj.scrapVec1.lerp(objClosest.pos, 0.9f);
                                    thisPlayer.SetNewTarget(PigGameObj.scrapVec1, 1);
                                    return;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    
    public override void FindTargetSpecific(Player thisPlayer)
    {
        if (thisPlayer.ballCapturedObj != null)
        {
            // A carrying player goes for the nearest hole, or, when LevelObj.closeObj2 is set,
            // switches to it on a random value above 0.7 (about 30% of the time). Both use
            // priority 6.
            PigGameObj pigGameObj = LevelObj.GetObjClosest(EightBallHole.objList, thisPlayer.pos, MidGame.CurrentLevel());
            if (LevelObj.closeObj2 != null && (float)CalnoLioBase.Rand.NextDouble() > 0.7f)
            {
                pigGameObj = LevelObj.closeObj2;
            }
            thisPlayer.SetNewTarget(pigGameObj, 6);
            return;
        }
        if (thisPlayer.playerNum == 3)
        {
            // This searches from the shared scratch vector PigGameObj.scrapVec1, so the origin is
            // whatever that vector last held, not the player's position.
            EightBall eightBall = (EightBall)MidGame.CurrentLevel().GetBallClosest(PigGameObj.scrapVec1, false, 803);
            // Once some player has eaten the eight ball, player 3 heads for the hole nearest that
            // ball.
            if (eightBall != null && eightBall.eaterPlayer != null)
            {
                PigGameObj objClosest = LevelObj.GetObjClosest(EightBallHole.objList, eightBall.pos, MidGame.CurrentLevel());
                if (objClosest != null)
                {
                    thisPlayer.SetNewTarget(objClosest.pos, 1);
                    return;
                }
            }
        }
        thisPlayer.SetNewTarget(MidGame.CurrentLevel().GetBallClosest(PigGameObj.scrapVec1, false, 803), 2);
        // When no ball was found, players other than 3 aim 50 units above the nearest spitter.
        // targetObj is cleared after its position is copied, so primaryTargetPos is what remains
        // as the target.
        if (thisPlayer.targetObj == null)
        {
            if (thisPlayer.playerNum != 3)
            {
                thisPlayer.SetNewTarget(MidGame.CurrentLevel().GetBallClosest(PigGameObj.scrapVec1, false, 803), 1);
                thisPlayer.targetObj = LevelObj.GetObjClosest(EightBallSpitter.objList, thisPlayer.pos, MidGame.CurrentLevel());
                if (thisPlayer.targetObj != null)
                {
                    thisPlayer.primaryTargetPos.set(thisPlayer.targetObj.pos);
                    thisPlayer.primaryTargetPos.y += 50f;
                    thisPlayer.targetObjValid = true;
                    thisPlayer.targetObj = null;
                    return;
                }
            }
        }
        else if (thisPlayer.playerNum == 2 && (float)CalnoLioBase.Rand.NextDouble() < 0.7f)
        {
            // When a ball target was found, player 2 still switches to the spitter spot on a
            // random value below 0.7.
            thisPlayer.SetNewTarget(MidGame.CurrentLevel().GetBallClosest(PigGameObj.scrapVec1, false, 803), 1);
            thisPlayer.targetObj = LevelObj.GetObjClosest(EightBallSpitter.objList, thisPlayer.pos, MidGame.CurrentLevel());
            if (thisPlayer.targetObj != null)
            {
                thisPlayer.primaryTargetPos.set(thisPlayer.targetObj.pos);
                thisPlayer.primaryTargetPos.y += 50f;
                thisPlayer.targetObjValid = true;
                thisPlayer.targetObj = null;
            }
        }
    }
}
