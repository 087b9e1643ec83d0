/*
 * Lets the player choose how many of the four player slots are controlled by people. Each button's
 * function index is also the number of players. Choosing N first marks all four players as
 * CPU-controlled, then gives the first N back to human control with a one-to-one controller remap,
 * and finally starts the HUD for N players. The layout matches the input picker: four buttons at x
 * -300 to 600 and Back below them at y 300. The parent must be set before LoadContent because the
 * Back button reads parentMenu then.
 */
using UnityEngine;

public sealed class MenuPickPigs : PigMenu 
{
	private PigGameButtonPicker pig1Button;
	private PigGameButtonPicker pig2Button;
	private PigGameButtonPicker pig3Button;
	private PigGameButtonPicker pig4Button;
	private PigGameButton backButton;
	
	
	
	public MenuPickPigs (): base()
	{
	}
	
	
	private const int PIG1_BUTTON = 1;
	private const int PIG2_BUTTON = 2;
	private const int PIG3_BUTTON = 3;
	private const int PIG4_BUTTON = 4;
	public override void  LoadContent()
	{
		base.LoadContent();
		buttonManager = new ButtonPositionManager(this);
		buttonManager.setSpacing(PigMenu.buttonSpacing, 0);
		buttonManager.DrawOffset().set(CalnoLioBase.GameWidth / 2 - (PigMenu.buttonSpacing * 2), CalnoLioBase.GameHeight / 2);
		buttonManager.alignment = ButtonPositionManager.ALIGN_CENTER;
		setButtonManager(buttonManager);
		
		float spacing = 300f;
		float xPos = - spacing * 2 + spacing;
		pig1Button = new PigGameButtonPicker(this, "1 PLAYER ", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(PIG1_BUTTON), 0);
		pig1Button.DrawOffset(xPos, 0);
		xPos += spacing;
		pig2Button = new PigGameButtonPicker(this, "2 PLAYERS", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(PIG2_BUTTON), 0);
		pig2Button.DrawOffset(xPos, 0);
		xPos += spacing;
		pig3Button = new PigGameButtonPicker(this, "3 PLAYERS", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(PIG3_BUTTON), 0);
		pig3Button.DrawOffset(xPos, 0);
		xPos += spacing;
		pig4Button = new PigGameButtonPicker(this, "4 PLAYERS", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(PIG4_BUTTON), 0);
		pig4Button.DrawOffset(xPos, 0);
		xPos += spacing;

        // The value of parentMenu is read here, at load time, and not when Back is pressed.
        backButton = new PigGameButton(this, "Back", new FontDrawer(PigGameBase.spriteFont), new GoToMenuActioner(parentMenu), 0);
        backButton.DrawOffset(0, 300);

        addButtonHorizontalChain(pig1Button, backButton, pig2Button);

        addButton(pig1Button);
        pig1Button.setNextButton(PigGameButton.NEXT_LEFT, backButton);
        // Up from the first option goes to the fourth option.
        pig1Button.setNextButton(PigGameButton.NEXT_UP, pig4Button);
        pig1Button.setNextButton(PigGameButton.NEXT_RIGHT, pig2Button);

        addButtonHorizontalChain(pig2Button, pig1Button, pig3Button);
		addButtonHorizontalChain(pig3Button, pig2Button, pig4Button);
		addButtonHorizontalChain(pig4Button, pig3Button, pig1Button);
		addButton(backButton);

		// From Back, down goes to 4 PLAYERS and left goes to 1 PLAYER.
		backButton.setNextButton(PigGameButton.NEXT_DOWN, pig4Button);
		backButton.setNextButton(PigGameButton.NEXT_LEFT, pig1Button);
        SetBackButton(backButton);
        // Focus starts on the 1 PLAYER option.
        SetFirstButton(pig1Button);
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
	
	public override void  callFunction(ButtonActioner actioner)
	{
		// The function index is used as the player count. For example, the "3 PLAYERS" button
		// carries 3.
		int actionIndex = ((GenericButtonActioner) actioner).functionIndex;
		// Every slot is reset to CPU first, so a slot that was human in an earlier choice does not
		// stay human. This loop needs playerList to hold at least four entries.
		for (int i = 0; i < 4; i++)
		{
			MidGame.staticMidGame.playerList[i].SetCPUControlled(true);
		}
		// Example with actionIndex 2: for i = 0 and 1, remap[i] = i and the player is human.
		// Players 2 and 3 stay CPU, and remap entries from index 2 up are left as they were.
		for (int i = 0; i < actionIndex; i++)
		{
            MidGame.staticMidGame.pigControllerRemap[i] = i;
			MidGame.staticMidGame.playerList[i].SetCPUControlled(false);
		}
		// The HUD gets the same count that decided how many slots are human.
		MidGame.hudObj.StartPlayers(actionIndex);
	}
}
