/*
 * Lets the player pick which powerup is active. Seven powerup buttons show each powerup's stored
 * count, a none button clears the choice, and a back button is placed apart from the list. The
 * choice is kept in the static activePowerup, so it outlives this menu instance, and MenuDraw
 * writes it below three warning lines. Each change rebuilds the buttons through ResetButtons, so
 * names and counts stay current.
 */
using UnityEngine;

public sealed class MenuInventory : PigMenu
{
	public MenuInventory() : base()
	{
		drawRunningGame = true;
		updateGame = true;
		doesTransition = true;
		drawBackgroundSprite = false;
		centerBox = PigGameExpandBack.BOX_TYPE.PINK;
		centerBoxAutoPos = false;
	}

	public override void SetState(int newState)
	{
		base.SetState (newState);

		switch (currentState)
		{
			case STATE_MENU_DEAD:
				MidGame.backAreaPink.SetTargetPos(CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f);
				MidGame.backAreaPink.SetTargetSize(CalnoLioBase.GameWidth * 1.0f, CalnoLioBase.GameHeight * 1.0f);
				break;
			case STATE_UPDATE:
				break;
		}
	}


	
	public override void LoadContent()
	{
		base.LoadContent();
		
		buttonManager = new ButtonPositionManager(this);
		buttonManager.setSpacing(0,PigMenu.buttonSpacing);
		buttonManager.DrawOffset().set(CalnoLioBase.GameWidth / 2, CalnoLioBase.GameHeight / 2 - 400);
		setButtonManager(buttonManager);
		
		powerupArt = new PowerupBase();
		powerupArt.LoadContent();
		float scale = 4.0f;
		powerupArt.Scale(scale);
		for(int i = 0; i < powerupButtons.Length; i++)
		{
			// Button i gets function index i and animation i from powerupArt, so powerupNames,
			// anims and powerupButtons must line up index for index.
			powerupButtons[i] = new PigGameButton(this, PowerupBase.powerupNames[i], new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(i), 0);
			powerupButtons[i].buttonAnim = powerupArt.anims[i];
			powerupButtons[i].buttonAnimScale = scale;
		}
		
		// Its index, 7, equals powerupButtons.Length, which callFunction reads as clearing the
		// choice.
		noneActivator = new PigGameButton(this, "No Powerup", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(7), 0);
		noneActivator.buttonAnim = null;
		noneActivator.buttonAnimScale = scale;
		quitButton = new PigGameButton(this, "Back", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(QUIT_BUTTON), 0);

		SetState(MenuBase.STATE_UPDATE);
		backSprite.SetColor(0,0,0,0.5f);
	}
	
	
	private void ResetButtons()
	{
		buttonList.Clear();
		buttonManager.reset();
		// Each button is forced to 580 wide so the column lines up. Its name is the powerup name
		// followed by a space and the current count.
		float longestButtonWidth = 580.0f;

		for(int i = 0; i < powerupButtons.Length; i++)
		{
			addButton(powerupButtons[i]);
			powerupButtons[i].setName(PowerupBase.powerupNames[i] + " " + MidGame.playerProgress.powerupCount[i]);
			powerupButtons[i].SetForceSize(longestButtonWidth, 1.0f);
		}
		
		addButton(noneActivator);
		noneActivator.setName("MENU_POWERUPS_NONE");
		noneActivator.SetForceSize(longestButtonWidth, 1.0f);

		// Button 4 is usable only for the two goal types tested here; for any other goal type it
		// is greyed out.
		if(MidGame.GetCurrentGameMode().goalType == LevelObj.GOAL_ALL_BALLS_HEALTH
			|| MidGame.GetCurrentGameMode().goalType == (int)GoalType.Charge_Touch_Button)
		{
			powerupButtons[4].greyedOut = false;
		}
		else
		{
			powerupButtons[4].greyedOut = true;
		}

		LinkAllButtonsVertically();
		// Quit joins buttonList, but is removed from the position manager. It sits at 80% width
		// and 90% height instead of in the column, and it is added only after
		// LinkAllButtonsVertically has run.
		addButton(quitButton);
		buttonManager.removeButton(quitButton);
		quitButton.DrawOffset().set(CalnoLioBase.GameWidth * 0.8f, CalnoLioBase.GameHeight * 0.9f);
		SetBackButton(quitButton);
		
		// Quit and the none button are linked through left and right, and every powerup button's
		// right leads to quit.
		ConnectTwoButtons(quitButton, noneActivator, ButtonBase.NEXT_LEFT, ButtonBase.NEXT_RIGHT);
		for(int i = 0; i< powerupButtons.Length; i++)
		{
			powerupButtons[i].setNextButton(ButtonBase.NEXT_RIGHT, quitButton);
		}
	}
	
	
	public override void resetMenu()
	{
		base.resetMenu();
		ResetButtons();
		SnapToFirstButton();
		// Hides the shared pink back area and shrinks it to half the screen, centered; the dead
		// state in SetState targets it back to full screen.
		MidGame.backAreaPink.SetAlpha(0.0f);
		MidGame.backAreaPink.DrawOffset(CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f);
		MidGame.backAreaPink.setSize(CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f);
		
		SetState(MenuBase.STATE_UPDATE);
	}
	
	
	public override void MenuUpdate(FrameTime frameTime)
	{
		base.MenuUpdate(frameTime);
	}
	
	
	public override void MenuDraw()
	{
		base.MenuDraw();
		
		// Three warning lines are drawn at y 170, 220 and 270, then the status line at 330. Each
		// is centered on x = screen center + 600.
		float ofsY = 170.0f;
		float ofsX = 600.0f;
		float sepY = 50.0f;
		

		PigGameBase.fontDrawer.scale.set(1.0f);
		PigGameBase.fontDrawer.color = new Color(255, 255, 255, 255);
		PigGameBase.fontDrawer.Clear();
		PigGameBase.fontDrawer.scale.set(0.8f);
		PigGameBase.fontDrawer.AppendLocal("MENU_POWERUPS_CAREFUL1");
		PigGameBase.fontDrawer.drawString(ofsX + CalnoLioBase.GameWidth / 2 - PigGameBase.fontDrawer.getWidth() * 0.5f, ofsY, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 1, 1, 1, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 3, 12);
		ofsY += sepY;
		PigGameBase.fontDrawer.Clear();
		PigGameBase.fontDrawer.AppendLocal("MENU_POWERUPS_CAREFUL2");
		PigGameBase.fontDrawer.drawString(ofsX + CalnoLioBase.GameWidth / 2 - PigGameBase.fontDrawer.getWidth() * 0.5f, ofsY);
		ofsY += sepY;
		PigGameBase.fontDrawer.Clear();
		PigGameBase.fontDrawer.AppendLocal("MENU_POWERUPS_CAREFUL3");
		PigGameBase.fontDrawer.drawString(ofsX + CalnoLioBase.GameWidth / 2 - PigGameBase.fontDrawer.getWidth() * 0.5f, ofsY);
		ofsY += sepY;

		if (activePowerup != -1)
		{
			PigGameBase.fontDrawer.Clear();
			PigGameBase.fontDrawer.AppendLocal("LEVEL_START_ACTIVE_POWERUP");
			PigGameBase.fontDrawer.AppendLocal(PowerupBase.powerupNames[activePowerup]);
			PigGameBase.fontDrawer.SetColor(0.2f, 0.0f, 0.0f);
			PigGameBase.fontDrawer.drawString(ofsX + CalnoLioBase.GameWidth / 2 - PigGameBase.fontDrawer.getWidth() * 0.5f, ofsY + 10.0f);
		}
		else
		{
			PigGameBase.fontDrawer.Clear();
			PigGameBase.fontDrawer.AppendLocal("LEVEL_START_ACTIVE_NONE");
			PigGameBase.fontDrawer.SetColor(0.2f, 0.0f, 0.0f);
			PigGameBase.fontDrawer.drawString(ofsX + CalnoLioBase.GameWidth / 2 - PigGameBase.fontDrawer.getWidth() * 0.5f, ofsY + 10.0f);
		}
	}
	
	public override void Update(FrameTime frameTime)
	{
		base.Update(frameTime);
		
		switch (currentState)
		{
			case STATE_DONE:
				// Once done, the menu returns to the update state after currentStateTime passes
				// 1000.
				if(currentStateTime > 1000.0f)
				{
					SetState(MenuBase.STATE_UPDATE);
				}
				break;
		}
	}
	
	
	public override void callFunction(ButtonActioner actioner)
	{
		int functionNumber = ((GenericButtonActioner)actioner).functionIndex;

		if(functionNumber >= 0 && functionNumber < powerupButtons.Length)
		{
			// A powerup is selected only if its stored count is above 0; otherwise the press
			// changes nothing.
			if(MidGame.playerProgress.PowerupCountGet(functionNumber) > 0)
			{
				activePowerup = functionNumber;
				ResetButtons();
			}
		}
		else if(functionNumber == powerupButtons.Length)
		{
			activePowerup = -1;
			ResetButtons();
		}

		if (functionNumber == QUIT_BUTTON)
		{
			if (parentMenu != null)
			{
				parentMenu.setSubMenu(parentMenu);
			}
		}
	}
	public const int POWERUP_BUTTON = 0;
	public const int QUIT_BUTTON = 21;
	public const int STATE_BOUGHT_TIME =  22;
	private PigGameButton[] powerupButtons = new PigGameButton[7];
	private PigGameButton noneActivator;
	private PigGameButton quitButton;
	private PowerupBase powerupArt;
	/// <summary>
	/// -1 means no powerup is selected; any other value is an index into powerupButtons and
	/// powerupNames.
	/// </summary>
	public static int activePowerup = -1;
}
