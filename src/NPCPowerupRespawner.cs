/*
 * Runs a pooled level NPC that wakes, waits for the player and lets them start a talk exchange
 * through an on-screen button. If the level's powerup check passes during that talk, it records
 * the clear in player progress, then flies off until it deletes itself. StaticLoad builds the
 * shared animation set and two fixed pools, one for gameplay and one for the editor, and LaunchObj
 * takes the first deleted slot the level accepts. Update drives a state machine through SetState,
 * fed by tile enter and exit events, the action button and talk completion, while Draw builds the
 * figure from body, tail and hand sprites using angles advanced each frame. Editor save, load and
 * info-box methods keep the two talk fields in one fixed order.
 */
using System;

public sealed class NPCPowerupRespawner:MapTouchObj
{
	/// <summary>
	/// Animation slots registered in StaticLoad: 0 to 2 are single body frames, 5 is the two-frame
	/// flight, 6 to 9 are the tail and hand pieces, and ANIMS_MAX sizes the per-object and shared
	/// arrays.
	/// </summary>
	private const int ANIMS_IDLE = 0;
	
	private const int ANIMS_BUMP = ANIMS_IDLE + 1;
	
	private const int ANIMS_HAPPY = ANIMS_BUMP + 1;

    private const int ANIMS_FLYING = 5;

    private const int ANIMS_TAIL_SAD = 6;

    private const int ANIMS_TAIL_HAPPY = 7;

    private const int ANIMS_FORK_LHAND = 8;

    private const int ANIMS_KNIFE_RHAND = 9;

    private const int ANIMS_MAX = 10;


    /// <summary>
    /// States run from STATE_INIT, set by Launch, through waiting and the confront steps to
    /// STATE_FLYING, which ends in deletion; SetState applies entry actions and Update applies
    /// per-frame transitions.
    /// </summary>
    public const int STATE_INIT = -1;
    public const int STATES_SLEEPING = 0;
    public const int STATES_WAKE_UP = 1;
    public const int STATES_WAIT = 2; //waiting for player to confront
    public const int STATES_CONFRONT_START = 3;//show icon for confront, start talking animate
	public const int STATES_CONFRONT_CONTROLS_WAIT = 4;
    public const int STATES_CONFRONT = 5;
    public const int STATES_CONFRONT_FINISHED = 6;
    public const int STATE_FLYING = 7;

    private static SpriteSheet spriteSheet = null;

    private static SpriteAnimationSet spriteAnimSet;

	private static SpriteAnimShared[] spriteAnimShared = null;

	/// <summary>
	/// Ten-second timer, readied in Launch, advanced in Update and reset whenever
	/// STATES_CONFRONT_START is entered while it is ready.
	/// </summary>
	private DelayTimer clearedThroatTimer = new DelayTimer(10000f);

	/// <summary>
	/// Offset of the talk button: added to the screen center in LoadContent and, in Update, to the
	/// NPC position with x multiplied by the horizontal scale.
	/// </summary>
	private Vec2 drawOfsGuard = new Vec2(-100f, -30f);

	private static int PLAY_BUTTON = 1;

	public float playSpeed = 0.75f;

    /// <summary>
    /// Frames of grace after the last tile touch: PlayerEnteredTile sets it to 2 and Update counts
    /// it down, so the player counts as gone after one full frame without a touch, or at once when
    /// the line-of-sight check fails.
    /// </summary>
    private int playerInTileCount = 0;

    private Vec2 vel = new Vec2(0.0f);


    /// <summary>
    /// Interval between the particle puffs emitted in STATES_SLEEPING.
    /// </summary>
    private DelayTimer sleepTimer = new DelayTimer(1000f);

    private float travelTime;

    private static float confrontMoveSpeed = 0.3f;

    private static float returnMoveSpeed = 0.1f;

    private static float wakeUpTime = 1000f;

    private static float confrontWaitTime = 200f;

	/// <summary>
	/// Collision half-size hysteresis: the box is 150 while waiting for the player and widens to
	/// 300 once they enter, so small moves near the edge do not toggle enter and exit every frame.
	/// </summary>
	private static int collSizeEnter = 150;

	private static int collSizeExit = 300;

	private static float defaultScale = 2.5f;

	public new const int objMax = 100;

	/// <summary>
	/// Points at whichever of the two fixed-size pools was picked last; StaticLoad and LaunchObj
	/// switch it.
	/// </summary>
	private static NPCPowerupRespawner[] objList;

	private static NPCPowerupRespawner[] objListGame;

	private static NPCPowerupRespawner[] objListEditor;

	/// <summary>
	/// Row indices into TalkingHead.respawnNPCExchange picked by TalkStart.
	/// </summary>
	private static int POWERUPS_ARE_MISSING = 0;

	private static int POWERUPS_ALL_PRESENT = 1;

    private float addedTime = 0.0f;

    private float rotateAng = 0.0f;

    /// <summary>
    /// Tail swing in degrees, kept between tailAngMin and tailAngMax and reversed at either bound
    /// by findTailAng.
    /// </summary>
    private float tailAng = 270.0f;

    private float tailAngMax = 315.0f;

    private float tailAngMin = 225.0f;

    private bool reverseTail = false;

    private bool reverseHands = false;

    /// <summary>
    /// Extra hand angle added to the fork and subtracted from the knife; it eases toward 0 in
    /// STATES_WAIT and toward handLerpOffsetMax in every other state.
    /// </summary>
    private float handLerpOffset = 0.0f;

    private float handLerpOffsetMax = 45.0f;

    private float forkAng = 270.0f;

    private float knifeAng = 270.0f;

    private float handAngMax = 292.5f;

    private float handAngMin = 247.5f;

    /// <summary>
    /// Flight offsets accumulate from xOrigin and yOrigin, which Launch captures from the spawn
    /// position.
    /// </summary>
    private float posYOffset = 0.0f;

    private float yOrigin;

    private float posXOffset = 0.0f;

    private float xOrigin;

    /// <summary>
    /// Handle of the looped flight sound; 0 means none is playing, which is what UpdateFlySound
    /// tests before starting one.
    /// </summary>
    private long loopSoundId = 0L;

    /// <summary>
    /// Set by TalkStart when the level's powerup check passes; read when STATES_CONFRONT_FINISHED
    /// is entered to decide whether to fly away.
    /// </summary>
    private bool powerupClear = false;

    private SpriteAnimation tailsprite;

    private SpriteAnimation lhandsprite;

    private SpriteAnimation rhandsprite;

    /// <summary>
    /// Labels written before each value in verbose saves and shown in the editor info box; the
    /// save, load and populate methods all walk them in this order.
    /// </summary>
    private static string[] editorNames = { "Talk Index", "Talk Group" };

    /// <summary>
    /// Fixed info-box slots read by InfoBoxUpdateExtra and matched by InfoBoxEditValueExtra.
    /// </summary>
    public const int EDITOR_TALK_INDEX = 8;

    public const int EDITOR_TALK_GROUP = 9;

    public int talkIndex = -1;

    public int talkGroup = -1;

	/// <summary>
	/// Each instance allocates its own animation array, while the static shared array is
	/// reallocated by every constructor call.
	/// </summary>
	public NPCPowerupRespawner():base()
	{
		this.anims = new SpriteAnim[NPCPowerupRespawner.ANIMS_MAX];
		NPCPowerupRespawner.spriteAnimShared = new SpriteAnimShared[NPCPowerupRespawner.ANIMS_MAX];
		this.cellWidth = 64;
		this.cellHeight = 48;
		this.hitWidthHalf = (hitHeightHalf = 150f);
		this.animUpMax = 10;
		this.worldType = 3;
		this.classType = 194;
		this.collFlags = 10;
	}

	/// <summary>
	/// Resets the state clock and runs the entry action of the new state; calls may nest, as
	/// entering STATES_CONFRONT_FINISHED with powerupClear set switches straight on to
	/// STATE_FLYING.
	/// </summary>
	public override void SetState(int newState)
	{
		this.currentStateTime = 0.0f;
		this.currentState = newState;
		switch (this.currentState)
		{
			case STATES_SLEEPING:
				this.PlayAnim(0, this.playSpeed);
                this.powerupClear = false;
			    break;

			case STATES_WAKE_UP:
                // Collision is switched on here and when STATE_INIT times out, and off again on
                // entering STATE_FLYING.
                this.CollOn(true);
				this.PlayAnim(1, this.playSpeed);
				break;

			
			case STATES_WAIT:
				this.PlayAnim(1, this.playSpeed);
				break;

			case STATES_CONFRONT_START:
			{
                this.powerupClear = false;
                // Restarts the ten-second timer only once it has run out, so a second confront
                // start within ten seconds leaves it running.
                if (clearedThroatTimer.isReady())
                {
                    clearedThroatTimer.reset();
                }
				this.PlayAnim(2, this.playSpeed);
			}
				break;

			
			case STATES_CONFRONT:
				PigGameBase.camera2D.ZoomTarget(MapTouchObj.cameraCloseZoom);
				this.PlayAnim(0, this.playSpeed);
				break;

			
			case STATES_CONFRONT_FINISHED:
			{
				// Hands zoom back to the player after the close zoom applied throughout
				// STATES_CONFRONT.
				MidGame.staticMidGame.UpdateZoomPlayer();
				this.PlayAnim(0, this.playSpeed);
                if (this.powerupClear)
			    {
			        // Records the clear against the current level file, then flies; powerupClear
			        // is cleared after the nested SetState returns, so a later finish does not
			        // record it again.
			        MidGame.playerProgress.PowerupNPCClear(MidGame.CurrentLevel().levelFileName);
                    this.SetState(STATE_FLYING);
                    this.powerupClear = false;
			    }
			}
				break;

            case STATE_FLYING:
			    this.PlayAnim(NPCPowerupRespawner.ANIMS_FLYING, this.playSpeed);
                this.CollOn(false);
                // Plays the flap sound once on take-off; UpdateFlySound adds a looped copy from
                // the next Update on.
                PigGameObj.PlaySound((int)Sounds.snd_boat_air_left_no_looping);               
                break;
		}
	}


	/// <summary>
	/// Stops the looped flight sound on pause and zeroes the handle, so UpdateFlySound starts a
	/// fresh loop once flight resumes with gameplay running.
	/// </summary>
	public override void onPause()
    {
        if (loopSoundId != 0L)
        {
            StopSound(loopSoundId);
            loopSoundId = 0L;
        }
    }


    /// <summary>
    /// Called every frame of STATE_FLYING; does nothing while level gameplay is not running.
    /// </summary>
    private void UpdateFlySound()
    {
        if (PigGameBase.staticGame.LevelGameplayRunning())
        {
            if (loopSoundId != 0L)
            {
                float volume = this.GetVolumeFromCamera(this.soundMaxDist, this.soundFullVolume);
                MidGame.soundManager.setSoundVolume(47, loopSoundId, this.soundFullVolumeMod * volume);
            }
            else
            {
                // A new loop starts silent and gets its camera-distance volume on the next call;
                // its pitch is drawn between 0.9 and 1.2, so each flyer sounds slightly different.
                this.loopSoundId = PigGameObj.PlaySoundLooped((int)Sounds.snd_boat_air_left_no_looping);
                MidGame.soundManager.setSoundVolume(47, loopSoundId, 0.0f);
                float pitch = 0.9f + (float)CalnoLioBase.Rand.NextDouble() * 0.3f;
                MidGame.soundManager.setSoundPitch(47, loopSoundId, pitch);
            }
        }
    }


    private void StopLoopedSound()
    {
        if (loopSoundId != 0L)
        {
            this.StopSound(this.loopSoundId);
            this.loopSoundId = 0L;
        }
    }
	/// <summary>
	/// Only a sleeping NPC reacts; in any other state this does nothing. PlayerEnteredTile calls it
	/// on every touch.
	/// </summary>
	public void WakeUp()
	{
		if (this.currentState == STATES_SLEEPING)
		{
			this.SetState(STATES_WAKE_UP);
		}
	}

	/// <summary>
	/// Registers the animation frames, builds both 100-slot pools when the game pool does not yet
	/// exist, then marks every slot in both pools deleted; objList is left on the editor pool until
	/// LaunchObj chooses again.
	/// </summary>
	public static void StaticLoad()
	{
		if (NPCPowerupRespawner.spriteSheet == null)
		{
            // All frames sit on one sheet row at y 1968: body frames 64 by 48 at x 0, 64 and 128,
            // two 80-wide flight frames at 192, then 16 by 32 pieces from x 352: sad tail at 352,
            // two happy tail frames at 368, fork at 400 and knife at 416.
            NPCPowerupRespawner.spriteAnimSet = new SpriteAnimationSet("data/levelobjs.png", 10, 64, 48);
			int width = 64;
			int height = 48;
			int leftPos = 0;
			int topPos = 1968;
			NPCPowerupRespawner.spriteAnimSet.InitAnimData(0, true, new Point(leftPos, topPos), 1, width, height);
            leftPos += width;
            NPCPowerupRespawner.spriteAnimSet.InitAnimData(1, true, new Point(leftPos, topPos), 1, width, height);
			leftPos += width;
            NPCPowerupRespawner.spriteAnimSet.InitAnimData(2, true, new Point(leftPos, topPos), 1, width, height);
            leftPos += width;
            width = 80;
            NPCPowerupRespawner.spriteAnimSet.InitAnimData(NPCPowerupRespawner.ANIMS_FLYING, true, new Point(leftPos, topPos), 2, width, height);
            width = 16;
            height = 32;
            leftPos = 352;
            NPCPowerupRespawner.spriteAnimSet.InitAnimData(NPCPowerupRespawner.ANIMS_TAIL_SAD, true, new Point(leftPos, topPos), 1, width, height);
            leftPos += width;
            NPCPowerupRespawner.spriteAnimSet.InitAnimData(NPCPowerupRespawner.ANIMS_TAIL_HAPPY, true, new Point(leftPos, topPos), 2, width, height);
            leftPos += 2 * width;
            NPCPowerupRespawner.spriteAnimSet.InitAnimData(NPCPowerupRespawner.ANIMS_FORK_LHAND, true, new Point(leftPos, topPos), 1, width, height);
            leftPos += width;
            NPCPowerupRespawner.spriteAnimSet.InitAnimData(NPCPowerupRespawner.ANIMS_KNIFE_RHAND, true, new Point(leftPos, topPos), 1, width, height);

		}
		if (NPCPowerupRespawner.objListGame == null)
		{
			NPCPowerupRespawner.objListGame = new NPCPowerupRespawner[NPCPowerupRespawner.objMax];
			for (int i = 0; i < NPCPowerupRespawner.objListGame.Length; i++)
			{
				NPCPowerupRespawner.objListGame[i] = new NPCPowerupRespawner();
				NPCPowerupRespawner.objListGame[i].LoadContent();
			}
			NPCPowerupRespawner.objListEditor = new NPCPowerupRespawner[NPCPowerupRespawner.objMax];
			for (int j = 0; j < NPCPowerupRespawner.objListEditor.Length; j++)
			{
				NPCPowerupRespawner.objListEditor[j] = new NPCPowerupRespawner();
				NPCPowerupRespawner.objListEditor[j].LoadContent();
			}
		}
		NPCPowerupRespawner.objList = NPCPowerupRespawner.objListGame;
		for (int k = 0; k < NPCPowerupRespawner.objList.Length; k++)
		{
			NPCPowerupRespawner.objList[k].SetDeleted();
		}
		NPCPowerupRespawner.objList = NPCPowerupRespawner.objListEditor;
		for (int l = 0; l < NPCPowerupRespawner.objList.Length; l++)
		{
			NPCPowerupRespawner.objList[l].SetDeleted();
		}
		MapGuardPearl.StaticLoad();

	}

	
	public override void SetDeleted()
	{
		base.SetDeleted();
	}

	/// <summary>
	/// Builds one per-object animation from the shared sheet and stores its sharedData back into
	/// the static array at the same index, where the next call for that index passes it in.
	/// </summary>
	private void InitAnim(int newAnimIndex, bool newLooping, int rowEnd, int columnEnd, Point startFrame, int frames)
	{
		this.anims[newAnimIndex] = new SpriteAnim(NPCPowerupRespawner.spriteAnimShared[newAnimIndex], newAnimIndex, newLooping,NPCPowerupRespawner.spriteSheet, this.cellWidth, this.cellHeight, 0, rowEnd, columnEnd, startFrame, frames, this.animTimePerFrame);
        NPCPowerupRespawner.spriteAnimShared[newAnimIndex] = this.anims[newAnimIndex].sharedData;
	}
	
	/// <summary>
	/// Called for each pool object from StaticLoad; the talk button is created only when missing,
	/// so repeated calls keep the existing one.
	/// </summary>
	public 
	override void LoadContent()
	{
		this.pos.x = 600f;
		this.pos.y = 600f;
		this.Scale(defaultScale);
		this.origin.@set(0.5f);
		this.hitWidthHalf = 150f;
		this.hitHeightHalf = 150f;
		// The 150 half-size is multiplied by the horizontal scale set by Scale above; Launch later
		// uses these values for the initial collision rectangle.
		this.hitWidthHalf *= this.scale.x;
		this.hitHeightHalf *= this.scale.x;
        if (this.la == null)
        {
            this.la = new PigGameButton((MenuBase)null, "button_talk", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(PLAY_BUTTON, 0), 0);
            this.la.DoActive();
            this.la.DrawOffset((float)CalnoLioBase.GameWidth * 0.5f + this.drawOfsGuard.x, (float)CalnoLioBase.GameHeight * 0.5f + this.drawOfsGuard.y);
            this.la.SetPadding(1, 1);
        }
	}

	/// <summary>
	/// Resets a pooled object for reuse: it places it, rebuilds the body and part animations,
	/// randomizes the tail and enters STATE_INIT, which turns collision on and moves to STATES_WAIT
	/// after 500 ms.
	/// </summary>
	public void Launch(Vec2 spawnPos)
	{
		this.Spawn();
		this.pos.@set(spawnPos);
		clearedThroatTimer.readyUp();
		this.currentAnimation = this.NewAnimationFull(NPCPowerupRespawner.spriteAnimSet, 0, this.animTimePerFrame, this.playSpeed);
		this.currentAnimation.CreateSprites(2);
		this.currentAnimation.SetupSprite(0, false, this.origin, 0, this.pos, this.angle, this.scale, this.color);
		this.currentAnimation.SetupSprite(1, false, this.origin, 0, this.pos, this.angle, this.scale, this.color);
        this.addedTime = 0.0f;
		this.rotateAng = 0.0f;
        this.posYOffset = 0.0f;
        this.posXOffset = 0.0f;
        // Random start in [225, 315), so tails of different NPCs swing out of step.
        this.tailAng = (tailAngMax - tailAngMin) * (float)CalnoLioBase.Rand.NextDouble() + tailAngMin;
        this.forkAng = findForkAng(tailAng);
        this.knifeAng = findKnifeAng(tailAng);
        this.yOrigin = pos.y;
        this.xOrigin = pos.x;
        this.powerupClear = false;
        this.tailsprite = NewAnimationFull(NPCPowerupRespawner.spriteAnimSet, NPCPowerupRespawner.ANIMS_TAIL_HAPPY, this.animTimePerFrame, this.playSpeed);
        this.lhandsprite = NewAnimationFull(NPCPowerupRespawner.spriteAnimSet, NPCPowerupRespawner.ANIMS_FORK_LHAND, this.animTimePerFrame, this.playSpeed);
        this.rhandsprite = NewAnimationFull(NPCPowerupRespawner.spriteAnimSet, NPCPowerupRespawner.ANIMS_KNIFE_RHAND, this.animTimePerFrame, this.playSpeed);
		this.SetState(NPCPowerupRespawner.STATE_INIT);
		this.playerTouched = false;
		this.fadeLevelActive = MapTouchObj.fadeLevel;
		this.fadeInTime = 0f;
		this.exchangeCount = 0;
		this.collRect.FindCollRect(spawnPos.x, spawnPos.y, this.hitWidthHalf, this.hitHeightHalf);
		this.UpdateCollExtents();
		this.Scale(defaultScale);
	}

    /// <summary>
    /// Advances the tail 0.18 degrees per ms and flips direction once it reaches either bound; for
    /// example a 16 ms step moves it 2.88 degrees, so from 314 it lands on 316.88 and reverses on
    /// the next frame, meaning it can pass a bound by up to one step.
    /// </summary>
    public float findTailAng(float timestep)
    {
        if (tailAng >= tailAngMax && !reverseTail)
        {
            reverseTail = true;
        }
        else if (tailAng <= tailAngMin && reverseTail)
        {
            reverseTail = false;
        }
        if (reverseTail)
        {
            return tailAng - timestep*0.18f;
        }
        return tailAng + timestep*0.18f;
    }

    /// <summary>
    /// Eases handLerpOffset, then advances the fork like the tail but between 247.5 and 292.5, at
    /// 0.2 degrees per ms or 0.1 in STATES_WAIT. The lerp factor is the state time over 750 ms, so
    /// it grows as the state ages; each else branch pins the offset once it is at or past its
    /// target.
    /// </summary>
    public float findForkAng(float timestep)
    {
        float addTime = 0.2f;
        if (currentState == NPCPowerupRespawner.STATES_WAIT)
        {
            addTime = 0.1f;
            if (handLerpOffset > 0.0f)
            {
                handLerpOffset = MathHelp.Lerp(handLerpOffset, 0.0f, currentStateTime/750);
            }
            else
            {
                handLerpOffset = 0.0f;
            }
        }
        else
        {
            if (handLerpOffset < handLerpOffsetMax)
            {
                handLerpOffset = MathHelp.Lerp(handLerpOffset, handLerpOffsetMax, currentStateTime/750);
            }
            else
            {
                handLerpOffset = handLerpOffsetMax;
            }
        }
        if (forkAng >= handAngMax && !reverseHands)
        {
            reverseHands = true;
        }
        else if (forkAng <= handAngMin && reverseHands)
        {
            reverseHands = false;
        }
        if (reverseHands)
        {
            return forkAng - timestep*addTime;
        }
        return forkAng + timestep*addTime;
    }

    /// <summary>
    /// Mirrors an angle about 270 degrees: 250 gives a difference of -20, negated to 20, plus 270
    /// is 290, so the fork and knife swing symmetrically.
    /// </summary>
    public float findKnifeAng(float passedAng)
    {
        float diffAng = passedAng - 270.0f;
        diffAng = -diffAng + 270.0f;
        return diffAng;
    }

	/// <summary>
	/// Takes the first deleted slot of the editor or game pool that the current level also
	/// registers (GetNewOtherObj &gt;= 0); when none qualifies it reports the failure and returns
	/// null, which callers must handle.
	/// </summary>
	public new static NPCPowerupRespawner LaunchObj(Vec2 spawnPos)
	{
		if (PigGameBase.editorActive)
		{
			NPCPowerupRespawner.objList = NPCPowerupRespawner.objListEditor;
		}
		else
		{
			objList = objListGame;
		}
		for (int i = 0; i < NPCPowerupRespawner.objList.Length; i++)
		{
			if (NPCPowerupRespawner.objList[i].Deleted() && MidGame.CurrentLevel().GetNewOtherObj(NPCPowerupRespawner.objList[i]) >= 0)
			{
				NPCPowerupRespawner.objList[i].Launch(spawnPos);
				return NPCPowerupRespawner.objList[i];
			}
		}
		PigGameObj.CouldntGetNewObj();
		return null;
	}
	
	/// <summary>
	/// Level-file variant: always uses the game pool, reads this object's fields from the scanner
	/// before Launch and launches at the position the load set.
	/// </summary>
	public new static NPCPowerupRespawner LaunchObj(System.IO.StringReader scanner, bool verbose)
	{
		objList = objListGame;
		for (int i = 0; i < NPCPowerupRespawner.objList.Length; i++)
		{
			if (NPCPowerupRespawner.objList[i].Deleted() && MidGame.CurrentLevel().GetNewOtherObj(NPCPowerupRespawner.objList[i]) >= 0)
			{
				NPCPowerupRespawner.objList[i].LoadLevelData(scanner, verbose);
				NPCPowerupRespawner.objList[i].Launch(NPCPowerupRespawner.objList[i].pos);
				return NPCPowerupRespawner.objList[i];
			}
		}
		PigGameObj.CouldntGetNewObj();
		return null;
	}
	/// <summary>
	/// Called on tile contact and by PlayerBumped; it refreshes the grace count, wakes a sleeping
	/// NPC and widens the box. The talk exchange starts only if the NPC is already in
	/// STATES_CONFRONT and the player agrees to start talking.
	/// </summary>
	public override bool PlayerEnteredTile()
	{
        playerInTileCount = 2;
        this.playerInTile = true;
        WakeUp();

        this.hitWidthHalf = (float)collSizeExit;
		this.hitHeightHalf = (float)collSizeExit;
		UpdateCollExtents();
        if (PlayerConfronted() && MidGame.CurrentPlayer().StartTalking())
        {
            MidGame.CurrentPlayer().SetMenuAimTarget(this);
            TalkStart(MidGame.CurrentPlayer());
        }
		return true;
	}

	/// <summary>
	/// Restores the smaller entry box; Update calls this once the grace count runs out.
	/// </summary>
	public override void PlayerExitedTile()
	{
		this.hitWidthHalf = (float)collSizeEnter;
		this.hitHeightHalf = (float)collSizeEnter;
		UpdateCollExtents();
		this.playerInTile = false;
	}
	
	/// <summary>
	/// Chooses the exchange row from the level's powerup check and keeps the outcome in
	/// powerupClear for STATES_CONFRONT_FINISHED.
	/// </summary>
	private void TalkStart(Player playerObj)
	{
        this.powerupClear = false;
        if (MidGame.playerProgress.PowerupLevelCheck(MidGame.CurrentLevel().levelFileName))
        {
            this.powerupClear = true;
            int confront = POWERUPS_ARE_MISSING;
            if (confront < TalkingHead.cakeQuestNPCExchange.Length)
            {
                MenuCharTalkNoFace.thisMenu.StartNewTalkExchange(TalkingHead.respawnNPCExchange[confront], I2.Loc.ScriptLocalization.Get("NPC_RESPAWN_GOBLIN_NAME"));
            }
        }
        else
        {
            int confront = POWERUPS_ALL_PRESENT;
            if (confront < TalkingHead.cakeQuestNPCExchange.Length)
            {
                MenuCharTalkNoFace.thisMenu.StartNewTalkExchange(TalkingHead.respawnNPCExchange[confront], I2.Loc.ScriptLocalization.Get("NPC_RESPAWN_GOBLIN_NAME"));
            }
        }
	
	}
	
	/// <summary>
	/// Talk completion counts only while still confronting and inside the tile; otherwise the state
	/// is left alone.
	/// </summary>
	public override void PlayerTalkFinished()
	{
		if (this.currentState == NPCPowerupRespawner.STATES_CONFRONT &&  this.playerInTile)
		{

		    this.SetState(NPCPowerupRespawner.STATES_CONFRONT_FINISHED);
		}
	}

	public bool PlayerStartedConfront()
	{
		return this.currentState == NPCPowerupRespawner.STATES_CONFRONT_START;
	}
	
	public bool PlayerConfronted()
	{
		return this.currentState == NPCPowerupRespawner.STATES_CONFRONT;
	}

	public bool PlayerCanConfront()
	{
		return this.currentState == NPCPowerupRespawner.STATES_WAIT || this.currentState == NPCPowerupRespawner.STATES_CONFRONT_FINISHED;
	}

	public void SetPlayerStartConfront()
	{
		this.SetState(NPCPowerupRespawner.STATES_CONFRONT_START);
	}

	
	public void SetPlayerConfrontControlsWait()
	{
		this.SetState(NPCPowerupRespawner.STATES_CONFRONT_CONTROLS_WAIT);
	}
	
	public void SetPlayerConfrontFinished()
	{
		this.SetState(NPCPowerupRespawner.STATES_CONFRONT_FINISHED);
	}

	
	public override bool AirSuckBumped(Player bumpPlayer)
	{
		return bumpPlayer.testAirSuck;
	}

	/// <summary>
	/// Bumps are always reported as handled; they count as a tile entry only when the player can
	/// talk.
	/// </summary>
	public override bool PlayerBumped(Player player)
	{
		if (player.CanTalkInteract())
		{
			this.PlayerEnteredTile();
		}
		return true;
	}

	/// <summary>
	/// Advances from STATES_CONFRONT_START only while the talk button is focused and active; Draw
	/// activates it only after 500 ms in that state, so an earlier press is ignored and returns
	/// false.
	/// </summary>
	public override bool PlayerActionButtonPressed(Player player)
	{
		if (this.la.HasFocus() && this.la.active && this.PlayerStartedConfront())
		{
			this.SetPlayerConfrontControlsWait();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Advances clocks and part angles by the frame step scaled by lm, handles the tile grace count
	/// and talk button, then runs the current state's per-frame transition.
	/// </summary>
	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
		float step = frameTime.GetStep() * this.lm;
		this.currentStateTime += step;
	    this.clearedThroatTimer.update(step);
        this.tailAng = findTailAng(step);
        this.forkAng = findForkAng(step);
        this.knifeAng = findKnifeAng(forkAng);
		// Tile tracking is skipped while any menu is open, so the grace count stays frozen until
		// the menu closes.
		if (MidGame.staticMidGame.getCurrentMenu() == null && playerInTileCount > 0)
		{
            la.DrawOffset(pos.x + scale.x * drawOfsGuard.x, pos.y + drawOfsGuard.y);
            la.Update(frameTime);
            CheckButtonFocus();

			Player playerObj = MidGame.CurrentPlayer();

			// Losing line of sight zeroes the count, which the decrement below drives to -1 and
			// clamps to 0, so the exit fires in this same frame.
			if (!PigGameObj.testLOS(this.pos, playerObj.pos))
			{
				this.playerInTileCount = 0;
			}
			else
			{
				playerObj.lastTouchObj = this;
			}
			// With a count of 2 from PlayerEnteredTile, one frame brings it to 1 and keeps the
			// player inside; a second frame without a new touch reaches 0 and calls
			// PlayerExitedTile.
			this.playerInTileCount--;
			if (this.playerInTileCount <= 0)
			{
				this.playerInTileCount = 0;
				if (this.playerInTile)
				{
					this.playerInTile = false;
					this.PlayerExitedTile();
				}
			}
		}
		switch (this.currentState)
		{
			case STATE_INIT:
				// After 500 ms a freshly launched NPC turns collision on and starts waiting.
				if (this.currentStateTime > 500f)
				{
				    this.CollOn(true);
                    this.SetState(STATES_WAIT);
				}
				break;
			
            case STATES_SLEEPING:
			    // Emits one particle puff per second while asleep, launched at 270 degrees within
			    // a 20-degree range and growing from 0.5 to 1.5 scale over 2500 ms.
			    this.sleepTimer.update(step);
                if (this.sleepTimer.isReady())
                {
			        this.sleepTimer.reset();
			        scrapVec1.@set(1f, 0f);
                    FxInfoPack.staticPack.Clear();
				    FxInfoPack.staticPack.startPos.@set(this.pos);
				    FxInfoPack.staticPack.speedAdd = 0.01f;
				    FxInfoPack.staticPack.speedMin = 0.03f;
				    FxInfoPack.staticPack.velLaunchAngle = 270f;
					FxInfoPack.staticPack.launchAngleRange = 20f;
                    FxInfoPack.staticPack.newIdleAnimIndex = 5;
				    FxInfoPack.staticPack.newLoopingAnim = true;
				    FxInfoPack.staticPack.startScale = 0.5f;
				    FxInfoPack.staticPack.endScale = 1.5f;
				    FxInfoPack.staticPack.lifetime = 2500f;
                    FxChunksGeneral.LaunchGroupSpread(1);
                }
				break;

			case STATES_WAKE_UP:
				{
					// Waking lasts wakeUpTime, 1000 ms, before the NPC starts waiting.
					float percent = this.currentStateTime / NPCPowerupRespawner.wakeUpTime;
					if (this.currentStateTime >= NPCPowerupRespawner.wakeUpTime)
					{
                        
						this.SetState(NPCPowerupRespawner.STATES_WAIT);
						
					}

				}
				break;
			
			case STATES_WAIT:
				if (this.playerInTile)
				{
                    this.SetState(NPCPowerupRespawner.STATES_CONFRONT_START );
				}
				break;

			case STATES_CONFRONT_START:
				// Leaving the tile returns the NPC to STATES_WAIT only after it has spent more
				// than 100 ms in this state.
				if (this.currentStateTime > 100f && !this.playerInTile)
				{
					this.SetState(NPCPowerupRespawner.STATES_WAIT);
				}
				break;
			
			case STATES_CONFRONT_CONTROLS_WAIT:
				// Waits for the boost button release before confronting; the tile check runs after
				// it, so leaving the tile in the same frame wins and returns to STATES_WAIT.
				if (MidGame.staticMidGame.mapPlayerNew.boostButtonReleased)
				{
                    this.SetState(NPCPowerupRespawner.STATES_CONFRONT);
				}
				if (!this.playerInTile)
				{
					this.SetState(NPCPowerupRespawner.STATES_WAIT);
				}
				break;
			
			case STATES_CONFRONT:
				// The close zoom is requested again every frame for the whole confront.
				PigGameBase.camera2D.ZoomTarget(MapTouchObj.cameraCloseZoom);
				break;

			case STATES_CONFRONT_FINISHED:

				// Returns to waiting after 1000 ms or on leaving; a cleared NPC never stays here,
				// because entering this state already switched it to STATE_FLYING.
				if (!this.playerInTile || this.currentStateTime > 1000f)
				{
					this.SetState(NPCPowerupRespawner.STATES_WAIT);
				}
				break;

            case STATE_FLYING:
                UpdateFlySound();  
                // Moves 0.4 units per ms toward lower x and lower y from the launch origin, 400
                // units on each axis per second; once y reaches -48 the loop sound stops and the
                // slot returns to the pool.
                this.posXOffset -= (float)(step*0.4);
                this.pos.x = this.xOrigin + this.posXOffset;
                this.posYOffset -= (float)(step*0.4);
			    this.pos.y = this.yOrigin + this.posYOffset;
                if (this.pos.y <= -48f)
                {
                    StopLoopedSound();
                    SetDeleted();
                }
                break;
				
		}
	}
	
	/// <summary>
	/// Works out again each frame whether the talk button is shown and queues DrawMenuSpecial, then
	/// draws the tail, body and both hands from angles Update computed.
	/// </summary>
	public override void Draw()
	{
		this.la.active = false;
		if (this.PlayerStartedConfront() && this.currentStateTime > 500f)
		{
			this.la.active = true;
			MidGame.CurrentLevel().GetNewMenuSpecialDrawObj(this);
		}


        // Body animations 0 and 1 get the single-frame tail on a 20-unit arm from 24 above the
        // center; others, including 2 and the flight animation, get the two-frame tail on a
        // 30-unit arm from 16 above.
        if(this.currentAnimation.AnimIndex() == NPCPowerupRespawner.ANIMS_IDLE
            || this.currentAnimation.AnimIndex() == NPCPowerupRespawner.ANIMS_BUMP)
        {
            PigGameObj.scrapVec1.@set(20.0f,0f);
            // Each part is placed by rotating a fixed arm length by its angle and adding an anchor
            // point, then drawn rotated by that angle plus 90 so the sprite follows the arm.
            MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(this.tailAng));
            PigGameObj.scrapVec2.@set(this.pos.x,this.pos.y - 24.0f);
            PigGameObj.scrapVec1.@add(PigGameObj.scrapVec2);
            this.tailsprite.Play(NPCPowerupRespawner.ANIMS_TAIL_SAD, this.playSpeed);
            this.tailsprite.Draw(0, PigGameObj.scrapVec1, this.tailAng + 90.0f, this.origin, this.scale, this.color);
        }
        else
        {
            PigGameObj.scrapVec1.@set(30.0f,0f);
            MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(this.tailAng));
            PigGameObj.scrapVec2.@set(this.pos.x,this.pos.y - 16.0f);
            PigGameObj.scrapVec1.@add(PigGameObj.scrapVec2);
            this.tailsprite.Play(NPCPowerupRespawner.ANIMS_TAIL_HAPPY, this.playSpeed);
            this.tailsprite.Draw(0, PigGameObj.scrapVec1, this.tailAng + 90.0f, this.origin, this.scale, this.color);
        }
		// The body is drawn after the tail, so it covers the tail's base, and before the hands, so
		// they sit on top.
		this.DrawSpriteAnimationCamera(0, this.currentAnimation);

        PigGameObj.scrapVec1.@set(20.0f,0f);
        // The fork's anchor is 60 units left of center and it uses forkAng plus the offset; the
        // knife's is 54 right and it uses knifeAng minus it, so the offset spreads the hands in
        // opposite directions.
        MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(this.forkAng + this.handLerpOffset));
        PigGameObj.scrapVec2.@set(this.pos.x-60f,this.pos.y);
        PigGameObj.scrapVec1.@add(PigGameObj.scrapVec2);
        this.lhandsprite.Draw(0, PigGameObj.scrapVec1, this.forkAng + this.handLerpOffset + 90.0f, this.origin, this.scale, this.color);

        PigGameObj.scrapVec1.@set(20.0f,0f);
        MathHelp.RotateVector(PigGameObj.scrapVec1, MathHelp.toRadians(this.knifeAng - this.handLerpOffset));
        PigGameObj.scrapVec2.@set(this.pos.x+54.0f,this.pos.y);
        PigGameObj.scrapVec1.@add(PigGameObj.scrapVec2);
        this.rhandsprite.Draw(0, PigGameObj.scrapVec1, this.knifeAng - this.handLerpOffset + 90.0f, this.origin, this.scale, this.color);
	}

	
	/// <summary>
	/// Reached through the special-draw queue filled in Draw; draws the button and prompt only
	/// while Draw has left the button active.
	/// </summary>
	public override void DrawMenuSpecial()
	{
		if (this.la.active)
		{
			this.la.Draw();
			MapTouchObj.DrawTalkPrompt(this.pos);
		}
	}

	/// <summary>
	/// Appends a label and value for talkIndex, then for talkGroup; LoadLevelData must read them in
	/// this same order.
	/// </summary>
	public override string SaveEditorData(string saveStr, bool verbose)
	{
		int index = 0;
		saveStr = base.SaveEditorData(saveStr, verbose);
		saveStr = PigGameObj.SaveVerbose(saveStr, NPCPowerupRespawner.editorNames[index], verbose);
		saveStr = EditObj.saveValue(saveStr, this.talkIndex);
		index++;
		saveStr = PigGameObj.SaveVerbose(saveStr, NPCPowerupRespawner.editorNames[index], verbose);
		saveStr = EditObj.saveValue(saveStr, this.talkGroup);
		index++;
		return saveStr;
	}

	/// <summary>
	/// Reads the base fields first, then each label and value pair in save order.
	/// </summary>
	public override void LoadLevelData(System.IO.StringReader scanner, bool verbose)
	{
		base.LoadLevelData(scanner, verbose);
		PigGameObj.LoadVerbose(scanner, verbose);
		this.talkIndex = PigGameObj.LoadInt(scanner);
		PigGameObj.LoadVerbose(scanner, verbose);
		this.talkGroup = PigGameObj.LoadInt(scanner);
	}

	/// <summary>
	/// Adds two integer boxes at the running info index, advancing it once per box;
	/// InfoBoxUpdateExtra expects them at slots 8 and 9.
	/// </summary>
	public override EditorButtonBase[] InfoBoxPopulateExtra(EditorButtonBase[] infoButtons, MenuBase pmenu)
	{
		int index = 0;
        infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, NPCPowerupRespawner.editorNames[index], PigGameObj.infoIndex);
		index++;
		PigGameObj.infoIndex++;
        infoButtons[PigGameObj.infoIndex] = PigGameObj.InternalInfoBoxPopulateInt(infoButtons[PigGameObj.infoIndex], pmenu, NPCPowerupRespawner.editorNames[index], PigGameObj.infoIndex);
		index++;
		PigGameObj.infoIndex++;
		return infoButtons;
	}

	public override void InfoBoxUpdateExtra(EditorButtonBase[] infoButtons)
	{
        PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[NPCPowerupRespawner.EDITOR_TALK_INDEX], this.talkIndex);
        PigGameObj.UpdateEditorBox((EditorButtonInput)infoButtons[NPCPowerupRespawner.EDITOR_TALK_GROUP], this.talkGroup);
	}

	/// <summary>
	/// Other function numbers are ignored here.
	/// </summary>
	public override void InfoBoxEditValueExtra(int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj)
	{
		switch (functionNumber)
		{
            case NPCPowerupRespawner.EDITOR_TALK_INDEX:
			    this.talkIndex = inputButton.GetInt();
			    break;
            case NPCPowerupRespawner.EDITOR_TALK_GROUP:
			    this.talkGroup = inputButton.GetInt();
			    break;
		}
	}

	/// <summary>
	/// src must be an NPCPowerupRespawner or the cast throws InvalidCastException; beyond the base
	/// copy only the two talk fields are copied.
	/// </summary>
	public override void Copy(PigGameObj src)
	{
		base.Copy(src);
		NPCPowerupRespawner barnItem = (NPCPowerupRespawner)src;
		this.talkIndex = barnItem.talkIndex;
		this.talkGroup = barnItem.talkGroup;
	}
}

//sound ids used by name
public enum Sounds
{
	/// <summary>
	/// Names the sound id that flight passes to PlaySound and PlaySoundLooped after an int cast.
	/// </summary>
	snd_boat_air_left_no_looping = MidGame.BIRD_FLAP1_SOUND
}
