/*
 * Runs a timed ice-cream round. reset sets the round length to levelGoal seconds and gives each
 * live player startingHealth. Update launches IceCreamObj shots at random level positions on a
 * shoot timer that shortens as the round progresses. When time runs out, testWinConditions picks a
 * winner by health; a tie in the first two sorted amounts extends the round by 6000 and the check
 * repeats. speedState is static, so every instance shares it.
 */
using UnityEngine;

public sealed class GameModeIceCream : GameMode
{
    private DelayTimer shootTimer = new DelayTimer(300f);
    private DelayTimer playTimer = new DelayTimer(5000f);
    private static float slowShootSpeed = 350f;
    /// <summary>
    /// These are fractions of playTimer's progress: past 0.4 shots come every 200, and past 0.7
    /// every 100.
    /// </summary>
    private static float fasterShootingPercentDone = 0.4f;
    private static float fastestShootingPercentDone = 0.7f;
    private static int attackIndexMax = 5;
    public static int STATE_SPEED_NORMAL;
    public static int STATE_SPEED_FAST = 1;
    public static int STATE_SPEED_FASTEST = 2;
    private int startingHealth;
    private int attackIndex;
    private int playerAttackIndex;
    public static int speedState;

    public GameModeIceCream(int _levelGoal) : base(_levelGoal)
    {
        this.goalType = LevelObj.GOAL_ICE_CREAM;
    }

    public override void reset()
    {
        base.reset();
        // The round length is levelGoal in seconds, so a goal of 60 gives a delay of 60000.
        this.playTimer.Delay((float)this.levelGoal * 1000f);
        this.playTimer.reset();
        this.shootTimer.Delay(GameModeIceCream.slowShootSpeed);
        this.shootTimer.reset();
        this.attackIndex = 1;
        IceCreamObj.soundTimer.Delay(1000f);
        IceCreamObj.soundSplatTimer.Delay(800f);
        GameModeIceCream.speedState = GameModeIceCream.STATE_SPEED_NORMAL;
        this.scoreName = "Ice Cream";
        Player[] playerList = MidGame.staticMidGame.playerList;
        for (int i = 0; i < playerList.Length; i++)
        {
            Player player = playerList[i];
            if (player != null && player.CollOn() && !player.Deleted())
            {
                player.health = this.startingHealth;
            }
        }
    }

    public static void StaticLoad()
    {
        IceCreamObj.StaticLoad();
    }

    public override void assembleBeginningMessage(FontDrawer drawer)
    {
        drawer.Clear();
        drawer.AppendLocal("GAME_MODE_ICECREAM");
    }

    public override HudSprite getBeginGameIcon()
    {
        return HudObj.hudIceCream;
    }

    public override void Update(FrameTime frameTime)
    {
        base.Update(frameTime);
        if (MidGame.CurrentLevel().inIntro)
        {
            return;
        }
        // The step is read once and used for both timers, so they advance by the same amount.
        float step = frameTime.GetStep();
        this.shootTimer.update(step);
        if (this.shootTimer.isReady())
        {
            // The speed tier is chosen only when a shot is due, so speedState changes at shot
            // times, not every frame.
            if (this.playTimer.percentDone() > GameModeIceCream.fastestShootingPercentDone)
            {
                GameModeIceCream.speedState = GameModeIceCream.STATE_SPEED_FASTEST;
                this.shootTimer.Delay(100f);
            }
            else if (this.playTimer.percentDone() > GameModeIceCream.fasterShootingPercentDone)
            {
                GameModeIceCream.speedState = GameModeIceCream.STATE_SPEED_FAST;
                this.shootTimer.Delay(200f);
            }
            else
            {
                GameModeIceCream.speedState = GameModeIceCream.STATE_SPEED_NORMAL;
            }
            this.shootTimer.reset();
            // No launches happen once GetTime is 3000 or less. getLevelGoalHud shows that value as
            // remaining seconds, so the final three seconds stay free of new shots.
            if (this.playTimer.GetTime() > 3000f)
            {
                bool useRandomPos = true;
                MidGame staticMidGame = MidGame.staticMidGame;
                if (useRandomPos)
                {
                    // The random position lands in the shared scratch vector, which LaunchObj
                    // reads right after.
                    MidGame.CurrentLevel().GetRandomPosInLevel(PigGameObj.scrapVec1);
                }
                this.attackIndex++;
                if (this.attackIndex >= GameModeIceCream.attackIndexMax)
                {
                    this.attackIndex = 0;
                }
                MidGame.CurrentLevel().GetRandomOpenCell();
                IceCreamObj.LaunchObj(PigGameObj.scrapVec1);
            }
        }
        // playTimer advances after the shot check. Collision runs on every non-intro frame, even
        // when no shot fires.
        this.playTimer.update(step);
        IceCreamObj.RunCollision();
    }

    public override void testWinConditions()
    {
        MidGame staticMidGame = MidGame.staticMidGame;
        if (this.playTimer.isReady())
        {
            this.SortMostHealth(this.levelGoal);
            // After sorting, equal first and second amounts count as a tie. The timer is restarted
            // with 6000 and the win is not reported.
            if (this.playerWinAmount[0] == this.playerWinAmount[1])
            {
                this.playTimer.Delay(6000f);
                this.playTimer.reset();
                return;
            }
            staticMidGame.LevelGoalReached(this.playerWinIndex);
        }
    }

    public override int getLevelGoalHud()
    {
        if (this.playTimer.isReady())
        {
            return 0;
        }
        // Rounds up, so 2500 left shows as 3, and the HUD shows 0 only once the timer is ready.
        return (int)Mathf.Ceil(this.playTimer.GetTime() / 1000f);
    }

    public override int getPlayerScore(Player player)
    {
        return player.health;
    }

    public override float getPlayerScoreLerp(Player player)
    {
        // Health as a fraction of levelGoal, e.g. 30 health against a goal of 60 gives 0.5.
        return (float)player.health / (float)this.levelGoal;
    }

    public override void Draw()
    {
    }

    public override void FindTargetSpecific(Player thisPlayer)
    {
        // CPU players of pigType 2 go for the furthest ice cream and hold it for three times their
        // normal retarget time. Others take the closest.
        if (thisPlayer.pigType == 2)
        {
            thisPlayer.targetObj = MidGame.CurrentLevel().GetObjFurthest(IceCreamObj.objList, thisPlayer.pos, MidGame.CurrentLevel());
            if (thisPlayer.targetObj != null)
            {
                thisPlayer.newTargetTimer = 3f * thisPlayer.newTargetTime;
                return;
            }
        }
        else
        {
            thisPlayer.targetObj = LevelObj.GetObjClosest(IceCreamObj.objList, thisPlayer.pos, MidGame.CurrentLevel());
        }
    }
}
