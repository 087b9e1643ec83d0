/*
 * A retry menu offering Play Now, an optional Add Extra Time, and Back. connectButtons rebuilds
 * the list on every reset and adds Add Extra Time only when the current level's goal type is
 * GOAL_GET_CURRENCY_RETRY_PURCHASE. Add Extra Time opens a MenuRetryPurchaseTime child through
 * GoToMenuActioner. Play Now restarts the level, and Back resets the parent menu. While no submenu
 * is open, the menu also draws the current goal time and the yellow ball count.
 */
using UnityEngine;

public sealed class MenuRetryPurchaseCheck : PigMenu 
{
	private PigGameButton playButton;
	private PigGameButton buyButton;
	private PigGameButton quitButton;

    private const int PLAY_BUTTON = 1;
    private const int BUY_BUTTON = 2;
    private const int QUIT_BUTTON = 3;

    private PigMenu menuRetryBuyReal;

    public MenuRetryPurchaseCheck() : base()
	{
        drawRunningGame = true;
        drawBackgroundSprite = true;
        updateGame = true;
	}
	
    public override void  LoadContent()
	{
		base.LoadContent();
        buttonManager = new ButtonPositionManager(this);
		buttonManager.setSpacing(0, PigMenu.buttonSpacing);
		buttonManager.DrawOffset().set((CalnoLioBase.GameWidth / 2), (CalnoLioBase.GameHeight / 2) - 100f);
		setButtonManager(buttonManager);

        menuRetryBuyReal = new MenuRetryPurchaseTime();
        menuRetryBuyReal.LoadContent();
        menuRetryBuyReal.setParentMenu(this);

        playButton = new PigGameButton(this, "Play Now", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(PLAY_BUTTON), 0);
        buyButton = new PigGameButton(this, "Add Extra Time", new FontDrawer(PigGameBase.spriteFont), new GoToMenuActioner(menuRetryBuyReal), 0);
        quitButton = new PigGameButton(this, "Back", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(QUIT_BUTTON), 0);
		
		// The back sprite is black at half opacity.
		backSprite.SetColor(.0f, 0, 0, 0.5f);

		addButton(playButton);
        addButton(buyButton);
		addButton(quitButton);

		LinkAllButtonsVertically();
	}
	
    public void connectButtons()
    {
        buttonList.Clear();
        buttonManager.reset();
        buttonManager.setWidth(BaseObj.GetCastGame<MidGame>().getWidth());
		
        addButton(playButton);

        // If the level or its game mode is null, the buy button is simply left out.
        if (MidGame.CurrentLevel() != null
            && MidGame.CurrentLevel().gameMode != null
            && MidGame.CurrentLevel().gameMode.goalType == GameMode.GOAL_GET_CURRENCY_RETRY_PURCHASE)
        {
            addButton(buyButton);
        }

        addButton(quitButton);
        SetBackButton(quitButton);
        // Play Now gets focus and Back is the back action, whether or not the buy button is
        // present.
        SetFirstButton(playButton);
        // The buttons are linked after they are added, so with two or three buttons the vertical
        // navigation follows the list as it stands now.
        LinkAllButtonsVertically();
        setCurrentButton(null);
    }

    public override void  resetMenu()
	{
        // The list is rebuilt before base.resetMenu runs, so the base reset works on the current
        // set of buttons.
        connectButtons();
		base.resetMenu();
	}

	public override void  MenuDraw()
	{
		base.MenuDraw();

        // The stats are drawn only when no submenu is open.
        if (currentSubMenu == null)
        {
            PigGameBase.fontDrawer.scale.set(1);
            PigGameBase.fontDrawer.color = new Color(255, 255, 255, 255);
            float yPos = 150f;

            PigGameBase.fontDrawer.Clear();
            PigGameBase.fontDrawer.AppendFormatLocal("Current Time: {0}", MidGame.GetCurrentGameMode().getLevelGoalTime());
            // The time is centered on half the game width by subtracting half of the measured text
            // width. The ball count is centered on x = 350 in the same way.
            PigGameBase.fontDrawer.drawString(CalnoLioBase.GameWidth / 2 - PigGameBase.fontDrawer.getWidth() * 0.5f, yPos);

            PigGameBase.fontDrawer.color = new Color(PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, 255);

            PigGameBase.fontDrawer.Clear();
            PigGameBase.fontDrawer.AppendFormatLocal("Balls: {0}", MidGame.playerProgress.YellowBallCountAll());
            PigGameBase.fontDrawer.drawString(350f - PigGameBase.fontDrawer.getWidth() * 0.5f, yPos);
        }
    }

	
	public override void  callFunction(ButtonActioner actioner)
	{
		switch (((GenericButtonActioner) actioner).functionIndex)
		{
			case PLAY_BUTTON: 
				RestartCurrentLevel();
				break;
			
			case QUIT_BUTTON: 
				// Back does not close this menu itself. It resets the parent and does nothing if
				// there is no parent.
				if (parentMenu != null)
                    parentMenu.resetMenu();
                break;
		}
	}
}
