/*
 * Shows an on-screen control prompt as a level object: one of ten prompt kinds, each with a plain
 * anim at its index and controller anims at that index plus 10, 20 or 30. The object stays idle
 * and undrawn until something opens it. Ordinary prompts open through PlayerBumped; the three
 * player-relative prompts open through the stuck, boost and captured-ball checks and then follow
 * the player. Update moves it through idle, a 150-unit grow-in, a shown state held open while
 * playerBumpedReset keeps being reset, and a 150-unit shrink-out. Draw hands the real drawing to
 * the level's menu-special pass, and the editor methods save, load and clamp messageIndex.
 * StaticLoad must run before LoadContent, since LoadContent reads the static sheet.
 */
using System;
using System.IO;
using Rewired;           //External Input Library
using UnityEngine;       //Game Functionality, used in GLTexture class

public sealed class ButtonPromptAlways : PigGameObj
{
	/// <summary>
	/// Update moves the object from IDLE to BUMPED_PLAYER_INTRO, then BUMPED_PLAYER, then
	/// BUMPED_PLAYER_OUTRO and back to IDLE. Draw renders nothing while the object is IDLE.
	/// </summary>
	public const int STATE_IDLE = 0;
	public const int STATE_BUMPED = 1;
	public const int STATE_BUMPED_PLAYER_INTRO = 2;
	public const int STATE_BUMPED_PLAYER = 3;
	public const int STATE_BUMPED_PLAYER_OUTRO = 4;

	private const float bumpedTime = 1000;
	/// <summary>
	/// bumpedPlayerTime is the least currentStateTime the shown state lasts.
	/// bumpedPlayerTransitionTime is the length of both the grow-in and the shrink-out.
	/// </summary>
	private const float bumpedPlayerTime = 1000;
	private const float bumpedPlayerTransitionTime = 150;

	private SpriteAnim controlsAnim;

    /// <summary>
    /// Picks the prompt kind, 0 to 9. The anim actually played is this value plus 0 or plus
    /// controllerOffsetIndex.
    /// </summary>
    private int messageIndex = 0;

    public const int PROMPT_MOVE_CONTROLS = 0;
    public const int PROMPT_DPAD_CONTROLS = 1;
    public const int PROMPT_HOLD_BREATH   = 2;
    public const int PROMPT_SPIT          = 3;
    public const int PROMPT_BOOST         = 4;
    public const int PROMPT_BARF_WHEN_STUCK= 5;
    public const int PROMPT_ZOOM          = 6;
    public const int PROMPT_CONTEXT_SPIT  = 7;
    public const int PROMPT_CONTEXT_BOOST = 8;
    public const int PROMPT_PEARL         = 9;

    /// <summary>
    /// Controller anims sit at prompt plus offset, so each offset opens its own block of ten in
    /// anims; the Xbox spit anim, for example, is 10 + 3 = 13.
    /// </summary>
    public const int CONTROLLER_OFFSET_XBOX = 10;
    public const int CONTROLLER_OFFSET_PS4 = 20;
    public const int CONTROLLER_OFFSET_SWITCH = 30;

    /// <summary>
    /// Room for four blocks of ten: the plain anims 0 to 9 and three controller blocks reaching 39.
    /// </summary>
    public const int ANIMS_MAX = 40;

    /// <summary>
    /// SetState gives drawOfsLength either plus or minus this value.
    /// </summary>
    public const float drawOfsLengthCONST = 128f;

    /// <summary>
    /// Serves both as the slot of the prompt-type box among the editor info buttons and as the
    /// function number InfoBoxEditValueExtra answers to.
    /// </summary>
    public const int EDITOR_MESSAGE_INDEX = 8;

    /// <summary>
    /// Shared by every instance. StaticLoad fills it and LoadContent reads it.
    /// </summary>
    private static SpriteSheet spriteSheet = null;
    /// <summary>
    /// Static per-anim-index shared data. The first constructor call creates the array and later
    /// instances reuse it.
    /// </summary>
    private static SpriteAnimShared[] spriteAnimShared = null;


    /// <summary>
    /// Added to messageIndex to pick the controller anim when the mouse is not awake. Launch sets
    /// it to the Xbox block.
    /// </summary>
    private int controllerOffsetIndex = CONTROLLER_OFFSET_XBOX;

    private float yTextOfs = 40f;
    private float defaultScale = 2.5f;

    /// <summary>
    /// One name per prompt kind. Its length of 10 is the bound used when cycling, clamping and
    /// labelling messageIndex.
    /// </summary>
    private string[] promptNames = new string[] { "How to Move", "Direction Controls", "Hold Breath", "How to Spit", "Boost Controls",
    "Barf When Stuck", "Zoom Controls", "Contextual Spit", "Contextual Boost", "Pearl Menu" };
    /// <summary>
    /// Play speed for each prompt kind, indexed by messageIndex and not by the offset anim index.
    /// </summary>
    public float[] playSpeeds = new float[] { 0.125f, 0.125f, 0.0625f, 1, 0.125f, 0.125f, 0.125f, 1, 1, 1 };

    /// <summary>
    /// Draw rotates drawOfs and adds it to pos. The transitions animate its y between 0 and
    /// drawOfsLength.
    /// </summary>
    Vec2 drawOfs = new Vec2(0, -128);
    private float drawOfsLength = -128f;
    public ButtonPromptAlways()
    {
        anims = new SpriteAnim[ANIMS_MAX];
        if (spriteAnimShared == null)
        {
            spriteAnimShared = new SpriteAnimShared[ANIMS_MAX];
        }


        // These sizes are provisional, because LoadContent overwrites cellWidth, cellHeight and
        // both hit half-sizes.
        cellWidth = 32;
        cellHeight = 32;
        hitWidthHalf = cellWidth;
        hitHeightHalf = cellHeight;

        classType = 153;


        collFlags = 10;
        playerCanJumpAgainOnMe = false; 
    }

    /// <summary>
    /// boostCount and stuckTime grow only while the object is idle, and only ResetBoostCount clears
    /// them.
    /// </summary>
    private int boostCount = 0;
    private float stuckTime = 0;
    private static int stuckBoostMax = 3;
    private static float stuckTimeMax = 1400f;
    public void IncreaseStuckTime(float timestep, bool breakable)
    {
        if (currentState == STATE_IDLE)
        {
            stuckTime += timestep;

            // At 1400 or more, a breakable case shows the contextual boost prompt and any other
            // case shows the barf prompt. With steps of 100, the fourteenth idle call opens it.
            if (stuckTime >= stuckTimeMax)
            {
                if (breakable)
                {
                    messageIndex = (int)PROMPT_CONTEXT_BOOST;
                }
                else
                {
                    messageIndex = (int)PROMPT_BARF_WHEN_STUCK;
                }
                
                // Resetting the timer before opening means the shown state cannot close until the
                // timer is ready again.
                playerBumpedReset.reset();
                SetState(STATE_BUMPED_PLAYER_INTRO);
            }
        }
    }
    public void IncreaseBoostCount()
    {
        if (currentState == STATE_IDLE)
        {
            boostCount++;

            // Because the test is greater than 3, the fourth idle call since the last reset opens
            // the barf prompt.
            if (boostCount > stuckBoostMax)
            {
                messageIndex = (int)PROMPT_BARF_WHEN_STUCK;
                
                playerBumpedReset.reset();
                SetState(STATE_BUMPED_PLAYER_INTRO);
            }
        }
    }

    public void ResetBoostCount()
    {
        boostCount = 0;
        stuckTime = 0;
    }

    /// <summary>
    /// Every state change zeroes currentStateTime, which the transitions use as their clock, and
    /// turns collision on.
    /// </summary>
    public override void SetState(int newState)
	{
		currentState = newState;
		currentStateTime = 0;

		CollOn(true);

		switch (currentState)
		{
			case STATE_BUMPED_PLAYER_INTRO:
                // The three player-relative prompts jump to the current player's position, after
                // the old position is copied into scrapVec1.
                if (messageIndex == PROMPT_BARF_WHEN_STUCK || messageIndex == PROMPT_CONTEXT_BOOST || messageIndex == PROMPT_CONTEXT_SPIT)
                {
                    scrapVec1.set(pos);
                    pos.set(MidGame.CurrentPlayer().pos);
                }


                // Picks the controller anim (prompt + 10) when the mouse is not awake and the
                // plain anim otherwise. The anim is restarted only when a different one is
                // playing, so a running anim keeps its frame.
                if (MidGame.mouseAwake == false)
                {
                    if (GetAnimIndex() != messageIndex + CONTROLLER_OFFSET_XBOX)
                    {
                        PlayAnim(messageIndex + CONTROLLER_OFFSET_XBOX, playSpeeds[messageIndex]);
                    }
                }
                else
                {
                    if (GetAnimIndex() != messageIndex)
                    {
                        PlayAnim(messageIndex, playSpeeds[messageIndex]);
                    }
                }
                // Near the level's minimum y the offset is made positive, pointing away from that
                // edge. With a minimum of 0, pos.y 200 is under 256 and gives +128, while pos.y
                // 300 gives -128.
                if (pos.y < currentLevel.levelExtentsMinActual.y + (16*16))
                {
                    drawOfsLength = drawOfsLengthCONST;
                }
                else
                {
                    drawOfsLength = -drawOfsLengthCONST;
                }
                drawOfs.y = drawOfsLength;
                break;

			case STATE_BUMPED_PLAYER:
				break;

			case STATE_BUMPED_PLAYER_OUTRO:
				break;

		}
	}

    public void DrawNow(Vec2 drawPos, int animIndex)
    {
        // Draws the prompt at a given position outside level play and replaces messageIndex with
        // animIndex. It forces the shown state so Draw does not skip it, advances the anim by the
        // menu frame time, and applies full scale.
        messageIndex = animIndex;

        int goodIndex = animIndex;
        if (MidGame.mouseAwake == false)
        {
            goodIndex = animIndex + controllerOffsetIndex;
        }
        if (MidGame.mouseAwake == true)
        {
            goodIndex = animIndex;
        }
        if (currentAnim.AnimIndex() != goodIndex)
        {
            PlayAnim(goodIndex, 1f);
        }
        currentAnim.Update(MidGame.staticMidGame.menuFrameTime);

        this.pos.set(drawPos);
        // drawOfs.y is taken off here and Draw adds the offset back, so without rotation the anim
        // lands at drawPos.
        pos.y -= this.drawOfs.y;
        this.currentState = STATE_BUMPED_PLAYER;

        this.Scale(this.defaultScale);
        Draw();
    }

    public static void StaticLoad()
    {
        // Loads the shared sheet once. Later calls keep the first sheet.
        if (spriteSheet == null)
        {
            spriteSheet = new SpriteSheet("data/menuart.png");
        }
    }
	public override void LoadContent()
    {
        // cellWidth and cellHeight are rewritten before each group, so each anim takes the size
        // set just above it. After this method they hold 64 by 48, which Draw uses as its
        // off-screen margin.
        var normalIndex = 32;
        cellWidth = 48;
        cellHeight = 64;
        var startFrameX = 736;
        var startFrameY = 1600;
        int newIndex = PROMPT_MOVE_CONTROLS;
		// In the plain row, startFrameX steps by twice the cell width after an anim, and anims
		// built without a step share a start. Traced: move 736, d-pad 832, hold 960, boost and
		// contextual boost 1056, zoom 1152, then barf, spit and contextual spit all at 1216.
		anims[newIndex] = new SpriteAnim(spriteAnimShared[newIndex], newIndex, true, 
			spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(startFrameX, startFrameY), 2, animTimePerFrame);
        startFrameX += cellWidth * 2;

        cellWidth = 64;
        newIndex = PROMPT_DPAD_CONTROLS;
        anims[newIndex] = new SpriteAnim(spriteAnimShared[newIndex], newIndex, true,
            spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(startFrameX, startFrameY), 2, animTimePerFrame);
        startFrameX += cellWidth * 2;

        cellWidth = 48;
        newIndex = PROMPT_HOLD_BREATH;
        anims[newIndex] = new SpriteAnim(spriteAnimShared[newIndex], newIndex, true,
            spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(startFrameX, startFrameY), 2, animTimePerFrame);
        startFrameX += cellWidth * 2;


        newIndex = PROMPT_BOOST;
        anims[newIndex] = new SpriteAnim(spriteAnimShared[newIndex], newIndex, true,
            spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(startFrameX, startFrameY), 2, animTimePerFrame);

        newIndex = PROMPT_CONTEXT_BOOST;
        anims[newIndex] = new SpriteAnim(spriteAnimShared[newIndex], newIndex, true,
            spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(startFrameX, startFrameY), 2, animTimePerFrame);
        startFrameX += cellWidth * 2;

        cellWidth = normalIndex;
        cellHeight = normalIndex;
        newIndex = PROMPT_ZOOM;
        anims[newIndex] = new SpriteAnim(spriteAnimShared[newIndex], newIndex, true,
            spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(startFrameX, startFrameY), 2, animTimePerFrame);
        startFrameX += cellWidth * 2;

        cellWidth = 48;
        cellHeight = normalIndex;
        newIndex = PROMPT_BARF_WHEN_STUCK;
        anims[newIndex] = new SpriteAnim(spriteAnimShared[newIndex], newIndex, true,
            spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(startFrameX, startFrameY), 2, animTimePerFrame);
        newIndex = PROMPT_SPIT;
        anims[newIndex] = new SpriteAnim(spriteAnimShared[newIndex], newIndex, true,
            spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(startFrameX, startFrameY), 2, animTimePerFrame);


        cellWidth = normalIndex;
        cellHeight = normalIndex;
        // Pearl uses a fixed start rather than the running x, so startFrameX is untouched and
        // contextual spit below still starts at 1216.
        newIndex = PROMPT_PEARL;
        anims[newIndex] = new SpriteAnim(spriteAnimShared[newIndex], newIndex, true,
            spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(1312, 1600), 2, animTimePerFrame);

        cellWidth = 48;
        cellHeight = normalIndex;
        newIndex = PROMPT_CONTEXT_SPIT;
        anims[newIndex] = new SpriteAnim(spriteAnimShared[newIndex], newIndex, true,
            spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(startFrameX, startFrameY), 2, animTimePerFrame);


        {
            //XBOX CONTROLLERS
            cellWidth = 64;
            // The Xbox block sits at prompt + 10, all cells 64 by 48 from y 1664. Traced: move
            // 736, d-pad 864, hold 992, boost pair 1120, zoom 1248, barf, spit and contextual spit
            // 1376, and pearl fixed at 1504.
            cellHeight = 48;
            startFrameX = 736;
            startFrameY = 1664;
            newIndex = CONTROLLER_OFFSET_XBOX + PROMPT_MOVE_CONTROLS;
            anims[newIndex] = new SpriteAnim(spriteAnimShared[newIndex], newIndex, true, 
                spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(startFrameX, startFrameY), 2, animTimePerFrame);
            startFrameX += cellWidth * 2;

            newIndex = CONTROLLER_OFFSET_XBOX + PROMPT_DPAD_CONTROLS;
            anims[newIndex] = new SpriteAnim(spriteAnimShared[newIndex], newIndex, true,
                spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(startFrameX, startFrameY), 2, animTimePerFrame);
            startFrameX += cellWidth * 2;

            newIndex = CONTROLLER_OFFSET_XBOX + PROMPT_HOLD_BREATH;
            anims[newIndex] = new SpriteAnim(spriteAnimShared[newIndex], newIndex, true,
                spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(startFrameX, startFrameY), 2, animTimePerFrame);
            startFrameX += cellWidth * 2;


            newIndex = CONTROLLER_OFFSET_XBOX + PROMPT_BOOST;
            anims[newIndex] = new SpriteAnim(spriteAnimShared[newIndex], newIndex, true,
                spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(startFrameX, startFrameY), 2, animTimePerFrame);

            newIndex = CONTROLLER_OFFSET_XBOX + PROMPT_CONTEXT_BOOST;
            anims[newIndex] = new SpriteAnim(spriteAnimShared[newIndex], newIndex, true,
                spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(startFrameX, startFrameY), 2, animTimePerFrame);
            startFrameX += cellWidth * 2;


            newIndex = CONTROLLER_OFFSET_XBOX + PROMPT_ZOOM;
            anims[newIndex] = new SpriteAnim(spriteAnimShared[newIndex], newIndex, true,
                spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(startFrameX, startFrameY), 2, animTimePerFrame);
            startFrameX += cellWidth * 2;

            newIndex = CONTROLLER_OFFSET_XBOX + PROMPT_BARF_WHEN_STUCK;
            anims[newIndex] = new SpriteAnim(spriteAnimShared[newIndex], newIndex, true,
                spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(startFrameX, startFrameY), 2, animTimePerFrame);

            newIndex = CONTROLLER_OFFSET_XBOX + PROMPT_SPIT;
            anims[newIndex] = new SpriteAnim(spriteAnimShared[newIndex], newIndex, true,
                spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(startFrameX, startFrameY), 2, animTimePerFrame);

            newIndex = CONTROLLER_OFFSET_XBOX + PROMPT_CONTEXT_SPIT;
            anims[newIndex] = new SpriteAnim(spriteAnimShared[newIndex], newIndex, true,
                spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(startFrameX, startFrameY), 2, animTimePerFrame);

            startFrameX = 1504;
            startFrameY = 1664;
            newIndex = CONTROLLER_OFFSET_XBOX + PROMPT_PEARL;
            anims[newIndex] = new SpriteAnim(spriteAnimShared[newIndex], newIndex, true,
                spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(startFrameX, startFrameY), 2, animTimePerFrame);
        }


        {
            //PS4 CONTROLLERS
            cellWidth = 64;
            // The PS4 block sits at prompt + 20 and spans two rows. Move 1248, d-pad 1376, hold
            // 1504 and the boost pair 1632 are at y 1120; zoom 1248 and barf, spit and contextual
            // spit 1376 are at y 1168.
            cellHeight = 48;
            startFrameX = 1248;
            startFrameY = 1120;
            newIndex = CONTROLLER_OFFSET_PS4 + PROMPT_MOVE_CONTROLS;
            anims[newIndex] = new SpriteAnim(spriteAnimShared[newIndex], newIndex, true,
                spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(startFrameX, startFrameY), 2, animTimePerFrame);
            startFrameX += cellWidth * 2;

            newIndex = CONTROLLER_OFFSET_PS4 + PROMPT_DPAD_CONTROLS;
            anims[newIndex] = new SpriteAnim(spriteAnimShared[newIndex], newIndex, true,
                spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(startFrameX, startFrameY), 2, animTimePerFrame);
            startFrameX += cellWidth * 2;

            newIndex = CONTROLLER_OFFSET_PS4 + PROMPT_HOLD_BREATH;
            anims[newIndex] = new SpriteAnim(spriteAnimShared[newIndex], newIndex, true,
                spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(startFrameX, startFrameY), 2, animTimePerFrame);
            startFrameX += cellWidth * 2;


            newIndex = CONTROLLER_OFFSET_PS4 + PROMPT_BOOST;
            anims[newIndex] = new SpriteAnim(spriteAnimShared[newIndex], newIndex, true,
                spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(startFrameX, startFrameY), 2, animTimePerFrame);

            newIndex = CONTROLLER_OFFSET_PS4 + PROMPT_CONTEXT_BOOST;
            anims[newIndex] = new SpriteAnim(spriteAnimShared[newIndex], newIndex, true,
                spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(startFrameX, startFrameY), 2, animTimePerFrame);

            startFrameX = 1248;
            startFrameY = 1168;
            newIndex = CONTROLLER_OFFSET_PS4 + PROMPT_ZOOM;
            anims[newIndex] = new SpriteAnim(spriteAnimShared[newIndex], newIndex, true,
                spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(startFrameX, startFrameY), 2, animTimePerFrame);
            startFrameX += cellWidth * 2;

            newIndex = CONTROLLER_OFFSET_PS4 + PROMPT_BARF_WHEN_STUCK;
            anims[newIndex] = new SpriteAnim(spriteAnimShared[newIndex], newIndex, true,
                spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(startFrameX, startFrameY), 2, animTimePerFrame);

            newIndex = CONTROLLER_OFFSET_PS4 + PROMPT_SPIT;
            anims[newIndex] = new SpriteAnim(spriteAnimShared[newIndex], newIndex, true,
                spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(startFrameX, startFrameY), 2, animTimePerFrame);

            newIndex = CONTROLLER_OFFSET_PS4 + PROMPT_CONTEXT_SPIT;
            anims[newIndex] = new SpriteAnim(spriteAnimShared[newIndex], newIndex, true,
                spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(startFrameX, startFrameY), 2, animTimePerFrame);

            startFrameX = 1504;
            startFrameY = 1168;
            newIndex = CONTROLLER_OFFSET_PS4 + PROMPT_PEARL;
            anims[newIndex] = new SpriteAnim(spriteAnimShared[newIndex], newIndex, true,
                spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(startFrameX, startFrameY), 2, animTimePerFrame);
        }


        {
            //NINTENDO SWITCH CONTROLLERS
            cellWidth = 64;
            // The Switch block sits at prompt + 30 from y 1120. Traced: move 448, d-pad 576, hold
            // 704, boost pair 832, zoom 960, and barf, spit and contextual spit 1088.
            cellHeight = 48;
            startFrameX = 448;
            startFrameY = 1120;
            newIndex = CONTROLLER_OFFSET_SWITCH + PROMPT_MOVE_CONTROLS;
            anims[newIndex] = new SpriteAnim(spriteAnimShared[newIndex], newIndex, true, 
                spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(startFrameX, startFrameY), 2, animTimePerFrame);
            startFrameX += cellWidth * 2;

            newIndex = CONTROLLER_OFFSET_SWITCH + PROMPT_DPAD_CONTROLS;
            anims[newIndex] = new SpriteAnim(spriteAnimShared[newIndex], newIndex, true,
                spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(startFrameX, startFrameY), 2, animTimePerFrame);
            startFrameX += cellWidth * 2;

            newIndex = CONTROLLER_OFFSET_SWITCH + PROMPT_HOLD_BREATH;
            anims[newIndex] = new SpriteAnim(spriteAnimShared[newIndex], newIndex, true,
                spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(startFrameX, startFrameY), 2, animTimePerFrame);
            startFrameX += cellWidth * 2;


            newIndex = CONTROLLER_OFFSET_SWITCH + PROMPT_BOOST;
            anims[newIndex] = new SpriteAnim(spriteAnimShared[newIndex], newIndex, true,
                spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(startFrameX, startFrameY), 2, animTimePerFrame);

            newIndex = CONTROLLER_OFFSET_SWITCH + PROMPT_CONTEXT_BOOST;
            anims[newIndex] = new SpriteAnim(spriteAnimShared[newIndex], newIndex, true,
                spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(startFrameX, startFrameY), 2, animTimePerFrame);
            startFrameX += cellWidth * 2;


            newIndex = CONTROLLER_OFFSET_SWITCH + PROMPT_ZOOM;
            anims[newIndex] = new SpriteAnim(spriteAnimShared[newIndex], newIndex, true,
                spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(startFrameX, startFrameY), 2, animTimePerFrame);
            startFrameX += cellWidth * 2;

            newIndex = CONTROLLER_OFFSET_SWITCH + PROMPT_BARF_WHEN_STUCK;
            anims[newIndex] = new SpriteAnim(spriteAnimShared[newIndex], newIndex, true,
                spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(startFrameX, startFrameY), 2, animTimePerFrame);

            newIndex = CONTROLLER_OFFSET_SWITCH + PROMPT_SPIT;
            anims[newIndex] = new SpriteAnim(spriteAnimShared[newIndex], newIndex, true,
                spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(startFrameX, startFrameY), 2, animTimePerFrame);

            newIndex = CONTROLLER_OFFSET_SWITCH + PROMPT_CONTEXT_SPIT;
            anims[newIndex] = new SpriteAnim(spriteAnimShared[newIndex], newIndex, true,
                spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(startFrameX, startFrameY), 2, animTimePerFrame);

            startFrameX = 448;
            startFrameY = 1148;
            newIndex = CONTROLLER_OFFSET_SWITCH + PROMPT_PEARL;
            anims[newIndex] = new SpriteAnim(spriteAnimShared[newIndex], newIndex, true,
                spriteSheet, this.cellWidth, this.cellHeight, 0, new Point(startFrameX, startFrameY), 2, animTimePerFrame);
        }

        

        // Starts on the plain move anim. controlsAnim receives a separate play of the anim at
        // messageIndex, which is 0 on a fresh object.
        PlayAnim(0, playSpeeds[0]);
        controlsAnim = PlayAnimExternal(messageIndex, 1f);

        pos.x = 50 * 16; 
        pos.y = 50 * 16;
        this.scale.set(defaultScale);
        this.origin.set(0.5f);

        this.hitWidthHalf  = 16;
        this.hitHeightHalf = 16;

        // The 16-unit hit box is multiplied by the 2.5 scale, giving half-sizes of 40.
        hitWidthHalf  *= scale.x;
        hitHeightHalf *= scale.x;

    }

    public override bool CycleVariables(int arg0)
    {
        // Wraps with a single jump, not modulo: 9 + 3 = 12 becomes 0, and 0 - 1 becomes 9. The
        // plain anim at the new index is then played.
        messageIndex += arg0;

        if (messageIndex < 0)
        {
            messageIndex = promptNames.Length - 1;
        }
        if (messageIndex >= promptNames.Length)
        {
            messageIndex = 0;
        }

        PlayAnim(messageIndex, playSpeeds[messageIndex]);
        return true;
    }

    public override int CycleAnim(int dir)
    {
        // Steps one place in dir and wraps at either end, so 0 with dir -1 gives 9. The new index
        // is stored, played and returned.
        int newIndex = messageIndex;

        for (int i = 0; i < promptNames.Length; i++)
        {
            newIndex += dir;

            if (newIndex >= promptNames.Length)
            {
                newIndex = 0;
            }
            else if (newIndex < 0)
            {
                newIndex = promptNames.Length - 1;
            }
            break;
        }

        messageIndex = newIndex;

        PlayAnim(messageIndex, playSpeeds[messageIndex]);

        return newIndex;
    }


    public void Launch(Vec2 spawnPos, int newMessageIndex)
    {
        // Must follow LoadContent, because it plays anims from the array that LoadContent builds.
        Spawn();
        RandomizeAnimFrame();

        pos.set(spawnPos);
        messageIndex = newMessageIndex;


        // The collision rect uses the scaled hit half-sizes from LoadContent.
        collRect.FindCollRect(spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf);

        UpdateCollExtents();
        SetState(STATE_IDLE);

        PlayAnim(messageIndex, playSpeeds[messageIndex]);

        // Outside the editor the prompt starts at zero scale, and only the intro transition grows
        // it.
        if (PigGameBase.editorActive == false)
        {
            Scale(0f);
        }

        controllerOffsetIndex = CONTROLLER_OFFSET_XBOX;
        // Only the three player-relative prompts get a limited displayCount: 5 on the world map
        // and 25 elsewhere. Other prompts keep -1.
        if (messageIndex == PROMPT_CONTEXT_SPIT || messageIndex == PROMPT_CONTEXT_BOOST || messageIndex == PROMPT_BARF_WHEN_STUCK)
        {
            if (MidGame.mapActive == MidGame.MAP_STATUS.WORLD)
            {
                displayCount = displayMaxOverworld;
            }
            else
            {
                displayCount = displayMax;
            }
        }
    }

    public static ButtonPromptAlways LaunchObj(Vec2 spawnPos, int newMessageIndex)
    {
        // The object is built and loaded before the level is asked for a slot. A negative result
        // drops the object and returns null without launching it.
        ButtonPromptAlways newObj = new ButtonPromptAlways();
        newObj.LoadContent();
        if (MidGame.CurrentLevel().GetNewOtherObj(newObj) >= 0)
        {
            newObj.Launch(spawnPos, newMessageIndex);
            return newObj;
        }
        else
        {
            return null;
        }
    }

	public static ButtonPromptAlways LaunchObj(StringReader scanner, bool verbose)
	{
		// Works like the overload above, but position and prompt kind come from level data. That
		// data is read only once a slot is granted, so the reader is not advanced when null is
		// returned.
		ButtonPromptAlways newObj = new ButtonPromptAlways();
		newObj.LoadContent();
		if (MidGame.CurrentLevel().GetNewOtherObj(newObj) >= 0)
		{
			newObj.LoadLevelData(scanner, verbose);

            newObj.Launch(newObj.pos, newObj.messageIndex);
			return newObj;
		}
		else
		{
			return null;
		}
	}

    /// <summary>
    /// Builds an anim with explicit row and column ends and saves its shared data into the static
    /// slot, so later builds for that index receive it.
    /// </summary>
    private void InitAnim
    (int newAnimIndex, bool newLooping,
        int rowEnd, int columnEnd,
        Point startFrame, int frames)
    {
        anims[newAnimIndex] = new SpriteAnim(spriteAnimShared[newAnimIndex], newAnimIndex, newLooping, 
            spriteSheet, this.cellWidth, this.cellHeight, 0, rowEnd, columnEnd, startFrame, frames, animTimePerFrame);
        spriteAnimShared[newAnimIndex] = anims[newAnimIndex].sharedData;
    }

    public override bool BallBumped(BallObj bumpBall)
    {
        return true;
    }

	private void ClosePrompt()
	{
		// Only an opening or shown prompt moves to the shrink-out. Idle and already closing
		// prompts are left as they are.
		if (currentState == STATE_BUMPED_PLAYER_INTRO || currentState == STATE_BUMPED_PLAYER)
		{
			SetState(STATE_BUMPED_PLAYER_OUTRO);
		}
	}

    /// <summary>
    /// -1 means no limit. Any other value is the number of bumps still allowed through.
    /// </summary>
    private int displayCount = -1;
    private int displayMax = 25;
    private int displayMaxOverworld = 5;
	/// <summary>
	/// Restarted on each bump and each open. The shown state cannot close until this timer is ready
	/// again.
	/// </summary>
	private DelayTimer playerBumpedReset = new DelayTimer(500);
	public override bool PlayerBumped(Player bumpPlayer)
    {
        // Player-relative prompts ignore bumps, since the stuck, boost and capture checks open
        // them.
        if (messageIndex != PROMPT_BARF_WHEN_STUCK && messageIndex != PROMPT_CONTEXT_BOOST && messageIndex != PROMPT_CONTEXT_SPIT)
        {
            // With a limit set, the count drops on every call, and calls stop opening the prompt
            // once it reaches 0. A count of 2, for example, lets two calls through.
            if (displayCount != -1 && displayCount <= 0)
            {
                return true;
            }
            if (displayCount != -1)
            {
                displayCount--;
            }

            // Opening needs the timer ready and the prompt idle. The reset below runs on every
            // bump, so repeated bumps keep a shown prompt from closing.
            if (playerBumpedReset.isReady())
            {
                if (currentState != STATE_BUMPED_PLAYER_INTRO && currentState != STATE_BUMPED_PLAYER
                    && currentState != STATE_BUMPED_PLAYER_OUTRO)
                {
                    SetState(STATE_BUMPED_PLAYER_INTRO);
                }
            }
            playerBumpedReset.reset();
        }
        return true;
    }
    public override bool AirSuckBumped(Player bumpPlayer)
    {

        return bumpPlayer.testAirSuck;
    }

    /// <summary>
    /// Measures how long the nearest human player holds a ball while the prompt is idle.
    /// </summary>
    DelayTimer capturedTimer = new DelayTimer(2000);
    public override void Update(FrameTime frameTime)
    {
        // The frame step is multiplied by lm, and the timers and state clock below use that
        // product.
        float timestep = frameTime.GetStep() * lm;

        currentStateTime += timestep;

        base.Update(frameTime);

        currentStateTime += timestep;
		playerBumpedReset.update(timestep);

        // While the prompt is not idle its anim is rechecked each frame, so a change in mouseAwake
        // swaps between the plain and controller anim mid-display.
        if (currentState != STATE_IDLE)
        {
            if (MidGame.mouseAwake == false)
            {
                if (GetAnimIndex() != messageIndex + controllerOffsetIndex)
                {
                    PlayAnim(messageIndex + controllerOffsetIndex, playSpeeds[messageIndex]);
                }
            }
            else
            {
                if (GetAnimIndex() != messageIndex)
                {
                    PlayAnim(messageIndex, playSpeeds[messageIndex]);
                }
            }
        }

        // The contextual spit prompt follows the current player while visible. In the editor it
        // stays where it is.
        if (currentState != STATE_IDLE && messageIndex == PROMPT_CONTEXT_SPIT && PigGameBase.editorActive == false)
        {
            Player player = MidGame.CurrentPlayer();
            scrapVec1.set(pos);
            pos.set(player.pos);
        }


        switch (currentState)
        {
            case STATE_IDLE:
                // Only a human closest player counts. Holding a ball whose class is not 843
                // advances the timer, and once the timer is ready the contextual spit prompt
                // opens. Letting go resets the timer, while a null or class 843 ball leaves it as
                // is.
                Player closestPlayer = MidGame.ClosestCurrentPlayer(pos);
                if (closestPlayer != null && closestPlayer.cpuControlled == false)
                {
                    if (closestPlayer.CapturedBall())
                    {
                        if (closestPlayer.ballCapturedObj != null)
                        {
                            if (closestPlayer.ballCapturedObj.classType != 843)
                            {
                                capturedTimer.update(timestep);
                                if (capturedTimer.isReady())
                                {
                                    messageIndex = PROMPT_CONTEXT_SPIT;
                                    playerBumpedReset.reset();
                                    SetState(STATE_BUMPED_PLAYER_INTRO);
                                }
                            }
                        }
                    }
                    else
                    {
                        capturedTimer.reset();
                    }
                }
                break;

            case STATE_BUMPED_PLAYER_INTRO:
                // Scale and offset grow linearly with state time. At 75 of 150 the scale is 1.25
                // and the offset is half of drawOfsLength, for example -64.
                float transitionPercentIn = currentStateTime / bumpedPlayerTransitionTime;
                float drawScaleIn = defaultScale * transitionPercentIn;
                this.drawOfs.y = drawOfsLength * transitionPercentIn;

                Scale(drawScaleIn);

                // Past 150 both values snap to full, which overrides the above-1 factor computed
                // on that frame.
                if (currentStateTime > bumpedPlayerTransitionTime)
                {
                    this.drawOfs.y = drawOfsLength;
                    Scale(defaultScale);
                    SetState(STATE_BUMPED_PLAYER);
                }
                break;

            case STATE_BUMPED_PLAYER:
                // A player who is still stuck, or still holding a ball, restarts the timer, so the
                // barf and contextual spit prompts stay up as long as that condition holds.
                if (messageIndex == PROMPT_BARF_WHEN_STUCK && playerBumpedReset.isReady())
                {
                    Player player = MidGame.ClosestCurrentPlayer(pos);
                    if (player != null && player.IsStuck())
                    {
                        playerBumpedReset.reset();
                    }
                }
                if (messageIndex == PROMPT_CONTEXT_SPIT && playerBumpedReset.isReady())
                {
                    Player player = MidGame.CurrentPlayer();
                    if (player != null && player.CapturedBall())
                    {
                        playerBumpedReset.reset();
                    }
                }
                // Closes only when the hold timer is ready and more than 1000 has passed in this
                // state.
                if (playerBumpedReset.isReady() && currentStateTime > bumpedPlayerTime)
                {
                    SetState(STATE_BUMPED_PLAYER_OUTRO);
                }
                break;

            case STATE_BUMPED_PLAYER_OUTRO:
                // Mirrors the intro. At 30 of 150 the factor is 0.8, giving scale 2.0 and 80% of
                // the offset.
                float transitionPercent = 1.0f - (currentStateTime / bumpedPlayerTransitionTime);
                this.drawOfs.y = drawOfsLength * transitionPercent;
                float drawScale = defaultScale * transitionPercent;
                Scale(drawScale);

                if (currentStateTime > bumpedPlayerTransitionTime)
                {
                    // The offset returns to 0 and the prompt goes idle, where Draw renders
                    // nothing.
                    this.drawOfs.y = 0;
                    SetState(STATE_IDLE);
                }
                break;
        }
    }
    public override void EditorDraw()
    {
        // Forces the shown state so Draw renders, and leaves that state set afterwards. A 16 by 16
        // debug rect marks the anchor.
        currentState = STATE_BUMPED_PLAYER;
        PlayAnim(messageIndex, 0);
        Draw();
        PigGameBase.debugDraw.DrawRect(pos, 16, 16, 0, 1, 0, 0);
    }

    /// <summary>
    /// Splits drawing into two passes. A Draw call while this is clear registers the object in the
    /// level's menu-special list and returns; DrawMenuSpecial then calls Draw again to render and
    /// clears the flag.
    /// </summary>
    private bool needsDrawMenu = false;

    public override void Draw()
    {
        // Nothing is drawn unless prompts are enabled and multiplayer is off, and nothing is drawn
        // while idle.
        if (MidGame.showButtonPrompts == true && MidGame.MultiplayerActive() == false)
        {
            if (currentState != ButtonPromptAlways.STATE_IDLE)
            {
                if (this.needsDrawMenu == false)
                {
                    this.needsDrawMenu = true;
                    MidGame.CurrentLevel().GetNewMenuSpecialDrawObj(this);
                    return;
                }

                currentAnim.ClampFrameNum();

                // The offset is rotated by the object's angle. Contextual spit and boost also turn
                // with the player; barf turns only when the player's angle is strictly between 240
                // and 300, so 270 rotates it but 300 does not.
                PigGameObj.scrapDrawVec1.set(drawOfs);
                MathHelp.RotateVector(PigGameObj.scrapDrawVec1, MathHelp.DegToRad * this.angle);

                if (messageIndex == PROMPT_CONTEXT_SPIT || messageIndex == PROMPT_CONTEXT_BOOST)
                {
                    if (PigGameBase.editorActive == false)
                    {
                        Player player = MidGame.CurrentPlayer();
                        MathHelp.RotateVector(PigGameObj.scrapDrawVec1, MathHelp.DegToRad * player.angle);
                    }
                }
                if (messageIndex == PROMPT_BARF_WHEN_STUCK)
                {
                    if (PigGameBase.editorActive == false)
                    {
                        Player player = MidGame.CurrentPlayer();

                        if (player.angle > 240 && player.angle < 300)
                        {
                            MathHelp.RotateVector(PigGameObj.scrapDrawVec1, MathHelp.DegToRad * player.angle);
                        }
                    }
                }

                // Outside the editor, special video capture hides the prompt. This check comes
                // after the registration step above.
                if (PigGameBase.editorActive == false)
                {
                    if (MidGame.captureVideoSpecial == true)
                    {
                        return;
                    }
                }

                PigGameObj.scrapDrawVec1.add(pos);
                PigGameObj.PrepScrapDrawVecsCamera(PigGameObj.scrapDrawVec1, scale);
                // Culling keeps anything whose camera position lies within two cells of the screen
                // edges. drawEverything skips the test.
                if (drawEverything || (PigGameObj.scrapDrawVecCam.x > -2 * cellWidth && PigGameObj.scrapDrawVecCam.x < CalnoLioBase.GameWidth + 2 * cellWidth &&
                        PigGameObj.scrapDrawVecCam.y > -2 * cellHeight && PigGameObj.scrapDrawVecCam.y < CalnoLioBase.GameHeight + 2 * cellHeight))
                {
                    // The shadow is drawn first at the high shadow offset with shadow alpha. The
                    // offset is then taken back and the prompt drawn in its color on top.
                    PigGameObj.scrapDrawVec1.add(PigGameObj.shadowOfsHigh);
                    currentAnim.Draw(PigGameObj.scrapDrawVec1, 0, origin, PigGameObj.scrapDrawVec2, 0, 0, 0,
                        PigGameObj.shadowAlpha, 0);

                    PigGameObj.scrapDrawVec1.subtract(PigGameObj.shadowOfsHigh);
                    currentAnim.Draw(PigGameObj.scrapDrawVec1, 0, origin, PigGameObj.scrapDrawVec2, color, 0);
                }
            }
        }
    }

    public override void DrawMenuSpecial() 
    {
        // Returning here leaves needsDrawMenu set, so later Draw calls go straight to drawing
        // instead of registering.
        if (MidGame.captureVideoSpecial == true)
        {
            return;
        }

        // needsDrawMenu is still true during this call, so Draw renders instead of registering
        // again.
        Draw();
        this.needsDrawMenu = false;
    }


    public override string SaveEditorData(string saveStr, bool verbose)
    {
        int saveTempIndex = 0;

        // Writes the base data, then an optional label and messageIndex. LoadLevelData must read
        // the same fields in the same order.
        saveStr = base.SaveEditorData(saveStr, verbose);

        saveStr = PigGameObj.SaveVerbose(saveStr, editorNames[saveTempIndex], verbose);
        saveStr = EditObj.saveValue(saveStr, messageIndex);
        saveTempIndex++;


        return saveStr;
    }


    public override void LoadLevelData(StringReader scanner, bool verbose)
    {
        // Reads what SaveEditorData writes, in the same order. messageIndex is taken exactly as
        // stored.
        base.LoadLevelData(scanner, verbose);

        PigGameObj.LoadVerbose(scanner, verbose);
        this.messageIndex = PigGameObj.LoadInt(scanner);
    }


    /// <summary>
    /// One editor label per saved field, indexed by saveTempIndex.
    /// </summary>
    private static string[] editorNames = new string[1]
    {
        "Prompt Type"
    };
    public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
    {
        int saveTempIndex = 0;

        // Appends the prompt-type integer box at infoIndex and moves infoIndex on.
        // InfoBoxUpdateExtra reads this box from slot 8.
        infoButtons[infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[infoIndex], pmenu,
            editorNames[saveTempIndex], infoIndex);
        saveTempIndex++;
        infoIndex++;
        return infoButtons;
    }


    public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
    {
        EditorButtonInput thisButton = (EditorButtonInput)infoButtons[EDITOR_MESSAGE_INDEX];
        // promptNames[messageIndex] needs messageIndex between 0 and 9.
        string typeName = promptNames[messageIndex];
        thisButton.AddToButtonName(' ' + typeName);

        PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[EDITOR_MESSAGE_INDEX], messageIndex);
    }

    public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
    {
        switch (functionNumber)
        {
            case EDITOR_MESSAGE_INDEX:
                // Editor input is clamped, not wrapped: 12 becomes 9 and -3 becomes 0.
                messageIndex = inputButton.GetInt();

                if (messageIndex < 0)
                {
                    messageIndex = 0;
                }
                else if (messageIndex >= promptNames.Length)
                {
                    messageIndex = promptNames.Length - 1;
                }
                break;
        }
    }


    public override void Copy(PigGameObj src)
    {
        base.Copy(src);
        // src must be a ButtonPromptAlways or the cast throws. Apart from the base data, only
        // messageIndex is copied.
        ButtonPromptAlways obj = (ButtonPromptAlways)src;

        this.messageIndex = obj.messageIndex;
    }
}
