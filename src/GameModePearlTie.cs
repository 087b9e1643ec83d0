/*
 * Runs the tie-pearl mode, where the level ends as soon as any live player has sunk a pearl.
 * SortMostTiePearls then decides the winner index. The constructor sets the two-slot AI timing
 * tables: 5000 and 100 for targets, 10000 and 100 for boosts. Both AI hooks are empty, so CPU
 * players get no mode-specific targets.
 */
using UnityEngine;

public sealed class GameModePearlTie : GameMode
{
    public GameModePearlTie(int _levelGoal) : base(_levelGoal)
    {
        this.goalType = LevelObj.GOAL_PEARL_TIE;
        int slot = 0;
        this.newTargetTimeStart[slot] = 5000f;
        slot++;
        this.newTargetTimeStart[slot] = 100f;
        slot++;
        slot = 0;
        this.newBoostTimeStart[slot] = 10000f;
        slot++;
        this.newBoostTimeStart[slot] = 100f;
        slot++;
    }

    public override HudSprite getBeginGameIcon()
    {
        return HudObj.hudTiePearl;
    }

    public override void Update(FrameTime frameTime)
    {
        base.Update(frameTime);
    }

    public override void testWinConditions()
    {
        MidGame staticMidGame = MidGame.staticMidGame;
        Player[] playerList = staticMidGame.playerList;
        // The tie breaker flag is set on every win check, before any player is looked at.
        this.tieBreakerActive = true;
        for (int i = 0; i < playerList.Length; i++)
        {
            Player player = playerList[i];
            if (player != null && player.CollOn() && !player.Deleted())
            {
                // A single pearl ends the level. levelGoal only feeds the sort and the score
                // fraction, so 1 pearl against a goal of 3 shows about 0.33.
                if (player.pearlHoleCount > 0)
                {
                    this.SortMostTiePearls(this.levelGoal);
                    staticMidGame.LevelGoalReached(this.playerWinIndex);
                    this.countdownValue = 0;
                    return;
                }
            }
        }
    }

    public override void assembleBeginningMessage(FontDrawer drawer)
    {
        drawer.Clear();
        drawer.AppendLocal("GAME_MODE_PEARL_TIE");
    }

    public override int getPlayerScore(Player player)
    {
        return player.pearlHoleCount;
    }

    public override float getPlayerScoreLerp(Player player)
    {
        return (float)player.pearlHoleCount / (float)this.levelGoal;
    }

    public override void CheckTargetObj(Player thisPlayer)
    {
    }

    public override void FindTargetSpecific(Player thisPlayer)
    {
    }
}
