/*
 * Debug menu that jumps straight into a chosen world or hub, unlocks every boss souvenir, or
 * starts the demo. LoadContent builds eight world buttons, a demo button and a back button, and
 * each GenericButtonActioner carries its array index as the function index. callFunction maps that
 * index to a world number and to a level name in worldLevelNames. LoadWorld then resets the map
 * position and launch flags, stores the level name and starts a session through
 * MenuFront.StartGame, whose callback FinishStartGame adjusts the camera and reapplies the
 * difficulty.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class MenuOptionsWorldCheat : PigMenu
{
	private static string cakePalaceStr = "Cake Palace";
	private static string tubeStationStr = "Tube Junction";

	private static string bossPearlsStr = "Get All Boss Pearls";

	private static string worldStr = "World ";
	private static string demoStr = "Demo";
	
	/// <summary>
	/// Indexed by the same function index as worldButtons, so the entry order must match the button
	/// layout; the empty entry sits at the boss pearls slot, which callFunction handles before any
	/// level name is looked up.
	/// </summary>
	public static string[] worldLevelNames = { "kingsareaw1", "tubestation", "", "tennis_courts_a", "sushi_gardens_a", "sports_barena_a", "kitchen_chaos_main_hub", "astro_farm_main" };
	
	private PigGameButtonSmall demoButton;
	private PigGameButtonSmall backButton;

	private int menuFunctionIndex;

	/// <summary>
	/// Slots 0 to 2 hold the named buttons and slots 3 to 7 the numbered worlds; the array length
	/// also bounds the world loop in LoadContent and the button loop in ConnectButtons.
	/// </summary>
	private PigGameButtonSmall[] worldButtons = new PigGameButtonSmall[ 8 ];

	public MenuOptionsWorldCheat()
		: base()
	{
		doesTransition = false;
		centerBox = PigGameExpandBack.BOX_TYPE.YELLOW;
		drawBackgroundSprite = false;
		centerBoxAutoPos = false;
	}

	public override void SetState( int newState )
	{
		base.SetState( newState );
		
		switch( currentState )
		{
		case STATE_START_UP:
			MidGame.backAreaYellow.SetTargetPos( CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f );
			MidGame.backAreaYellow.SetTargetSize( CalnoLioBase.GameWidth * 1.0f, CalnoLioBase.GameHeight * 1.0f );
			break;

		}
	}

	private const int CAKE_PALACE_BUTTON = 0;
	private const int TUBE_STATION_BUTTON = 1;
	private const int BOSS_PEARLS_BUTTON = 2;
	private const int WORLD1_BUTTON = 3;
	
	/// <summary>
	/// Kept outside 0 to 7 so the world range check in callFunction does not catch it.
	/// </summary>
	private const int DEMO_BUTTON = 9;
	private const int QUIT_BUTTON = 10;
	
	public override void LoadContent()
	{
		base.LoadContent();

		buttonManager = new ButtonPositionManager( this );
		buttonManager.setSpacing( 0.0f, PigMenu.buttonSpacing );
        buttonManager.DrawOffset().set( CalnoLioBase.GameWidth / 2, 40.0f );
		setButtonManager( buttonManager );

		int index = 0;

		worldButtons[ index ] = new PigGameButtonSmall( this, cakePalaceStr, new FontDrawer( MidGame.talkFont ), new GenericButtonActioner( CAKE_PALACE_BUTTON, 0 ), 0 );
		index++;

		worldButtons[ index ] = new PigGameButtonSmall( this, tubeStationStr, new FontDrawer( MidGame.talkFont ), new GenericButtonActioner( TUBE_STATION_BUTTON, 0 ), 0 );
		index++;

		worldButtons[ index ] = new PigGameButtonSmall( this, bossPearlsStr, new FontDrawer( MidGame.talkFont ), new GenericButtonActioner( BOSS_PEARLS_BUTTON, 0 ), 0 );
		index++;

		// Numbered labels count from 1: for i = 3, (3 + 1) - 3 gives "World : 1", and i = 7 gives
		// "World : 5".
		for( int i = WORLD1_BUTTON; i < worldButtons.Length; i++ )
		{
			worldButtons[ i ] = new PigGameButtonSmall( this, worldStr, new FontDrawer( MidGame.talkFont ), new GenericButtonActioner( i, 0 ), 0 );
			worldButtons[ i ].setName( worldStr + ": " + ( ( i + 1 ) - WORLD1_BUTTON ) );
		}

		demoButton = new PigGameButtonSmall( this, demoStr, new FontDrawer( MidGame.talkFont ), new GenericButtonActioner( DEMO_BUTTON, 0 ), 0 );

		backButton = new PigGameButtonSmall( this, "Back", new FontDrawer( MidGame.talkFont ), new GoToMenuActioner( parentMenu ), 0 );
		
		ConnectButtons();		
	}

	public void ConnectButtons()
	{
		for( int i = 0; i < worldButtons.Length; i++ )
		{
			addButton( worldButtons[ i ] );
		}

		addButton( demoButton );

		addButton( backButton );

		LinkAllButtonsVertically();
		SetBackButton( backButton );
		// The initial selection is the Cake Palace button.
		SetFirstButton( worldButtons[ CAKE_PALACE_BUTTON ] );

		MakeButtonsWide();
	}

	public override void resetMenu()
	{
		base.resetMenu();

		buttonManager.setWidth( BaseObj.GetCastGame< MidGame >().getWidth() );

		// Returns the cursor to the button chosen before the menu was left.
		if( lastButton != null )
		{
			setCurrentButton( lastButton );
		}
	}

	private void LoadWorld( int newWorldIndex, string levName )
	{
		// Map and area indices are reset to 0 rather than kept from the previous session.
		MidGame.worldIndexMap = 0;
		MidGame.areaIndexMap = 0;

		MidGame.staticMidGame.loadingScreenFrontMenuStart = true;
		MidGame.staticMidGame.loadingScreenWorldIndex = newWorldIndex;
		
		// Difficulty 3 is set here before the session starts and again in FinishStartGame once it
		// has started.
		MidGame.staticMidGame.Difficulty( 3 );
		
		MidGame.staticMidGame.publishTest = false;
		MidGame.testLoadUsed = false;
		MidGame.launchLevelType = MidGame.LAUNCH_TYPE.GAME;
		MidGame.staticMidGame.mapDisguiseType = 0;
		
		MidGame.staticMidGame.currentMapName = levName;

		// Start A Game Session!
		MenuFront.StartGame( 1, false, true, FinishStartGame );
	}

	private void FinishStartGame()
	{
		// Saves the zoom target, forces the zoom to 0.5, then reinstates the saved target, so the
		// target is unchanged while the current zoom starts from 0.5.
		float zoom = PigGameBase.camera2D.zoomTarget;
		PigGameBase.camera2D.ZoomForce( 0.5f );
		PigGameBase.camera2D.ZoomTarget( zoom );
		
		MidGame.staticMidGame.Difficulty( 3 );
	}

	public override void MenuUpdate( FrameTime frameTime )
	{
		base.MenuUpdate( frameTime );
		
		// Reapplies the full-screen yellow box target on every frame while starting up or active,
		// not only when start-up is entered.
		if( currentState == STATE_START_UP || currentState == STATE_ACTIVE )
		{
			MidGame.backAreaYellow.SetTargetPos( CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f );
			MidGame.backAreaYellow.SetTargetSize( CalnoLioBase.GameWidth * 1.0f, CalnoLioBase.GameHeight * 1.0f );
		}
	}

    public override void callFunction(ButtonActioner actioner)
    {
        int functionIndex = ((GenericButtonActioner)actioner).functionIndex;
        menuFunctionIndex = functionIndex;

        // This default is overwritten by every reachable case of the switch below.
        int worldIndex = 1;

        // Unlocks and saves without loading a level; returning here also keeps index 2 from
        // reaching its empty level name.
        if (functionIndex == BOSS_PEARLS_BUTTON)
        {
            MidGame.staticMidGame.UnlockAllBossSouvenirsCheat();

            MidGame.staticMidGame.SaveGameData();
            
            return;
        }
        
        if (functionIndex >= 0 && functionIndex < worldLevelNames.Length)
        {
            switch (functionIndex)
            {
                case CAKE_PALACE_BUTTON: worldIndex = 3; break;
                case TUBE_STATION_BUTTON: worldIndex = 2; break;
                // Numbered worlds map to world numbers 1, 4, 5, 7 and 8, and each later world
                // first marks the boss souvenirs of the worlds before it; for example, "World : 4"
                // (index 6) sets 1, 4 and 5, then loads world 7.
                case WORLD1_BUTTON: worldIndex = 1; break;
                case WORLD1_BUTTON + 1: worldIndex = 4; MidGame.staticMidGame.LevelNodeBossSouvenirSet(1); break;
                case WORLD1_BUTTON + 2: worldIndex = 5; MidGame.staticMidGame.LevelNodeBossSouvenirSet(1); MidGame.staticMidGame.LevelNodeBossSouvenirSet(4); break;
                case WORLD1_BUTTON + 3: worldIndex = 7; MidGame.staticMidGame.LevelNodeBossSouvenirSet(1); MidGame.staticMidGame.LevelNodeBossSouvenirSet(4); MidGame.staticMidGame.LevelNodeBossSouvenirSet(5); break;
                case WORLD1_BUTTON + 4: worldIndex = 8; MidGame.staticMidGame.LevelNodeBossSouvenirSet(1); MidGame.staticMidGame.LevelNodeBossSouvenirSet(4); MidGame.staticMidGame.LevelNodeBossSouvenirSet(5); MidGame.staticMidGame.LevelNodeBossSouvenirSet(7); break;
            }

            // The game is unpaused before the new level is loaded.
            MidGame.staticMidGame.SetPause(false);
            LoadWorld(worldIndex, worldLevelNames[functionIndex]);
        }
        else if (functionIndex == DEMO_BUTTON)
        {
            // The demo starts a session directly, with the second StartGame argument true and no
            // callback, then sends an analytics event tagged with mode Demo.
            MidGame.testLoadUsed = false;
            MidGame.launchLevelType = MidGame.LAUNCH_TYPE.GAME;
            MenuFront.StartGame(1, true, true, null);
            
            EventName eventName = EventName.AnalyticsEvent;
            Dictionary<string, object> eventData = new Dictionary<string, object>();
            eventData.Add("mode", "Demo");
            EventsManager.TriggerGenericEvent(eventName, eventData);
        }
    }
}
