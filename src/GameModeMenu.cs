/*
 * Drives the menu background, with no win test or AI targeting. Each Update pulls nearby balls
 * toward the current button hotspot and drifts the camera. Balls within 1500 units get a pull
 * scaled by their own suctionBallMag and capped at suckInSpeedMax. The camera moves by wanderVel
 * per step and bounces off the level extents.
 */
using UnityEngine;

public sealed class GameModeMenu : GameMode
{
    private Vec2 scrapVec1 = new Vec2();
    private Vec2 attractPos = new Vec2();
    private Vec2 wanderVel = new Vec2(0.03f, 0.05f);
    private static float distTestAttract = 1500f;
    /// <summary>
    /// The range is kept squared so the test needs no square root: 1500 becomes 2250000.
    /// </summary>
    private static float distTestAttractSqrd = GameModeMenu.distTestAttract * GameModeMenu.distTestAttract;
    private static float suctionBallMag = 0.1f;

    public GameModeMenu(int _levelGoal) : base(_levelGoal)
    {
        this.goalType = LevelObj.GOAL_MENU;
    }

    public override void testWinConditions()
    {
    }

    public override void FindTargetObj(Player thisPlayer)
    {
    }

    private void AttractBalls()
    {
        if (MidGame.CurrentLevel().ballListCurr > 0)
        {
            PigGameObj.scrapDrawVec1.set(PigGameButton.currentHotSpot);
            // The hotspot goes through the inverse camera prep, and attractPos is then read from
            // scrapDrawVecCam.
            PigGameObj.PrepScrapDrawVecsCameraPosInverse(PigGameObj.scrapDrawVec1);
            this.attractPos.set(PigGameObj.scrapDrawVecCam);
            for (int i = 0; i < MidGame.CurrentLevel().ballListCurr; i++)
            {
                BallObj ballObj = MidGame.CurrentLevel().ballList[i];
                if (ballObj != null && ballObj.CollOn() && !ballObj.Deleted() && ballObj.pos.distanceSquared(this.attractPos) < GameModeMenu.distTestAttractSqrd)
                {
                    this.scrapVec1.set(this.attractPos);
                    this.scrapVec1.subtract(ballObj.pos);
                    // A ball exactly on the attract point has a zero offset and is skipped, since
                    // a zero vector has no direction to normalize.
                    if (!this.scrapVec1.isZero())
                    {
                        this.scrapVec1.normalize();
                        this.scrapVec1.multiply(GameModeMenu.suctionBallMag * ballObj.suctionBallMag);
                        ballObj.vel.add(this.scrapVec1);
                        if (!ballObj.vel.isZero())
                        {
                            float speedSquared = ballObj.vel.length2();
                            // Squared lengths are compared. Over the cap, the velocity keeps its
                            // direction and is rescaled to suckInSpeedMax.
                            if (speedSquared > ballObj.suckInSpeedMaxSquared)
                            {
                                ballObj.vel.normalize();
                                ballObj.vel.multiply(ballObj.suckInSpeedMax);
                            }
                        }
                        ballObj.VelocityAdded();
                    }
                }
            }
        }
    }

    public override void Update(FrameTime frameTime)
    {
        this.AttractBalls();
        PigGameObj.scrapDrawVec1.set(PigGameBase.camera2D.pos);
        float gameWidth = CalnoLioBase.GameWidth;
        float gameHeight = CalnoLioBase.GameHeight;
        // Each axis flips only when the camera is past an edge and still moving outward, so it
        // cannot flip back and forth while outside. The max edges are reduced by the screen width
        // or height.
        if (PigGameObj.scrapDrawVec1.x > MidGame.CurrentLevel().levelExtentsMax.x - gameWidth && this.wanderVel.x > 0f)
        {
            this.wanderVel.x = -this.wanderVel.x;
        }
        if (PigGameObj.scrapDrawVec1.x < MidGame.CurrentLevel().levelExtentsMin.x && this.wanderVel.x < 0f)
        {
            this.wanderVel.x = -this.wanderVel.x;
        }
        if (PigGameObj.scrapDrawVec1.y > MidGame.CurrentLevel().levelExtentsMax.y - gameHeight && this.wanderVel.y > 0f)
        {
            this.wanderVel.y = -this.wanderVel.y;
        }
        if (PigGameObj.scrapDrawVec1.y < MidGame.CurrentLevel().levelExtentsMin.y && this.wanderVel.y < 0f)
        {
            this.wanderVel.y = -this.wanderVel.y;
        }
        float step = frameTime.GetStep();
        this.scrapVec1.set(PigGameBase.camera2D.pos);
        // Example: a wanderVel.x of 0.03 and a step of 16 move the camera 0.48 units to the right.
        this.scrapVec1.x += this.wanderVel.x * step;
        this.scrapVec1.y += this.wanderVel.y * step;
        PigGameBase.camera2D.Pos(this.scrapVec1);
    }
}
