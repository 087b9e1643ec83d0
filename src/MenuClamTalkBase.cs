/// <summary>
/// Holds talk menu state constants, a talk box and the current exchange, and keeps the running game
/// drawn and updated under the menu. TalkingReally returns true in the level state, or in the talk
/// state while an exchange is set, and false otherwise.
/// </summary>
public sealed class MenuClamTalkBase : PigMenu
{
    public const int STATES_START = 0;
    public const int STATES_TALK = 1;
    public const int STATES_PLAY = 2;
    public const int STATES_PASS = 3;
    public const int STATES_LEVEL = 4;


    protected PigGameTalkBox talkBox;

    protected TalkingExchange[] activeExchange;
    protected int exchangeSubCount;

	public Vec2 talkingCameraOfs = new Vec2(0);

	public MenuClamTalkBase()
		: base()
    {
        drawRunningGame = true;
        drawBackgroundSprite = false;

        updateGame = true;
    }

    public override void resetMenu()
    {
        base.resetMenu();
            
    }

	public override void MenuUpdate(FrameTime frameTime)
	{
		base.MenuUpdate(frameTime);

    }


    public bool TalkingReally()
    {
        if(currentState == STATES_LEVEL)
        {
            return true;
        }
        if(currentState == STATES_TALK && activeExchange != null)
        {
            return true;
        }
        return false;
    }

    public void ActivateTalkMenu()
    {
    }

    public override void MenuDraw()
    {
        base.MenuDraw();
    }
}
