/*
 * Offers, over the still-running game, a trade of collected yellow balls for extra level goal
 * time. LoadContent builds a buy button and a back button and then enters STATE_ON. callFunction
 * handles the presses, and a successful purchase moves the menu to STATE_BOUGHT_TIME, which Update
 * turns back into STATE_ON once currentStateTime passes 1000. MenuDraw reads the current goal time
 * and the ball total on every frame, so both show a purchase at once.
 */
using UnityEngine;
using Rewired;

public sealed class MenuRetryPurchaseTime : PigMenu
{
    private PigGameButton buyButton;
    private PigGameButton quitButton;
    private const int BUY_BUTTON = 2;
    private const int QUIT_BUTTON = 5;
    private const int STATE_ON = 0;
    private const int STATE_BOUGHT_TIME = 1;
    /// <summary>
    /// Price in balls of one purchase. The buy button's label is built from this value once, in
    /// LoadContent.
    /// </summary>
    private int ballsPurchaseCount = 50;
    /// <summary>
    /// Goal time added by one purchase; the button label calls it seconds.
    /// </summary>
    private int timeAddSmall = 5;
    public MenuRetryPurchaseTime()
        : base()
    {
        drawRunningGame = true;
        drawBackgroundSprite = true;
        updateGame = true;
    }

    /// <summary>
    /// Both states rebuild the same two-button list, with buy as the first button and back as the
    /// back action; only Update treats the two states differently.
    /// </summary>
    public override void SetState(int newState)
    {
        currentState = newState;
        currentStateTime = 0;
        switch (currentState)
        {
            case STATE_ON:
                resetButtonList();
                addButton(buyButton);
                addButton(quitButton);
                LinkAllButtonsVertically();
                SetBackButton(quitButton);
                SetFirstButton(buyButton);
                break;
            case STATE_BOUGHT_TIME:

                resetButtonList();
                addButton(buyButton);
                addButton(quitButton);
                LinkAllButtonsVertically();
                SetBackButton(quitButton);
                SetFirstButton(buyButton);

                break;
        }
    }

    public override void LoadContent()
    {
        base.LoadContent();
        buttonManager = new ButtonPositionManager(this);
        buttonManager.setSpacing(0, PigMenu.buttonSpacing);
        // Centres the button column horizontally and places it 200 above the vertical middle of
        // the screen.
        buttonManager.DrawOffset().set(CalnoLioBase.GameWidth / 2, CalnoLioBase.GameHeight / 2 - 200);
        setButtonManager(buttonManager);
        buyButton = new PigGameButton(this, "Buy " + timeAddSmall + " Sec for " + ballsPurchaseCount + " Balls", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(BUY_BUTTON), 0);
        quitButton = new PigGameButton(this, "Back", new FontDrawer(PigGameBase.spriteFont), new GenericButtonActioner(QUIT_BUTTON), 0);
        SetState(STATE_ON);
        backSprite.SetColor(0f, 0f, 0f, 0.5f);
    }
    


    public override void resetMenu()
    {
        buttonManager.setWidth(BaseObj.GetCastGame<MidGame>().getWidth());
        SetState(STATE_ON);

        base.resetMenu();
    }

    public override void MenuDraw()
    {
        base.MenuDraw();
        PigGameBase.fontDrawer.scale.set(1.0f);
        PigGameBase.fontDrawer.color = new Color(255f, 255f, 255f, 255f);
        float drawy = 150;

        PigGameBase.fontDrawer.Clear();
        PigGameBase.fontDrawer.AppendFormatLocal("Current Time: {0}", MidGame.GetCurrentGameMode().getLevelGoalTime());
        // Subtracting half the measured text width centres the line on the screen.
        PigGameBase.fontDrawer.drawString(CalnoLioBase.GameWidth / 2 - (PigGameBase.fontDrawer.getWidth()) * 0.5f, drawy);

        PigGameBase.fontDrawer.color = new Color(PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, 255f);
        PigGameBase.fontDrawer.Clear();
        PigGameBase.fontDrawer.AppendFormatLocal("Balls: {0}", MidGame.playerProgress.YellowBallCountAll());
        // This line is centred on a fixed x of 450 rather than on the screen middle.
        PigGameBase.fontDrawer.drawString(450 - (PigGameBase.fontDrawer.getWidth()) * 0.5f, drawy);
    }

    public override void Update(FrameTime frameTime)
    {
        base.Update(frameTime);
        switch (currentState)
        {
            case STATE_ON:
                break;
            case STATE_BOUGHT_TIME:
                // SetState sets currentStateTime to 0 on entry, so this counts from the moment of
                // purchase.
                if (currentStateTime > 1000)
                {
                    SetState(STATE_ON);
                }
                break;
        }
    }

    public override void callFunction(ButtonActioner actioner)
    {
        switch (((GenericButtonActioner)actioner).functionIndex)
        {
            case BUY_BUTTON:
                // A press does nothing while the player holds fewer balls than the price. With
                // exactly 50 the purchase goes through and leaves 0.
                if (MidGame.playerProgress.YellowBallCountAll() >= ballsPurchaseCount)
                {
                    MidGame.GetCurrentGameMode().addLevelGoalTimeTransient(timeAddSmall);
                    MidGame.playerProgress.YellowBallCountSubtractAll(ballsPurchaseCount);
                    // Stores the goal time after the addition; for example, a goal of 60 becomes
                    // 65, and 65 is copied into MidGame.
                    MidGame.gameModeLevelGoalTime = MidGame.GetCurrentGameMode().getLevelGoalTime();
                    SetState(STATE_BOUGHT_TIME);
                }
                break;
            case QUIT_BUTTON:
                // Back only asks the parent menu to reset; with no parent, the press does nothing.
                if (parentMenu != null)
                {
                    parentMenu.resetMenu();
                }
                break;
        }
    }
}
