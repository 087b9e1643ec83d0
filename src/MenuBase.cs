/*
 * Base menu that owns a list of buttons, a cursor and a chain of submenus, and turns keyboard,
 * pad, mouse and touch input into focus changes and button selection. Update and Draw follow
 * currentSubMenu downward, so only the deepest open submenu updates, while a submenu can ask its
 * parent to draw beneath it through drawParent. Focus changes go through setCurrentButton, which
 * the navigation, snap and hit-test paths call. Neighbours are wired with setNextButton links, and
 * the stick methods follow those links past greyed-out or inactive buttons. Both the cursor and
 * lastControlType are static, so every menu shares them.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Rewired;


public class MenuBase : BaseObj, JamInputProcessor
{
	/// <summary>
	/// Lifecycle values kept in the inherited currentState; CanUseMenus treats off and the three
	/// shutdown values as unusable.
	/// </summary>
	public const int STATE_OFF   = 0;
	public const int STATE_ACTIVE = 100;
	public const int STATE_INIT   = 101;
	public const int STATE_START_UP   = 250;
	public const int STATE_SHUTDOWN_PRE = 251;
	public const int STATE_SHUTDOWN   = 252;
	public const int STATE_SHUTDOWN_BUTTONS   = 255;
	// Names the UI-canvas menus give the same states: shown, leaving and off.
	public const int STATE_UPDATE = STATE_ACTIVE;
	public const int STATE_WAIT = STATE_ACTIVE;
	public const int STATE_TRANSITION_ON = STATE_START_UP;
	public const int STATE_FADE_IN = STATE_START_UP;
	public const int STATE_DONE = STATE_OFF;
	public const int STATE_INACTIVE = STATE_OFF;
	public const int STATE_MENU_DEAD = 254;
	
	/// <summary>
	/// Function index handled by callFunction, which resets the parent menu when one is set.
	/// </summary>
	public const int DEFAULT_BACK_FUNCTION = 0;
	
	/// <summary>
	/// Static and shared by every menu: the first constructed menu creates it and later ones reuse
	/// it, so moving it from one menu moves it for all.
	/// </summary>
	public static Cursor cursor = null;
	
	/// <summary>
	/// The open child menu; while it is set, Update, Draw and cursor positioning are forwarded to
	/// it instead of running here.
	/// </summary>
	protected MenuBase currentSubMenu = null;
	protected MenuBase parentMenu = null;
	/// <summary>
	/// Set by setSubMenuDoShutdown and cleared by resetMenu.
	/// </summary>
	protected MenuBase waitingSubMenu = null;
	/// <summary>
	/// Optional; when present, button additions and removals are mirrored to it, and it updates
	/// before the buttons each frame.
	/// </summary>
	protected ButtonPositionManager buttonManager = null;
	protected List<ButtonBase> buttonList = new List<ButtonBase>();
	protected ButtonBase currentButton = null;
	/// <summary>
	/// Previous focus, recorded by setCurrentButton except when the back button is on either side
	/// of the change.
	/// </summary>
	public ButtonBase lastButton = null;
	protected ButtonBase backButton = null;		//This is the button called when a specific back button is pressed.
	protected ButtonBase jz { get { return backButton; } set { backButton = value; } }
	/// <summary>
	/// Preferred focus target for SnapToFirstButton, resetMenu and setCurrentButton(null); when it
	/// is null, snapping falls back to the first entry of buttonList.
	/// </summary>
	protected ButtonBase firstButton = null;
	protected ButtonBase ka { get { return firstButton; } }
	public ButtonBase focusButton = null;
	
	/// <summary>
	/// Read by the parent's Draw: when true, the parent draws its own buttons before this submenu
	/// draws.
	/// </summary>
	public bool drawParent = false;
	/// <summary>
	/// Read on descendants by AnyChildDrawGame.
	/// </summary>
	public bool drawRunningGame = false;
	/// <summary>
	/// Read on descendants by AnyChildUpdateGame.
	/// </summary>
	public bool updateGame = false;
	
	/// <summary>
	/// When true, resetMenu refocuses the first button, and setCurrentButton(null) falls back to
	/// firstButton instead of leaving nothing focused.
	/// </summary>
	protected bool resetToFirstButton = true;
	/// <summary>
	/// Lets the pad start button act as select in controllerButtonDown.
	/// </summary>
	protected bool startButtonSelects = true;
	
	public bool acceptsInput = true;	//Allows a menu to stop accepting input when transitioning into/away from a submenu.
	
	public float startupTime = 500.0f;
	public float shutdownPreTime= 250.0f;
	public float shutdownTime = 500.0f;
	
	public float startupTimeBackBox = 1200.0f;
	
	
	/// <summary>
	/// Last key passed to keyDownBase, shared across all menus.
	/// </summary>
	public static KeyCode debugKey;
	
	/// <summary>
	/// Creates the shared cursor only once, however many menus are built.
	/// </summary>
	public MenuBase ( ) : 
			base ( ) 
	{
		if ( cursor == null )
		{
			cursor = new Cursor ( );
		}
	}
	/// <summary>
	/// Recurses down currentSubMenu to the deepest open menu. For example, with root open on
	/// options and options open on audio, calling this on root returns audio.
	/// </summary>
	public MenuBase getActiveMenu ( )
	{
		if ( currentSubMenu == null ) 
		{
			return this;
		}
		
		return currentSubMenu.getActiveMenu();
	}
	
	public void setParentMenu ( MenuBase _menu )
	{
		parentMenu = _menu;
	}
	
	public MenuBase getParentMenu ( ) 
	{
		return parentMenu;
	}
	
	protected void setButtonManager ( ButtonPositionManager newManager )
	{
		buttonManager = newManager;
	}
	 
	public virtual bool CanUseMenus ( ) 
	{
		return ( currentState != STATE_OFF && currentState != STATE_SHUTDOWN && currentState != STATE_SHUTDOWN_PRE && currentState != STATE_SHUTDOWN_BUTTONS );
	}
	
	public ButtonPositionManager getButtonManager()
	{
		return buttonManager;
	}
	
	public virtual bool StartingUp ( )
	{
		return false;
	}
	
	public virtual bool ShuttingDown ( ) 
	{
		return false;
	}
	
	public List<ButtonBase> getButtonList ( )
	{
		return buttonList;
	}
	
	public bool ContainsButton ( ButtonBase checkButton ) 
	{
		return buttonList.Contains ( checkButton );
	}
	
	/// <summary>
	/// Marks the button active and not greyed out and calls onCursorExit before appending it. The
	/// list accepts the same button twice.
	/// </summary>
	public void addButton ( ButtonBase newButton )
	{
		newButton.active = true;
		newButton.greyedOut = false;
		
		newButton.onCursorExit ( );
		buttonList.Add ( newButton );
		if ( buttonManager != null )
		{
			buttonManager.addButton ( newButton );
		}
	}
	
	/// <summary>
	/// Unlike addButton, this leaves active and greyedOut as they are. Inserting at index 0 makes
	/// the button the snap fallback when firstButton is null.
	/// </summary>
	public void addButtonToStart ( ButtonBase newButton )
	{
		newButton.onCursorExit ( );
		buttonList.Insert ( 0, newButton );
		if ( buttonManager != null ) 
		{
			buttonManager.addButtonToStart ( newButton );
		}
		
	}
	
	/// <summary>
	/// Removes the first occurrence only, and changes neither currentButton nor firstButton.
	/// </summary>
	public void removeButton ( ButtonBase button ) 
	{
		buttonList.Remove ( button );
		if ( buttonManager != null ) 
		{
			buttonManager.removeButton ( button );
		}
	}
	
	/// <summary>
	/// Links only from the new button to its neighbours; the up and down buttons get no link back,
	/// unlike addButtonHorizontalChain.
	/// </summary>
	public void addButtonVerticalChain ( ButtonBase newButton, ButtonBase upButton, ButtonBase downButton )
	{
		newButton.onCursorExit ( );
		
		buttonList.Add ( newButton );
		
		newButton.setNextButton ( ( int )ButtonBase.NEXT_UP, upButton );
		newButton.setNextButton ( ( int )ButtonBase.NEXT_DOWN, downButton );
		
		if ( buttonManager != null ) 
		{
			buttonManager.addButton ( newButton );
		}
		
	}
	
	/// <summary>
	/// Builds a wrap-around vertical loop in list order and overwrites any existing up and down
	/// links. With A, B and C, A goes up to C and down to B, and C goes up to B and down to A. With
	/// two buttons, each points both ways at the other. With fewer than two, nothing changes.
	/// </summary>
	public void LinkAllButtonsVertically ( ) 
	{
		if ( buttonList.Count <= 1)
		{
			return;
		}
		ButtonBase currentB = null;
		ButtonBase previousB = null;
		ButtonBase nextB = null;
		
		previousB = buttonList [ buttonList.Count - 1 ];
		currentB   = buttonList [ 0 ];
		nextB     = buttonList [ 1 ];
		
		currentB.setNextButton ( ( int )ButtonBase.NEXT_UP, previousB );
		currentB.setNextButton ( ( int )ButtonBase.NEXT_DOWN, nextB );
		
		previousB = currentB;
		for ( int i = 1; i < buttonList.Count - 1; i++ ) 
		{
			currentB = buttonList [ i ];
		    nextB    = buttonList [ i + 1 ];
		
		    currentB.setNextButton ( ( int )ButtonBase.NEXT_UP, previousB );
		    currentB.setNextButton ( ( int )ButtonBase.NEXT_DOWN, nextB );
		
			previousB = currentB;
		}
		
		currentB = buttonList [ buttonList.Count - 1 ];
		nextB   = buttonList [ 0 ];
		
		currentB.setNextButton ( ( int )ButtonBase.NEXT_UP, previousB );
		currentB.setNextButton ( ( int )ButtonBase.NEXT_DOWN, nextB );
		
	}
	
	/// <summary>
	/// Links both ways, and a null neighbour leaves that side's links alone. The button is not
	/// added to buttonList here.
	/// </summary>
	public void addButtonHorizontalChain ( ButtonBase newButton, ButtonBase leftButton, ButtonBase rightButton )
	{
		if ( leftButton != null ) 
		{
			newButton.setNextButton ( ( int )ButtonBase.NEXT_LEFT, leftButton );
			leftButton.setNextButton ( ( int )ButtonBase.NEXT_RIGHT, newButton );
		}
		if ( rightButton != null ) 
		{
			newButton.setNextButton ( ( int )ButtonBase.NEXT_RIGHT, rightButton );
			rightButton.setNextButton ( ( int )ButtonBase.NEXT_LEFT, newButton );
		}
	}
	
	public void ConnectTwoButtons ( ButtonBase b1, ButtonBase b2, int b1direction, int b2direction ) 
	{
			b1.setNextButton ( b1direction, b2 );
			b2.setNextButton ( b2direction, b1 );
	}

	
	public virtual void SetBackButton ( ButtonBase newBackButton )
	{
		backButton = newBackButton;
	}
	
	/// <summary>
	/// Also focuses the button and moves the cursor to it; null only clears the field.
	/// </summary>
	public void SetFirstButton ( ButtonBase newFirstButton )
	{
		firstButton = newFirstButton;
		if ( firstButton != null ) 
		{
			setCurrentButton ( firstButton );
			cursor.SetPos ( firstButton.getTargetPos ( ).x, firstButton.getTargetPos ( ).y );
		}
	}
	
	/// <summary>
	/// Drops currentButton without calling onCursorExit, and keeps firstButton and backButton.
	/// </summary>
	public void resetButtonList() 
	{
		buttonList.Clear();
				
		if ( buttonManager != null ) 
		{
			buttonManager.reset ( ) ;
		}
		
		currentButton = null;
	}
	
	public virtual void TurnOff2 ( ) 
	{
		SetState ( STATE_OFF );
	}
	
	/// <summary>
	/// Drops the submenu link without switching the child off, because setSubMenu(null) only nulls
	/// the link. Focus is then chosen: an existing focus survives only when resetToFirstButton is
	/// false. Finally the cursor follows whichever button ends up focused.
	/// </summary>
	public virtual void resetMenu ( ) 
	{
		acceptsInput = true;
		setSubMenu ( null );
		waitingSubMenu = null;
		if ( firstButton == null ) 
		{
			if ( currentButton == null || resetToFirstButton ) 
			{
				SnapToFirstButton ( );
			}
		}
		else
		{
			if ( currentButton == null || resetToFirstButton ) 
			{
				setCurrentButton ( firstButton );
			}
		}
		//Moves the cursor to the new first button of the menu.
		if ( currentButton != null)
		{
			cursor.SetPos ( currentButton.getTargetPos ( ).x, currentButton.getTargetPos ( ).y );
		}
	}
	
	public virtual void setSubMenuDoShutdown ( MenuBase newSubMenu )
	{
		waitingSubMenu = newSubMenu;
	}
	
	public virtual void setTempSubMenu ( MenuBase subMenu ) 
	{
		setSubMenu ( subMenu );
	}
	
	/// <summary>
	/// Only drops the link; unlike clearSubMenu, the child's state and input focus are left as they
	/// are.
	/// </summary>
	public virtual void returnFromSubMenu ( )
	{
		currentSubMenu = null;
	}
	
	public virtual void DoStartup ( ) 
	{}
	
	/// <summary>
	/// Works depth first: the deepest submenu is cleared first, then each level loses input focus
	/// and is switched off if not already off, and the link is nulled.
	/// </summary>
	public void clearSubMenu ( )
	{
		if ( currentSubMenu != null )
		{
			currentSubMenu.clearSubMenu ( );
			CalnoLioBase.getInputHandler ( ).removeFocus ( currentSubMenu );
			if ( currentSubMenu.currentState != STATE_OFF) 
			{
				currentSubMenu.SetState ( STATE_OFF );
			}
		}
		
		currentSubMenu = null;
	}
	
	/// <summary>
	/// Passing this menu clears any submenu and resets this menu. Any other menu is reset and
	/// becomes the child. setParentMenu is not called on the child here.
	/// </summary>
	public virtual void setSubMenu ( MenuBase nextMenu ) 
	{
		if ( nextMenu == this )
		{
			currentSubMenu = null;
			resetMenu ( );
		}
		else
		{
			currentSubMenu = nextMenu;
			if ( currentSubMenu != null ) 
			{
				nextMenu.resetMenu ( );
			}
		}
	}
	
	public MenuBase getCurrentSubMenu ( )
	{
		return currentSubMenu;
	}
	
	/// <summary>
	/// While a submenu is open, only it updates, so this menu's state time and buttons pause until
	/// the submenu closes.
	/// </summary>
	public override void Update ( FrameTime frameTime ) 
	{
		if ( currentSubMenu != null )
		{
			currentSubMenu.Update ( frameTime );
		}
		else
		{	
			//Update the state time.
			currentStateTime += frameTime.GetStep ( );
			
			
			MenuUpdate ( frameTime );
		}
	}
	
	/// <summary>
	/// The manager updates first; then each button repositions before its own Update.
	/// </summary>
	public virtual void MenuUpdate ( FrameTime frameTime )
	{
		if ( buttonManager != null )
		{
			buttonManager.Update ( frameTime );
		}
		updateButtonList ( frameTime );
	}
	
	/// <summary>
	/// Checks descendants only, not this menu. The result is true if any level down the chain has
	/// updateGame set. AnyChildDrawGame walks the same way for drawRunningGame.
	/// </summary>
	public bool AnyChildUpdateGame ( ) 
	{
		MenuBase test = currentSubMenu;
		while ( test != null ) 
		{
			if ( test.updateGame ) 
			{
				return true;
			}
			test = test.currentSubMenu;
		}
		return false;
	}
	
	public bool AnyChildDrawGame ( )
	{
		MenuBase test = currentSubMenu;
		while ( test != null ) 
		{
			if ( test.drawRunningGame ) 
			{
				return true;
			}
			test = test.currentSubMenu;
		}
		return false;
	}
	
	public int frameDrawnLast = 0;
	
	/// <summary>
	/// Records the current frame count, then draws either this menu alone or, when a submenu is
	/// open, the submenu with this menu beneath it if drawParent asks.
	/// </summary>
	public override void Draw ( )
	{
		frameDrawnLast = CalnoLioBase.frameDrawnCount;
		
		if ( currentSubMenu != null )
		{	
			if ( currentSubMenu.drawParent ) 
			{
				MenuDraw ( );
			}
			currentSubMenu.Draw ( );
		}
		else
		{
			MenuDraw ( );
		}
	}
	
	public virtual void MenuDraw( ) 
	{
		drawButtonList ( );
	}
	
	protected virtual void TextDraw() 
	{	}
	
	/// <summary>
	/// When mouse or touch was the last input, the cursor must also be inside the focused button,
	/// so a release outside it selects nothing. Keyboard and pad input select regardless of where
	/// the cursor is.
	/// </summary>
	public virtual bool select ( ) 
	{
		
		if ( currentButton != null )
		{
			if ( ( lastControlType != CONTROL_TYPE_MOUSE_TOUCH || currentButton.cursorInside ( cursor.Pos ( ).x, cursor.Pos ( ).y ) ) )
			{
				return currentButton.onSelect ( );
			}
		}
		return false;
	}
	
	/// <summary>
	/// An actioner that is not a GenericButtonActioner, or null, throws inside the try block. The
	/// empty catch swallows it, so the call does nothing.
	/// </summary>
	public virtual void callFunction ( ButtonActioner actioner ) 
	{
		try
		{
			int functionIndex = ( ( GenericButtonActioner ) actioner ).functionIndex;
			int passThroughIndex = ( ( GenericButtonActioner ) actioner ).passThroughIndex;
			
			switch ( functionIndex )
			{
				case DEFAULT_BACK_FUNCTION :
					if ( parentMenu != null ) 
					{
						parentMenu.resetMenu ( );
					}
				break;
			}
		
		}
		catch ( Exception )
		{
		}
	}
	
	protected virtual void cancel ( )
	{
		
	}
	
	//This sets where the cursor is, when called purely from within the apps code.
	//This function is independent of mouse coordinates, the base point (0, 0) is the top left of the app.
	public void setCursorPosition ( float x, float y )
	{
        // Submenus receive the same position first. Each level then moves the shared cursor and
        // hit-tests its own buttons, so parents may change focus as well.
        if ( currentSubMenu != null ) 
		{
            currentSubMenu.setCursorPosition ( x, y );
        }
		
        cursor.SetPos ( x, y );
        checkForCurrentButton ( );
	}
	
	//This sets where the cursor is, when called externally (e.g. For input code).
	//This function uses screen coordinates + android software button bars as a base points.
	//<WARNING> Calling this function from the Main-game is incorrect, use setCursorPostion in MidGame (This is done automatically by the input processor) </WARNING>
	public static void setCursorPositionExternal ( float screenX, float screenY )
	{
		// Flips Y against GameHeight and truncates both values to int; with a height of 720,
		// screen Y 100 becomes 620.
		cursor.SetPos ( (int)screenX, (int)(CalnoLioBase.GameHeight - screenY) );
	}
	
	public virtual bool IsButtonFocus ( ) 
	{
		return ( currentButton == null ) == false;
	}
	
	/// <summary>
	/// Falls back to index 0 of buttonList; the loop runs at most once, and an empty list leaves
	/// focus alone. If firstButton is not in buttonList, setCurrentButton ignores it, but the
	/// cursor still moves there.
	/// </summary>
	public virtual void SnapToFirstButton ( )
	{
		if ( firstButton != null ) 
		{
			setCurrentButton ( firstButton );
	    	cursor.SetPos ( firstButton.getTargetPos ( ).x, firstButton.getTargetPos ( ).y );
		}
		else 
		{
			for ( int i = 0; i < buttonList.Count; i++ ) 
			{
			 	ButtonBase button = buttonList [i];
				setCurrentButton ( button );
	    		cursor.SetPos ( button.getTargetPos ( ).x, button.getTargetPos ( ).y );
				break;
			}
		}
	}
	
	/// <summary>
	/// Same hit test as checkForCurrentButton, but it changes nothing and ignores active. A focused
	/// button held down with usesTouchedDownForFocus skips the test and returns false.
	/// </summary>
	public bool checkForCurrentButtonOnly ( )
	{
		if ( currentButton == null || !currentButton.touchedDown || !currentButton.usesTouchedDownForFocus ) 
		{
		    for ( int i = 0; i < buttonList.Count; i++ )
		    {
		        ButtonBase b = (ButtonBase)buttonList[i];
		        if ( b.acceptsMouseInput ) 
				{
					if ( b.cursorInside ( cursor.Pos ( ).x, cursor.Pos ( ).y ) )
					{
						return true;
					}
				}
				
		    }
	    }
		return false;
	}
	
	/// <summary>
	/// Skipped while the focused button is held and keeps focus by touch, so dragging off it does
	/// not move focus. Otherwise the first active, mouse-accepting button under the cursor, in list
	/// order, wins. When nothing is hit, focus is cleared only while PigGameBase.editorActive is
	/// set.
	/// </summary>
	public bool checkForCurrentButton ( )
	{
	    if ( currentButton == null || !currentButton.touchedDown || !currentButton.usesTouchedDownForFocus ) 
		{
		    for ( int i = 0; i < buttonList.Count; i++ )
		    {
		        ButtonBase b = (ButtonBase)buttonList[i];
		        if ( b.active && b.acceptsMouseInput ) 
				{
					if ( b.cursorInside ( cursor.Pos ( ).x, cursor.Pos ( ).y ) )
					{
						setCurrentButton ( b );
						return true;
					}
				}
				
		    }
	    	if ( PigGameBase.editorActive ) 
	    	{
	    		setCurrentButton ( null );
	    	}
	    }
		return false;
	}
	
	/// <summary>
	/// The place where focus changes. It calls onCursorExit on the old button and onCursorEnter on
	/// the new one, with the guards below deciding whether anything changes.
	/// </summary>
	public void setCurrentButton ( ButtonBase nextButton )
	{
		// Buttons that belong to other menus are ignored; null is accepted.
		if ( nextButton != null && !buttonList.Contains ( nextButton ) )
		{
			return;
		}
		
		// Changes to or from the back button leave lastButton as it was, so it still names the
		// last ordinary button.
		if ( nextButton != backButton && currentButton != backButton )
		{
			lastButton = currentButton;
		}
		
		// Clears the touch-held flag on the incoming button, or on the outgoing one when focus is
		// being cleared.
		if ( nextButton != null ) 
		{
			nextButton.touchedDown = false;
		}
		else if ( nextButton == null && currentButton != null ) 
		{
			currentButton.touchedDown = false;
		}
		
		// Choosing the same button does nothing, except for null with resetToFirstButton, which
		// carries on so it can fall back to firstButton.
		if ( nextButton == currentButton && !( nextButton == null && this.resetToFirstButton ) )
		{
			return;
		}
		
		
		// Clearing while on firstButton leaves nothing focused and skips onCursorExit. A second
		// setCurrentButton(null) then passes this check, because currentButton is null, and
		// re-enters firstButton.
		if ( nextButton == null && resetToFirstButton && currentButton == firstButton ) 
		{
			currentButton = null;
			return;
		}
		
		if ( currentButton != null )
		{
			currentButton.onCursorExit ( );
		}
	
		// From another button B, setCurrentButton(null) with resetToFirstButton exits B and enters
		// firstButton.
		if ( nextButton == null && resetToFirstButton ) 
		{
			currentButton = firstButton;
		}
		else
		{
			currentButton = nextButton;
		}
		
		if ( currentButton == null )
		{
			return;
		}

		currentButton.onCursorEnter ( );
		
	} //End of setCurrentButton.
	
	public void setCurrentButtonMoveCursor ( ButtonBase nextButton )
	{
		setCurrentButton ( nextButton );
		if ( currentButton != null ) 
		{
			cursor.SetPos ( currentButton.getTargetPos ( ).x, currentButton.getTargetPos ( ).y );
		}
	}
	
	/// <summary>
	/// Skips inactive buttons and buttons flagged manualDraw.
	/// </summary>
	public void drawButtonList () 
	{
		for ( int i = 0; i < buttonList.Count; ++i ) 
		{	
			ButtonBase button = (ButtonBase)buttonList [ i ];
			if ( button.active && !button.manualDraw)
			{	
				button.Draw ( );
			}
		}
	}
	
	/// <summary>
	/// Unlike drawing, every button is updated here, inactive ones included.
	/// </summary>
	public void updateButtonList ( FrameTime frameTime )
	{
		for ( int i = 0; i < buttonList.Count; ++i ) 
		{		
			ButtonBase button = (ButtonBase)buttonList [ i ];
			button.updatePosition ( );
			button.Update ( frameTime );
		}
	}
	
	public Cursor getCursor ( ) 
	{
		return cursor;
	}
	
	/// <summary>
	/// Only losing focus has an effect: each button is removed from the input handler's focus.
	/// Passing true does nothing.
	/// </summary>
	public void setFocus ( bool hasFocus ) 
	{
		if ( hasFocus == false ) 
		{
			for ( int i = 0; i < buttonList.Count; i++ ) 
			{
				CalnoLioBase.getInputHandler ( ).removeFocus ( ( ButtonBase ) buttonList [ i ] );
			}
			
		}
	}	
	
	/// <summary>
	/// Kinds of input; in this class, only mouse/touch, keyboard and PAD1 are ever assigned.
	/// </summary>
	public const int CONTROL_TYPE_MOUSE_TOUCH = 0;
	public const int CONTROL_TYPE_KEYBOARD = 1;
	public const int CONTROL_TYPE_KEYBOARD_AND_MOUSE = 2;
	public const int CONTROL_TYPE_PAD1 = 3;
	public const int CONTROL_TYPE_PAD2 = 4;
	public const int CONTROL_TYPE_PAD3 = 5;
	public const int CONTROL_TYPE_PAD4 = 6;
	public const int CONTROL_TYPE_PAD5 = 7;
	public const int CONTROL_TYPE_PAD6 = 8;
	public const int CONTROL_TYPE_PAD7 = 9;
	public const int CONTROL_TYPE_PAD8 = 10;
	public const int CONTROL_NO_INPUT = 11;
	public const int CONTROL_TYPE_AUTO = 12;
	public const int CONTROL_TYPE_MAX = 13;
	/// <summary>
	/// Static, so every menu sees the same value; select reads it to decide whether the cursor must
	/// be over the button.
	/// </summary>
	public static int lastControlType = CONTROL_TYPE_MOUSE_TOUCH;
	
	
	//Input methods.
	public virtual bool keyDown ( KeyCode keycode ) 
	{
		// Any key pressed while nothing is focused first snaps to the first button, even when
		// acceptsInput is false.
		if ( IsButtonFocus ( ) == false )
		{
			lastControlType = CONTROL_TYPE_KEYBOARD;
			SnapToFirstButton ( );
		}
		
		if ( acceptsInput )
		{
		    keyDownBase ( keycode );
		    // Escape and Break fire the back button and report the key handled. Without a back
		    // button they fall through the later checks and return false.
		    if ( keycode == KeyCode.Escape || keycode == KeyCode.Break)
		    {
		        if ( backButton != null )
		        {
		            backButton.onSelect ( );
		            return true;
		        }
		    }
		
		    if ( keycode == KeyCode.Return)
		    {
		        return select ( );
		    }
		
		    // Space selects just as Return does, but always reports the key as unhandled.
		    if ( keycode == KeyCode.Space )
		    {
		        select ( );
		        return false;
		    }
		
		    // Arrows and WASD move focus along the button links; the return value says whether
		    // focus moved.
		    if ( currentButton != null ) 
		    {
		        if ( keycode == KeyCode.UpArrow|| keycode == KeyCode.W)
		        {
					return LeftStickUp ( );
		        }
		        else if (keycode == KeyCode.DownArrow || keycode == KeyCode.S)
		        {
		            return LeftStickDown ( );
		        }
		        else if (keycode == KeyCode.LeftArrow || keycode == KeyCode.A)
		        {

					return LeftStickLeft ( );
		        }
		        else if ( keycode == KeyCode.RightArrow || keycode == KeyCode.D)
		        {
					return LeftStickRight ( );
		        }
		    }
	    }
	    return false;
	}

	/// <summary>
	/// Skips greyed-out or inactive buttons by following the same direction repeatedly. It gives up
	/// after 100 hops so a loop of unusable buttons cannot spin forever. If the hops run out, the
	/// last button reached is returned even though it is still unusable. A missing link returns
	/// null.
	/// </summary>
	public ButtonBase NextButtonGreyedOut ( ButtonBase nbutton, int direction ) 
	{
		if ( nbutton != null ) 
		{
	        if ( nbutton.greyedOut || !nbutton.active )
	        {
	            for ( int i = 100; ( nbutton.greyedOut || !nbutton.active ) && i > 0; i-- )
	            {
	                nbutton = nbutton.getNextButton ( direction );
	                if ( nbutton == null)
	                {
	                    return null;
	                }
	                if ( nbutton.greyedOut == false && nbutton.active ) 
	                {					
	                    return nbutton;
	                }
	            }
	        }
		}
		return nbutton;
	}
	
	/// <summary>
	/// Same walk as NextButtonGreyedOut, but greyed-out buttons count as reachable; only inactive
	/// ones are skipped.
	/// </summary>
	public ButtonBase NextButtonAny ( ButtonBase nbutton, int direction ) 
	{
		if ( nbutton != null ) 
		{
	        if ( !nbutton.active )
	        {
	            for ( int i = 100; !nbutton.active && i > 0; i-- )
	            {
	                nbutton = nbutton.getNextButton ( direction );
	                if ( nbutton == null)
	                {
	                    return null;
	                }
					
	                if (  nbutton.active ) 
	                {					
	                    return nbutton;
	                }
	            }
	        }
		}
		return nbutton;
	}
	
	/// <summary>
	/// Needs currentButton to be non-null; keyDown and povMoved check this before calling. Returns
	/// false and keeps focus when there is no usable neighbour. The other three stick methods work
	/// the same way.
	/// </summary>
	public virtual bool LeftStickRight ( )
	{
		ButtonBase nbutton = currentButton.getNextButton ( (int)ButtonBase.NEXT_RIGHT );
		nbutton = NextButtonGreyedOut ( nbutton, (int)ButtonBase.NEXT_RIGHT );
		if ( nbutton != null ) 
		{							
			setCurrentButtonMoveCursor ( nbutton );
			return true;
		}
		return false;	
	}
	
	public virtual bool LeftStickLeft ( )
	{
		ButtonBase nbutton = currentButton.getNextButton ( (int)ButtonBase.NEXT_LEFT );
		nbutton = NextButtonGreyedOut ( nbutton, (int)ButtonBase.NEXT_LEFT );
		if ( nbutton != null ) 
		{
			setCurrentButtonMoveCursor ( nbutton );
			return true;
		}
		return false;
	}
		
	public virtual bool LeftStickUp ( )
	{
		ButtonBase nbutton = currentButton.getNextButton ( (int)ButtonBase.NEXT_UP );
		nbutton = NextButtonGreyedOut ( nbutton, (int)ButtonBase.NEXT_UP );
		if ( nbutton != null ) 
		{	
			setCurrentButtonMoveCursor ( nbutton );
		    return true;
		}
		return false;
	}
		
	public virtual bool LeftStickDown ( )
	{
		ButtonBase nbutton = currentButton.getNextButton ( (int)ButtonBase.NEXT_DOWN );
		nbutton = NextButtonGreyedOut ( nbutton, (int)ButtonBase.NEXT_DOWN );
		if ( nbutton != null ) 
		{							
			setCurrentButtonMoveCursor ( nbutton );
		    return true;
		}
		return false;
	}
	
	/// <summary>
	/// Runs for every key while input is accepted, before the key is interpreted: it records the
	/// key, syncs the menu cursor and marks keyboard as the last input.
	/// </summary>
	public virtual void keyDownBase ( KeyCode keycode ) 
	{
		debugKey = keycode;
    	BaseObj.GameAccess.UpdateMouseToMenuCursor ( );
		lastControlType = CONTROL_TYPE_KEYBOARD;
	}
	
	public virtual bool keyUp ( KeyCode keycode ) 
	{
		return false;
	}
	
	public virtual bool keyTyped( char character ) 
	{
		return false;
	}
	
	/// <summary>
	/// Cursor position and hover focus update even when acceptsInput is false; only the held flag
	/// and the control type depend on it.
	/// </summary>
	public virtual bool touchDown ( int screenX, int screenY, int pointer, int button ) 
	{
		setCursorPosition( screenX, screenY );
		
		if ( acceptsInput ) 
		{
			if ( currentButton != null )
			{
			    currentButton.touchedDown = true;
			}
			
			if ( EnvironmentAdapter.ouyaRunning == false ) 
			{
				lastControlType = CONTROL_TYPE_MOUSE_TOUCH;
			}
		}
		return false;
	}
		
	/// <summary>
	/// Returns true for any pad button once a button is focused, including buttons the switch
	/// ignores. B and L3 both act as back.
	/// </summary>
	public virtual bool controllerButtonDown ( Joystick controller, int button, int controllerIndex )
	{
		if ( acceptsInput )
		{
			if ( IsButtonFocus ( ) == false )
			{
				SnapToFirstButton ( );
			}
			
			if ( currentButton != null )
			{
				lastControlType = CONTROL_TYPE_PAD1;
				switch ( button ) 
				{
					case ( int )GameInput.buttonType.ST:
					if ( startButtonSelects ) 
					{
						select ( );
					}
				    break;
				    case ( int )GameInput.buttonType.A:
				    select ( );
				    break;
				
				    case ( int )GameInput.buttonType.B:
				    case ( int )GameInput.buttonType.L3:
				    if ( backButton != null )
				    {
				        backButton.onSelect ( );
				    }
				    break;
				}
				return true;
			}
		}
		return false;
	}
		
	public virtual bool controllerAxisMoved ( Joystick controller, int axisIndex, float value )
	{
		return false;
	}
	
	
	/// <summary>
	/// The focused button gets the first chance at the d-pad; focus moves only when its povMoved
	/// returns false. Any other direction is reported handled without moving.
	/// </summary>
	public virtual bool povMoved ( Joystick arg0, int arg1, ButtonBase.PovDirection povDirection, int controllerIndex )
	{
		if ( acceptsInput )
		{
			if ( IsButtonFocus ( ) == false )
			{
				lastControlType = CONTROL_TYPE_PAD1;
				SnapToFirstButton ( );
			}
		    if ( currentButton != null && !currentButton.povMoved ( arg0, arg1, povDirection ) ) 
			{
				lastControlType = CONTROL_TYPE_PAD1;
				switch ( povDirection ) 
				{	
					case ButtonBase.PovDirection.north:
						return LeftStickUp ( );
					case ButtonBase.PovDirection.south:
						return LeftStickDown ( );
					// East is routed to LeftStickRight and west to LeftStickLeft.
					case ButtonBase.PovDirection.east:
						return LeftStickRight ( );
					case ButtonBase.PovDirection.west:
						return LeftStickLeft ( );
					default:
 						return true;
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Selection happens on release. The cursor is re-tested first, so select sees the button under
	/// the finger, and touchedDown is cleared afterwards. A held button keeps focus here, but
	/// select still needs the cursor inside it. Always returns true.
	/// </summary>
	public virtual bool touchUp ( int screenX, int screenY, int pointer, int button ) 
	{
		setCursorPosition( screenX, screenY );
		
		if ( acceptsInput ) 
		{
			if ( EnvironmentAdapter.ouyaRunning == false ) 
			{
				lastControlType = CONTROL_TYPE_MOUSE_TOUCH;
			}
			select ( );
			if ( currentButton != null )
			{
			    currentButton.touchedDown = false;
			}
			BaseObj.GameAccess.snapMenuCursorToMouse = true;
		}
		
		return true;
	}
	
	public virtual bool touchDragged ( int screenX, int screenY, int pointer ) 
	{
		setCursorPosition( screenX, screenY );
		if ( EnvironmentAdapter.ouyaRunning == false ) 
		{
			lastControlType = CONTROL_TYPE_MOUSE_TOUCH;
		}
		return false;
	}
	
	public virtual bool mouseMoved ( int screenX, int screenY ) 
	{
		BaseObj.GameAccess.snapMenuCursorToMouse = true;
		setCursorPosition( screenX, screenY );
		return false;
	}
	
	public virtual bool scrolled ( int amount, bool keyboardUsed ) 
	{
		return false;
	}

    public JamInputProcessor getProcessor ( ) 
	{
		return this;
	}
}
