/*
 * Shows a one-speaker dialogue without heads from a single shared instance. StaticLoad creates and
 * loads that instance once. StartNewTalkExchange makes it the current menu, shows the first entry
 * of the given exchange array under a title, and builds a single done button. Each done press
 * reveals or advances the text. After the last entry it clears the current menu and tells the map
 * player the talk has finished.
 */
using Rewired;

public sealed class MenuCharTalkNoFace : PigMenu
{
    PigGameButton doneButton;
    PigGameTalkBox talkBox;

    private const int DONE_BUTTON = 12;
	public static MenuCharTalkNoFace thisMenu;

    TalkingExchange[] talkExchangeArray;
    int talkIndex;

    bool quickSkipActive = false;

    public MenuCharTalkNoFace()
		: base()
    {
        drawRunningGame = true;
        drawBackgroundSprite = false;
    }

	/// <summary>
	/// Later calls reuse the existing instance, so LoadContent runs only once.
	/// </summary>
	public static void StaticLoad()
	{
		if (thisMenu == null)
		{
			thisMenu = new MenuCharTalkNoFace();
			thisMenu.LoadContent();
		}
	}

	public override void LoadContent()
	{
		base.LoadContent();

        buttonManager = new ButtonPositionManager(this);
        buttonManager.setSpacing(0, buttonSpacing);
		buttonManager.DrawOffset().set(CalnoLioBase.GameWidth * 0.8f, CalnoLioBase.GameHeight / 2 + 200);

        setButtonManager(buttonManager);

        doneButton = new PigGameButton(this, "WIN_SCREEN_NEXT_BUTTON", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(DONE_BUTTON, 0), 0);

        jz = doneButton;

        // The talk box shares DONE_BUTTON with the button, so activating the box advances the text
        // too.
        talkBox = new PigGameTalkBox(this, "button_talk", new FontDrawer(MidGame.talkFont), new GenericButtonActioner(DONE_BUTTON, 0), 0);
        talkBox.updatePosition();

        doneButton.SetActivateSound(-1);

        startButtonSelects = false;
    }

    /// <summary>
    /// The array must hold at least one entry, because entry 0 is read at once. The box keeps its
    /// current title.
    /// </summary>
    void FindNewMessage(TalkingExchange[] newTalkExchangeArray)
    {
        talkExchangeArray = newTalkExchangeArray;
        talkIndex = 0;
        talkBox.setName(talkExchangeArray[talkIndex].displayText, 0, talkBox.GetTitleName());
    }

    /// <summary>
    /// quickSkipActive is reset so each new exchange starts revealing text normally.
    /// </summary>
    public void StartNewTalkExchange(TalkingExchange[] newTalkExchangeArray, string newTitleName)
    {
        quickSkipActive = false;
        if (MidGame.staticMidGame.getCurrentMenu() != this)
        {
            MidGame.staticMidGame.setCurrentMenu(this);
        }
        FindNewMessage(newTalkExchangeArray);
        buttonManager.DrawOffset().set(CalnoLioBase.GameWidth * 0.8f, CalnoLioBase.GameHeight * 0.8f);
        buttonList.Clear();
        buttonManager.reset();

        buttonList.Add(doneButton);
        if (buttonManager != null) { buttonManager.addButton(doneButton); }
        talkBox.SetTitleName(newTitleName);

        SnapToFirstButton();

        DoStartup();
    }

    public override void resetMenu()
    {
        base.resetMenu();

        centerBox = PigGameExpandBack.BOX_TYPE.NONE;

        drawBackgroundSprite = false;

        MidGame.backAreaPink.SetAlpha(0);
        MidGame.backAreaYellow.SetAlpha(0);
        MidGame.backAreaPink.SetTargetAlpha(0);
        MidGame.backAreaYellow.SetTargetAlpha(0);

        buttonManager.setWidth(BaseObj.GetCastGame<MidGame>().getWidth());
    }

	public override void MenuUpdate(FrameTime frameTime)
	{
        base.MenuUpdate(frameTime);

        talkBox.DrawOffset(CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.65f);
        talkBox.Update(frameTime);
    }

    public override void MenuDrawBackground()
    {
        if (drawBackgroundSprite)
        {
            backSprite.color.r = 0;
            backSprite.color.g = 0;
            backSprite.color.b = 0;
            backSprite.color.a = 0.7f;
            backSprite.Draw();
            backSprite.color.a = 1;
        }
    }

    public override void MenuDraw()
    {
        talkBox.Draw();
        base.MenuDraw();
    }

    public override void callFunction(ButtonActioner actioner)
    {
        switch (((GenericButtonActioner)actioner).functionIndex)
        {
            case (DONE_BUTTON):
                // Once the last entry has cleared the current menu, further done presses are
                // ignored.
                if (MidGame.staticMidGame.getCurrentMenu() == this)
                {
                    if (talkBox.ShowingFullMessage() || quickSkipActive)
                    {
                        talkIndex++;
                        if (talkIndex >= talkExchangeArray.Length)
                        {
                            // Clamps the index to the last entry, so talkIndex stays a valid
                            // position even after the array has been run past.
                            talkIndex = talkExchangeArray.Length - 1;
                            MidGame.staticMidGame.setCurrentMenu(null);
                            MidGame.staticMidGame.mapPlayerNew.PlayerTalkFinished();
                        }
                        else
                        {
                            talkBox.setName(talkExchangeArray[talkIndex].displayText);
                        }
                        if (quickSkipActive)
                        {
                            talkBox.SkipTalkProgression();
                        }
                    }
                    else if (!talkBox.ShowingFullMessage() && !quickSkipActive)
                    {
                        quickSkipActive = true;
                        talkBox.SkipTalkProgression();
                    }
                }
                break;
        }
    }
}
