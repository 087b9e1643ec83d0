/*
 * A two-button menu to resume play or exit the session. Both buttons unpause the game, and Exit
 * also raises the flag that asks MidGame to exit the current session. Both focus and the back
 * action start on the resume button.
 */
using UnityEngine;

public sealed class MenuQuitMatchConfirm : PigMenu 
{
	private PigGameButton playButton;
	private PigGameButton quitButton;
	
	public const int PLAY_BUTTON = 1;
	public const int QUIT_BUTTON = 3;
	
	public MenuQuitMatchConfirm () : base()
	{
		doesTransition = true;
	}
	
	public override void  LoadContent()
	{
		base.LoadContent();
		buttonManager = new ButtonPositionManager(this);
		buttonManager.setSpacing(0, PigMenu.buttonSpacing);
		buttonManager.DrawOffset().set(CalnoLioBase.GameWidth / 2, (CalnoLioBase.GameHeight/2) - 200);
		setButtonManager(buttonManager);
		
		playButton = new PigGameButton(this, "MENU_PAUSE_RESUME_GAME", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(PLAY_BUTTON), 0);
		quitButton = new PigGameButton(this, "MENU_PAUSE_EXIT_SESSION", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(QUIT_BUTTON), 0);

        // Each chain passes the other button for both neighbors, so up and down always move to the
        // other button.
        addButtonVerticalChain(playButton, quitButton, quitButton);
        addButtonVerticalChain(quitButton, playButton, playButton);
		SetBackButton(playButton);
		SetFirstButton(playButton);
	}
	
	public override void  resetMenu()
	{
		base.resetMenu();
		buttonManager.setWidth(BaseObj.GetCastGame<MidGame>().getWidth());
	}
    
	public override void  MenuUpdate(FrameTime frameTime)
	{
		base.MenuUpdate(frameTime);
	}
	
	public override void  MenuDraw()
	{
        base.MenuDraw();
	}

    /// <summary>
    /// called when menu button is clicked!.
    /// </summary>
	public override void  callFunction(ButtonActioner actioner)
	{
		switch (((GenericButtonActioner) actioner).functionIndex)
		{
			
		case PLAY_BUTTON: 
			MidGame.staticMidGame.SetPause(false);
			break;
			
		// Exit only sets the flag that requests leaving. Some other code must read it and end the
		// session.
		case QUIT_BUTTON: 
			MidGame.staticMidGame.SetPause(false);
			MidGame.SetReadyToExitCurrentSession(true);
            break;
        }
    }
}
