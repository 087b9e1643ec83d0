/*
 * Builds a row of four input picker buttons with a START MATCH button and a Back button, and links
 * arrow-key navigation between them by hand. LoadContent creates a MenuPickPigs child first, then
 * the buttons. The START MATCH button opens that child as a submenu through callFunction. The
 * picker indexes 1 to 4 reach the same switch but have no case there, so this menu does nothing
 * with them. resetMenu sets the position manager to the current game width each time the menu is
 * shown again.
 */
using UnityEngine;


public sealed class MenuPickPCInput : PigMenu 
{
	private PigGameButtonPicker pig1Button;
	private PigGameButtonPicker pig2Button;
	private PigGameButtonPicker pig3Button;
	private PigGameButtonPicker pig4Button;
	private PigGameButton goButton;
    private PigGameButton backButton;
	private MenuPickPigs pickPigsMenu;
	
	
	
	public MenuPickPCInput (): base()
	{
	}
	
	
	private const int PIG1_BUTTON = 1;
	private const int PIG2_BUTTON = 2;
	private const int PIG3_BUTTON = 3;
	private const int PIG4_BUTTON = 4; 
	private const int START_MATCH1_BUTTON = 5;
	public override void  LoadContent()
	{
		base.LoadContent();
		
		// The child is created and loaded once. Its parent is set before its LoadContent runs, and
		// this order matters: MenuPickPigs reads parentMenu during LoadContent to build its Back
		// button.
		pickPigsMenu = new MenuPickPigs();
		pickPigsMenu.setParentMenu(this);
		pickPigsMenu.LoadContent();
		
		buttonManager = new ButtonPositionManager(this);
		buttonManager.setSpacing(PigMenu.buttonSpacing, 0);
		buttonManager.DrawOffset().set(CalnoLioBase.GameWidth / 2 - (PigMenu.buttonSpacing * 2), CalnoLioBase.GameHeight / 2);
		buttonManager.alignment = ButtonPositionManager.ALIGN_CENTER;
		setButtonManager(buttonManager);
		
		float spacing = 300f;
		// xPos starts at -300. The pickers are placed at x = -300, 0, 300 and 600 relative to the
		// manager offset, and the last increment is never read.
		float xPos = - spacing * 2 + spacing;
		pig1Button = new PigGameButtonPicker(this, "Pick Input Player 1", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(PIG1_BUTTON), 0);
		pig1Button.DrawOffset(xPos, 0);
		xPos += spacing;
		pig2Button = new PigGameButtonPicker(this, "Pick Input Player 2", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(PIG2_BUTTON), 0);
		pig2Button.DrawOffset(xPos, 0);
		xPos += spacing;
		pig3Button = new PigGameButtonPicker(this, "Pick Input Player 3", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(PIG3_BUTTON), 0);
		pig3Button.DrawOffset(xPos, 0);
		xPos += spacing;
		pig4Button = new PigGameButtonPicker(this, "Pick Input Player 4", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(PIG4_BUTTON), 0);
		pig4Button.DrawOffset(xPos, 0);
		xPos += spacing;
		
		goButton = new PigGameButton(this, "START MATCH", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(START_MATCH1_BUTTON), 0);
		goButton.DrawOffset(0, 300);
		
		// The Back button's target is parentMenu as it is at this moment, so the parent must be
		// set before LoadContent for Back to lead anywhere.
		backButton = new PigGameButton(this, "Back", new FontDrawer(PigGameBase.spriteFont), new GoToMenuActioner(parentMenu), 0);
        backButton.DrawOffset(-300, -300);

        addButtonHorizontalChain(pig1Button, backButton, pig2Button);

        addButton(pig1Button);
        pig1Button.setNextButton(PigGameButton.NEXT_LEFT, backButton);
        // Pressing up from the first picker jumps to the fourth picker instead of staying in the
        // row.
        pig1Button.setNextButton(PigGameButton.NEXT_UP, pig4Button);
        pig1Button.setNextButton(PigGameButton.NEXT_RIGHT, pig2Button);

        addButtonHorizontalChain(pig2Button, pig1Button, pig3Button);
        addButtonHorizontalChain(pig3Button, pig2Button, pig4Button);
        addButtonHorizontalChain(pig4Button, pig3Button, pig1Button);
        // Down from the fourth picker goes to START MATCH. START MATCH leads left back to the
        // fourth picker and down around to the first.
        pig4Button.setNextButton(PigGameButton.NEXT_DOWN, goButton);

        addButton(goButton);
        goButton.setNextButton(PigGameButton.NEXT_LEFT, pig4Button);
        goButton.setNextButton(PigGameButton.NEXT_DOWN, pig1Button);

        addButton(backButton);

		backButton.setNextButton(PigGameButton.NEXT_DOWN, pig4Button);
        backButton.setNextButton(PigGameButton.NEXT_LEFT, pig1Button);
        SetBackButton(backButton);
        // Focus starts on START MATCH, not on a picker, so a player can confirm right away.
        SetFirstButton(goButton);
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
		// The cast expects a GenericButtonActioner. Index 5 is the only case handled here.
		switch (((GenericButtonActioner) actioner).functionIndex)
		{
				
			case START_MATCH1_BUTTON: 
				setSubMenu(pickPigsMenu);
				break;
			
		}
	}
}
