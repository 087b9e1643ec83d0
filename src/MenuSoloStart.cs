/*
 * Plays the solo-start intro cutscene as a timed state machine and then hands off to a new game.
 * resetMenu enters SUB_STATE_FADE_MENU_OUT. From there SetSubState runs one-off setup for each
 * stage, MenuUpdate advances timers and moves to the next stage when time runs out, and MenuDraw
 * picks what to render from the current subState. callFunction lets the next and skip buttons
 * advance dialogue or jump ahead. Once watchedIntroMovie is set, a later run goes from the fade
 * straight to SUB_STATE_START_GAME. The sprites and movie actors are static, are built in
 * LoadStatic, and are shared by every instance.
 */
using UnityEngine;

public sealed class MenuSoloStart : PigMenu
{
	/// <summary>
	/// Stage ids in play order. SetSubState, the update switch and callFunction rely on this
	/// numeric order: callFunction moves forward with subState + 1 and tests ranges with &lt; and
	/// &gt;=.
	/// </summary>
	public const int SUB_STATE_OFF = 0;
	public const int SUB_STATE_FADE_MENU_OUT = 1;
	public const int SUB_STATE_FADE_STORY_IN = 2;
	public const int SUB_STATE_INTRO_SPACE = 3;
	public const int SUB_STATE_INTRO_TEXT_START = 4;
	public const int SUB_STATE_INTRO_TEXT = 5;
	public const int SUB_STATE_INTRO_TEXT_FADE = 6;
	public const int SUB_STATE_COURT_START = 7;
	public const int SUB_STATE_COURT_BOW_ENTER = 8;
	public const int SUB_STATE_COURT_TALK = 9;
	public const int SUB_STATE_COURT_TALK_FADE_OUT = 10;
	public const int SUB_STATE_BOW_TRANSFORM_START = 11;
	public const int SUB_STATE_BOW_TRANSFORM_THROW = 12;
	public const int SUB_STATE_BOW_TRANSFORM_GLASSES = 13;
	public const int SUB_STATE_BOW_TRANSFORM_FINAL = 14;
	public const int SUB_STATE_BOW_TRANSFORM_FINAL_FADE_OUT = 15;
	public const int SUB_STATE_POST_TRANSFORM_FADE_IN = 16;
	public const int SUB_STATE_POST_TRANSFORM_TEXT_START = 17;
	public const int SUB_STATE_POST_TRANSFORM_TEXT = 18;
	public const int SUB_STATE_POST_TRANSFORM_TEXT_FADE = 19;
	public const int SUB_STATE_STATION_TRANSITION = 20;
	public const int SUB_STATE_START_GAME = 21;
	
	// MAIN CONTROL VARIABLES = SUB STATES
	
	private int subState = 0;
	/// <summary>
	/// Time spent in the current stage, in the units of frameTime.GetStep(). SetSubState sets it
	/// back to 0 on every change, so each stage's durations count from its own start.
	/// </summary>
	private float subStateTimer = 0f;
	
	private PigGameButton backButton;

	private int stationState = 0;
	private float stationStateTimer = 0f;
	
	private int coverState = 0;
	private float coverStateTimer = 0f;
	private float coverAlpha = 0f;
	
	/// <summary>
	/// Set by the first next press while a dialogue line is still typing. After that, each next
	/// press shows the following line in full at once. It is cleared in resetMenu and when the
	/// court talk begins, but not between the two conversations.
	/// </summary>
	private bool quickSkipActive = false;
	
	/// <summary>
	/// Counts up from 0 after each reset. It drives the slow sway of both background sprites.
	/// </summary>
	private float totalTime = 0f;
	
	private int textState = 0;
	private float textStateTimer = 0f;

	/// <summary>
	/// Font scale used by DrawSpaceText. It ramps between 0 and textScaleFinal, and its ratio to
	/// textScaleFinal also slides the lines into place vertically.
	/// </summary>
	private float textScale = 1f;
	private float textScaleFinal = 1.5f;
	
	/// <summary>
	/// Peak sway angle of the backgrounds. The angle swings between -5 and +5 as Sin(0.00009 *
	/// totalTime) runs through one cycle about every 69,800 time units.
	/// </summary>
	private static float backgroundSpaceSpinSpeed = 5f;
	
	private static float textStartTime = 500f;
	private static float textStartInTime = 500f;
	/// <summary>
	/// Grow-in time for the first caption. The second caption grows in over the shorter
	/// textStartInTime.
	/// </summary>
	private static float textStartInTimeLong = 1500f;
	/// <summary>
	/// How long a fully grown caption holds before the next stage starts.
	/// </summary>
	private static float textStayTime = 3000f;
	private static float textFadeTime = 1000f;

	/// <summary>
	/// Length of the crossfade from the first caption to the court room.
	/// </summary>
	private static float textFadeTimeLong = 2500f;
	
	/// <summary>
	/// Extra downward offset for the first caption. It starts at 250 and grows by one unit per time
	/// unit while that caption fades.
	/// </summary>
	private float cakePalaceTextYOffset = 250f;
	
	/// <summary>
	/// Value passed to MenuStationTransition.ExternalSortStations while the first caption is shown.
	/// During the fade that value rises toward cakePalaceScaleIdle + 1.
	/// </summary>
	private static float cakePalaceScaleIdle = 1.3f;
	private static float cakePalaceScaleMax = 3f;
	
	/// <summary>
	/// Used only as the divisor of the first background's slow zoom. For example, after 300 units
	/// the scale is 300 / 19000 * 0.5 + 2.3 ≈ 2.308.
	/// </summary>
	private static float fade1Time = 19000f;
	
	private static float stationStartTime = 5000f;
	private static float fadeStationTime = 4000f;
	
	private static float finalFadeOutStartTime = fade1Time - 1000f;
	private static float finalFadeOutTime = 1000f;
	
	/// <summary>
	/// Static, so it lasts across menu instances. It is set when the intro reaches the station
	/// transition or game start. When it is true, the next reset fades out and starts the game
	/// without the story.
	/// </summary>
	public static bool watchedIntroMovie = false;
	
	/// <summary>
	/// Function indices sent by the GenericButtonActioner of each button and read in callFunction.
	/// </summary>
	public const int NEXT_BUTTON = 0;

	public const int SKIP_BUTTON = 1;

	public const int QUIT_BUTTON = 10;

	private PigGameButton skipButton;
	
	private PigGameButton nextButton;
	
	/// <summary>
	/// Shared scene objects. Each call to LoadStatic builds them again, and the stage setup in
	/// SetSubState places them.
	/// </summary>
	public static SpriteObj backgroundSpace;
	
	public static SpriteObj backgroundSpace2;
	
	public static SpriteObj courtRoom;
	
	public static MovieKingLounging movieKing;
	
	public static MovieBow movieBow;
	
	public static MovieTalkBox movieTalkBox;
	
	public static MovieProp moviePropCrown;
	public static MovieProp moviePropCape;
	public static MovieProp moviePropGlasses;
	
	/// <summary>
	/// Largest random shake distance passed to MathHelp.RandVector2 when the frame rim is moved.
	/// </summary>
	private static float frameRimOfs = 10f;
	
	/// <summary>
	/// Fires every 1000 time units. On each firing, MenuUpdate moves the four rim sprites to a new
	/// random offset.
	/// </summary>
	private DelayTimer frameRimTimer = new DelayTimer(1000f);
	
	public static SpriteObj frameRimLeft;
	public static SpriteObj frameRimTop;
	public static SpriteObj frameRimRight;
	public static SpriteObj frameRimBottom;

    /// <summary>
    /// Entries passed to fontDrawer.AppendLocal, one line each. The first set is shown over the
    /// first background, the second after the transformation.
    /// </summary>
    private string[] spaceText = new string[2]
    {
        "PALACE_INTRO1",
        "PALACE_INTRO2"
    };

    private string[] spaceText2 = new string[2]
    {
        "BOW_GAME_START1",
        "BOW_GAME_START2"
    };
	
	public static SpriteObj spaceStation1;
	
	public static SpriteObj courtYard;
	
	private int conv1Index;
	
	/// <summary>
	/// SetSubState(SUB_STATE_FADE_MENU_OUT) sets this initial value to 0 before anything reads it.
	/// </summary>
	private int conv2Index = 2;
	
	private TalkingExchange[] conv2 = new TalkingExchange[1]
	{
		new TalkingExchange(TalkingHead.HEAD_TYPE_BOW, "KING_INTRO_15_BOW")
	};
	
	/// <summary>
	/// The court conversation, in display order. The next button walks through it, and after the
	/// last entry the cutscene moves to SUB_STATE_COURT_TALK_FADE_OUT.
	/// </summary>
	private TalkingExchange[] conv1 = new TalkingExchange[14]
	{
		new TalkingExchange(TalkingHead.HEAD_TYPE_BOW, "KING_INTRO_1_BOW"),
		new TalkingExchange(TalkingHead.HEAD_TYPE_KING, "KING_INTRO_2_KING"),
		new TalkingExchange(TalkingHead.HEAD_TYPE_BOW, "KING_INTRO_3_BOW"),
		new TalkingExchange(TalkingHead.HEAD_TYPE_KING, "KING_INTRO_4_KING"),
		new TalkingExchange(TalkingHead.HEAD_TYPE_BOW, "KING_INTRO_5_BOW"),
		new TalkingExchange(TalkingHead.HEAD_TYPE_KING, "KING_INTRO_6_KING"),
		new TalkingExchange(TalkingHead.HEAD_TYPE_BOW, "KING_INTRO_7_BOW"),
		new TalkingExchange(TalkingHead.HEAD_TYPE_KING, "KING_INTRO_8_KING"),
		new TalkingExchange(TalkingHead.HEAD_TYPE_BOW, "KING_INTRO_9_BOW"),
		new TalkingExchange(TalkingHead.HEAD_TYPE_KING, "KING_INTRO_10_KING"),
		new TalkingExchange(TalkingHead.HEAD_TYPE_BOW, "KING_INTRO_11_BOW"),
		new TalkingExchange(TalkingHead.HEAD_TYPE_KING, "KING_INTRO_12_KING"),
		new TalkingExchange(TalkingHead.HEAD_TYPE_KING, "KING_INTRO_13_KING"),
		new TalkingExchange(TalkingHead.HEAD_TYPE_KING, "KING_INTRO_14_KING")
	};

	public MenuSoloStart()
	{
		// Sets the inherited backSpriteAlpha to 0 at construction. MenuDraw then sets the back
		// sprite's colour itself each frame.
		backSpriteAlpha = 0f;
	}

	/// <summary>
	/// Creates every shared sprite and movie actor and replaces any set made earlier. Each movie
	/// class gets StaticLoad before its instance's LoadContent, and every actor is launched at the
	/// origin. SetSubState moves them into position later.
	/// </summary>
	public static void LoadStatic()
	{
		// Both backgrounds take a 1024x512 region of their sheet and are centred on their origin.
		// That lets SetSubState place them at the screen centre and scale or rotate them about it.
		backgroundSpace = new SpriteObj(GLTexture.GetSpriteCollection("data/level2backb.png"), new Rectangle(0, 0, 1024, 512));
		backgroundSpace.LoadContent();
		backgroundSpace.origin = new Vec2(0.5f, 0.5f);

		backgroundSpace2 = new SpriteObj(GLTexture.GetSpriteCollection("data/level1back.png"), new Rectangle(0, 0, 1024, 512));
		backgroundSpace2.LoadContent();
		backgroundSpace2.origin = new Vec2(0.5f, 0.5f);
		
		courtRoom = new SpriteObj("data/cutscenes.png", "courtRoom");
		courtRoom.LoadContent();
		courtRoom.Scale(2f);
		courtRoom.origin = new Vec2(0.5f, 0.5f);

		frameRimTop = new SpriteObj("data/menuart.png", "frameRimTopBottom");
		frameRimTop.LoadContent();
		frameRimTop.Scale(2f);
		frameRimTop.origin = new Vec2(0.5f, 0.5f);

		frameRimBottom = new SpriteObj("data/menuart.png", "frameRimTopBottom");
		frameRimBottom.LoadContent();
		frameRimBottom.Scale(2f);
		frameRimBottom.origin = new Vec2(0.5f, 0.5f);
		
		frameRimLeft = new SpriteObj("data/menuart.png", "frameRimLeftRight");
		frameRimLeft.LoadContent();
		frameRimLeft.Scale(2f);
		frameRimLeft.origin = new Vec2(0.5f, 0.5f);
		// The left and right rims use the side art turned 90 degrees. All four rims are scaled 2x
		// to match the 2x court room they border.
		frameRimLeft.angle = 90f;

		frameRimRight = new SpriteObj("data/menuart.png", "frameRimLeftRight");
		frameRimRight.LoadContent();
		frameRimRight.Scale(2f);
		frameRimRight.origin = new Vec2(0.5f, 0.5f);
		frameRimRight.angle = 90f;

		spaceStation1 = new SpriteObj("data/menuart.png", "spaceStation1");
		spaceStation1.LoadContent();
		spaceStation1.origin = new Vec2(.5f, .5f);

		MovieKingLounging.StaticLoad();
		movieKing = new MovieKingLounging();
		movieKing.LoadContent();
		movieKing.Launch(Vec2.ZERO, 0, 1f);

		MovieBow.StaticLoad();
		movieBow = new MovieBow();
		movieBow.LoadContent();
		movieBow.Launch(Vec2.ZERO, 0, 1f);

		MovieProp.StaticLoad();
		// All three props are MovieProp instances. Each takes its role from SetTiara, SetCape or
		// SetGlasses after launch.
		moviePropCrown = new MovieProp();
		moviePropCrown.LoadContent();
		moviePropCrown.Launch(Vec2.ZERO);
		moviePropCrown.SetTiara();

		moviePropCape = new MovieProp();
		moviePropCape.LoadContent();
		moviePropCape.Launch(Vec2.ZERO);
		moviePropCape.SetCape();

		moviePropGlasses = new MovieProp();
		moviePropGlasses.LoadContent();
		moviePropGlasses.Launch(Vec2.ZERO);
		moviePropGlasses.SetGlasses();

		MovieTalkBox.StaticLoad();
		movieTalkBox = new MovieTalkBox();
		movieTalkBox.LoadContent();
		movieTalkBox.Launch(Vec2.ZERO, 0, 1f);
		
		courtYard = new SpriteObj("data/menuart.png", "courtYard");
		courtYard.LoadContent();
		courtYard.Scale(2f);
		courtYard.origin = new Vec2(0.5f, 0.5f);
	}

	/// <summary>
	/// Loads the shared art through LoadStatic on every content load. It then builds the next, skip
	/// and back buttons on a vertical button manager.
	/// </summary>
	public override void LoadContent()
	{
		base.LoadContent();
		LoadStatic();
		
		// initialize buttons
		
		buttonManager = new ButtonPositionManager(this);
		buttonManager.setSpacing(0f, PigMenu.buttonSpacing);
		// Anchors the button column near the right edge and a little below the middle: 93% of the
		// game width and 68% of the game height.
		buttonManager.DrawOffset().@set(0.93f * CalnoLioBase.GameWidth, 0.68f * CalnoLioBase.GameHeight);
		
		setButtonManager(buttonManager);
		
        nextButton = new PigGameButton(this, "button_next", new FontDrawer(PigGameBase.spriteFont),
            new GenericButtonActioner(NEXT_BUTTON, 0), ButtonLayoutBox.GameButtonSetting.LINK);

        skipButton = new PigGameButton(this, "Button_Skip", new FontDrawer(PigGameBase.spriteFont),
            new GenericButtonActioner(SKIP_BUTTON, 0), ButtonLayoutBox.GameButtonSetting.LINK);

        backButton = new PigGameButton(this, "Button_Back", new FontDrawer(PigGameBase.spriteFont),
            new GoToMenuActioner(parentMenu), ButtonLayoutBox.GameButtonSetting.LINK);

		// do no layout. no positions are affected here, this just orders the buttons, 
		// like position in a list
		ConnectButtons();
	}
	
	/// <summary>
	/// The add order fixes the list order: next, then skip, then back. Next is the first button,
	/// and back is what the back action selects.
	/// </summary>
	public void ConnectButtons()
	{
		addButton(nextButton);
		addButton(skipButton);
		addButton(backButton);
		
		LinkAllButtonsVertically();
		
		SetBackButton(backButton);
		SetFirstButton(nextButton);
		
		nextButton.SetActivateSound(-1);
	}
	
	/// <summary>
	/// Restarts the intro from the menu fade-out. The fade-out setup also resets both conversation
	/// indices and the actor positions, so replaying starts clean.
	/// </summary>
	public override void resetMenu ( )
	{
		base.resetMenu();
		
		SetSubState ( SUB_STATE_FADE_MENU_OUT );
		
		totalTime = 0f;
		
		coverAlpha = 0f;
		
		quickSkipActive = false;
		
		// Makes the button manager as wide as the current MidGame width.
		buttonManager.setWidth ( BaseObj.GetCastGame<MidGame>().getWidth() );
	}
	
	/// <summary>
	/// Fades the court room, the king, the bow and the four frame rims together. It leaves the talk
	/// box, the props and the backgrounds alone.
	/// </summary>
	private void SetAlpha ( float newValue )
	{
		courtRoom.Alpha ( newValue );
		movieKing.Alpha ( newValue );
		movieBow.Alpha ( newValue );
		
		frameRimTop.Alpha ( newValue );
		frameRimBottom.Alpha ( newValue );
		frameRimLeft.Alpha ( newValue );
		frameRimRight.Alpha ( newValue );
	}
	
	/// <summary>
	/// Switches stage and restarts subStateTimer. It then runs that stage's one-time setup:
	/// positions, actor looks, movement targets and game hand-off flags. The per-frame progress of
	/// the stage lives in MenuUpdate's matching case.
	/// </summary>
	private void SetSubState ( int newSubState )
	{
		subState = newSubState;
		subStateTimer = 0f;
		
		switch ( subState )
		{
			case SUB_STATE_FADE_MENU_OUT:
				
				// Puts every actor in its start pose for a full run. The first background starts
				// transparent and the second opaque, and the bow starts 400 units right of centre,
				// off the court's stage area.
				coverAlpha = 0f;
				backgroundSpace.SetColor ( 1f, 1f, 1f, 0f );
				backgroundSpace.pos.set ( CalnoLioBase.GameWidth * .5f, CalnoLioBase.GameHeight * .5f );
				backgroundSpace.Scale ( 1.6f );

				backgroundSpace2.SetColor ( 1f, 1f, 1f, 1f );
				backgroundSpace2.pos.set ( CalnoLioBase.GameWidth * .5f, CalnoLioBase.GameHeight * .5f );
				backgroundSpace2.Scale ( 2.3f );
				
				spaceStation1.SetColor ( 1f, 1f, 1f, 0f );
				spaceStation1.pos.set ( CalnoLioBase.GameWidth * .5f, CalnoLioBase.GameHeight * .5f + 100f );
				
				courtRoom.pos.set ( CalnoLioBase.GameWidth*.5f, CalnoLioBase.GameHeight*.5f );
				SetPosFrameRim ( Vec2.ZERO );
				
				movieKing.pos.set ( CalnoLioBase.GameWidth*.5f, CalnoLioBase.GameHeight*.5f - 130f );
				movieBow.pos.set ( CalnoLioBase.GameWidth*.5f + 400f, CalnoLioBase.GameHeight*.5f + 30f );
				movieBow.PrincessVersion ( true );
				movieBow.GlassesVersion ( false );
				movieBow.backLightOn = false;
				movieTalkBox.SetPos ( CalnoLioBase.GameWidth * .5f - 50f , CalnoLioBase.GameHeight * .5f + 400f );
				movieTalkBox.SetTalkBow();
				// Both dialogues restart from their first line, and the talk box is primed with
				// the first court line before it is shown.
				conv1Index = 0;
				conv2Index = 0;
				movieTalkBox.SetText ( conv1[conv1Index].displayText, conv1[conv1Index].headType );
				
				break;
			
			case SUB_STATE_INTRO_SPACE:
				
				break;
			
			case SUB_STATE_INTRO_TEXT_START:
				
				cakePalaceTextYOffset = 250f;
				// The first caption starts at zero size, 250 units below its final spot.
				// MenuUpdate grows it from there.
				textScale = 0f;
				 
				break;

			case SUB_STATE_INTRO_TEXT:
				
				textScale = textScaleFinal;
				
				// Keeps the court room hidden while the caption is shown, so the next stage can
				// fade it in from 0.
				SetAlpha ( 0f );
				
				break;
			
			case SUB_STATE_INTRO_TEXT_FADE:
				
				textScale = textScaleFinal;
				
				courtRoom.Alpha ( 0f );
				movieKing.Alpha ( 0f );
				movieBow.Alpha ( 0f );
				
				SetAlpha ( 0f );

				break;
			
			case SUB_STATE_COURT_START:
				
				movieBow.PrincessVersion ( true );
				movieBow.SetAimLeft();
				
				// Shows the court room, the king, the bow and the rims at full alpha once the
				// crossfade is done.
				SetAlpha ( 1f );

				break;

			case SUB_STATE_COURT_BOW_ENTER:
				
				movieBow.SetAimLeft();
				// The bow walks from its start point (centre + 400) to centre + 100. MenuUpdate
				// drives the walk with a 0..1 factor over 1000 units.
				PigGameObj.scrapVec1.set( CalnoLioBase.GameWidth * .5f + 100f, CalnoLioBase.GameHeight * .5f + 30f );
				movieBow.SetTargetPosMovie( PigGameObj.scrapVec1 );
				
				break;
			
			case SUB_STATE_COURT_TALK:
				
				// Sets the walk factor to 1 so the bow stands exactly at its target while talking.
				movieBow.SetTargetPosLerp( 1f );
				movieBow.SetAimDown();
				
				break;
			
			case SUB_STATE_COURT_TALK_FADE_OUT:
				
				movieBow.SetAimRight();
				PigGameObj.scrapVec1.set( CalnoLioBase.GameWidth * .5f + 600f, CalnoLioBase.GameHeight * .5f + 30f );
				movieBow.SetTargetPosMovie( PigGameObj.scrapVec1 );

				break;
			
			case SUB_STATE_BOW_TRANSFORM_START:
				
				movieBow.SetTargetPosLerp( 1f );
				movieBow.SetAimRight();
				// The bow enters the transform scene from 500 units left of centre and walks to
				// the screen centre.
				movieBow.pos.set( CalnoLioBase.GameWidth * .5f - 500f, CalnoLioBase.GameHeight *.5f + 30f );
				PigGameObj.scrapVec1.set( CalnoLioBase.GameWidth*.5f, CalnoLioBase.GameHeight*.5f );
				movieBow.SetTargetPosMovie( PigGameObj.scrapVec1 );
				
				break;
			
			case SUB_STATE_BOW_TRANSFORM_THROW:
				
				// The crown and cape start at the bow's position and fly to two points above it.
				// The extra 170 goes to SetTargetPosMovie with the target. MenuUpdate moves them
				// over 500 units.
				PigGameObj.scrapVec1.set ( CalnoLioBase.GameWidth * .5f + 300f, CalnoLioBase.GameHeight * .5f - 200f );
				moviePropCrown.Pos ( movieBow.pos );
				moviePropCrown.angle = 0f;
				moviePropCrown.SetTargetPosMovie( PigGameObj.scrapVec1, 170f );
				
				PigGameObj.scrapVec1.set ( CalnoLioBase.GameWidth * .5f - 200f, CalnoLioBase.GameHeight * .5f - 300f );
				moviePropCape.Pos ( movieBow.pos );
				moviePropCape.angle = 0f;
				moviePropCape.SetTargetPosMovie( PigGameObj.scrapVec1, 170f );
				
				movieBow.SetTargetPosLerp( 1f );
				movieBow.SetAimDown();
				
				movieBow.PrincessVersion ( false );
				// From here the bow is drawn in its non-princess version with its back light on.
				movieBow.backLightOn = true;
				
				break;
		
			case SUB_STATE_BOW_TRANSFORM_GLASSES:
				
				// The glasses drop from 500 units above centre onto the bow's current position.
				PigGameObj.scrapVec1.set ( movieBow.pos );
				
				moviePropGlasses.Pos ( CalnoLioBase.GameWidth *.5f, CalnoLioBase.GameHeight * .5f - 500f );
				moviePropGlasses.angle = 0f;
				moviePropGlasses.SetTargetPosMovie ( PigGameObj.scrapVec1, 0f );
				
				// Sets the thrown props' factor to 1 so they stay at their end points. They are
				// not drawn in this stage.
				moviePropCrown.SetTargetPosLerp( 1f );
				moviePropCape.SetTargetPosLerp( 1f );
				
				break;
			
			case SUB_STATE_BOW_TRANSFORM_FINAL:
				
				movieBow.GlassesVersion ( true );
				moviePropGlasses.SetTargetPosLerp( 1f );
				
				// Shows the single post-transform line, using conv2Index, which the fade-out stage
				// reset to 0.
				movieTalkBox.SetText ( conv2[conv2Index].displayText, conv2[conv2Index].headType );
				
				break;
			
			case SUB_STATE_BOW_TRANSFORM_FINAL_FADE_OUT:
				
				break;
			
			case SUB_STATE_POST_TRANSFORM_FADE_IN:
				
				break;

			case SUB_STATE_POST_TRANSFORM_TEXT_START:
				
				textScale = 0f;

				break;
			
			case SUB_STATE_POST_TRANSFORM_TEXT:
				
				textScale = textScaleFinal;
				
				break;

			case SUB_STATE_POST_TRANSFORM_TEXT_FADE:
				// Clears the front-menu loading flag and sets the world index to -1 just before
				// the station transition starts.
				MidGame.staticMidGame.loadingScreenFrontMenuStart = false;
				MidGame.staticMidGame.loadingScreenWorldIndex = -1;
				
				textScale = textScaleFinal;
				break;
			
			case SUB_STATE_STATION_TRANSITION:
				
				// Marks the intro as seen so later resets skip it. It also flags
				// MenuStationTransition to start a new game.
				watchedIntroMovie = true;
				MenuStationTransition.wantsNewGameStart = true;

				// ConvertWorldIndexBasic(3) has no case and returns 0, and
				// ConvertWorldIndexBasic(1) returns 1. The transition is therefore called with 0,
				// 1, 3, 1.
				MidGame.staticMidGame.stationTransitionScreen.StartStationTransition(ConvertWorldIndexBasic(3), ConvertWorldIndexBasic(1), 3, 1);
				
				break;
			
			// Reached only from the fade-out when watchedIntroMovie is already true. It sets map
			// indices, loading flags, difficulty and launch type, then starts the game with
			// FinishStartGame as the callback.
			case SUB_STATE_START_GAME:
				
				MidGame.worldIndexMap = 0;
				MidGame.areaIndexMap = 0;
				
				MidGame.staticMidGame.loadingScreenFrontMenuStart = true;
				MidGame.staticMidGame.loadingScreenWorldIndex = 1;

				MidGame.staticMidGame.Difficulty ( 3f );
				
				watchedIntroMovie = true;
				
				MidGame.staticMidGame.publishTest = false;
				MidGame.testLoadUsed = false;
				MidGame.launchLevelType = MidGame.LAUNCH_TYPE.GAME;
				
				MidGame.staticMidGame.mapDisguiseType = 0;
				MidGame.staticMidGame.GetGameDataMapLevelName();
				
				MidGame.screenCaptureNeeded = true;
				MenuFront.StartGame ( 1, false, true, FinishStartGame );
				break;
		}
	}
	
	/// <summary>
	/// Called back by MenuFront.StartGame. It snaps the camera to zoom 0.5 and then sets the
	/// earlier zoom target back, so the camera zooms out from 0.5. It also applies difficulty 3
	/// again.
	/// </summary>
	private void FinishStartGame()
	{
		float startZoom = PigGameBase.camera2D.zoomTarget;
		PigGameBase.camera2D.ZoomForce ( 0.5f );
		PigGameBase.camera2D.ZoomTarget ( startZoom );
		
		MidGame.staticMidGame.Difficulty ( 3f );
	}
	
	/// <summary>
	/// Maps the world indices 1, 4, 5, 7, 8 and 9 onto 1 to 6 in that order. Any other input, such
	/// as 3 or 0, returns 0.
	/// </summary>
	public static int ConvertWorldIndexBasic(int trueIndex)
	{
		int result = 0;
		switch ( trueIndex )
		{
			case 1:
				result = 1;
			break;
		
			case 4:
				result = 2;
			break;
			
			case 5:
				result = 3;
			break;
			
			case 7:
				result = 4;
			break;
			
			case 8:
				result = 5;
			break;
			
			case 9:
				result = 6;
			break;
		}
		return result;
	}
	
	/// <summary>
	/// Draws each entry of dStr as one centred line, 120 units below the one before. Both the glyph
	/// size and the vertical placement follow textScale.
	/// </summary>
	private void DrawSpaceText ( string[] dStr, float yOffset )
	{
		PigGameBase.fontDrawer.Scale ( textScale );
		
		float yDif = 120f;
		
		// The block's top moves from yOffset toward a spot that centres two lines on the screen.
		// For example, with yOffset 0 and full scale, the lines sit at half height − 60 and half
		// height + 60. At half scale the first line is at 0.5 × (half height − 60).
		float curY = (textScale/textScaleFinal)*(0.5f * CalnoLioBase.GameHeight - yDif * 0.5f ) + yOffset;
		
		for (int i = 0; i < dStr.Length; i++)
		{
			PigGameBase.fontDrawer.Clear();
			PigGameBase.fontDrawer.AppendLocal( dStr[i] );
			PigGameObj.scrapDrawVec1.set( 0.5f * CalnoLioBase.GameWidth, curY );
			// Subtracts half the measured text size so the point is the centre of the string, not
			// its corner.
			PigGameObj.scrapDrawVec1.subtract( 0.5f * PigGameBase.fontDrawer.getWidth(), 0.5f * PigGameBase.fontDrawer.getHeight() );
			PigGameBase.fontDrawer.drawString( PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y, 1f, 1f, 1f,
				PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue,
				PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue,
				PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, 2f, 8f );
			curY += yDif;
		}
	}
	
	/// <summary>
	/// Puts each rim 32 units inside the matching edge of the court room sprite, measured from
	/// screen centre. It then shifts all four by addPos, so MenuUpdate can shake the frame as one
	/// piece.
	/// </summary>
	private void SetPosFrameRim ( Vec2 addPos )
	{
		int ofs = 32;
		
		frameRimTop.pos.set( CalnoLioBase.GameWidth*.5f, CalnoLioBase.GameHeight*.5f - courtRoom.getHeight()*.5f + ofs );
		frameRimBottom.pos.set( CalnoLioBase.GameWidth*.5f, CalnoLioBase.GameHeight*.5f + courtRoom.getHeight()*.5f - ofs );
		frameRimLeft.pos.set( CalnoLioBase.GameWidth*.5f - courtRoom.getWidth()*.5f + ofs, CalnoLioBase.GameHeight*.5f );
		frameRimRight.pos.set( CalnoLioBase.GameWidth*.5f + courtRoom.getWidth()*.5f - ofs, CalnoLioBase.GameHeight*.5f );
		
		frameRimTop.pos.add ( addPos );
		frameRimBottom.pos.add ( addPos );
		frameRimLeft.pos.add ( addPos );
		frameRimRight.pos.add ( addPos );
	}
	
	private void DrawFrameRim()
	{
		frameRimTop.Draw();
		frameRimBottom.Draw();
		frameRimLeft.Draw();
		frameRimRight.Draw();
	}
	
	private void DrawCourtRoom()
	{
		courtRoom.Draw();
		movieKing.Draw();
		movieBow.Draw();
		DrawFrameRim();
	}

	/// <summary>
	/// Clears to opaque black each frame, then draws only the layers of the current stage. The fade
	/// stages finish with a black overlay at coverAlpha. The base menu drawing, and so the buttons,
	/// is skipped in the fade-out, the fade-in, the space intro, the last caption fade and every
	/// stage from the station transition on.
	/// </summary>
	public override void MenuDraw ( )
	{
		backSprite.SetColor ( 0f, 0f, 0f, 1f );
		backSprite.Draw();
		
		bool drawSpecialHUD = true;
		
		// At the start coverAlpha rises from 0 to 1, so this overlay does not show over the opaque
		// black already drawn. The result is a black screen throughout.
		if ( subState == SUB_STATE_FADE_MENU_OUT )
		{
			backSprite.SetColor ( 0f,0f,0f,coverAlpha );
			backSprite.Draw();
			
			drawSpecialHUD = false;
		}
		else if ( subState == SUB_STATE_FADE_STORY_IN )
		{
			backgroundSpace.Draw();
			
			backSprite.SetColor ( 0f,0f,0f,coverAlpha );
			backSprite.Draw();
			
			drawSpecialHUD = false;
		}
		else if ( subState == SUB_STATE_INTRO_SPACE )
		{
			backgroundSpace.Draw();
			
			drawSpecialHUD = false;
		}
		else if ( subState == SUB_STATE_INTRO_TEXT_START || subState == SUB_STATE_INTRO_TEXT )
		{
			backgroundSpace.Draw();
			MenuStationTransition.ExternalDrawStationOnly(0);
			DrawSpaceText ( spaceText, cakePalaceTextYOffset );

		}
		else if ( subState == SUB_STATE_INTRO_TEXT_FADE )
		{
			backgroundSpace.Draw();
			MenuStationTransition.ExternalDrawStationOnly(0);
			DrawCourtRoom();
			DrawSpaceText ( spaceText, cakePalaceTextYOffset );
		}
		else if ( subState == SUB_STATE_COURT_START )
		{
			backgroundSpace.Draw();
			DrawCourtRoom();
		}
		else if ( subState == SUB_STATE_COURT_BOW_ENTER )
		{
			backgroundSpace.Draw();
			DrawCourtRoom();
		}
		else if ( subState == SUB_STATE_COURT_TALK )
		{
			backgroundSpace.Draw();
			DrawCourtRoom();
			movieTalkBox.Draw();
		}
		else if ( subState == SUB_STATE_COURT_TALK_FADE_OUT )
		{
			backgroundSpace.Draw();
			DrawCourtRoom();
			
			backSprite.SetColor ( 0f,0f,0f,coverAlpha );
			backSprite.Draw();
		}
		else if ( subState == SUB_STATE_BOW_TRANSFORM_START )
		{
			// The transform stages draw no background, so the bow and props appear on the black
			// clear colour.
			movieBow.Draw();

			backSprite.SetColor ( 0f,0f,0f,coverAlpha );
			backSprite.Draw();
			
		}
		else if ( subState == SUB_STATE_BOW_TRANSFORM_THROW )
		{
			movieBow.Draw();
			moviePropCrown.Draw();
			moviePropCape.Draw();
		}
		else if ( subState == SUB_STATE_BOW_TRANSFORM_GLASSES )
		{
			movieBow.Draw();
			moviePropGlasses.Draw();
		}
		else if ( subState == SUB_STATE_BOW_TRANSFORM_FINAL )
		{
			movieBow.Draw();
			movieTalkBox.Draw();
		}
		else if ( subState == SUB_STATE_BOW_TRANSFORM_FINAL_FADE_OUT )
		{
			movieBow.Draw();
			backSprite.SetColor ( 0f,0f,0f,coverAlpha );
			backSprite.Draw();
		}
		else if ( subState == SUB_STATE_POST_TRANSFORM_FADE_IN )
		{
			backgroundSpace2.Draw();
			backSprite.SetColor ( 0f,0f,0f,coverAlpha );
			backSprite.Draw();
		}
		else if ( subState == SUB_STATE_POST_TRANSFORM_TEXT_START )
		{
			backgroundSpace2.Draw();
			DrawSpaceText ( spaceText2, 0 );
		}
		else if ( subState == SUB_STATE_POST_TRANSFORM_TEXT )
		{
			backgroundSpace2.Draw();
			DrawSpaceText ( spaceText2, 0 );
		}
		else if ( subState == SUB_STATE_POST_TRANSFORM_TEXT_FADE )
		{
			backgroundSpace2.Draw();
			DrawSpaceText ( spaceText2, 0 );
			backSprite.SetColor ( 0f,0f,0f, coverAlpha );
			backSprite.Draw();
			drawSpecialHUD = false;
		}
		else
		{
			// Covers SUB_STATE_OFF, the station transition and game start.
			backgroundSpace.Draw();
			spaceStation1.Draw();
			
			DrawFrameRim();
			
			movieKing.Draw();
			movieBow.Draw();
			movieTalkBox.Draw();
			
			drawSpecialHUD = false;
		}
		
		// Even in stages with a HUD, it is hidden while MidGame.captureVideoSpecial is set or
		// MidGame.showHUDcapture is off.
		if ( drawSpecialHUD && !MidGame.captureVideoSpecial && MidGame.showHUDcapture )
			base.MenuDraw();
	}
	
	/// <summary>
	/// Advances every timer by the frame step and updates all movie actors whatever the stage. It
	/// then runs the current stage's progress, and most stages call SetSubState when their duration
	/// runs out. A change made here takes effect in the next frame's update and in this frame's
	/// later draw.
	/// </summary>
	public override void MenuUpdate ( FrameTime frameTime)
	{
		float oldTotalTime = totalTime;

		base.MenuUpdate(frameTime);
		
		float step = frameTime.GetStep();
		
		subStateTimer += step;
		stationStateTimer += step;
		coverStateTimer += step;
		textStateTimer += step;
		
		totalTime += step;

		movieKing.Update(frameTime);
		movieBow.Update(frameTime);
		
		moviePropCrown.Update(frameTime);
		moviePropCape.Update(frameTime);
		moviePropGlasses.Update(frameTime);
		
		movieTalkBox.Update(frameTime);
		
		frameRimTimer.update(step);
		
		// Once every 1000 units the whole frame rim moves by a new random offset, up to
		// frameRimOfs.
		if (frameRimTimer.isReady())
		{
			frameRimTimer.reset();
			
			MathHelp.RandVector2( PigGameObj.scrapVec1, CalnoLioBase.Rand, frameRimOfs );
			SetPosFrameRim ( PigGameObj.scrapVec1 );
		}
		
		backgroundSpace.angle = backgroundSpaceSpinSpeed * Mathf.Sin ( 0.00009f * totalTime );
		backgroundSpace2.angle = backgroundSpaceSpinSpeed * Mathf.Sin ( 0.00009f * totalTime );
		
		// Each timed stage computes a 0..1 factor from subStateTimer / duration. It applies that
		// factor until the duration passes, then sets the final value and moves on. The timer can
		// overshoot by one frame step before the switch.
		switch (subState)
		{
			case SUB_STATE_FADE_MENU_OUT:
				
				float fade1aTimer = 500f;
				
				if ( subStateTimer < fade1aTimer )
				{
					// Example: 250 units into the 500-unit fade, coverAlpha is 0.5.
					coverAlpha = subStateTimer / fade1aTimer;
				}
				else
				{
					coverAlpha = 1f;
					
					// On a repeat visit the story stages are skipped entirely.
					if ( watchedIntroMovie )
					{
						SetSubState ( SUB_STATE_START_GAME );
					}
					else
					{
						SetSubState ( SUB_STATE_FADE_STORY_IN );
					}
					
				}
				
				break;
			
			case SUB_STATE_FADE_STORY_IN:
				
				float fade1bTimer = 300f;
				
				if ( subStateTimer < fade1bTimer )
				{
					coverAlpha = ( fade1bTimer - subStateTimer ) / fade1bTimer;
				}
				else
				{
					coverAlpha = 0f;
					
					SetSubState ( SUB_STATE_INTRO_SPACE );

				}
				
				backgroundSpace.SetColor ( 1f, 1f, 1f, 1f );
				// Makes the first background opaque and starts a slow zoom that begins at 2.3.
				backgroundSpace.Scale( subStateTimer / fade1Time * 0.5f + 2.3f );
				
				break;
				
			case SUB_STATE_INTRO_SPACE:
				
				MenuStationTransition.ExternalSortStations( 0f, 0.01f, ( 1f ) );
				
				float fade1cTimer = 300f;
				
				if ( subStateTimer > fade1cTimer )
				{
					SetSubState ( SUB_STATE_INTRO_TEXT_START );
				}
				
				break;
			
			case SUB_STATE_INTRO_TEXT_START:
					
					// f2b is worked out before the duration check, so on the frame that finishes
					// the stage it can be just above 1. Example: 750 of 1500 units gives text
					// scale 0.75 and a station value of 0.65.
					float f2b = subStateTimer / textStartInTimeLong;
					MenuStationTransition.ExternalSortStations( 0f, cakePalaceScaleIdle * f2b, ( 1f ) );			
					
					if ( subStateTimer < textStartInTimeLong )
					{
						textScale = textScaleFinal * f2b;
					}
					else
					{
						textScale = textScaleFinal;
						
						SetSubState ( SUB_STATE_INTRO_TEXT );
					}
					
					break;

			case SUB_STATE_INTRO_TEXT:
				
				// Holds the station value at the idle scale, then after textStayTime moves on to
				// the crossfade.
				MenuStationTransition.ExternalSortStations( 0f, cakePalaceScaleIdle, ( 1f ) );			
					
				if ( subStateTimer > textStayTime )
				{
					SetSubState ( SUB_STATE_INTRO_TEXT_FADE );
				}
				break;
			
			case SUB_STATE_INTRO_TEXT_FADE:
				
				// The caption sinks one unit per time unit while it fades.
				cakePalaceTextYOffset += step * 1f;
				
				// Over 2500 units the station value rises from 1.3 to 2.3 while the third argument
				// falls from 1 to 0.
				MenuStationTransition.ExternalSortStations( 0f, cakePalaceScaleIdle + ( subStateTimer / textFadeTimeLong), ( 1f - subStateTimer / textFadeTimeLong ) );			
				
				if ( subStateTimer < textFadeTimeLong )
				{
					// The caption shrinks from 1.5 to 0 while the court room, king and bow fade
					// in. Example: at 1250 units the text scale is 0.75 and the court alpha is
					// 0.5.
					textScale = textScaleFinal * (1f - subStateTimer/textFadeTimeLong);
					
					float alphaMain = subStateTimer / textFadeTimeLong;
					courtRoom.Alpha ( alphaMain );
					movieKing.Alpha ( alphaMain );
					movieBow.Alpha ( alphaMain );

				}
				else
				{
					SetSubState ( SUB_STATE_COURT_START );
				}
				
				break;
				
			case SUB_STATE_COURT_START:
				
				float time3a = 200f;
				
				// A pause of 200 units before the bow walks in.
				if ( subStateTimer < time3a )
				{
				}
				else
				{
					SetSubState ( SUB_STATE_COURT_BOW_ENTER );
				}
				
				break;

			case SUB_STATE_COURT_BOW_ENTER:
				
				float time3b = 1000f;
				
				if ( subStateTimer < time3b )
				{
					movieBow.SetTargetPosLerp ( subStateTimer / time3b );
				}
				else
				{
					// Plays the bip sound for the first line and clears quickSkipActive. From here
					// the stage waits for the next button, because SUB_STATE_COURT_TALK has no
					// timer.
					SetSubState ( SUB_STATE_COURT_TALK );
					movieTalkBox.pigTalkBox.PlayBipSound();
					quickSkipActive = false;
				}
				
				break;
			
			case SUB_STATE_COURT_TALK:
				
				break;
				
			case SUB_STATE_COURT_TALK_FADE_OUT:
				
				float timeTalkFadeOut = 1000f;
					
				if ( subStateTimer < timeTalkFadeOut )
				{
					// Over 1000 units the screen fades to black while the bow walks off to the
					// right.
					coverAlpha = subStateTimer / timeTalkFadeOut;
					movieBow.SetTargetPosLerp( subStateTimer / timeTalkFadeOut );
				}
				else
				{
					coverAlpha = 1f;
						
					SetSubState ( SUB_STATE_BOW_TRANSFORM_START );
				}				
				break;
				
			case SUB_STATE_BOW_TRANSFORM_START:
				
				float timeBowEnter = 1000f;
					
				// The black cover lifts over 1000 units while the bow walks from the left to the
				// centre.
				if ( subStateTimer < timeBowEnter )
				{
					coverAlpha = 1f - subStateTimer / timeBowEnter;
					movieBow.SetTargetPosLerp( subStateTimer / timeBowEnter );
				}
				else
				{
					coverAlpha = 0f;
						
					SetSubState ( SUB_STATE_BOW_TRANSFORM_THROW );
				}
				
				break;

			case SUB_STATE_BOW_TRANSFORM_THROW:
				
				float timeBowThrow = 500f;
					
				if ( subStateTimer < timeBowThrow )
				{
					// The crown and cape fly to their end points over 500 units.
					float factorMain = subStateTimer / timeBowThrow;
					
					moviePropCrown.SetTargetPosLerp( factorMain );
					moviePropCape.SetTargetPosLerp( factorMain );
					
				}
				else
				{
						
					SetSubState ( SUB_STATE_BOW_TRANSFORM_GLASSES );
				}
				
				break;
			
			case SUB_STATE_BOW_TRANSFORM_GLASSES:
				
				// The glasses drop onto the bow over 1500 units. The bow then switches to its
				// glasses version, and the stage waits for the next button.
				float timeBowGlasses = 1500f;
				
				if ( subStateTimer < timeBowGlasses )
				{
					moviePropGlasses.SetTargetPosLerp( subStateTimer / timeBowGlasses );
				}
				else
				{
						
					SetSubState ( SUB_STATE_BOW_TRANSFORM_FINAL );
				}
				
				break;
			
			case SUB_STATE_BOW_TRANSFORM_FINAL:
				
				break;
			
			case SUB_STATE_BOW_TRANSFORM_FINAL_FADE_OUT:
				
				// Fades the transform scene to black over 500 units.
				float bowTransformFadeTime = 500f;
				
				if ( subStateTimer < bowTransformFadeTime )
				{
					coverAlpha = subStateTimer / bowTransformFadeTime;
				}
				else
				{
					coverAlpha = 1f;
						
					SetSubState ( SUB_STATE_POST_TRANSFORM_FADE_IN );
				}
				
				break;
				
			case SUB_STATE_POST_TRANSFORM_FADE_IN:
				
				// Uncovers the second background over 500 units.
				float postTransformFadeInTime = 500f;
				
				if ( subStateTimer < postTransformFadeInTime )
				{
					coverAlpha = 1f - subStateTimer / postTransformFadeInTime;
				}
				else
				{
					coverAlpha = 0f;
					
					SetSubState ( SUB_STATE_POST_TRANSFORM_TEXT_START );
				}
				
				break;
			
			case SUB_STATE_POST_TRANSFORM_TEXT_START:

				// The second caption grows to full size over textStartInTime (500).
				if ( subStateTimer < textStartInTime )
				{
					textScale = textScaleFinal * ( subStateTimer / textStartInTime );
				}
				else
				{
					textScale = textScaleFinal;

					SetSubState ( SUB_STATE_POST_TRANSFORM_TEXT );
				}
				
				break;
			
			case SUB_STATE_POST_TRANSFORM_TEXT:
				
				if ( subStateTimer > textStayTime )
				{
					SetSubState ( SUB_STATE_POST_TRANSFORM_TEXT_FADE );
				}

				break;
				
			case SUB_STATE_POST_TRANSFORM_TEXT_FADE:
				
				// Moves on after a single frame in this stage, so the loading flags set on entry
				// are followed at once by the station transition.
				SetSubState ( SUB_STATE_STATION_TRANSITION );

				break;
			
			case SUB_STATE_STATION_TRANSITION:
				
				break;
		}
	}
	
	
	/// <summary>
	/// Button handler. Presses are ignored before the first caption starts. In dialogue stages,
	/// next either completes the line that is typing or moves to the next line. Elsewhere, next
	/// steps one stage forward, up to SUB_STATE_POST_TRANSFORM_TEXT_FADE. Skip jumps to the second
	/// caption.
	/// </summary>
	public override void callFunction(ButtonActioner actioner)
	{
		// The cast assumes every actioner that reaches here is a GenericButtonActioner.
		int fType = ((GenericButtonActioner)actioner).functionIndex;
		
		if ( subState >= SUB_STATE_INTRO_TEXT_START )
		{
			switch ( fType )
			{
				case NEXT_BUTTON:
					
					if ( subState == SUB_STATE_COURT_TALK )
					{
						// If the line has finished typing, or quick skip is already on, next moves
						// to the following line. Otherwise the first press only completes the
						// current line and turns quick skip on.
						if ( movieTalkBox.pigTalkBox.ShowingFullMessage() || quickSkipActive )
						{
							conv1Index++;
							
							// After the last line, the index stays at the final entry and the
							// stage moves to SUB_STATE_COURT_TALK_FADE_OUT. Example: pressing on
							// entry 13 makes the index 14, sets it back to 13, and starts the
							// fade. The final line is then set again.
							if ( conv1Index >= conv1.Length )
							{
								conv1Index = conv1.Length - 1;
								SetSubState( subState + 1 );
							}
							
							movieTalkBox.SetText ( conv1[conv1Index].displayText, conv1[conv1Index].headType );
							
							// With quick skip on, each new line appears complete at once.
							if ( quickSkipActive )
							{
								movieTalkBox.pigTalkBox.SkipTalkProgression();
							}
						}
						else if ( !movieTalkBox.pigTalkBox.ShowingFullMessage() && !quickSkipActive )
						{
							quickSkipActive = true;
							movieTalkBox.pigTalkBox.SkipTalkProgression();
						}
						
					}
					else if ( subState == SUB_STATE_BOW_TRANSFORM_FINAL )
					{
						if ( movieTalkBox.pigTalkBox.ShowingFullMessage() || quickSkipActive )
						{
							conv2Index++;
							
							// conv2 has one entry, so the first press that advances it sets the
							// index back to 0 and starts the final fade-out.
							if ( conv2Index >= conv2.Length )
							{
								conv2Index = conv2.Length - 1;
								SetSubState( subState + 1 );
							}
							
							movieTalkBox.SetText ( conv2[conv2Index].displayText, conv2[conv2Index].headType );
							
							if ( quickSkipActive )
							{
								movieTalkBox.pigTalkBox.SkipTalkProgression();
							}
						}
						else if ( !movieTalkBox.pigTalkBox.ShowingFullMessage() && !quickSkipActive )
						{
							quickSkipActive = true;
							movieTalkBox.pigTalkBox.SkipTalkProgression();
						}
					}
					else
					{
						// Generic advance, used outside the two dialogues. Example: next in
						// SUB_STATE_INTRO_TEXT (5) goes to 6. In stage 19 and above it does
						// nothing, so it never reaches the station transition or game start.
						if ( subState < SUB_STATE_POST_TRANSFORM_TEXT_FADE )
							SetSubState( subState + 1 );
					}
					
					break;
					
				case SKIP_BUTTON:
					
					// From any stage before 17, skip jumps to the second caption and passes over
					// the court and transform scenes. In 17 or 18 it steps one stage. From 19 on
					// it does nothing.
					if ( subState < SUB_STATE_POST_TRANSFORM_TEXT_START )
					{
						SetSubState ( SUB_STATE_POST_TRANSFORM_TEXT_START );
					}
					else if ( subState < SUB_STATE_POST_TRANSFORM_TEXT_FADE )
					{
						SetSubState ( subState + 1 );
					}
					
					break;
					
				case QUIT_BUTTON:
				
					// Returns to the parent menu. This runs only while subState is at least
					// SUB_STATE_INTRO_TEXT_START.
					setSubMenu(parentMenu);
					
					break;
			}
		}
	}
}
