/*
 * Runs a map warp node that either loads another level file or moves the player to a linked warp
 * in the same level, using a state machine driven by NodeUpdate and entered through SetState. A
 * player bump on an idle, linked warp starts one of two paths. With a non-empty levelName1, a
 * screen fade and loading states lead to DoLevelWarp, and FinishLevelWarp then carries any
 * captured ball into the new level. With an empty levelName1, the player is handed to the linked
 * InterLevelWarp. The node also counts won pearls on its level's MapTouchLevelNode objects, shows
 * them under a billboard, and pans the camera to itself once all are found. StaticLoad must run
 * before Launch, because every animation comes from the shared static sprite set.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// One object type with classType 151. FinalLevelPrep and STATE_INIT both test that value to tell a
/// linked warp apart from any other linked object.
/// </summary>
public sealed class InterLevelWarp : MapTouchWorldNode {
	/// <summary>
	/// Equals 1/24 and is the play speed for every animation this node creates or plays.
	/// </summary>
	public float playSpeed = 0.041666668f;
	private float spinSpeed = 0.1f;
	protected float xTextOfs;
	protected float yTextOfs = 32f;
	/// <summary>
	/// Gates PlayerBumped. While it is not ready, Draw hides the cover glow and STATE_IDLE tints
	/// the node with darkWaitingColor.
	/// </summary>
	protected DelayTimer playerBumpedReset = new DelayTimer(500f);
	protected float idleScale = 1.5f;
	protected float bumpScale = 2.3f;
	protected float bumpPlayerScale = 1.2f;
	/// <summary>
	/// longResetTime and shortResetTime are the delay lengths given to playerBumpedReset for level
	/// warps and for inside transfers.
	/// </summary>
	protected static float longResetTime = 2000f;
	protected static float shortResetTime = 500f;
	/// <summary>
	/// Holds the player between PlayerBumped and the next STATE_INSIDE_BUMP update. While it is
	/// non-null, further inside bumps are ignored.
	/// </summary>
	protected Player bumpingPlayer;
	private static SpriteAnimationSet spriteAnimSet;
	/// <summary>
	/// Shifts the body, spin, cover and most particle origins up and left by 16. The bob offset is
	/// applied on top of this shift.
	/// </summary>
	private static Vec2 bodyOfs = new Vec2(-16f, -16f);
	/// <summary>
	/// The shadow is drawn at this offset from pos, with no bob, so it stays still while the body
	/// bobs.
	/// </summary>
	private static Vec2 bigShadowOfs = new Vec2(16f, 16f);
	/// <summary>
	/// Slot indices into spriteAnimSet, matching the InitAnimData calls in StaticLoad. ANIMS_MAX is
	/// the slot count passed to the set.
	/// </summary>
	public const int ANIMS_WARP_SMALL = 0;
	public const int ANIMS_WARP_MID = 1;
	public const int ANIMS_WARP_BIG = 2;
	public const int ANIMS_WARP_SMALL_GLOW = 3;
	public const int ANIMS_WARP_MID_GLOW = 4;
	public const int ANIMS_WARP_BIG_GLOW = 5;
	public const int ANIMS_SHADOW = 6;
	public const int ANIMS_SPIN = 7;
	public const int ANIMS_DIRTY_HOLE = 8;
	public const int ANIMS_MAX = 9;
	protected SpriteAnimation shadowAnim;
	protected SpriteAnimation spinAnim;
	protected SpriteAnimation coverAnim;
	protected float spinAngle;
	/// <summary>
	/// The state values are not contiguous. Only the states listed in SetState have entry side
	/// effects, and NodeUpdate handles the timing and the transitions.
	/// </summary>
	public const int STATE_IDLE = 0;
	public const int STATE_BUMPED = 1;
	public const int STATE_WARP_OUT_START = 2;
	public const int STATE_WARP_OUT_ANIM = 3;
	public const int STATE_WARP_OUT = 13;
	public const int STATE_WARP_OUT_END = 14;
	public const int STATE_WARP_IN = 15;
	public const int STATE_WARP_IN_FINISH = 16;
	public const int STATE_INSIDE_COOLDOWN = 17;
	public const int STATE_INSIDE_TRANSFER = 18;
	public const int STATE_INSIDE_BUMP = 19;
	public const int STATE_SHOW_EXIT_START = 20;
	public const int STATE_SHOW_EXIT_ACTIVE = 21;
	public const int STATE_SHOW_EXIT_MESSAGE = 22;
	public const int STATE_SHOW_EXIT_END = 23;
	public const int STATE_SHOW_EXIT_WAIT = 24;
	public const int STATE_SPECIAL_UNLOCK = 25;
	public const int STATE_INIT = 30;
	public const int BILGE_YARD_AREA = 4;
	/// <summary>
	/// Time spent in STATE_WARP_OUT_ANIM before the level load begins.
	/// </summary>
	public static float warpOutAnimTime = 800f;
	private static int nextAnimFrame = 0;
	private const float bumpedTime = 1000f;
	private const float bumpedPlayerTime = 2500f;
	private const float bumpedPlayerTransitionTime = 500f;
	private float offsetTime = 1000f;
	/// <summary>
	/// Overwritten every update with a sine value in -1..1. Multiplied by bobYMod, it gives an
	/// upward body offset of up to 3. Example: at bobTime 523.6, sin(0.003*523.6) is about 1, so
	/// the body is drawn 3 higher.
	/// </summary>
	private float bobY = 14f;
	private float bobYMod = 3f;
	private static float bobTimeMod = 0.003f;
	private static float darkWaitingColor = 0.4f;
	private Vec2 pearlsOfs = new Vec2(0f, -120f);
	/// <summary>
	/// fxTimer paces the idle particles, and fxTimerExplode paces the bursts during warp out and
	/// warp in.
	/// </summary>
	private DelayTimer fxTimer = new DelayTimer(30f);
	private DelayTimer fxTimerExplode = new DelayTimer(10f);
	private int pearlsInArea = 3;
	/// <summary>
	/// connectId1 resolves either to another warp, stored in insideWarpGameObj with triggerObj
	/// cleared, or to some other object. That other object stays in triggerObj and is activated
	/// after a warp in.
	/// </summary>
	private PigGameObj triggerObj;
	/// <summary>
	/// Resolved from triggerHereId. After a warp in it takes precedence over triggerObj.
	/// </summary>
	private PigGameObj triggerHereObj;
	private InterLevelWarp insideWarpGameObj;
	private DelayTimer checkClamTimer = new DelayTimer(500f);
	public const int objMax = 30;
	/// <summary>
	/// Filled in order by CheckClams, one slot per level node on this level. Draw reads the first
	/// pearlsInArea entries.
	/// </summary>
	private bool[] clamPearlFound = new bool[10];
	private int shapeType;
	private float bobTime;
	private float coverAlpha;
	private float spinAlpha;
	private LevelObj lastActiveLevel;
	private static HudSprite hudPearl;
	private static HudSprite hudPearlBack;
	/// <summary>
	/// -1 means no pearl count has been taken yet. CheckClams then records a baseline instead of
	/// starting the exit show.
	/// </summary>
	private int lastPearlsFound;
	private int pearlsFound;
	private WorldBillboard worldBillboard;
	private WallTutorialMessage tutorialMessageObj;
	/// <summary>
	/// cameraStartPos is the player position when the exit show starts. cameraPos is the point
	/// handed to the camera each frame.
	/// </summary>
	private Vec2 cameraPos = new Vec2();
	private Vec2 cameraStartPos = new Vec2();
	/// <summary>
	/// Snapshot taken by DoLevelWarp before the level changes. FinishLevelWarp reads these fields
	/// afterwards to place the player and rebuild the carried ball.
	/// </summary>
	private int previousConnectId = -1;
	private int ballGrabClassType = -1;
	private int ballGrabExtraInt = -1;
	private int ballGrabLevelId = -1;
	private string ballGrabLevelName = string.Empty;
	/// <summary>
	/// Fixed row indices into infoButtons, read by InfoBoxUpdateExtra and matched by
	/// InfoBoxEditValueExtra. InfoBoxPopulateExtra must fill rows in this same order.
	/// </summary>
	public const int EDITOR_LEVEL_NAME1 = 8;
	public const int EDITOR_CONNECT_ID1 = 9;
	public const int EDITOR_NEXT_AREA = 10;
	public const int EDITOR_TRIGGER_HERE_ID = 11;
	/// <summary>
	/// The order here is the field order used by SaveEditorData, LoadLevelData and
	/// InfoBoxPopulateExtra.
	/// </summary>
	private static string[] editorNames = new string[] {"LevelName", "ConnectObjId_InLevel", "Next Area", "Trigger Here ID" };
	private string levelName1 = "Test";
	private int connectId1 = -1;
	public int nextAreaType = 0;
	private int triggerHereId = -1;

	/// <summary>
	/// The hit half sizes set here are recomputed in LoadContent by multiplying them by scale.
	/// </summary>
	public InterLevelWarp () : base () {
		cellWidth = 32;
		cellHeight = 32;
		hitWidthHalf = 16f;
		hitHeightHalf = 16f;
		classType = 151;
		collFlags = 10;
		playerCanJumpAgainOnMe = false;
	}
	/// <summary>
	/// Every state change restarts currentStateTime and turns collision back on. Only the cases
	/// below have entry effects; the other states are driven purely by NodeUpdate.
	/// </summary>
	public override void SetState (int newState) {
		currentState = newState;
		currentStateTime = 0f;
		CollOn( true );
		switch ( currentState ) {
			case STATE_SHOW_EXIT_START:
				MidGame.CurrentPlayer().StartCameraWait();
				break;
			case STATE_SHOW_EXIT_END:
				MidGame.CurrentPlayer().EndCameraWait();
				break;
			case STATE_SHOW_EXIT_MESSAGE:
				if (tutorialMessageObj != null) {
					tutorialMessageObj.TriggerActivate();
				}
				break;
			case STATE_WARP_OUT_START:
				// Records the current world index and both the old and the new area type before
				// load state 0 begins, so the loading screen can tell where the player is going.
				MidGame.staticMidGame.loadingScreenWorldIndex = MidGame.worldIndexMap;
				MidGame.staticMidGame.loadingScreenAreaTypeOld = MidGame.staticMidGame.loadingScreenAreaType;
				MidGame.staticMidGame.loadingScreenAreaType = nextAreaType;
				MidGame.staticMidGame.SetInterLevelLoadState( 0 );
				PlaySound( MidGame.LEVEL_WARP_OUT_SOUND );
				break;
			case STATE_WARP_IN:
				PlaySound( MidGame.LEVEL_WARP_IN_SOUND );
				SpawnBillboard();
				break;
			case STATE_WARP_IN_FINISH:
				break;
		} // end switch
	}
	/// <summary>
	/// Ignores dir and keeps the current animation.
	/// </summary>
	public override int CycleAnim (int dir) {
		return ( currentAnimation.AnimIndex() );
	}
	/// <summary>
	/// Builds the shared nine-slot sprite set only on the first call. Each glow slot sits one frame
	/// to the right of its base slot. Example: the small warp is at (1792, 640), so its glow is at
	/// 1824.
	/// </summary>
	public static void StaticLoad () {
		if ( spriteAnimSet == null ) {
			spriteAnimSet = new SpriteAnimationSet( "data/levelobjs.png", 9, 32, 32 );
			int animWidth = 32;
			int animHeight = 64;
			int firstX = 32 * 56;
			int firstY = 32 * 20;
			spriteAnimSet.InitAnimData( 0, true, new Point( firstX, firstY ), 1, animWidth, animHeight );
			firstX = firstX + animWidth;
			spriteAnimSet.InitAnimData( 3, true, new Point( firstX, firstY ), 1, animWidth, animHeight );
			firstX = 32 * 56;
			firstY = 32 * 18;
			spriteAnimSet.InitAnimData( 1, true, new Point( firstX, firstY ), 1, animWidth, animHeight );
			firstX = firstX + animWidth;
			spriteAnimSet.InitAnimData( 4, true, new Point( firstX, firstY ), 1, animWidth, animHeight );
			firstX = 32 * 58;
			firstY = 32 * 20;
			animWidth = 48;
			animHeight = 64;
			// The big warp frames are 48 wide, so its glow starts at 1856 + 48 = 1904.
			spriteAnimSet.InitAnimData( 2, true, new Point( firstX, firstY ), 1, animWidth, animHeight );
			firstX = firstX + animWidth;
			spriteAnimSet.InitAnimData( 5, true, new Point( firstX, firstY ), 1, animWidth, animHeight );
			animWidth = 32;
			animHeight = 64;
			spriteAnimSet.InitAnimData( 7, true, new Point( 1904, 576 ), 1, animWidth, animHeight );
			animWidth = 48;
			animHeight = 64;
			spriteAnimSet.InitAnimData( 6, true, new Point( 1856, 576 ), 1, animWidth, animHeight );
			animWidth = 64;
			animHeight = 64;
			spriteAnimSet.InitAnimData( 8, true, new Point( 192, 1152 ), 1, animWidth, animHeight );
		}
	}
	/// <summary>
	/// Clearing the billboard reference lets SpawnBillboard create a new one, since it only spawns
	/// while worldBillboard is null.
	/// </summary>
	public override void SetDeleted () {
		base.SetDeleted();
		worldBillboard = null;
	}
	/// <summary>
	/// Resolves both link ids once every level object exists. STATE_INIT repeats the connectId1
	/// lookup with the same rules.
	/// </summary>
	public override void FinalLevelPrep () {
		Debug.Log("InterLevelWarp.IdLevel: " + idLevel);
		triggerObj = MidGame.CurrentLevel().FindObjByIdLevel( connectId1 );
		if ( triggerObj != null ) {
			if ( triggerObj.classType == 151 ) {
				insideWarpGameObj = (InterLevelWarp)triggerObj;
				triggerObj = null;
			}
			else {
				insideWarpGameObj = null;
			}
		}
		triggerHereObj = MidGame.CurrentLevel().FindObjByIdLevel( triggerHereId );
	}
	/// <summary>
	/// The HUD pearl sprites are static and created once. With scale 2, the 16 half extents become
	/// 32, giving a 64 by 64 hit box.
	/// </summary>
	public override void LoadContent () {
		if ( hudPearl == null ) {
			int pearlWidthHalf = 32;
			hudPearl = HudObj.HudSpriteSetup( "data/playeranims.png", pearlWidthHalf, 2 * pearlWidthHalf, pearlWidthHalf, pearlWidthHalf, 2f );
			hudPearlBack = HudObj.HudSpriteSetup( "data/playeranims.png", 576, 96, pearlWidthHalf, pearlWidthHalf, 2f );
		}
		// Launch overwrites this position with the spawn position.
		pos.x = 800f;
		pos.y = 800f;
		scale.set( 2f );
		origin.set( 0.5f );
		hitWidthHalf = 16f;
		hitHeightHalf = 16f;
		hitWidthHalf *= scale.x;
		hitHeightHalf *= scale.x;
	}
	/// <summary>
	/// Creates four single-sprite animations: the body, the cover glow, the shadow and the spin
	/// overlay. The body and cover start on the mid slots; STATE_INIT picks the real slots on the
	/// following updates.
	/// </summary>
	public void Launch (Vec2 spawnPos) {
		float startAngle = angle;
		Spawn();
		this.lastActiveLevel = null;
		currentAnimation = spriteAnimSet.NewAnimation( 1, animTimePerFrame, playSpeed );
		RandomizeAnimFrame();
		checkClamTimer.reset();
		pos.set( spawnPos );
		currentAnimation.CreateSprites( 1 );
		currentAnimation.SetupSprite( 0, false, origin, 0, pos, angle, scale, color );
		// Forces the first CheckClams call to take a baseline only.
		lastPearlsFound = -1;
		pearlsFound = 0;
		pearlsInArea = 0;
		bumpingPlayer = null;
		coverAnim = spriteAnimSet.NewAnimation( 4, animTimePerFrame, playSpeed );
		coverAnim.CreateSprites( 1 );
		coverAnim.SetupSprite( 0, false, origin, 0, pos, angle, scale, color );
		shadowAnim = spriteAnimSet.NewAnimation( 6, animTimePerFrame, playSpeed );
		shadowAnim.CreateSprites( 1 );
		shadowAnim.SetupSprite( 0, false, origin, 0, pos, angle, scale, color );
		spinAnim = spriteAnimSet.NewAnimation( 7, animTimePerFrame, playSpeed );
		spinAnim.CreateSprites( 1 );
		spinAnim.SetupSprite( 0, false, origin, 0, pos, angle, scale, color );
		collRect.FindCollRect( spawnPos.x, spawnPos.y, hitWidthHalf, hitHeightHalf );
		UpdateCollExtents();
		worldBillboard = null;
		SetState( STATE_INIT );
	}
	/// <summary>
	/// Returns null without launching when the level has no free decor slot. Otherwise the object
	/// is also registered for environment collision.
	/// </summary>
	public static InterLevelWarp LaunchObj (Vec2 spawnPos) {
		InterLevelWarp obj = new InterLevelWarp();
		obj.LoadContent();
		if ( MidGame.CurrentLevel().GetNewDecorObj( obj ) >= 0 ) {
			MidGame.CurrentLevel().GetNewEnvCollObj( (PigGameObj)obj );
			obj.Launch( spawnPos );
			return ( obj );
		}
		else {
			return ( null );
		}
	}
	/// <summary>
	/// LoadLevelData sets pos and the editor fields from the file, and Launch then runs at that
	/// loaded position.
	/// </summary>
	public static InterLevelWarp LaunchObj (StringReader scanner, bool verbose) {
		InterLevelWarp obj = new InterLevelWarp();
		obj.LoadContent();
		if ( MidGame.CurrentLevel().GetNewDecorObj( obj ) >= 0 ) {
			MidGame.CurrentLevel().GetNewEnvCollObj( (PigGameObj)obj );
			obj.LoadLevelData( scanner, verbose );
			obj.Launch( obj.pos );
			PigGameObj.scrapVec1.set( 100f, 100f );
			PigGameObj.scrapVec1.add( obj.pos );
			return ( obj );
		}
		else {
			return ( null );
		}
	}
	public override bool BallBumped (BallObj bumpBall) {
		return ( true );
	}
	/// <summary>
	/// Acts only when the warp is idle, its timer is ready and connectId1 is set. A non-empty
	/// levelName1 starts a level warp. An empty one queues an inside transfer, but only if no
	/// player is already queued.
	/// </summary>
	public override bool PlayerBumped (Player bumpPlayer) {
		if ( playerBumpedReset.isReady() && currentState == STATE_IDLE && connectId1 != -1 ) {		
		    if (this.levelName1 != String.Empty) {
			MidGame.staticMidGame.nextLevelName = levelName1;
			playerBumpedReset.Delay(longResetTime);
			bumpPlayer.InterLevelWarpStart();
			SetState(STATE_WARP_OUT_START);
		    } else if (bumpingPlayer == null) {
			playerBumpedReset.Delay( shortResetTime );
			bumpingPlayer = bumpPlayer;
			SetState( STATE_INSIDE_BUMP );
		    }
		}
		// Runs on every bump, including bumps that started nothing.
		playerBumpedReset.reset();
		return ( true );
	}
	// minor hack for special exits
	public void InsideTransferSending (Player playerToTrans) {
		InterLevelWarp otherCard = insideWarpGameObj;
		if ( insideWarpGameObj != null ) {
			SetState( STATE_INSIDE_COOLDOWN );
			otherCard.InsideTransferAccepting( playerToTrans, this );
		}
	}
	// minor hack for special exits
	public void InsideTransferAccepting (Player playerToTrans, InterLevelWarp cardComingFrom) {
		playerToTrans.TransferPosSet( pos );
		PlaySound( MidGame.CARD_WARP_SOUND );
		SetState( STATE_INSIDE_COOLDOWN );
	}
	public override bool AirSuckBumped (Player bumpPlayer) {
		return ( bumpPlayer.testAirSuck );
	}
	/// <summary>
	/// Used for the BILGE_YARD_AREA variant. Each tick picks a random angle from 0 to 359 and
	/// spawns one particle 128 out from pos in that direction, launched along the same angle. One
	/// particle in four has red and green zeroed.
	/// </summary>
	private void UpdateFxCircle (float timestep) {
		fxTimer.update( timestep );
		if ( fxTimer.isReady() && this.OnScreen( 350f, 350f ) ) {
			fxTimer.reset();
			float angle = CalnoLioBase.Rand.Next( 0, 360 );
			FxInfoPack.staticPack.Clear();
			PigGameObj.scrapVec2.set( 128f, 0f );
			MathHelp.RotateVector( PigGameObj.scrapVec2, MathHelp.DegToRad * angle );
			PigGameObj.scrapVec1.set( pos );
			PigGameObj.scrapVec1.add( PigGameObj.scrapVec2 );
			FxInfoPack.staticPack.startPos.set( PigGameObj.scrapVec1 );
			FxInfoPack.staticPack.spawnRangeX = 128f;
			FxInfoPack.staticPack.spawnRangeY = 128f;
			FxInfoPack.staticPack.newIdleAnimIndex = FxAttractParticles.ANIMS_PINK_POP;
			FxInfoPack.staticPack.startScale = (float)CalnoLioBase.Rand.NextDouble() * 0.5f + 1.5f;
			FxInfoPack.staticPack.velLaunchAngle = angle;
			FxInfoPack.staticPack.endScale = 0.01f;
			FxInfoPack.staticPack.speedAdd = 0.2f;
			FxInfoPack.staticPack.speedMin = 0.1f;
			FxInfoPack.staticPack.newAlpha = (float)CalnoLioBase.Rand.NextDouble() * 0.5f + 0.5f;
			if ( CalnoLioBase.Rand.NextDouble() < 0.25 ) {
				FxInfoPack.staticPack.newRed = 0f;
				FxInfoPack.staticPack.newGreen = 0f;
			}
			FxInfoPack.staticPack.accAdd = 0f;
			FxInfoPack.staticPack.accMin = 0.001f;
			FxInfoPack.staticPack.newLoopingAnim = false;
			FxInfoPack.staticPack.newOwner = this;
			FxAttractParticles.Launch();
		}
	}
	/// <summary>
	/// The first particle spawns 256 behind the facing (angle + 180). FxInfoPack.staticPack is
	/// shared, so any setting not cleared carries into the next Launch. That is why red and green
	/// are reset to 1 after the extra launches.
	/// </summary>
	private void UpdateFx (float timestep) {
		fxTimer.update( timestep );
		if ( fxTimer.isReady() && this.OnScreen( 350f, 350f ) ) {
			fxTimer.reset();
			float launchAngle = angle + 180f;
			FxInfoPack.staticPack.Clear();
			PigGameObj.scrapVec2.set( 256f, 0f );
			MathHelp.RotateVector( PigGameObj.scrapVec2, MathHelp.DegToRad * launchAngle );
			PigGameObj.scrapVec1.set( pos );
			PigGameObj.scrapVec1.add( bodyOfs );
			PigGameObj.scrapVec1.y -= bobY * bobYMod;
			PigGameObj.scrapVec1.add( PigGameObj.scrapVec2 );
			FxInfoPack.staticPack.startPos.set( PigGameObj.scrapVec1 );
			FxInfoPack.staticPack.spawnRangeX = 128f;
			FxInfoPack.staticPack.spawnRangeY = 128f;
			FxInfoPack.staticPack.newIdleAnimIndex = FxAttractParticles.ANIMS_PINK_POP;
			FxInfoPack.staticPack.startScale = (float)CalnoLioBase.Rand.NextDouble() * 0.5f + 1.5f;
			FxInfoPack.staticPack.velLaunchAngle = launchAngle;
			FxInfoPack.staticPack.endScale = 0.01f;
			FxInfoPack.staticPack.speedAdd = 0.2f;
			FxInfoPack.staticPack.speedMin = 0.1f;
			FxInfoPack.staticPack.newAlpha = (float)CalnoLioBase.Rand.NextDouble() * 0.5f + 0.5f;
			if ( CalnoLioBase.Rand.NextDouble() < 0.25 ) {
				FxInfoPack.staticPack.newRed = 0f;
				FxInfoPack.staticPack.newGreen = 0f;
			}
			FxInfoPack.staticPack.accAdd = 0f;
			FxInfoPack.staticPack.accMin = 0.001f;
			FxInfoPack.staticPack.newLoopingAnim = false;
			FxInfoPack.staticPack.newOwner = this;
			FxAttractParticles.Launch();
			// Further groups are added only above the lowest particle option, and sparks and
			// bubbles only above PARTICLE_OPTION_SOME.
			if ( MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST ) {
				PigGameObj.scrapVec2.set( 192f, 0f );
				MathHelp.RotateVector( PigGameObj.scrapVec2, MathHelp.DegToRad * launchAngle );
				PigGameObj.scrapVec1.set( pos );
				PigGameObj.scrapVec1.add( bodyOfs );
				PigGameObj.scrapVec1.y -= bobY * bobYMod;
				PigGameObj.scrapVec1.add( PigGameObj.scrapVec2 );
				FxInfoPack.staticPack.startPos.set( PigGameObj.scrapVec1 );
				if ( CalnoLioBase.Rand.NextDouble() < 0.25 ) {
					FxInfoPack.staticPack.newRed = 0f;
					FxInfoPack.staticPack.newGreen = 0f;
				}
				else {
					FxInfoPack.staticPack.newRed = 1f;
					FxInfoPack.staticPack.newGreen = 1f;
				}
				FxAttractParticles.Launch();
				FxInfoPack.staticPack.newRed = 1f;
				FxInfoPack.staticPack.newGreen = 1f;
				// bright yellow sparks
				if ( MidGame.particleOption > MidGame.PARTICLE_OPTION_SOME ) {
					FxInfoPack.staticPack.spawnRangeX = 180f;
					FxInfoPack.staticPack.spawnRangeY = 64f;
					FxInfoPack.staticPack.speedAdd = 0f;
					FxInfoPack.staticPack.speedMin = 0f;
					FxInfoPack.staticPack.newLoopingAnim = true;
					FxInfoPack.staticPack.randomizeFrame = true;
					FxInfoPack.staticPack.accMin = 0.0005f;
					FxAttractParticles.Launch();
					// gold bubbles (out then in)
					FxInfoPack.staticPack.speedAdd = 0.01f;
					FxInfoPack.staticPack.speedMin = 0.01f;
					FxInfoPack.staticPack.accMin = 0.001f;
					FxInfoPack.staticPack.startScale = 0.01f;
					FxInfoPack.staticPack.newAlpha = (float)CalnoLioBase.Rand.NextDouble() * 0.5f;
					FxInfoPack.staticPack.endAlpha = 1f;
					FxInfoPack.staticPack.endScale = (float)CalnoLioBase.Rand.NextDouble() * 0.5f + 3f;
					FxInfoPack.staticPack.newIdleAnimIndex = FxAttractParticles.ANIMS_BALL_IDLE;
					// Gives a lifetime of 500 to 800.
					FxInfoPack.staticPack.lifetime = (float)CalnoLioBase.Rand.NextDouble() * 300 + bumpedPlayerTransitionTime;
					FxInfoPack.staticPack.newLoopingAnim = true;
					if ( CalnoLioBase.Rand.NextDouble() > 0.5 ) {
						FxAttractParticles.Launch();
					}
				}
				// ahead glow
				float cardAheadOfs = 48f;
				FxInfoPack.staticPack.Clear();
				PigGameObj.scrapVec2.set( cardAheadOfs, 0f );
				MathHelp.RotateVector( PigGameObj.scrapVec2, MathHelp.DegToRad * angle );
				PigGameObj.scrapVec1.set( pos );
				PigGameObj.scrapVec1.add( bodyOfs );
				PigGameObj.scrapVec1.y -= bobY * bobYMod;
				PigGameObj.scrapVec1.add( PigGameObj.scrapVec2 );
				FxInfoPack.staticPack.startPos.set( PigGameObj.scrapVec1 );
				// The spawn strip lies across the facing direction. Facing 0 or 180 gives a strip
				// 16 wide and 96 tall.
				if ( angle == 0f || angle == 180f ) {
					FxInfoPack.staticPack.spawnRangeX = 16f;
					FxInfoPack.staticPack.spawnRangeY = 96f;
				}
				else {
					FxInfoPack.staticPack.spawnRangeX = 96f;
					FxInfoPack.staticPack.spawnRangeY = 16f;
				}
				FxInfoPack.staticPack.speedAdd = 0.01f;
				FxInfoPack.staticPack.speedMin = 0.01f;
				FxInfoPack.staticPack.velLaunchAngle = 180f + angle;
				FxInfoPack.staticPack.newAlpha = (float)CalnoLioBase.Rand.NextDouble() * 0.05f + 0.05f;
				FxInfoPack.staticPack.endAlpha = 0f;
				FxInfoPack.staticPack.endScale = (float)CalnoLioBase.Rand.NextDouble() * 1.0f + 4.5f;
				FxInfoPack.staticPack.lifetime = (float)CalnoLioBase.Rand.NextDouble() * bumpedPlayerTransitionTime + 1500f;
				FxInfoPack.staticPack.newIdleAnimIndex = 41;
				if ( CalnoLioBase.Rand.NextDouble() > 0.5 ) {
					FxChunksGeneral.LaunchGroupSpread( 1 );
				}
				// to pigs sides
				float outwardAngle = 180f + angle;
				PigGameObj.scrapVec2.set( cardAheadOfs, 0f );
				MathHelp.RotateVector( PigGameObj.scrapVec2, MathHelp.DegToRad * outwardAngle );
				PigGameObj.scrapVec1.set( pos );
				PigGameObj.scrapVec1.add( bodyOfs );
				PigGameObj.scrapVec1.y -= bobY * bobYMod;
				PigGameObj.scrapVec1.add( PigGameObj.scrapVec2 );
				FxInfoPack.staticPack.startPos.set( PigGameObj.scrapVec1 );
				FxInfoPack.staticPack.velLaunchAngle = 180f + outwardAngle;
				if ( CalnoLioBase.Rand.NextDouble() > 0.5 ) {
					FxChunksGeneral.LaunchGroupSpread( 1 );
				}
			}
		}
	}
	/// <summary>
	/// Fires a spread of four particles each time the 10-unit timer is ready. The spread and speed
	/// grow with time in the state. Example: at currentStateTime 500, launchAngleRange is 150 and
	/// speedAdd is 6.
	/// </summary>
	private void UpdateFxExplode (float timestep) {
		fxTimerExplode.update( timestep );
		if ( fxTimerExplode.isReady() ) {
			fxTimerExplode.reset();
			if ( MidGame.particleOption > MidGame.PARTICLE_OPTION_LEAST ) {
				float launchAngle = angle + 180f;
				FxInfoPack.staticPack.Clear();
				PigGameObj.scrapVec1.set( pos );
				PigGameObj.scrapVec1.add( bodyOfs );
				PigGameObj.scrapVec1.y -= bobY * bobYMod;
				FxInfoPack.staticPack.startPos.set( PigGameObj.scrapVec1 );
				FxInfoPack.staticPack.spawnRangeX = 128f;
				FxInfoPack.staticPack.spawnRangeY = 128f;
				FxInfoPack.staticPack.newIdleAnimIndex = 70;
				FxInfoPack.staticPack.startScale = (float)CalnoLioBase.Rand.NextDouble() * 1f + 2.0f;
				FxInfoPack.staticPack.velLaunchAngle = launchAngle;
				FxInfoPack.staticPack.launchAngleRange = this.currentStateTime * 0.3f;
				FxInfoPack.staticPack.endScale = 0.01f;
				FxInfoPack.staticPack.speedAdd = 1f + this.currentStateTime * 0.01f;
				FxInfoPack.staticPack.speedMin = 0.3f;
				FxInfoPack.staticPack.newAlpha = (float)CalnoLioBase.Rand.NextDouble() * 0.5f + 0.5f;
				FxInfoPack.staticPack.decelSpeed = 0.003f;
				FxInfoPack.staticPack.newLoopingAnim = false;
				FxInfoPack.staticPack.newOwner = this;
				FxChunksGeneral.LaunchGroupSpread( 4 );
			}
		}
	}
	/// <summary>
	/// Called on the destination warp after a level change. The long delay keeps the arriving
	/// player from bumping it again at once.
	/// </summary>
	public override void PlayerWarpedHereAfterLevelChange () {
		SetState( STATE_WARP_IN );
		playerBumpedReset.Delay( longResetTime );
		playerInTile = true;
	}
	/// <summary>
	/// Copies the captured ball's class, extra value, id and owner level before loading, because
	/// the ball belongs to the level being replaced. FinishLevelWarp runs as the load callback and
	/// uses this snapshot.
	/// </summary>
	private void DoLevelWarp () {
		int startWorldType = MidGame.CurrentLevel().worldType;
		this.lastActiveLevel = MidGame.CurrentLevel();
		previousConnectId = connectId1;
		ballGrabClassType = -1;
		ballGrabExtraInt = -1;
		ballGrabLevelId = -1;
		ballGrabLevelName = string.Empty;
		Player pigPlayer = MidGame.CurrentPlayer();
		if ( pigPlayer.CapturedBall() ) {
			BallObj capturedBall = pigPlayer.ballCapturedObj;
			if ( capturedBall != null ) {
				ballGrabClassType = capturedBall.classType;
				ballGrabExtraInt = EightBallHole.GetBallExtraInt( capturedBall );
				ballGrabLevelId = capturedBall.GetID();
				ballGrabLevelName = capturedBall.ownerLevel;
			}
		}
		LevelObj offScreenLevel = null;
		MidGame.staticMidGame.saveNeeded = true;
		MidGame.staticMidGame.MapTransferReset();
		MidGame.staticMidGame.StartTestMapLevelFromFile( this.levelName1 );
		offScreenLevel = MidGame.CurrentMapNew();
		MidGame.screenCaptureNeeded = true;
		MidGame.staticMidGame.BeginFirstWorldMapFile( offScreenLevel, this, new MidGame.OnFinishBeginningLoad(FinishLevelWarp) );
	}
	/// <summary>
	/// Does nothing unless previousConnectId is above 0. It places the new player from the transfer
	/// id, saves, and then rebuilds any carried ball directly in the pig's mouth.
	/// </summary>
	private void FinishLevelWarp () {
		if ( previousConnectId > 0 ) {
			MidGame.staticMidGame.mapPlayerNew.UpdateFromWorldTransfer( previousConnectId, true );
			MidGame.staticMidGame.SaveGameData();
			// For class types 820 and 839, spawners whose spawnType equals the carried extra value
			// are deleted in the new level before the ball is spat out.
			if ( ballGrabClassType > 0 ) {
				if ( ballGrabClassType == 820 ) {
					LevelObj newActiveLevel = MidGame.CurrentLevel();
					foreach ( CakeQuestObjSpawner pieceSpawn in CakeQuestObjSpawner.objListGame ) {
						if ( pieceSpawn != null && pieceSpawn.spawnType == ballGrabExtraInt ) {
							pieceSpawn.SetDeleted();
						}
					}
				}
				else if ( ballGrabClassType == 839 ) {
					LevelObj newActiveLevel = MidGame.CurrentLevel();
					foreach ( BoardPuzzlePieceSpawner pieceSpawn in BoardPuzzlePieceSpawner.objListGame ) {
						if ( pieceSpawn != null && pieceSpawn.spawnType == ballGrabExtraInt ) {
							pieceSpawn.SetDeleted();
						}
					}
				}
				// The head is updated first so that SpitOutBall starts from its current position.
				MidGame.staticMidGame.mapPlayerNew.pigHead.Update( MidGame.staticMidGame.frameTime );
				BallObj ballToEat = EightBallSpitter.SpitOutBall( MidGame.staticMidGame.mapPlayerNew.pigHead, ballGrabClassType, -1, ballGrabLevelId, ballGrabExtraInt, MidGame.staticMidGame.mapPlayerNew.angle, 0f );
				if ( ballToEat != null ) {
					ballToEat.ownerLevel = ballGrabLevelName;
					// A carried ball of class 803 with an extra value above 0 is converted back
					// before the pig eats it.
					if ( ballGrabClassType == 803 && ballGrabExtraInt > 0 ) {
						((EightBall)ballToEat).ConvertToPillbugInPigMouth( 0, false );
					}
					ballToEat.WarpReset();
					MidGame.staticMidGame.mapPlayerNew.EatThisBall( ballToEat );
				}
			}
		}
	}
	/// <summary>
	/// Spawns at most one billboard, and only for a warp that leads to a level and is not the
	/// BILGE_YARD_AREA variant. The offset follows the facing: angle 0 and 270 give (+180, -140),
	/// and 180 gives (-180, -140). Any other angle uses pos unchanged.
	/// </summary>
	private void SpawnBillboard () {
		if ( !MidGame.isDemoMode && levelName1 != string.Empty && worldBillboard == null && nextAreaType != InterLevelWarp.BILGE_YARD_AREA) {
			PigGameObj.scrapVec1.set( pos );
			float shiftX = 180f;
			float shiftY = 140f;
			if (angle == 0f ) {
				PigGameObj.scrapVec1.add( shiftX, -shiftY );
			}
			if ( angle == 180f ) {
				PigGameObj.scrapVec1.add( -shiftX, -shiftY );
			}
			if ( angle == 90f ) {
				PigGameObj.scrapVec1.add( shiftX, shiftY );
			}
			if ( angle == 270f ) {
				PigGameObj.scrapVec1.add( shiftX, -shiftY );
			}
			worldBillboard = WorldBillboard.LaunchObj( PigGameObj.scrapVec1 );
			worldBillboard.PlayAnimAreaType( nextAreaType );
		}
	}
	/// <summary>
	/// Runs only when nextAreaType is 0. It counts live level nodes on this warp's level and marks
	/// each won pearl in slot order. The exit show starts only when the count rose since the last
	/// check and now equals the total. Example: 3 nodes with 2 found, then 3 found, moves to
	/// STATE_SHOW_EXIT_WAIT.
	/// </summary>
	private void CheckClams () {
		if (nextAreaType == 0 ) {
			for ( int clamChecked = 0; clamChecked < clamPearlFound.Length; clamChecked++ ) {
				clamPearlFound[clamChecked] = false;
			}
			bool skipFound = lastPearlsFound == -1;
			lastPearlsFound = pearlsFound;
			pearlsInArea = 0;
			pearlsFound = 0;
			for ( int clamIndex = 0; clamIndex < MapTouchLevelNode.objList.Length; clamIndex++ ) {
				MapTouchLevelNode obj = MapTouchLevelNode.objList[clamIndex];
				if ( obj != null && !obj.Deleted() ) {
					if ( obj.currentLevel == this.currentLevel ) {
						if ( obj.PearlWon() ) {
							clamPearlFound[pearlsInArea] = true;
							pearlsFound++;
						}
						pearlsInArea++;
					}
				}
			}
			if ( skipFound ) {
				lastPearlsFound = pearlsFound;
			}
			else if ( lastPearlsFound < pearlsFound && pearlsFound == pearlsInArea && !MidGame.isDemoMode ) {
				SetState( STATE_SHOW_EXIT_WAIT );
			}
		}
	}
	/// <summary>
	/// The time step drives the bump timer, the bob and the spin every frame. The state machine is
	/// skipped while the editor is active.
	/// </summary>
	public override void NodeUpdate (FrameTime frameTime) {
		float step = frameTime.GetStep() * lm;
		playerBumpedReset.update( step );
		bobTime += step;
		bobY = Mathf.Sin( bobTimeMod * bobTime );
		if ( !PigGameBase.editorActive ) {
			switch ( currentState ) {
				case STATE_BUMPED:
					break;
				// Repeats the link lookup and sprite choice every frame for 150 time units. After
				// that it takes the pearl count and goes idle.
				case STATE_INIT:
					triggerObj = MidGame.CurrentLevel().FindObjByIdLevel( connectId1 );
					if ( triggerObj != null ) {
						if ( triggerObj.classType == 151 ) {
							insideWarpGameObj = (InterLevelWarp)triggerObj;
							triggerObj = null;
						}
						else {
							insideWarpGameObj = null;
						}
					}
					if ( MidGame.mapActive == MidGame.MAP_STATUS.WORLD ) {
						PlayAnim( ANIMS_WARP_SMALL, playSpeed );
						coverAnim.Play( ANIMS_WARP_SMALL_GLOW, playSpeed );
					}
					else {
						if ( MidGame.areaIndexMap != 0 && tutorialMessageObj == null ) {
							tutorialMessageObj = WallTutorialMessage.LaunchObj( pos, 0 );
							if ( tutorialMessageObj != null ) {
								tutorialMessageObj.LoadContent();
								tutorialMessageObj.Launch( pos, MenuTutorialMessage.ALL_PEARLS_MESSAGE );
								tutorialMessageObj.SetOutsideControl();
							}
						}
						// Uses the big sprites for area type 0 or when areaIndexMap is 0. Any
						// other case uses the mid sprites.
						if ( nextAreaType == 0 || MidGame.areaIndexMap == 0 ) {
							PlayAnim( ANIMS_WARP_BIG, playSpeed );
							coverAnim.Play( ANIMS_WARP_BIG_GLOW, playSpeed );
						}
						else {
							PlayAnim( ANIMS_WARP_MID, playSpeed );
							coverAnim.Play( ANIMS_WARP_MID_GLOW, playSpeed );
						}
					}
					// Overrides whichever body sprite was chosen above.
					if (nextAreaType == BILGE_YARD_AREA) {
						PlayAnim(ANIMS_DIRTY_HOLE, playSpeed);
					}
					SpawnBillboard();
					if ( currentStateTime > 150f ) {
						CheckClams();
						SetState( STATE_IDLE );
					}
					break;
				case STATE_SHOW_EXIT_WAIT:
					// Holding the time at 0 means the 4000 wait counts only after the movie ends.
					if ( MidGame.movieActive ) {
						currentStateTime = 0f;
					}
					if ( currentStateTime > 4000f && !MidGame.movieActive ) {
						SetState( STATE_SHOW_EXIT_START );
						cameraPos.set( MidGame.CurrentPlayer().pos );
						cameraStartPos.set( cameraPos );
						PigGameBase.camera2D.FollowPos( cameraPos, MidGame.CurrentLevel().levelExtentsMin, MidGame.CurrentLevel().levelExtentsMax, true );
					}
					break;
				case STATE_SHOW_EXIT_START:
					// 0->1
					// here: 2000 zoom to exit
					float cameraZoomTime = 2000f;
					// A linear pan from the player to the warp. Example: at 1000 of 2000, the
					// camera is halfway.
					float cameraZoomAmount = currentStateTime / cameraZoomTime;
					cameraPos.x = MathHelp.Lerp( cameraStartPos.x, pos.x, cameraZoomAmount );
					cameraPos.y = MathHelp.Lerp( cameraStartPos.y, pos.y, cameraZoomAmount );
					PigGameBase.camera2D.FollowPos( cameraPos, MidGame.CurrentLevel().levelExtentsMin, MidGame.CurrentLevel().levelExtentsMax );
					if ( currentStateTime > cameraZoomTime ) {
						SetState( STATE_SHOW_EXIT_ACTIVE );
					}
					break;
				case STATE_SHOW_EXIT_ACTIVE:
					// here: 2000 zoomed to exit
					PigGameBase.camera2D.FollowPos( cameraPos, MidGame.CurrentLevel().levelExtentsMin, MidGame.CurrentLevel().levelExtentsMax );
					if ( currentStateTime > 2000f ) {
						SetState( STATE_SHOW_EXIT_MESSAGE );
					}
					break;
				case STATE_SHOW_EXIT_MESSAGE:
					// here: 2500 zoomed to exit
					PigGameBase.camera2D.FollowPos( cameraPos, MidGame.CurrentLevel().levelExtentsMin, MidGame.CurrentLevel().levelExtentsMax );
					if ( currentStateTime > bumpedPlayerTime ) {
						SetState( STATE_SHOW_EXIT_END );
					}
					break;
				case STATE_SHOW_EXIT_END:
					SetState( STATE_IDLE );
					break;
				case STATE_IDLE:
					// An unlinked warp does nothing while idle.
					if ( connectId1 != -1 ) {
						if ( playerBumpedReset.isReady() ) {
							float feedbackColor = 1f;
							this.SetColor( feedbackColor, feedbackColor, feedbackColor, 1f );
							if (nextAreaType == BILGE_YARD_AREA) {
								UpdateFxCircle(step);
							} else {
								UpdateFx(step);
							}
							checkClamTimer.update( step );
							if ( checkClamTimer.isReady() ) {
								checkClamTimer.reset();
								CheckClams();
							}
						}
						else {
							this.SetColor( darkWaitingColor, darkWaitingColor, darkWaitingColor, 1f );
						}
					}
					break;
				case STATE_WARP_OUT_START:
					UpdateFxExplode( step );
					float startDarkenTime = bumpedPlayerTransitionTime;
					// Darkness rises as t / 500. Example: at 250 the screen is half dark.
					MidGame.staticMidGame.SetFullScreenDark( currentStateTime / startDarkenTime );
					if ( currentStateTime > startDarkenTime ) {
						SetState( STATE_WARP_OUT_ANIM );
						MidGame.staticMidGame.SetInterLevelLoadState( 1 );
					}
					break;
				case STATE_WARP_OUT_ANIM:
					if ( currentStateTime > warpOutAnimTime ) {
						SetState( STATE_WARP_OUT );
					}
					break;
				case STATE_WARP_OUT:
					// The state is set before the load so that later updates do not start the warp
					// again.
					SetState( STATE_WARP_OUT_END );
					DoLevelWarp();
					break;
				case STATE_WARP_IN:
					UpdateFxExplode( step );
					float warpDarkenTime = bumpedPlayerTransitionTime;
					// The reverse fade, 1 - t / 500. The pearls are counted again once the fade
					// ends.
					MidGame.staticMidGame.SetFullScreenDark( 1f - currentStateTime / warpDarkenTime );
					if ( currentStateTime > warpDarkenTime ) {
						CheckClams();
						SetState( STATE_WARP_IN_FINISH );
					}
					break;
				case STATE_WARP_IN_FINISH:
					float readyTime = bumpedTime;
					if ( currentStateTime > readyTime ) {
						// After 1000, triggerHereObj wins over triggerObj. Each target is
						// activated once and then cleared, followed by a 550 flash state.
						if ( triggerHereObj != null ) {
							SetState( STATE_SPECIAL_UNLOCK );
							if ( triggerHereObj != null ) {
								triggerHereObj.TriggerActivate();
								triggerHereObj = null;
							}
						}
						else if ( triggerObj != null ) {
							SetState( STATE_SPECIAL_UNLOCK );
							if ( triggerObj != null ) {
								triggerObj.TriggerActivate();
								triggerObj = null;
							}
						}
						else {
							SetState( STATE_IDLE );
						}
					}
					break;
				case STATE_SPECIAL_UNLOCK:
					float flashTime = 550f;
					if ( currentStateTime > flashTime ) {
						SetState( STATE_IDLE );
					}
					break;
				case STATE_INSIDE_BUMP:
					// The queued player is sent on the next update, and the queue is then cleared.
					if ( bumpingPlayer != null ) {
						InsideTransferSending( bumpingPlayer );
						bumpingPlayer = null;
					}
					break;
				 case STATE_INSIDE_COOLDOWN:
					this.SetColor( darkWaitingColor, darkWaitingColor, darkWaitingColor, 1f );
					// Returns to idle only after bumpedTime has passed and the bump timer is
					// ready.
					if ( currentStateTime >= bumpedTime && playerBumpedReset.isReady() ) {
						SetState( STATE_IDLE );
					}
					break;
			} // end switch
		}
		// coverAlpha swings between 0 and 1. spinAlpha swings between 0.25 and 0.75, at twice the
		// speed.
		coverAlpha = 0.5f * ( Mathf.Sin( currentStateTime * 0.002f ) + 1 );
		spinAlpha = 0.25f * ( Mathf.Sin( currentStateTime * 0.004f ) + 1 ) + 0.25f;
		spinAngle += step * spinSpeed;
	}
	/// <summary>
	/// Shows the target level and next area at half scale when a level is set. It also maintains
	/// the editor link lines to both linked objects.
	/// </summary>
	public override void EditorDraw () {
		base.EditorDraw();
		if (nextAreaType == BILGE_YARD_AREA) {
			PlayAnim(ANIMS_DIRTY_HOLE, playSpeed);
		} else {
			PlayAnim(ANIMS_WARP_SMALL, playSpeed);
		}
		if ( levelName1 != string.Empty && OnScreen() ) {
			MidGame.fontDrawerEditor.SetColor( 1f, 1f, 1f, Alpha() );
			PigGameObj.scrapDrawVec1.set( pos );
			PigGameObj.scrapDrawVec2.set( scale );
			PigGameObj.scrapDrawVec2.multiply( 0.5f );
			MidGame.fontDrawerEditor.Clear();
			MidGame.fontDrawerEditor.AppendLocal( "LEVEL: " );
			MidGame.fontDrawerEditor.AppendLocal( levelName1 );
			MidGame.fontDrawerEditor.Scale( PigGameObj.scrapDrawVec2 );
			MidGame.fontDrawerEditor.drawString( PigGameObj.scrapDrawVec1.x , PigGameObj.scrapDrawVec1.y, 1f, 1f, 1f, 2, 5 );
			MidGame.fontDrawerEditor.Scale( 1f );
			PigGameObj.scrapDrawVec1.y += 50f;
			MidGame.fontDrawerEditor.Clear();
			MidGame.fontDrawerEditor.AppendFormatLocal( "NEXT AREA: {0}", nextAreaType );
			MidGame.fontDrawerEditor.Scale( PigGameObj.scrapDrawVec2 );
			MidGame.fontDrawerEditor.drawString( PigGameObj.scrapDrawVec1.x , PigGameObj.scrapDrawVec1.y, 1f, 1f, 1f, 2, 5 );
			MidGame.fontDrawerEditor.Scale( 1f );
		}
		triggerObj = PigGameObj.ManageDrawObjLink( triggerObj, connectId1, pos );
		triggerHereObj = PigGameObj.ManageDrawObjLink( triggerHereObj, triggerHereId, pos );
	}
	public override void Draw () {
		// The BILGE_YARD_AREA variant draws only its body, at pos, with no shadow, bob, spin or
		// glow.
		if (nextAreaType == BILGE_YARD_AREA) {
			PigGameObj.scrapDrawVec1.set( pos );
			currentAnimation.Draw( 0, PigGameObj.scrapDrawVec1, angle, origin, scale, this.color );
		} else {
			PigGameObj.scrapDrawVec1.set( pos );
			PigGameObj.scrapDrawVec1.add( bigShadowOfs );
			shadowAnim.Draw( 0, PigGameObj.scrapDrawVec1, angle, origin, scale, this.color );
			PigGameObj.scrapDrawVec1.set( pos );
			PigGameObj.scrapDrawVec1.add( bodyOfs );
			PigGameObj.scrapDrawVec1.y -= bobY * bobYMod;
			currentAnimation.Draw( 0, PigGameObj.scrapDrawVec1, angle, origin, scale, this.color );
			PigGameObj.scrapDrawVec1.set( pos );
			PigGameObj.scrapDrawVec1.add( bodyOfs );
			PigGameObj.scrapDrawVec1.y -= bobY * bobYMod;
			spinAnim.Draw( 0, PigGameObj.scrapDrawVec1, spinAngle, origin, scale, Red(), Green(), Blue(), spinAlpha );
			// The cover glow is hidden while the bump timer is still counting down.
			if ( playerBumpedReset.isReady() ) {
				PigGameObj.scrapDrawVec1.set( pos );
				PigGameObj.scrapDrawVec1.add( bodyOfs );
				PigGameObj.scrapDrawVec1.y -= bobY * bobYMod;
				coverAnim.Draw( 0, PigGameObj.scrapDrawVec1, angle, origin, scale, Red(), Green(), Blue(), coverAlpha );
			}
			// Draws one backing pearl per counted node and a filled pearl for each win. The row
			// starts 128 left of and 128 above the bobbing billboard, in steps of 64. Example:
			// three pearls sit at x - 128, x - 64 and x.
			if ( nextAreaType == 0 && worldBillboard != null ) {
				float pearlAddX = 64f;
				float pearlDownY = 128f;
				PigGameObj.scrapDrawVec1.set( worldBillboard.pos );
				PigGameObj.scrapDrawVec1.y -= worldBillboard.GetBobPosY();
				PigGameObj.scrapDrawVec1.x -= pearlAddX * 2f;
				PigGameObj.scrapDrawVec1.y -= pearlDownY;
				float pearlX = PigGameObj.scrapDrawVec1.x;
				float pearlY = PigGameObj.scrapDrawVec1.y;
				for ( int pearlNum = 0; pearlNum < pearlsInArea; pearlNum++ ) {
					hudPearlBack.pos.set( pearlX, pearlY );
					hudPearl.pos.set( pearlX, pearlY );
					hudPearlBack.Draw();
					if ( clamPearlFound[pearlNum] ) {
						hudPearl.Draw();
					}
					pearlX += pearlAddX;
				}
			}
		}
	}
	/// <summary>
	/// The write order must match the read order in LoadLevelData.
	/// </summary>
	public override string SaveEditorData (string saveStr, bool verbose) {
		int nameIndex = 0;
		saveStr = base.SaveEditorData( saveStr, verbose );
		saveStr = PigGameObj.SaveVerbose( saveStr, editorNames[nameIndex], verbose );
		saveStr = EditObj.saveValue( saveStr, levelName1 );
		nameIndex++;
		saveStr = PigGameObj.SaveVerbose( saveStr, editorNames[nameIndex], verbose );
		saveStr = EditObj.saveValue( saveStr, connectId1 );
		nameIndex++;
		saveStr = PigGameObj.SaveVerbose( saveStr, editorNames[nameIndex], verbose );
		saveStr = EditObj.saveValue( saveStr, nextAreaType );
		nameIndex++;
		saveStr = PigGameObj.SaveVerbose( saveStr, editorNames[nameIndex], verbose );
		saveStr = EditObj.saveValue( saveStr, triggerHereId );
		nameIndex++;
		return ( saveStr );
	}
	public override void LoadLevelData (StringReader scanner, bool verbose) {
		base.LoadLevelData( scanner, verbose );
		PigGameObj.LoadVerbose( scanner, verbose );
		levelName1 = PigGameObj.LoadString( scanner );
		PigGameObj.LoadVerbose( scanner, verbose );
		connectId1 = PigGameObj.LoadInt( scanner );
		// Fields added in later file versions are read only when present. Older files keep
		// nextAreaType at 0 and triggerHereId at -1.
		if ( EditorLevelObj.fileVersionNum_ActiveLoad >= 49 ) {
			PigGameObj.LoadVerbose( scanner, verbose );
			nextAreaType = PigGameObj.LoadInt( scanner );
		}
		if ( EditorLevelObj.fileVersionNum_ActiveLoad >= 67 ) {
			PigGameObj.LoadVerbose( scanner, verbose );
			triggerHereId = PigGameObj.LoadInt( scanner );
		}
		// Delays the first bump on a level warp by longResetTime.
		if ( levelName1 != string.Empty ) {
			this.playerBumpedReset.Delay( longResetTime );
			this.playerBumpedReset.reset();
		}
	}
	/// <summary>
	/// Adds four rows and advances infoIndex for each one. InfoBoxUpdateExtra reads rows 8 to 11 by
	/// constant, so this must start with infoIndex at 8.
	/// </summary>
	public override EditorButtonBase[] InfoBoxPopulateExtra (EditorButtonBase[] infoButtons, MenuBase pmenu) {
		int nameIndex = 0;
		infoButtons[infoIndex] = InternalInfoBoxPopulateFile(null, pmenu, editorNames[nameIndex], infoIndex);
		nameIndex++;
		infoIndex++;
		infoButtons[infoIndex] = InternalInfoBoxPopulateObjLink( infoButtons[infoIndex], pmenu, editorNames[nameIndex], infoIndex, (PigGameObj)this );
		nameIndex++;
		infoIndex++;
		infoButtons[infoIndex] = InternalInfoBoxPopulateInt( infoButtons[infoIndex], pmenu, editorNames[nameIndex], infoIndex );
		nameIndex++;
		infoIndex++;
		infoButtons[infoIndex] = InternalInfoBoxPopulateObjLink( infoButtons[infoIndex], pmenu, editorNames[nameIndex], infoIndex, (PigGameObj)this );
		nameIndex++;
		infoIndex++;
		return ( infoButtons );
	}
	public override void InfoBoxUpdateExtra (EditorButtonBase[] infoButtons) {
		PigGameObj.UpdateEditorBox( (EditorButtonInput)infoButtons[EDITOR_LEVEL_NAME1], levelName1 );
		PigGameObj.UpdateEditorBox( (EditorButtonInput)infoButtons[EDITOR_CONNECT_ID1], connectId1 );
		PigGameObj.UpdateEditorBox( (EditorButtonInput)infoButtons[EDITOR_NEXT_AREA], nextAreaType );
		PigGameObj.UpdateEditorBox( (EditorButtonInput)infoButtons[EDITOR_TRIGGER_HERE_ID], triggerHereId );
	}
	/// <summary>
	/// functionNumber is one of the EDITOR_* row indices. Any other value changes nothing.
	/// </summary>
	public override void InfoBoxEditValueExtra (int functionNumber, EditorButtonInput inputButton, PigGameObj gameplayRefObj) {
		switch ( functionNumber ) {
			case EDITOR_LEVEL_NAME1:
				levelName1 = inputButton.GetString();
				break;
			case EDITOR_CONNECT_ID1:
				connectId1 = inputButton.GetInt();
				break;
			case EDITOR_NEXT_AREA:
				nextAreaType = inputButton.GetInt();
				break;
			case EDITOR_TRIGGER_HERE_ID:
				triggerHereId = inputButton.GetInt();
				break;
		}
	}
	/// <summary>
	/// Copies only the four editor fields. Runtime state such as links, timers and pearl counts is
	/// not copied.
	/// </summary>
	public override void Copy (PigGameObj src) {
		base.Copy( src );
		InterLevelWarp gateSrc = (InterLevelWarp)src;
		levelName1 = gateSrc.levelName1;
		connectId1 = gateSrc.connectId1;
		nextAreaType = gateSrc.nextAreaType;
		triggerHereId = gateSrc.triggerHereId;
	}
}
