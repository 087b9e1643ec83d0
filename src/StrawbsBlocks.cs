/*
 * Defines four level block types that follow one lifecycle. StaticLoad builds a class-wide sprite
 * set once. LoadContent sets the default scale and hit size. A static LaunchObj asks the current
 * level for a slot and calls Launch only when the returned index is non-negative, returning null
 * otherwise. WallStrawSubBlock chooses a wall or floor slot from its animation index and switches
 * to alternate animations once its neighbours are known. WallSuctionMagnifier checks players
 * against a circle on a timer and raises their suction while they are inside it. The two sushi
 * walls build one static sprite plus a separate animation for the under pass.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// Straw piece that can act as a wall or a floor tile, depending on its animation index. It reuses
/// the sprite set and ANIMS_MAX of WallStrawBlock.
/// </summary>
public sealed class WallStrawSubBlock : WallStrawBlock
{
    // CONSTRUCTOR - - - - - - - - - - - - - - - - - - - - - - - - - - 
    public WallStrawSubBlock()
        : base()
    {
        worldType = 0;
        classType = 113;
        collFlags = 7;
        layerType = LAYER_TYPE.FLOOR_FAR;
    }
    public static void StaticLoad()
    {
        // Only creates the set if none exists yet. Calling this again for another straw class
        // sharing the field does not replace it.
        if (spriteAnimSet == null)
        {
            spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", ANIMS_MAX, 32, 32);
        }
    }
    /// <summary>
    /// The set holds 9, 11, 12, 13 and also 20, 22, 23, 24, which are the indices ConvertAnims maps
    /// those four to. A piece is therefore classed the same way before and after conversion; for
    /// example, 12 becomes 23 and both count as wall.
    /// </summary>
    private static bool IsWall(int aindex)
    {
        return aindex == 9
            || aindex == 11
            || aindex == 12
            || aindex == 13
            || aindex == 20
            || aindex == 22
            || aindex == 23
            || aindex == 24;
    }
    /// <summary>
    /// Level data is read before the slot request because the slot kind depends on loadAnimIndex.
    /// If the level refuses the slot, null is returned, but the scanner has still been read past
    /// this object's data.
    /// </summary>
    public static WallStrawSubBlock LaunchObj(StringReader scanner, bool verbose)
    {
        WallStrawSubBlock newObject = new WallStrawSubBlock();
        newObject.LoadContent();
        newObject.LoadLevelData(scanner, verbose);

        // Wall indices go to the level's wall list and every other index to the floor dynamic
        // list.
        if (IsWall(newObject.loadAnimIndex))
        {
            //wall
            if (MidGame.CurrentLevel().GetNewWallObj(newObject) >= 0)
            {
                newObject.Launch(newObject.pos, newObject.angle, newObject.loadAnimIndex);
                return newObject;
            }
        }
        else
        {
            //floor
            if (MidGame.CurrentLevel().GetNewFloorDynamicObj(newObject) >= 0)
            {
                newObject.Launch(newObject.pos, newObject.angle, newObject.loadAnimIndex);
                return newObject;
            }
        }

        return null;
    }
    /// <summary>
    /// Same routing as the scanner overload, but the shape index is given directly and nothing is
    /// read.
    /// </summary>
    public static WallStrawSubBlock LaunchObj(Vec2 spawnPos, float newAngle, int newShapeType)
    {
        WallStrawSubBlock newObject = new WallStrawSubBlock();
        newObject.LoadContent();

        if (IsWall(newShapeType))
        {
            //wall
            if (MidGame.CurrentLevel().GetNewWallObj(newObject) >= 0)
            {
                newObject.Launch(spawnPos, newAngle, newShapeType);
                return newObject;
            }
        }
        else
        {
            //floor
            if (MidGame.CurrentLevel().GetNewFloorDynamicObj(newObject) >= 0)
            {
                newObject.Launch(spawnPos, newAngle, newShapeType);
                return newObject;
            }
        }

        return null;
    }
    /// <summary>
    /// The base call must come first, because it sets prevStraw and nextStraw, which the check
    /// below reads.
    /// </summary>
    public override void FindEnds()
    {
		base.FindEnds();
		
        // A straw with neighbours on both sides stops colliding, so only chain ends or lone pieces
        // keep collision on.
        if (prevStraw != null && nextStraw != null) {
            collOn = false;
        }
		// Conversion runs after the neighbour check, so the collision decision sees the same piece
		// whatever its animation.
		ConvertAnims();
    }
    /// <summary>
    /// Maps each base index to its alternate animation at the same play speed, for example 3 to 17
    /// and 13 to 24. Indices with no case, such as 6 to 8 or an index already mapped to 14–20 or
    /// 22–24, keep their current animation.
    /// </summary>
    public void ConvertAnims()
    {
        switch (currentAnimation.AnimIndex())
        {
            case 0:
                PlayAnim(14, playSpeed);
                break;
            case 1:
                PlayAnim(15, playSpeed);
                break;
            case 2:
                PlayAnim(16, playSpeed);
                break;
            case 3:
                PlayAnim(17, playSpeed);
                break;
            case 4:
                PlayAnim(18, playSpeed);
                break;
            case 5:
                PlayAnim(19, playSpeed);
                break;
            case 9:
                PlayAnim(20, playSpeed);
                break;
            case 10:
                // Index 10 goes to the named constant rather than a literal.
                PlayAnim(ANIMS_ABOVE_BULGE, playSpeed);
                break;
            case 11:
                PlayAnim(22, playSpeed);
                break;
            case 12:
                PlayAnim(23, playSpeed);
                break;
            case 13:
                PlayAnim(24, playSpeed);
                break;
        }
    }
    /// <summary>
    /// Wall-shaped pieces draw in the normal pass. While the editor is active, floor pieces also
    /// draw here, so they show up in the editor as well as under the scene.
    /// </summary>
    public override void Draw()
    {
        if (IsWall(currentAnimation.AnimIndex()) || PigGameBase.editorActive)
        {
            DrawSpriteAnimationCamera(0, currentAnimation);
            DrawBulge();
        }
    }
    public override void DrawUnder()
    {
        // Floor pieces draw in the under pass. For example, index 14 is not a wall and draws here,
        // while 20 draws in Draw.
        if (!IsWall(currentAnimation.AnimIndex()))
        {
            DrawSpriteAnimationCamera(0, currentAnimation);
            DrawBulge();
        }
    }
}


/// <summary>
/// Gameplay object that raises the suction of players standing within a circle around it. It is
/// marked for single placement in the editor.
/// </summary>
public sealed class WallSuctionMagnifier : WallBlock
{
    static protected int ANIMS_IDLE = 0;
    static protected int ANIMS_OFF = 1;

    /// <summary>
    /// Added on top of the suction extra from each player's disguise while that player is inside
    /// the circle.
    /// </summary>
    public const int EXTRA_SUCTION = 3;

    static SpriteAnimationSet spriteAnimSet;
    public float playSpeed = 0.5f;
    static int nextAnimFrame = 0;
    private const int STATE_IDLE = 0;
    private const int STATE_OFF = 1;

    /// <summary>
    /// The check timer limits RunCollision to one run per 500 units of scaled step. The draw timer
    /// limits sparkle rings to one per 200 units.
    /// </summary>
    private DelayTimer suctionTestTimer = new DelayTimer(500);
    private DelayTimer circleDrawTimer = new DelayTimer(200);

    private float slideSpeed = 0.3f;
    /// <summary>
    /// Radius in blocks. The world radius is this value times blockSizeDouble. The editor clamps it
    /// to 2..20, and level files from version 41 on store it.
    /// </summary>
    private float activeRadius = 8;

    /// <summary>
    /// Refreshed from the game's player list at the start of each RunCollision.
    /// </summary>
    Player[] pList;
    /// <summary>
    /// Serves as both the info-box button index and the edit function number for the radius.
    /// </summary>
    public const int EDITOR_ATTACK_RADIUS = 8;

    // CONSTRUCTOR - - - - - - - - - - - - - - - - - - - - - - - - - - 
    public WallSuctionMagnifier()
        : base()
    {
        classType = 152;
        cellWidth = 32;
        cellHeight = 32;
        worldType = 9;
        collFlags = 10;
        playerCanJumpAgainOnMe = false;

        editorSinglePlacement = true;
    }
    public static void StaticLoad()
    {
        if (spriteAnimSet == null)
        {
            spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 24, 32, 32);

            // Both animations start at the same sheet cell (41, 8). Idle plays 5 frames, while off
            // has only 1, so off shows a still first frame.
            int frameDelayIdleOff = 64;
            int BaseAnimIdleOffX = 41; int BaseAnimIdleOffY = 8;
            spriteAnimSet.InitAnimData(ANIMS_IDLE, true, frameDelayIdleOff, frameDelayIdleOff, 32, 32,
                new Point(BaseAnimIdleOffX, BaseAnimIdleOffY), 5);

            spriteAnimSet.InitAnimData(ANIMS_OFF, true, frameDelayIdleOff, frameDelayIdleOff, 32, 32,
                new Point(BaseAnimIdleOffX, BaseAnimIdleOffY), 1);
        }
    }
    public override void LoadContent()
    {
        // Placeholder position that Launch overwrites with the spawn position.
        pos.x = 800;
        pos.y = 800;

        scale.set(2);

        origin.set(0.5f);

        // The 32-pixel cell is halved and then multiplied by scale 2, giving a 32-unit half-size
        // hit box.
        hitWidthHalf = 32 / 2;
        hitHeightHalf = 32 / 2;
        hitWidthHalf *= scale.x;
        hitHeightHalf *= scale.x;
    }
    public void Launch(Vec2 spawnPos, float newAngle)
    {
        Spawn();
        this.pos.set(spawnPos);
        angle = newAngle;
        
        currentAnimation = NewAnimationFull(spriteAnimSet, ANIMS_IDLE, animTimePerFrame, this.playSpeed);
        // The collision rectangle includes the angle, so a rotated magnifier gets a rotated box.
        collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf, angle);
        UpdateCollExtents();

        // Starts idle and so plays ANIMS_IDLE. The first timed RunCollision switches to off if no
        // player is inside the circle.
        SetState(STATE_IDLE);
    }
    public static WallSuctionMagnifier LaunchObj(Vec2 spawnPos, float newAngle)
    {
        WallSuctionMagnifier newObject = new WallSuctionMagnifier();
        newObject.LoadContent();

        if (MidGame.CurrentLevel().GetNewFloorTopGameplayObj(newObject) >= 0)
        {
            newObject.Launch(spawnPos, newAngle);

            return newObject;
        }

        return null;
    }
    public static WallSuctionMagnifier LaunchObj(StringReader scanner, bool verbose)
    {
        WallSuctionMagnifier newObject = new WallSuctionMagnifier();
        newObject.LoadContent();

        // The slot is requested before any data is read. If the level refuses it, the scanner is
        // left untouched.
        if (MidGame.CurrentLevel().GetNewFloorTopGameplayObj(newObject) >= 0)
        {
            newObject.LoadLevelData(scanner, verbose);
            newObject.Launch(newObject.pos, newObject.angle);

            return newObject;
        }

        return null;
    }
    /// <summary>
    /// Tests every player that is present, colliding and not deleted. It writes each one's max suck
    /// index fresh on every run, so leaving the circle drops the bonus at the next check. For
    /// example, a disguise extra of 1 gives 4 inside and 1 outside.
    /// </summary>
    public void RunCollision()
    {
        bool isPlayerInRadius = false;

        pList = MidGame.staticMidGame.playerList;
        for (int i = 0; i < pList.Length; i++)
        {
            if (pList[i] != null && pList[i].CollOn() && !pList[i].Deleted())
            {
                // Circle against circle, using the magnifier's world radius and the player's half
                // hit width as the player's radius.
                if (CollHelp.CircleCircleHit(pos, blockSizeDouble * activeRadius,
                        pList[i].pos, pList[i].hitWidthHalf, true))
                {
                    //add suction extra
                    pList[i].pigHead.SetMaxSuckIndex(pList[i].pigDisguise.GetSuctionExtra() + EXTRA_SUCTION);
                    isPlayerInRadius = true;
                }else
                {
                    pList[i].pigHead.SetMaxSuckIndex(pList[i].pigDisguise.GetSuctionExtra());
                }
            }
        }

        //test to activate
        if (currentState != STATE_OFF && !isPlayerInRadius)
        {
            SetState(STATE_OFF);
        }else if (currentState != STATE_IDLE && isPlayerInRadius)
        {
            SetState(STATE_IDLE);
        }
    }
    public override bool PlayerBumped(Player bumpPlayer)
    {
        // Both state branches are empty, so any bump returns true whatever the state.
        if (currentState == STATE_IDLE)
        {
        }else if (currentState == STATE_OFF)
        {
        }

        return true;
    }
    public override bool AirSuckBumped(Player bumpPlayer)
    {
        // Reports a hit only when the bumping player's testAirSuck flag is set.
        return bumpPlayer.testAirSuck;
    }
    /// <summary>
    /// Resets currentStateTime and plays the animation that matches the new state. States other
    /// than idle and off change the field but play nothing.
    /// </summary>
    public override void SetState(int newState)
    {
        int previousState = currentState;
        currentState = newState;
        currentStateTime = 0;

        switch (currentState)
        {
            case STATE_IDLE:
                PlayAnim(ANIMS_IDLE, playSpeed);
                break;
            case STATE_OFF:
                PlayAnim(ANIMS_OFF, playSpeed);
                break;
        }
    }

    public override void Update(FrameTime frameTime)
    {
        base.Update(frameTime);

        // The step is scaled by lm, and both the timers and currentStateTime advance by it.
        float step = frameTime.GetStep() * lm;
        currentStateTime += step;

        // Timers advance only while gameplay is running, so no suction checks happen in other game
        // phases.
        if (MidGame.staticMidGame.LevelGameplayRunning())
        {
            suctionTestTimer.update(step);
            circleDrawTimer.update(step);

            if(suctionTestTimer.isReady())
            {
                suctionTestTimer.reset();
                RunCollision();
            }
            

            switch (currentState)
            {
                case STATE_IDLE:
                    break;

                case STATE_OFF:
                    break;
            }
        }
    }
    /// <summary>
    /// Both states spawn a sparkle ring each time the draw timer is ready. They differ only in the
    /// colour arguments for the debug circle: (0, 1, 1) when idle and (1, 0, 1) when off.
    /// </summary>
    public override void Draw()
    {
        base.Draw();

        if (currentState == STATE_IDLE)
        {
            if (circleDrawTimer.isReady())
            {
                circleDrawTimer.reset();
                DrawPrepSparkles();
            }

            PigGameBase.debugDraw.DrawCircle(pos, activeRadius * blockSizeDouble,
                0f, 1f, 1f);
        }else if (currentState == STATE_OFF)
        {
            if (circleDrawTimer.isReady())
            {
                circleDrawTimer.reset();
                DrawPrepSparkles();
            }

            PigGameBase.debugDraw.DrawCircle(pos, activeRadius * blockSizeDouble,
                1f, 0f, 1f);
        }
    }
    /// <summary>
    /// The editor always shows the radius using the off-state colour arguments.
    /// </summary>
    public override void EditorDraw()
    {
        base.EditorDraw();

        PigGameBase.debugDraw.DrawCircle(pos, activeRadius * blockSizeDouble,
                1f, 0f, 1f);
    }

    /// <summary>
    /// Spawns 64 sparkles evenly around the radius, starting at the object's angle. Each step adds
    /// 360/64 = 5.625 degrees, so with angle 0 the sparkle at i = 16 sits at 90 degrees.
    /// </summary>
    public void DrawPrepSparkles()
    {
        int totalBase = 64;
        float drawBaseAngleMulti = MathHelp.toRadians(360f / totalBase);
        float drawAngleBase = MathHelp.toRadians(angle);

        for (int i = 0; i < totalBase; i++)
        {
            // The shared scratch vector is reset to (radius, 0) on each pass before it is rotated
            // and offset by pos, so earlier passes do not carry over.
            PigGameObj.scrapDrawVec1.set(activeRadius * blockSizeDouble, 0);
            MathHelp.RotateVector(PigGameObj.scrapDrawVec1, drawAngleBase);

            PigGameObj.scrapDrawVec1.add(pos);

            DrawSparkles(PigGameObj.scrapDrawVec1, angle, scale.x);

            drawAngleBase += drawBaseAngleMulti;
        }
    }

    /// <summary>
    /// Fills the shared static effect pack and then launches one effect from it. Clear runs first
    /// so that settings from other users of the pack do not carry into this sparkle.
    /// </summary>
    public void DrawSparkles(Vec2 drawPos, float drawAng, float drawScale)
    {
        FxInfoPack.staticPack.Clear();
        FxInfoPack.staticPack.startPos.set(drawPos);
        FxInfoPack.staticPack.spawnRangeX = 0;
        FxInfoPack.staticPack.spawnRangeY = 0;
        FxInfoPack.staticPack.launchAngle = drawAng;

        FxInfoPack.staticPack.newIdleAnimIndex = 8;
        FxInfoPack.staticPack.newLoopingAnim = true;
        FxInfoPack.staticPack.playSpeed = 0.5f;

        FxInfoPack.staticPack.randomizeFrame = true;

        // The sparkle scales from the given scale down to 1 over a lifetime of 1000.
        FxInfoPack.staticPack.startScale = drawScale;
        FxInfoPack.staticPack.endScale = 1f;
        FxInfoPack.staticPack.lifetime = 1000;

        FxChunksGeneral.LaunchGroupSpread(1);
    }


    //editor
    static string[] editorNames = new string[]{
                "Active Radius (in Blocks)"};
    /// <summary>
    /// The base data must be written first, and the radius after it, matching the order
    /// LoadLevelData reads back: a verbose label, then a float.
    /// </summary>
    public override string SaveEditorData(string saveStr, bool verbose)
    {
        //first line must be overridden to still be compatible
        saveStr = base.SaveEditorData(saveStr, verbose);

        //-----------custom saves below here----

        int editorValuesMax = 0;
        saveStr = SaveVerbose(saveStr, editorNames[editorValuesMax], verbose);
        saveStr = EditObj.saveValue(saveStr, activeRadius);

        editorValuesMax++;//increment also index

        return saveStr;
    }
    public override void LoadLevelData(StringReader scanner, bool verbose)
    {
        base.LoadLevelData(scanner, verbose);


        //editor data
        if (EditorLevelObj.fileVersionNum_ActiveLoad >= 41)
        {
            LoadVerbose(scanner, verbose);
            activeRadius = LoadFloat(scanner);
        }
    }
    /// <summary>
    /// Adds one float input for the radius at the shared infoIndex and advances infoIndex for any
    /// buttons that follow.
    /// </summary>
    public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
    {
        int editorValuesMax = 0;
        infoButtons[infoIndex] = InternalInfoBoxPopulateFloat(infoButtons[infoIndex], pmenu, editorNames[editorValuesMax], infoIndex);
        editorValuesMax++;//increment also index
        infoIndex++;//increment also index

        return infoButtons;
    }
    public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
    {
        // Reads the radius button from the fixed slot EDITOR_ATTACK_RADIUS (8), so the button
        // populated above has to land at index 8.
        UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_ATTACK_RADIUS], activeRadius);
    }
    public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
    {
        switch (functionNumber)
        {
            case EDITOR_ATTACK_RADIUS:
                activeRadius = inputButton.GetFloat();

                // Clamps the value to 2..20 and sets updateInfoButton so the box shows the clamped
                // value. For example, 25 becomes 20 and 0.5 becomes 2.
                if (activeRadius < 2)
                {
                    activeRadius = 2;
                    updateInfoButton = true;
                }else if(activeRadius > 20)
                {
                    activeRadius = 20;
                    updateInfoButton = true;
                }
                break;
        }
    }
    public override void Copy(PigGameObj src)
    {
        base.Copy(src);

        // The cast throws InvalidCastException if src is not a WallSuctionMagnifier.
        WallSuctionMagnifier tempObj = (WallSuctionMagnifier) src;

        activeRadius = tempObj.activeRadius;
    }
}


/// <summary>
/// Decorative wall tile drawn as one static sprite, with a randomly picked under tile.
/// </summary>
public sealed class WallSushi : WallBlock
{
    /// <summary>
    /// Feeds animUpMax, which also caps the editor's animation cycling.
    /// </summary>
    protected static int ANIMS_UP_MAX = 9;
    protected static int ANIMS_MAX = 24;

    public const int ANIMS_HORIZ1 = 0;
    public const int ANIMS_HORIZ2 = 1;
    public const int ANIMS_HORIZ3 = 2;
    public const int ANIMS_HORIZ4 = 3;
    public const int ANIMS_HORIZ5 = 4;
    public const int ANIMS_HORIZ6 = 5;
    public const int ANIMS_HORIZ7 = 6;

    public const int ANIMS_HORIZ8 = 7;
    public const int ANIMS_HORIZ9 = 8;

    public const int ANIMS_DOWN_UNDER_HORIZ1 = 20;
    public const int ANIMS_DOWN_UNDER_HORIZ2 = 21;
    public const int ANIMS_DOWN_UNDER_HORIZ3 = 22;
    public const int ANIMS_DOWN_UNDER_HORIZ4 = 23;

    static SpriteAnimationSet spriteAnimSet;
    /// <summary>
    /// Shared by all sushi walls to vary the starting frame. Every animation here has 1 frame, so
    /// the counter goes from 0 to 1 and back to 0 on each launch.
    /// </summary>
    static int nextAnimFrame;
    int shapeType;
    public float playSpeed = 1f;

    // CONSTRUCTOR - - - - - - - - - - - - - - - - - - - - - - - - - - 
    public WallSushi()
        : base()
    {

        useStaticRendering = true;

        animUpMax = ANIMS_UP_MAX;

        animEditorCycleMax = animUpMax;
        cellWidth = 32;
        cellHeight = 32;

        hitWidthHalf = 32 / 2;
        hitHeightHalf = 32 / 2;

        cellHeightUnder = 64;

        worldType = 4;
        collFlags = 7;
    }
    public static void LoadTextures()
    {
    }
    public static void StaticLoad()
    {
        if (spriteAnimSet == null)
        {
            // Frames are laid out along row 6 from column 16, one per animation. HORIZ1 to HORIZ9
            // take columns 16 to 24 and the four under tiles take 25 to 28.
            spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", ANIMS_MAX, 32, 32);

            int frameDelay = 64;
            int animColY = 6;
            int animColX = 16;
            
            spriteAnimSet.InitAnimData(ANIMS_HORIZ1, true,
                frameDelay, frameDelay, 32, 32, new Point(animColX, animColY), 1);
            animColX++;
            spriteAnimSet.InitAnimData(ANIMS_HORIZ2, true,
                frameDelay, frameDelay, 32, 32, new Point(animColX, animColY), 1);
            animColX++;
            spriteAnimSet.InitAnimData(ANIMS_HORIZ3, true,
                frameDelay, frameDelay, 32, 32, new Point(animColX, animColY), 1);
            animColX++;
            spriteAnimSet.InitAnimData(ANIMS_HORIZ4, true,
                frameDelay, frameDelay, 32, 32, new Point(animColX, animColY), 1);
            animColX++;
            spriteAnimSet.InitAnimData(ANIMS_HORIZ5, true,
                frameDelay, frameDelay, 32, 32, new Point(animColX, animColY), 1);
            animColX++;
            spriteAnimSet.InitAnimData(ANIMS_HORIZ6, true,
                frameDelay, frameDelay, 32, 32, new Point(animColX, animColY), 1);
            animColX++;
            spriteAnimSet.InitAnimData(ANIMS_HORIZ7, true,
                frameDelay, frameDelay, 32, 32, new Point(animColX, animColY), 1);
            animColX++;
            spriteAnimSet.InitAnimData(ANIMS_HORIZ8, true,
                frameDelay, frameDelay, 32, 32, new Point(animColX, animColY), 1);
            animColX++;
            spriteAnimSet.InitAnimData(ANIMS_HORIZ9, true,
                frameDelay, frameDelay, 32, 32, new Point(animColX, animColY), 1);
            animColX++;

            spriteAnimSet.InitAnimData(ANIMS_DOWN_UNDER_HORIZ1, true,
                frameDelay, frameDelay, 32, 32, new Point(animColX, animColY), 1);
            animColX++;
            spriteAnimSet.InitAnimData(ANIMS_DOWN_UNDER_HORIZ2, true,
                frameDelay, frameDelay, 32, 32, new Point(animColX, animColY), 1);
            animColX++;
            spriteAnimSet.InitAnimData(ANIMS_DOWN_UNDER_HORIZ3, true,
                frameDelay, frameDelay, 32, 32, new Point(animColX, animColY), 1);
            animColX++;
            spriteAnimSet.InitAnimData(ANIMS_DOWN_UNDER_HORIZ4, true,
                frameDelay, frameDelay, 32, 32, new Point(animColX, animColY), 1);
            animColX++;
        }
    }
    public override void LoadContent()
    {
        pos.x = 800;
        pos.y = 800;

        scale.set(2);

        origin.set(0.5f);

        hitWidthHalf = 32 / 2;
        hitHeightHalf = 32 / 2;
        hitWidthHalf *= scale.x;
        hitHeightHalf *= scale.x;
    }
    public void Launch(Vec2 spawnPos, float newAngle, int newShapeType)
    {
        Spawn();
        shapeType = newShapeType;
        // Only shapes 0–8 and 20–23 are initialised in the set.
        currentAnimation = spriteAnimSet.NewAnimation(shapeType, animTimePerFrame, this.playSpeed);
        this.pos.set(spawnPos);
        angle = newAngle;
        SetAnimFrame(nextAnimFrame);


        nextAnimFrame++;
        if (nextAnimFrame >= currentAnimation.NumFrames())
        {
            nextAnimFrame = 0;
        }

        if(shapeType == ANIMS_HORIZ1)
        {
            // HORIZ1 is the only shape whose animation is stopped at launch.
            StopAnim();
        }

        // A single sprite is built from the current origin, position, angle and scale for static
        // rendering. It is created after the position and angle are set, so it picks up the spawn
        // values.
        currentAnimation.CreateSprites(1);
        currentAnimation.SetupSprite(0, false,
                origin, 0, pos, angle, scale, color);


        collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();

        
        // Offsets ANIMS_DOWN_UNDER_HORIZ1 by Rand.Next(24 - 20), aiming at one of the four under
        // tiles 20 to 23.
        currentAnimationUnder = spriteAnimSet.NewAnimation(
            ANIMS_DOWN_UNDER_HORIZ1 + CalnoLioBase.Rand.Next(ANIMS_MAX - ANIMS_DOWN_UNDER_HORIZ1),
            animTimePerFrame, this.playSpeed);
        SetupAnimUnder();
    }
    public static WallSushi LaunchObj(Vec2 spawnPos, float newAngle, int newShapeType)
    {
        WallSushi newObject = new WallSushi();
        newObject.LoadContent();

        if (MidGame.CurrentLevel().GetNewWallObj(newObject) >= 0)
        {
            newObject.Launch(spawnPos, newAngle, newShapeType);

            return newObject;
        }

        return null;
    }
    public static WallSushi LaunchObj(StringReader scanner, bool verbose)
    {
        WallSushi newObject = new WallSushi();
        newObject.LoadContent();

        // The slot is taken before the data is read, so the scanner is not touched when the level
        // refuses.
        if (MidGame.CurrentLevel().GetNewWallObj(newObject) >= 0)
        {
            newObject.LoadLevelData(scanner, verbose);
            newObject.Launch(newObject.pos, newObject.angle, newObject.loadAnimIndex);

            return newObject;
        }

        return null;
    }
    public override void DrawUnder()
	{
		DoDrawUnder();
	}
}


/// <summary>
/// Sushi boat wall whose under tile is chosen by shape rather than at random.
/// </summary>
public sealed class WallSushiBoat : WallBlock
{
    static SpriteAnimationSet spriteAnimSet = null;

    static int nextAnimFrame;
    int shapeType;
    /// <summary>
    /// Play speed of 1/24; the single-frame animations still loop.
    /// </summary>
    public float playSpeed = 1f / 24;

    // CONSTRUCTOR - - - - - - - - - - - - - - - - - - - - - - - - - - 
    public WallSushiBoat()
        : base()
    {
        useStaticRendering = true;

        // Copies whatever animUpMax the base holds, since this class does not set it.
        animEditorCycleMax = animUpMax;
        cellWidth = 32;
        cellHeight = 32;

        hitWidthHalf = 32 / 2;
        hitHeightHalf = 32 / 2;

        worldType = 4;
        collFlags = 7;
    }
    public static void StaticLoad()
    {
        if (spriteAnimSet == null)
        {
            // Cells run along row 7 from column 16. Indices 4 and 3 are initialised in swapped
            // order, so 4 takes column 19 and 3 takes column 20. Indices 6, 7 and 8 are never
            // initialised.
            spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 24, 32, 32);

            int frameDelay = 32;
            int animColY = 7;
            int animColX = 16;

            spriteAnimSet.InitAnimData(0, true, 
                frameDelay, frameDelay, new Point(animColX, animColY), 1);
            animColX++;
            spriteAnimSet.InitAnimData(1, true,
                frameDelay, frameDelay, new Point(animColX, animColY), 1);
            animColX++;
            spriteAnimSet.InitAnimData(2, true,
                frameDelay, frameDelay, new Point(animColX, animColY), 1);
            animColX++;
            spriteAnimSet.InitAnimData(4, true,
                frameDelay, frameDelay, new Point(animColX, animColY), 1);
            animColX++;
            spriteAnimSet.InitAnimData(3, true,
                frameDelay, frameDelay, new Point(animColX, animColY), 1);
            animColX++;
            spriteAnimSet.InitAnimData(5, true,
                frameDelay, frameDelay, new Point(animColX, animColY), 1);
            animColX++;
            spriteAnimSet.InitAnimData(9, true,
                frameDelay, frameDelay, new Point(animColX, animColY), 1);
            animColX++;
            spriteAnimSet.InitAnimData(10, true,
                frameDelay, frameDelay, new Point(animColX, animColY), 1);
            animColX++;
            spriteAnimSet.InitAnimData(11, true,
                frameDelay, frameDelay, new Point(animColX, animColY), 1);
            animColX++;
            spriteAnimSet.InitAnimData(12, true,
                frameDelay, frameDelay, new Point(animColX, animColY), 1);
            animColX++;
            spriteAnimSet.InitAnimData(13, true,
                frameDelay, frameDelay, new Point(animColX, animColY), 1);
            animColX++;

            spriteAnimSet.InitAnimData(20, true,
                frameDelay, frameDelay, new Point(animColX, animColY), 1);
            animColX++;
            spriteAnimSet.InitAnimData(21, true,
                frameDelay, frameDelay, new Point(animColX, animColY), 1);
            animColX++;
            spriteAnimSet.InitAnimData(22, true,
                frameDelay, frameDelay, new Point(animColX, animColY), 1);
            animColX++;
            spriteAnimSet.InitAnimData(23, true,
                frameDelay, frameDelay, new Point(animColX, animColY), 1);
            animColX++;
        }
    }
    public override void LoadContent()
    {
        pos.x = 800;
        pos.y = 800;

        scale.set(2);

        origin.set(0.5f);

        hitWidthHalf = 32 / 2;
        hitHeightHalf = 32 / 2;
        hitWidthHalf *= scale.x;
        hitHeightHalf *= scale.x;
    }
    public void Launch(Vec2 spawnPos, float newAngle, int newShapeType)
    {
        Spawn();
        shapeType = newShapeType;
        currentAnimation = spriteAnimSet.NewAnimation(shapeType, animTimePerFrame, this.playSpeed);
        this.pos.set(spawnPos);
        angle = newAngle;
        SetAnimFrame(nextAnimFrame);


        nextAnimFrame++;
        if (nextAnimFrame >= currentAnimation.NumFrames())
        {
            nextAnimFrame = 0;
        }

        currentAnimation.CreateSprites(1);
        currentAnimation.SetupSprite(0, false,
                origin, 0, pos, angle, scale, color);

        // Maps the shape to one of four under tiles, for example shape 11 to 22 and shape 0 to 20.
        // Any shape with no case gets 20.
        switch (shapeType)
        {
            case 2:
            case 3:
            case 9:
                //bottom right
                currentAnimationUnder = spriteAnimSet.NewAnimation(21,
                animTimePerFrame, this.playSpeed);
                break;
            case 1:
            case 4:
            case 11:
                //bottom left
                currentAnimationUnder = spriteAnimSet.NewAnimation(22,
                animTimePerFrame, this.playSpeed);
                break;
            case 5:
            case 10:
            case 13:
                currentAnimationUnder = spriteAnimSet.NewAnimation(23,
                animTimePerFrame, this.playSpeed);
                break;
            default:
                currentAnimationUnder = spriteAnimSet.NewAnimation(20,
                animTimePerFrame, this.playSpeed);
                break;
        }

        SetupAnimUnder();


        // The collision rectangle is built without the angle, unlike the magnifier's.
        collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);
        UpdateCollExtents();
    }
    public static WallSushiBoat LaunchObj(StringReader scanner, bool verbose)
    {
        WallSushiBoat newObject = new WallSushiBoat();
        newObject.LoadContent();

        if (MidGame.CurrentLevel().GetNewWallObj(newObject) >= 0)
        {
            newObject.LoadLevelData(scanner, verbose);
            newObject.Launch(newObject.pos, newObject.angle, newObject.loadAnimIndex);

            return newObject;
        }

        return null;
    }
    public static WallSushiBoat LaunchObj(Vec2 spawnPos, float newAngle, int newShapeType)
    {
        WallSushiBoat newObject = new WallSushiBoat();
        newObject.LoadContent();

        if (MidGame.CurrentLevel().GetNewWallObj(newObject) >= 0)
        {
            newObject.Launch(spawnPos, newAngle, newShapeType);

            return newObject;
        }

        return null;
    }

    /// <summary>
    /// Steps through indices 0..13 in direction dir, wrapping at both ends and skipping
    /// uninitialised entries. It plays the first one found at the current speed. For example, from
    /// 5 with dir +1 it skips 6, 7 and 8 and plays 9, and from 13 it wraps to 0. The under tiles 20
    /// to 23 are never reached. After 14 tries with nothing found, it returns the last index
    /// without playing it.
    /// </summary>
    public override int CycleAnim(int dir)
    {
        int newIndex = currentAnimation.AnimIndex();
        int checks = 0;
        bool breakBool = false;
        while (breakBool == false && checks < 14)
        {
            newIndex += dir;
            if (newIndex >= 14)
            {
                newIndex = 0;
            }
            else if (newIndex < 0)
            {
                newIndex = 14 - 1;
            }

            if (spriteAnimSet.animations[newIndex] != null)
            {
                breakBool = true;
                PlayAnim(newIndex, currentAnimation.GetPlaySpeed());
            }
            checks++;
        }


        return newIndex;
    }
    public override void DrawUnder()
    {
        DoDrawUnder();
    }
}
