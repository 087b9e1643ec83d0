/*
 * Runs an asteroid survival level: active players start at 30 health, and asteroids are launched
 * while a timer of levelGoal seconds runs. Update steps shootTimer and shortens its delay as
 * playTimer.percentDone() grows. On every fifth shot it aims at a player in turn; other shots go
 * to a random spot. playTimer is stepped after the shot logic. testWinConditions ends the level
 * when one player is left alive, or when the timer is done and the top two playerWinAmount values
 * differ; if they are equal, it sets tieBreakerActive and adds six more seconds.
 */
using UnityEngine;

public sealed class GameModeAsteroid : GameMode
{
    int attackIndex;
    int playerAttackIndex;
    static float slowShootSpeed = 350;
    static float fasterShootingPercentDone = 0.4f;
    static float fastestShootingPercentDone = 0.7f;
    DelayTimer shootTimer = new DelayTimer(300);
    DelayTimer playTimer = new DelayTimer(5000);

    /// <summary>
    /// attackIndex cycles from 0 to 4; only the value 0 aims at a player.
    /// </summary>
    static int attackIndexMax = 5;

    int startingHealth = 30;

    public GameModeAsteroid(int _levelGoal) : base(_levelGoal)
    {
        goalType = LevelObj.GOAL_ASTEROID;
    }

    public override void reset()
    {
        base.reset();

        playTimer.Delay(levelGoal * 1000);
        playTimer.reset();

        shootTimer.Delay(slowShootSpeed);
        shootTimer.reset();

        // Starting at 1 makes the first four shots random and the fifth aimed.
        attackIndex = 1;

        foreach (Player playerObj in MidGame.staticMidGame.playerList)
        {
            if (playerObj != null && playerObj.CollOn() == true && playerObj.Deleted() == false)
            {
                playerObj.health = startingHealth;
            }
        }
    }

    public static void StaticLoad()
    {
        AsteroidObj.StaticLoad();
    }

    public override void assembleBeginningMessage(FontDrawer drawer)
    {
        drawer.Clear();
        drawer.AppendLocal("GAME_MODE_ASTEROIDS");
    }

    public override HudSprite getBeginGameIcon()
    {
        return HudObj.hudAsteroid;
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
                // The delay only shrinks: past 0.7 it becomes 100, past 0.4 it becomes 200, and
                // otherwise it keeps its earlier value (350 after reset).
                if (playTimer.percentDone() > fastestShootingPercentDone)
                {
                    shootTimer.Delay(100);
                }
                else if (playTimer.percentDone() > fasterShootingPercentDone)
                {
                    shootTimer.Delay(200);
                }

                shootTimer.reset();

                // No shots are launched once GetTime is 3000 or less, the value the HUD shows as 3
                // seconds.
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


                        

                        // The player index advances even when that player was skipped, so a dead
                        // or missing player simply costs one aimed shot.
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

                    if(attackIndex >= attackIndexMax)
                    {
                        attackIndex = 0;
                    }

                    AsteroidObj.LaunchObj(PigGameObj.scrapVec1, false, false);
                }
            }

            playTimer.update(step);
        }
    }

    public override void testWinConditions()
    {
        MidGame midGameObj = MidGame.staticMidGame;

        int playerIndexWin = onlyOnePlayerAlive();

        if (playerIndexWin > -1)
        {
            SortMostHealth(levelGoal);
            midGameObj.LevelGoalReached(playerWinIndex);
        }
        else if (playTimer.isReady() == true)
        {
            SortMostHealth(levelGoal);

            // Requires at least two rank slots; equal amounts in the top two start a six-second
            // tiebreak instead of ending the level.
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
            // Ceil rounds partial seconds up: a GetTime of 2500 shows as 3.
            return (int)Mathf.Ceil(playTimer.GetTime() / 1000.0f);
        }
    }

    public override int getPlayerScore(Player player)
    {
        return player.health;
    }

    public override float getPlayerScoreLerp(Player player)
    {
        // Health is divided by levelGoal: 30 health with a levelGoal of 60 gives 0.5.
        return (float)player.health / (float)levelGoal;
    }

    public override void Draw()
    {

    }

    public override void FindTargetSpecific(Player thisPlayer)
    {

    }
}
