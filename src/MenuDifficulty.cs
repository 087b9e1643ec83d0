/*
 * Offers three skill levels and a back button; choosing a skill sets MidGame's skill level and
 * opens the pig selection submenu. LoadContent builds both child menus and the button column.
 * callFunction maps each skill button's index to a skill level from 0 to 2.
 */
using UnityEngine;


public sealed class MenuDifficulty : PigMenu
{
	private PigGameButton easyButton;
	private PigGameButton normalButton;
	private PigGameButton hardButton;
	private PigGameButton quitButton;
	private const int EASY_BUTTON = 1;
	private const int NORMAL_BUTTON = 2;
	private const int HARD_BUTTON = 3;
	private const int BACK_BUTTON = 4;
	private MenuPickPigs pickPigsMenu;
	private MenuPickPCInput pickPCInputMenu;

	public MenuDifficulty()
	{
		this.doesTransition = true;
	}

	public override void LoadContent()
	{
		base.LoadContent();

		pickPigsMenu = new MenuPickPigs();
		this.pickPigsMenu.setParentMenu(this);
		this.pickPigsMenu.LoadContent();

		pickPCInputMenu = new MenuPickPCInput();
		this.pickPCInputMenu.setParentMenu(this);
		this.pickPCInputMenu.LoadContent();

		this.buttonManager = new ButtonPositionManager(this);
		this.buttonManager.setSpacing(0f, PigMenu.buttonSpacing);
		// The column is centred horizontally, with its vertical offset 300 units less than half
		// the game height.
		this.buttonManager.DrawOffset().set((float)(CalnoLioBase.GameWidth / 2), (float)(CalnoLioBase.GameHeight / 2) - 300f);
		this.setButtonManager(this.buttonManager);

		this.easyButton = new PigGameButton(this, "CRUISIN' - Starter Skill", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(EASY_BUTTON));
		this.normalButton = new PigGameButton(this, "MOVIN' - Adept Skill", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(NORMAL_BUTTON));
		this.hardButton = new PigGameButton(this, "BLAZIN' - Master Skill", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(HARD_BUTTON));
		// parentMenu is read when LoadContent runs and passed to the back button's actioner.
		this.quitButton = new PigGameButton(this, "Back", new FontDrawer(PigGameBase.spriteFont), new GoToMenuActioner(this.parentMenu));
		// Each call gives a button and its two neighbours; the chain wraps, so Back and the easy
		// button lead to each other.
		this.addButtonVerticalChain(this.easyButton, this.quitButton, this.normalButton);
		this.addButtonVerticalChain(this.normalButton, this.easyButton, this.hardButton);
		this.addButtonVerticalChain(this.hardButton, this.normalButton, this.quitButton);
		this.addButtonVerticalChain(this.quitButton, this.hardButton, this.easyButton);
		this.SetBackButton(this.quitButton);
		this.SetFirstButton(this.easyButton);
	}

	public override void resetMenu()
	{
		base.resetMenu();
		// The button width is refreshed from the game width on every reset.
		this.buttonManager.setWidth(BaseObj.GetCastGame<MidGame>().getWidth());
	}

	public override void MenuUpdate(FrameTime frameTime)
	{
		base.MenuUpdate(frameTime);
	}

	public override void MenuDraw()
	{
		base.MenuDraw();
	}

	public override void callFunction(ButtonActioner actioner)
	{
		int functionIndex = ((GenericButtonActioner)actioner).functionIndex;
		// Only the three skill indices set a level and open the submenu; any other index does
		// nothing.
		bool skillChosen = false;
		switch (functionIndex)
		{
		case EASY_BUTTON:
			// Easy, normal and hard map to skill levels 0, 1 and 2.
			MidGame.staticMidGame.SkillLevel(0);
			skillChosen = true;
			break;
		case NORMAL_BUTTON:
			MidGame.staticMidGame.SkillLevel(1);
			skillChosen = true;
			break;
		case HARD_BUTTON:
			MidGame.staticMidGame.SkillLevel(2);
			skillChosen = true;
			break;
		}
		if (skillChosen)
		{
			setSubMenu(this.pickPigsMenu);
		}
	}
}
