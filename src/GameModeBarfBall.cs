/*
 * Runs a barf-ball level: the first active player whose barfBallCount reaches levelGoal wins.
 * Update recounts with CountBalls(true) every 300 step units and sets eatBarfBalls when the count
 * is above zero. testWinConditions also stores how far the leader is from the goal in
 * countdownValue. FindTargetSpecific steers AI players to balls, and spitting is turned off.
 */
using UnityEngine;

public sealed class GameModeBarfBall : GameMode
{
    int barfBallCount;
    const float ballCountTime = 300;
	/// <summary>
	/// Starting at the full interval delays the first recount by 300 step units.
	/// </summary>
	float ballCountTimer = ballCountTime;

    public GameModeBarfBall(int _levelGoal)  : base(_levelGoal)
    {
        goalModeEatBalls = true;

        goalType = LevelObj.GOAL_BARF_BALL;

        canBoostOnStuck = false;
    }

	public override HudSprite getBeginGameIcon()
	{
		return HudObj.hudBarfBall;
	}

	public override void Update(FrameTime frameTime)
    {
        base.Update(frameTime);

        float timestep = frameTime.GetStep();

        ballCountTimer -= timestep;
		if (ballCountTimer <= 0.0f)
		{
			ballCountTimer = ballCountTime;
			barfBallCount = MidGame.CurrentLevel().CountBalls(true);

			if (barfBallCount > 0)
			{
				eatBarfBalls = true;
			}
			else
			{
				eatBarfBalls = false;
			}
		}
    }

    public override void testWinConditions()
    {
        MidGame midGameObj = MidGame.staticMidGame;
        Player[] playerList = midGameObj.playerList;
        Player playerObj;

        int mostBarfies = 0;

        for(int i = 0; i < playerList.Length; i++)
        {
            playerObj = playerList[i];

            if(playerObj != null && playerObj.CollOn() == true && playerObj.Deleted() == false)
            {
                if(playerObj.barfBallCount > mostBarfies)
                {
                    mostBarfies = playerObj.barfBallCount;
                }

                if(playerObj.barfBallCount >= levelGoal)
                {
					SortMostBarfies(levelGoal);
                    midGameObj.LevelGoalReached(playerWinIndex);
                    countdownValue = 0;
                    return;
                }
            }
        }

        // Gap between goal and leader: a goal of 10 with a best of 7 leaves 3.
        countdownValue = levelGoal - mostBarfies;
    }

    public override void assembleBeginningMessage(FontDrawer drawer)
    {
        drawer.Clear();
        drawer.AppendLocal("GAME_MODE_BARF_BALLS");
    }

    public override int getPlayerScore(Player player)
    {
        return player.BarfBallCount();
    }

    public override float getPlayerScoreLerp(Player player)
    {
        return (float)player.BarfBallCount() / (float)levelGoal;
    }

    public override void FindTargetSpecific(Player thisPlayer)
    {
        if(thisPlayer.pigType == Player.PIG_TYPE_LEAF)
        {
            // Leaf-type pigs go for the furthest ball within 800 and, when one is found, get
            // newTargetTimer set to three times their newTargetTime.
            thisPlayer.targetObj = MidGame.CurrentLevel().GetBallFurthest(thisPlayer.pos, true, 800);

            if(thisPlayer.targetObj != null)
            {
                thisPlayer.newTargetTimer = 3.0f * thisPlayer.newTargetTime;
            }
        }
        else
        {

            // Without a favourite pig (-1), or when the random draw falls under myFavoritePigBias,
            // the search centres on this pig; otherwise it centres on the favourite's position.
            // For example, a bias of 0.3 centres on itself about 30% of the time.
            if (thisPlayer.myFavoritePigIndex == -1 || (float)CalnoLioBase.Rand.NextDouble() < thisPlayer.myFavoritePigBias)
            {
                PigGameObj.scrapVec1.set(thisPlayer.pos);
            }
            else
            {
                Player playerObj = MidGame.staticMidGame.playerList[thisPlayer.myFavoritePigIndex];
                PigGameObj.scrapVec1.set(playerObj.pos);
            }

            thisPlayer.targetObj = MidGame.CurrentLevel().GetBallClosest(PigGameObj.scrapVec1, true, 800);
        }
    }

    public override bool CanSpit()
    {
        return false;
    }

}
