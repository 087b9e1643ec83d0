/*
 * Door wall blocks open when hit from their front cone or by a boosting player, which turns their
 * collision off, and delete themselves once the open animation ends. Each LaunchObj builds a new
 * door rather than taking one from a pool, and Launch leaves it in STATE_INIT. Update then closes
 * it; on the world map it first waits for save data and deletes doors already saved as opened.
 * SetState drives collision, animation and the open sound, and a door opened on the world map is
 * saved so later loads remove it.
 */
using System.IO;

public sealed class WallDoorBlock : WallBlock
{
    private static SpriteAnimationSet spriteAnimSet = null;

    public float playSpeed = 0.85f;

    static int nextAnimFrame = 0;

    int shapeType;

    const float bouncedTime = 1000.0f;
    const float bouncedPlaySpeed = 2;
    DelayTimer flashTimer = new DelayTimer(300);
    public const int STATE_CLOSED = 0;
    public const int STATE_OPEN = 1;
    public const int STATE_INIT = 2;
    const int ANIMS_DOOR_IDLE = 0;
    const int ANIMS_DOOR_OPEN = 1;

    public WallDoorBlock()
    {
        cellWidth = 32;
        cellHeight = 32;
        hitWidthHalf = 16;
        hitHeightHalf = 16;

        worldType = 1;

        classFlags |= EditObj.CLASS_FLAG_WALL;

        collFlags = EditObj.COLL_FLAG_SOLID | EditObj.COLL_FLAG_PIG_HITS | EditObj.COLL_FLAG_BALL_HITS;

        // Editor object initialization
        needsEditorAngleArrow = true;
        editorSinglePlacement = true;
        editorCanRotate = true;
    }

    public override void SetState(int newState)
    {
        // Replaces the base SetState and resets currentStateTime. Only INIT (collision on, idle
        // animation) and OPEN (collision off, open animation, sound when on screen) change
        // anything; CLOSED keeps the current collision and animation.
        currentState = newState;
        currentStateTime = 0;
        switch (currentState)
        {
            case STATE_INIT:
                CollOn(true);
                PlayAnim(ANIMS_DOOR_IDLE, playSpeed);
                break;
            case STATE_OPEN:
                CollOn(false);
                PlayAnim(ANIMS_DOOR_OPEN, playSpeed);
                if (this.OnScreen())
                {
                    PigGameObj.PlaySound(MidGame.DOOR_OPEN_SOUND);
                }
                break;
            default:
                break;
        }
    }

    public static void StaticLoad()
    {
        // Built once and shared by every door; both animations use 32-pixel cells.
        if (spriteAnimSet == null)
        {
            int width = 32;
            spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 24, width, width);
            spriteAnimSet.InitAnimData(ANIMS_DOOR_IDLE, true, new Point(16 * 32, 35 * 32), 5, width, width);
            spriteAnimSet.InitAnimData(ANIMS_DOOR_OPEN, false, width, width, new Point(10, 9), 3);
        }
    }

    // Used for loading initial presets
    public override void LoadContent()
    {
        pos.x = 800;
        pos.y = 800;
        scale.set(2);
        origin.set(0.5f);
        hitWidthHalf = 16;
        hitHeightHalf = 16;
        hitWidthHalf *= scale.x;
        hitHeightHalf *= scale.x;
    }

    public void Launch(Vec2 spawnPos, float newAngle, int newShapeType)
    {
        Spawn();
        shapeType = newShapeType;
        pos.set(spawnPos);
        angle = newAngle;
        // The animation always starts idle whatever newShapeType is, at a random frame so doors do
        // not animate in step.
        currentAnimation = spriteAnimSet.NewAnimation(ANIMS_DOOR_IDLE, animTimePerFrame, playSpeed);
        RandomizeAnimFrame();
        currentAnimation.CreateSprites(1);
        currentAnimation.SetupSprite(0, false, origin, 0, pos, angle, scale, color);
        collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();
        SetState(STATE_INIT);
    }

    public static WallDoorBlock LaunchObj(Vec2 spawnPos, float newAngle, int newShapeType)
    {
        WallDoorBlock newObj = new WallDoorBlock();
        newObj.LoadContent();
        // Creates a new door each time; null is returned if the current level refuses it.
        if (MidGame.CurrentLevel().GetNewWallObj(newObj) >= 0)
        {
            newObj.Launch(spawnPos, newAngle, newShapeType);
            return newObj;
        }
        return null;
    }

    public static WallDoorBlock LaunchObj(StringReader scanner, bool verbose)
    {
        WallDoorBlock newObj = new WallDoorBlock();
        newObj.LoadContent();
        if (MidGame.CurrentLevel().GetNewWallObj(newObj) >= 0)
        {
            // Position and angle come from the file through LoadLevelData, and loadAnimIndex
            // becomes the shape type.
            newObj.LoadLevelData(scanner, verbose);
            newObj.Launch(newObj.pos, newObj.angle, newObj.loadAnimIndex);
            return newObj;
        }
        return null;
    }



    // Player interaction with WallDoorBlock functions
    public override bool PlayerBumped(Player bumpPlayer)
    {
        // Reuses the shared static damage record, with the player's position as the attack point,
        // so a bump opens the door under the same rule as any hit. The result tells whether the
        // door opened.
        DamageInfo.staticDamage.Clear();
        DamageInfo.staticDamage.instigator = bumpPlayer;
        DamageInfo.staticDamage.attackPos.set(bumpPlayer.pos);
        return DamageHit(DamageInfo.staticDamage);
    }

    public bool CanOpen(Vec2 testPos)
    {
        // Turns the door's angle, in degrees, into a unit facing vector and compares it with the
        // unit direction from the door to testPos. A dot product above 0.8 means testPos lies
        // within about 37 degrees of the facing. A testPos equal to pos leaves a zero vector,
        // giving a dot of 0 and so no.
        PigGameObj.scrapVec1.set(1, 0);
        MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(angle));
        PigGameObj.scrapVec2.set(testPos);
        PigGameObj.scrapVec2.subtract(pos);
        if (!PigGameObj.scrapVec2.isZero())
        {
            PigGameObj.scrapVec2.normalize();
        }
        if (Vec2.dot(PigGameObj.scrapVec1, PigGameObj.scrapVec2) > 0.8f)
        {//This is basically the positive dot product of the local vector in the angle of the object and (player position minus object position)
            return true;
        }
        return false;
    }

    public override bool DamageHit(DamageInfo damageInfo)
    {
        // Boost damage opens the door from any side.
        if (CanOpen(damageInfo.attackPos) || damageInfo.HasDamage(DamageInfo.DAMAGE_TYPE_PLAYER_BOOST))
        {
            SetState(STATE_OPEN);
            return true;
        }

        return false;
    }
    public override void Draw()
    {
        // Drawing is skipped when the door is off screen.
        if (!DrawUtil.IsVisible(pos.x, pos.y, cellWidth, cellHeight)) return;
        currentAnimation.Draw(0, pos, angle, origin, scale, color);
    }

    public override void Update(FrameTime frameTime)
    {
        base.Update(frameTime);
        float step = frameTime.GetStep() * lm;
        // SetState resets currentStateTime, so it measures time spent in the current state.
        currentStateTime += step;

        switch (currentState)
        {
            case STATE_OPEN:
                // Deletion waits for the open animation to finish; on the world map the door is
                // saved as activated first.
                if (AnimDone())
                {
                    if (currentLevel.goalType == LevelObj.GOAL_WORLD_MAP)
                    {
                        MidGame.playerProgress.ActivatedObjectSave(GetID(), MidGame.CurrentLevel().levelFileName);
                    }
                    SetDeleted();
                }
                break;
            case STATE_INIT:
                if (currentLevel.goalType == LevelObj.GOAL_WORLD_MAP)
                {
                    // The saved state is checked only once save data is loaded or 1600 units have
                    // passed, so it is not read before loading finishes.
                    if (currentStateTime > 200 * 8 || MidGame.staticMidGame.gameDataLoaded)//currentStateTime > 200*8 == 1600. Simplified assumtion for the time the player's content is loaded.
                    {
                        if (MidGame.playerProgress.ActivatedObjectCheckSaved(GetID(), MidGame.CurrentLevel().levelFileName))
                        {
                            SetDeleted();
                        }
                        else
                        {
                            SetState(STATE_CLOSED);
                        }
                    }
                }
                else
                {
                    SetState(STATE_CLOSED);
                }
                break;
            case STATE_CLOSED:
                flashTimer.update(step);
                if (flashTimer.isReady())
                {
                    flashTimer.reset();
                }
                break;
        }
    }
}
