/*
 * In-game pause menu drawn over the running game, offering resume, pearls, disguises, how-to-play,
 * options and quit, and showing the current world, area and disguise details. Sub-menus are built
 * in LoadContent (options in PreLoadContent, which must run first) before the buttons that open
 * them through GoToMenuActioner. Resume unpauses at once. Quit starts a fade to black in the
 * shutdown state and stores the button index; MenuUpdate counts that down over shutdownTime before
 * callFunctionDelayed unpauses and flags the session to exit. resetMenu rebuilds the button list
 * each time the menu reopens and keeps the previous selection.
 */
using System.Runtime.CompilerServices;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public sealed class MenuPause : PigMenu
{
	private PigGameButtonSmall playButton;
	private PigGameButtonSmall pearlMenuButton;
	private PigGameButtonSmall disguisesButton;	
	private PigGameButtonSmall howtoplayButtonMP;	
	private PigGameButtonSmall howtoplayButtonSP;	
	private PigGameButtonSmall optionsButton;	
	private PigGameButtonSmall quitButton;
	
	public const int PLAY_BUTTON = 1;
	public const int PEARL_BUTTON = 2;
	public const int HOWTOPLAY_BUTTON = 3;
	public const int OPTIONS_BUTTON = 4;
	public const int QUIT_BUTTON = 5;
	
	private MenuQuitMatchConfirm confirmMenu;
	private MenuOptions optionsMenu;
	private MenuDisguises disguisesMenu;
	private MenuGameManualParty howtoplayMenuMP;
	private MenuGameManualAdventure howtoplayMenuSP;
	private MenuPearls pearlMenu;

	/// <summary>
	/// Countdown for the deferred quit; it is only read while callButtonRetainedIndex is 0 or more,
	/// and -1 means nothing is pending.
	/// </summary>
	private float callButtonTimer = -1.0f;
	private int callButtonRetainedIndex = -1;

	/// <summary>
	/// Set by quit so that the shutdown state fades the background sprite in; resetMenu clears it.
	/// </summary>
	private bool shutdownGoBlack = false;

	/// <summary>
	/// A separate drawer for the world and area labels, leaving the shared PigGameBase.fontDrawer
	/// for the disguise name.
	/// </summary>
	protected FontDrawer fontDrawer2;

	public MenuPause()
		: base()
	{
		// Keeps the paused game visible behind the menu.
		drawRunningGame = true;
		doesTransition = true;
		centerBox = PigGameExpandBack.BOX_TYPE.YELLOW;
		centerBoxAutoPos = false;

		drawBackgroundSprite = false;

		fontDrawer2 = new FontDrawer( MidGame.talkFont );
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

		case STATE_ACTIVE:
			break;
		}
	}

	public override IEnumerator PreLoadContent()
	{
		yield return base.PreLoadContent();

		optionsMenu = new MenuOptions();
		// The options menu is created here and not in LoadContent, which calls setParentMenu on
		// it, so PreLoadContent has to complete before LoadContent runs.
		yield return optionsMenu.PreLoadContent();
	}
	
	public override void LoadContent()
	{
		base.LoadContent();
		
		// Each sub-menu is created and loaded before the buttons below, because each
		// GoToMenuActioner is handed the menu instance itself.
		confirmMenu = new MenuQuitMatchConfirm();
		confirmMenu.setParentMenu( this );
		
		confirmMenu.LoadContent();
		
		pearlMenu = new MenuPearls();
		pearlMenu.setParentMenu( this );
		
		pearlMenu.LoadContent();	
		
		optionsMenu.setParentMenu( this );
		
		optionsMenu.LoadContent();

		disguisesMenu = new MenuDisguises();
		disguisesMenu.setParentMenu( this );
		
		disguisesMenu.LoadContent();

		howtoplayMenuMP = new MenuGameManualParty();
		howtoplayMenuMP.setParentMenu( this );
		
		howtoplayMenuMP.LoadContent();

		howtoplayMenuSP = new MenuGameManualAdventure();
		howtoplayMenuSP.setParentMenu( this );
		
		howtoplayMenuSP.LoadContent();

		buttonManager = new ButtonPositionManager( this );
		buttonManager.setSpacing( 0.0f, PigMenu.buttonSpacing );
		buttonManager.DrawOffset().set( CalnoLioBase.GameWidth * 0.35f, CalnoLioBase.GameHeight / 2 - 300 );
		setButtonManager( buttonManager );

		playButton = new PigGameButtonSmall( this, "MENU_PAUSE_RESUME_GAME", new FontDrawer( MidGame.talkFont ),
											 new GenericButtonActioner( PLAY_BUTTON, 0 ), 0 );

		pearlMenuButton = new PigGameButtonSmall( this, "MENU_PEARLS_COLLECTED", new FontDrawer( MidGame.talkFont ),
											 new GoToMenuActioner( pearlMenu ), 0 );
		
		optionsButton		 = new PigGameButtonSmall( this, "MENU_FRONT_OPTIONS", new FontDrawer( MidGame.talkFont ), 
											 	  new GoToMenuActioner( optionsMenu ), 0 );

		disguisesButton		 = new PigGameButtonSmall( this, "LEVEL_START_DISGUISE_BUTTON", new FontDrawer( MidGame.talkFont ), 
											 	  new GoToMenuActioner( disguisesMenu ), 0 );

		howtoplayButtonMP	 = new PigGameButtonSmall( this, "MENU_HOW_TO_PLAY_TITLE", new FontDrawer( MidGame.talkFont ), 
											 	  new GoToMenuActioner( howtoplayMenuMP ), 0 );

		howtoplayButtonSP	 = new PigGameButtonSmall( this, "MENU_HOW_TO_PLAY_TITLE", new FontDrawer( MidGame.talkFont ), 
											 	  new GoToMenuActioner( howtoplayMenuSP ), 0 );
		
		quitButton			= new PigGameButtonSmall( this, "MENU_PAUSE_EXIT_SESSION", new FontDrawer( MidGame.talkFont ), 
										 		  new GenericButtonActioner( QUIT_BUTTON, 0 ), 0 );

		ConnectButtons();

		startButtonSelects = false;
	}

	public void GoToPearlMenu()
	{
		MidGame.staticMidGame.setCurrentMenu( pearlMenu );
	}

	public MenuPearls GetPearlMenu()
	{
		return pearlMenu;
	}

	public void GoToNextDisguiseExternal()
	{
		disguisesMenu.GoToNextDisguiseExternal();
	}
	
	public void GoToPrevDisguiseExternal()
	{
		disguisesMenu.GoToPrevDisguiseExternal();
	}

	/// <summary>
	/// With setParent false the disguises menu is left without a parent menu; resetMenu sets it
	/// back to this menu.
	/// </summary>
	public void GoToDisguisesMenu( bool setParent )
	{
		if( setParent )
		{
			disguisesMenu.setParentMenu( this );
		}
		else
		{
			disguisesMenu.setParentMenu( null );
		}
		
		MidGame.staticMidGame.setCurrentMenu( disguisesMenu );
	}

	public MenuDisguises GetDisguisesMenu()
	{
		return disguisesMenu;
	}
	
	private void ConnectButtons()
	{
		// The selection is captured before the list is rebuilt and written back to lastButton at
		// the end, so the calls in between cannot leave it changed.
		ButtonBase LB = lastButton;
		
		// Clear anything leftover!
		buttonList.Clear();
		
		// Together with the clear above, this lets ConnectButtons run on every resetMenu without
		// adding the buttons twice.
		buttonManager.reset();
		
		addButton( playButton );
		addButton( pearlMenuButton );
		addButton( disguisesButton );
		
		// Only one how-to-play button is added, chosen by whether multiplayer is active when the
		// list is rebuilt.
		if( MidGame.MultiplayerActive() )
		{
			addButton( howtoplayButtonMP );
		}
		else
		{
			addButton( howtoplayButtonSP );
		}

		addButton( optionsButton );
		addButton( quitButton );
		
		LinkAllButtonsVertically();
		SetBackButton( playButton );
		SetFirstButton( playButton );

		SnapToFirstButton();

		// The selection is cleared and then set to the button saved at the start; if none was
		// saved, it stays cleared.
		setCurrentButton( null );

		setCurrentButton( LB );

		MakeButtonsWideMinor();

		// The pearls button stays in the list but is greyed out whenever the game says the pearl
		// menu should not be shown.
		if( MidGame.staticMidGame.DoNotShowPearlMenu() )
		{
			pearlMenuButton.greyedOut = true;
		}
		else
		{
			pearlMenuButton.greyedOut = false;
		}

		lastButton = LB;
	}

	public override void resetMenu()
	{
		centerBox = PigGameExpandBack.BOX_TYPE.YELLOW;
		drawBackgroundSprite = false;
		shutdownGoBlack = false;
		backSpriteAlpha = 0.0f;
		
		// Captured before base.resetMenu so that the selection from the last visit survives both
		// the reset and the rebuild.
		ButtonBase LB = currentButton;
		
		base.resetMenu();
		
		ConnectButtons();

		lastButton = LB;
		
		buttonManager.setWidth( BaseObj.GetCastGame< MidGame >().getWidth() );
		
		// The box starts invisible at half width and a quarter of the height around the screen
		// centre; the start-up case of SetState then targets the full screen.
		MidGame.backAreaYellow.SetAlpha( 0.0f );
		MidGame.backAreaYellow.DrawOffset( CalnoLioBase.GameWidth * 0.50f, CalnoLioBase.GameHeight * 0.5f );
		MidGame.backAreaYellow.setSize( CalnoLioBase.GameWidth * 0.50f, CalnoLioBase.GameHeight * 0.25f);
		
		if( lastButton != null )
		{
			setCurrentButton( lastButton );
		}

		// Restores the parent in case GoToDisguisesMenu cleared it.
		disguisesMenu.setParentMenu( this );
	}

    public override void MenuDraw()
    {
        base.MenuDraw();

        // Info text appears only while currentState is below 251 and currentStateTime exceeds 500.
        if (currentState < 251 && currentStateTime > 500f)
        {
            float extraYAdjust = 0;
            float levelOffsetX = 50;

            // The labels are drawn only when there is a current map and worldIndexMap lies inside
            // the world name table.
            if (MidGame.CurrentMapNew() != null && MidGame.worldIndexMap >= 0 && MidGame.worldIndexMap < MidGame.getWorldNames().Length)
            {
                PigGameObj.scrapDrawVec1.set((0.6f * CalnoLioBase.GameWidth), 0.25f * CalnoLioBase.GameHeight);
                PigGameObj.scrapDrawVec1.subtract((0.5f * PigGameBase.fontDrawer.getWidth()), 0.5f * PigGameBase.fontDrawer.getHeight());
                fontDrawer2.Scale(0.85f);
                fontDrawer2.Clear();

                // Worlds 3, 2 and 11 show a blank instead of the station text formatted from the
                // map's worldType.
                if (MidGame.worldIndexMap == 3 || MidGame.worldIndexMap == 2 || MidGame.worldIndexMap == 11)
                {
                    fontDrawer2.AppendLocal(" ");
                }
                else
                {
                    fontDrawer2.AppendFormatLocal(MenuOptions.stationStr, MidGame.CurrentMapNew().worldType);
                }

                fontDrawer2.AppendLocal(" ");
                fontDrawer2.AppendLocal(MidGame.getWorldNames(MidGame.worldIndexMap));
                fontDrawer2.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y + extraYAdjust, PigGameButton.solnoroPink_Red, PigGameButton.solnoroPink_Green,
                                    PigGameButton.solnoroPink_Blue, 0, 0, 0, 1, 1, 1, 0, 0, 0, 3.0f, 12.0f);
                // Each drawn line moves the next one down by 54; with both labels shown, the
                // disguise name lands at 54 + 54 + 50 = 158 below the start position.
                extraYAdjust += levelOffsetX + 4;
                PigGameObj.scrapDrawVec1.set((0.6f * CalnoLioBase.GameWidth), 0.25f * CalnoLioBase.GameHeight);
                PigGameObj.scrapDrawVec1.subtract((0.5f * PigGameBase.fontDrawer.getWidth()), 0.5f * PigGameBase.fontDrawer.getHeight());
                fontDrawer2.Scale(1.0f);
                fontDrawer2.Clear();
                
                // World 3 takes its area label from the cake area names, and every other world
                // uses the general area names.
                if (MidGame.worldIndexMap == 3)
                {
                    fontDrawer2.AppendLocal(MidGame.getAreaCakeNames(MidGame.areaIndexMap));
                }
                else
                {
                    fontDrawer2.AppendLocal(MidGame.getAreaNames(MidGame.areaIndexMap));
                }

                fontDrawer2.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y + extraYAdjust, PigGameButton.solnoroPink_Red, PigGameButton.solnoroPink_Green,
                                    PigGameButton.solnoroPink_Blue, 0, 0, 0, 1, 1, 1, 0, 0, 0, 3.0f, 12.0f);
                extraYAdjust += levelOffsetX + 4;
            }

            extraYAdjust += levelOffsetX;
        
            Player pl = MidGame.CurrentPlayer();
            
            // Disguise details are skipped when disguiseType is 0.
            if (pl.disguiseType != 0)
            {
                FontDrawer prosConsFont = MidGame.staticMidGame.getFont(3);
                // worldY takes the x coordinate and drawY the y coordinate left in scrapDrawVec1
                // by the label code above.
                float worldY = PigGameObj.scrapDrawVec1.x;
                float drawY = PigGameObj.scrapDrawVec1.y;
                float lineSpacing = 55;
                PigGameBase.fontDrawer.Clear();
                PigGameBase.fontDrawer.Scale(0.8f);
                PigGameBase.fontDrawer.AppendLocal(PigDisguise.DisguiseInfo[pl.disguiseType].getName());
                PigGameBase.fontDrawer.drawString(worldY, drawY + extraYAdjust, 1f, 1f, 1f, PigGameButton.redDark_Red, PigGameButton.redDark_Green,
                                    PigGameButton.redDark_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue,
                                    PigGameButton.redDark_Red, PigGameButton.redDark_Green, PigGameButton.redDark_Blue, 3.0f, 12.0f);
                // Pros and cons are indented 35 to the right of the name and placed 55 and 110
                // below it.
                worldY += 35;
                drawY += lineSpacing;
                prosConsFont.Clear();
                prosConsFont.Scale(0.83f);
                prosConsFont.AppendLocal(PigDisguise.DisguiseInfo[pl.disguiseType].getPros());
                prosConsFont.drawString(worldY, drawY + extraYAdjust, MenuGetNewDisguise.proColor.r, MenuGetNewDisguise.proColor.g,
                                    MenuGetNewDisguise.proColor.b, PigGameButton.redBright_Red,
                                    PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green,
                                    PigGameButton.solnoro_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green,
                                    PigGameButton.redBright_Blue, 3.0f, 4.0f);
                
                drawY += lineSpacing;
                prosConsFont.Clear();
                prosConsFont.Scale(0.86f);
                prosConsFont.AppendLocal(PigDisguise.DisguiseInfo[pl.disguiseType].getCons());
                prosConsFont.drawString(worldY, drawY + extraYAdjust, MenuGetNewDisguise.conColor.r, MenuGetNewDisguise.conColor.g,
                                    MenuGetNewDisguise.conColor.b, PigGameButton.redBright_Red,
                                    PigGameButton.redBright_Green, PigGameButton.redBright_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green,
                                    PigGameButton.solnoro_Blue, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green,
                                    PigGameButton.solnoro_Blue, 3.0f, 4.0f);
            }
        }
    }

	public override void MenuUpdate( FrameTime frameTime )
	{		
		base.MenuUpdate( frameTime );
		
		// A deferred call is pending while the index is 0 or more; once the timer runs out it
		// fires once and the index returns to -1.
		if( callButtonRetainedIndex >= 0 )
		{
			callButtonTimer -= frameTime.GetStep();
			
			if( callButtonTimer <= 0 )
			{
				callFunctionDelayed( callButtonRetainedIndex );
				callButtonRetainedIndex = -1;
			}
		}

		switch( currentState )
		{
		// Controller vibration is stopped on every frame the menu is active.
		case STATE_ACTIVE:
			MidGame.staticMidGame.StopControllerVibration();
			break;

		case STATE_SHUTDOWN:
			if( shutdownGoBlack )
			{
				// Alpha is the elapsed share of shutdownTime plus 0.1, so halfway through it is
				// 0.6 and at the end 1.1.
				float step = currentStateTime / shutdownTime;
				backSpriteAlpha = step + 0.1f;
				drawBackgroundSprite = true;
			}

			CenterYellowBox( centerBox );
			break;
		}
	}

	public void SetCallButtonRetained( int functionNumber )
	{
		// The timer equals shutdownTime, so the stored call runs once the shutdown fade has had
		// its full duration.
		callButtonTimer = shutdownTime;
		callButtonRetainedIndex = functionNumber;
	}

	public void callFunctionDelayed( int functionNumber )
	{
		switch( functionNumber )
		{
		// Unpauses before flagging the current session to exit.
		case QUIT_BUTTON:
			MidGame.staticMidGame.SetPause( false );
			MidGame.SetReadyToExitCurrentSession( true );
			break;
			
		}
	}
	
	public override void callFunction( ButtonActioner actioner )
	{
		int functionIndex = ( ( GenericButtonActioner )actioner).functionIndex;
		
		switch( functionIndex )
		{
		case PLAY_BUTTON:
			MidGame.staticMidGame.SetPause( false );
			break;
			
		// Quit does not exit at once: it fades to black in the shutdown state and defers the exit
		// through SetCallButtonRetained.
		case QUIT_BUTTON:
			shutdownGoBlack = true;
			SetState( STATE_SHUTDOWN );
			SetCallButtonRetained( functionIndex );
			break;
			
		}
	}
}
