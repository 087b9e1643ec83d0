/*
 * Runs an asteroid level that also launches ice cream, scored under the name Ice Cream and ended
 * only by time. Update uses the same shot schedule as the plain asteroid mode: a shrinking shot
 * delay, a player-aimed launch every fifth shot, and no launches once playTimer.GetTime is 3000 or
 * less. Each launch pairs an asteroid with an ice cream. Ice cream collisions run every frame
 * after the intro. When playTimer is done, testWinConditions sorts with SortMostHealth and
 * restarts the timer for six seconds on a tie.
 */
using UnityEngine;

public sealed class GameModeAsteroidPlus : GameMode
{
    int attackIndex;
    int playerAttackIndex;
    static float slowShootSpeed = 350;
    static float fasterShootingPercentDone = 0.4f;
    static float fastestShootingPercentDone = 0.7f;
    DelayTimer shootTimer = new DelayTimer(300);
    DelayTimer playTimer = new DelayTimer(5000);

    static int attackIndexMax = 5;

    int startingHealth = 30;

    public GameModeAsteroidPlus(int _levelGoal) : base(_levelGoal)
    {
        goalType = LevelObj.GOAL_ASTEROID_PLUS;
    }

    public override void reset()
    {
        base.reset();

        playTimer.Delay(levelGoal * 1000);
        playTimer.reset();

        shootTimer.Delay(slowShootSpeed);
        shootTimer.reset();

        // Starting at 1 makes the fifth shot the first one aimed at a player.
        attackIndex = 1;

        scoreName = "Ice Cream";
    }

    public static void StaticLoad()
    {
        AsteroidObj.StaticLoad();
        // Both object types are loaded because Update launches both.
        IceCreamObj.StaticLoad();
    }

    public override void assembleBeginningMessage(FontDrawer drawer)
    {
        drawer.Clear();
        drawer.AppendLocal("GAME_MODE_ASTEROIDS_ICE_CREAM");
    }

    public override HudSprite getBeginGameIcon()
    {
        return HudObj.hudIceCream;
    }


    public override void Update(FrameTime frameTime)
    {
        base.Update(frameTime);

        if (MidGame.CurrentLevel().inIntro == false)
        {
            float step = frameTime.GetStep();
            shootTimer.update(step);

            if (shootTimer.isReady() == true)
            {
                // Past 0.7 the delay drops to 100 and past 0.4 to 200; below that it keeps 350
                // from reset.
                if (playTimer.percentDone() > fastestShootingPercentDone)
                {
                    shootTimer.Delay(100);
                }
                else if (playTimer.percentDone() > fasterShootingPercentDone)
                {
                    shootTimer.Delay(200);
                }

                shootTimer.reset();

                if (playTimer.GetTime() > 3000)
                {
                    bool randomPosition = true;

                    MidGame midGameObj = MidGame.staticMidGame;

                    if (attackIndex == 0)
                    {

                        Player playerObj = midGameObj.playerList[playerAttackIndex];

                        if (playerObj != null && playerObj.CollOn() == true && playerObj.Deleted() == false && playerObj.health > 0)
                        {
                            PigGameObj.scrapVec1.set(playerObj.pos);

                            randomPosition = false;
                        }




                        // The target player advances even if the chosen one could not be aimed at.
                        playerAttackIndex++;

                        if (playerAttackIndex >= midGameObj.playerList.Length)
                        {
                            playerAttackIndex = 0;
                        }
                    }

                    if (randomPosition == true)
                    {
                        MidGame.CurrentLevel().GetRandomPosInLevel(PigGameObj.scrapVec1);
                    }

                    attackIndex++;

                    if (attackIndex >= attackIndexMax)
                    {
                        attackIndex = 0;
                    }

                    AsteroidObj.LaunchObj(PigGameObj.scrapVec1, false, false);

                    // On a random shot a second draw places the ice cream at a fresh random spot;
                    // on an aimed shot both objects share the player's position.
                    if(randomPosition == true)
                    {
                        MidGame.CurrentLevel().GetRandomPosInLevel(PigGameObj.scrapVec1);
                    }

                    IceCreamObj.LaunchObj(PigGameObj.scrapVec1);
                }
            }

            // Collisions run every frame after the intro, not only on shot frames.
            IceCreamObj.RunCollision();
            playTimer.update(step);
        }
    }

    public override void testWinConditions()
    {
        MidGame midGameObj = MidGame.staticMidGame;

        if (playTimer.isReady() == true)
        {
            SortMostHealth(levelGoal);

            // A tie between the top two slots sets tieBreakerActive and grants six more seconds.
            if (playerWinAmount[0] == playerWinAmount[1])
            {
                tieBreakerActive = true;
                playTimer.Delay(6000);
                playTimer.reset();
            }
            else
            {
                midGameObj.LevelGoalReached(playerWinIndex);
            }
        }
    }

    public override int getLevelGoalHud()
    {
        if (playTimer.isReady())
        {
            return 0;
        }
        else
        {
            // Ceil shows a GetTime of 2500 as 3.
            return (int)Mathf.Ceil(playTimer.GetTime() / 1000.0f);
        }
    }

    public override int getPlayerScore(Player player)
    {
        return player.health;
    }

    public override float getPlayerScoreLerp(Player player)
    {
        // With a levelGoal of 90, a health of 45 gives 0.5.
        return (float)player.health / (float)levelGoal;
    }

    public override void Draw()
    {

    }

    public override void FindTargetSpecific(Player thisPlayer)
    {

    }
}
