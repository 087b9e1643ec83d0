/// <summary>
/// Shows a single hammer-icon "EDIT" button near the lower-left corner over the running game. Focus
/// is worked out by hand each frame by testing the cursor, converted to editor screen coordinates,
/// against the button. A left-mouse release while the button has focus, or a pause press once the
/// state has run longer than 250, activates the button, and callFunction then calls LevelBeat.
/// </summary>
public sealed class MenuEditInGame : PigMenu
{

	private EditorButtonSimple editButton;

	public const int EDIT_BUTTON = 1;

	public MenuEditInGame()
	{
		drawRunningGame = true;
		doesTransition = false;
		centerBox = PigGameExpandBack.BOX_TYPE.NONE;
		drawBackgroundSprite = false;
	}
	public override void LoadContent()
	{
		base.LoadContent();
		buttonManager = new ButtonPositionManager(this);
		buttonManager.DrawOffset().set(150f, (float)CalnoLioBase.GameHeight - 150f);
		setButtonManager(buttonManager);
		editButton = new EditorButtonSimple(PigGameBase.mainSpriteImage, this, "EDIT", new FontDrawer(MidGame.talkFont), new GenericButtonActioner(EDIT_BUTTON, 0), 0, UnityEngine.KeyCode.None, -1);
		editButton.buttonGraphic = new SpriteObj(PigGameButton.defaultBackTexture, "editor hammer");
		editButton.buttonGraphic.origin.set(0.5f, 0.7f);
		editButton.buttonGraphic.Scale(1f, 1f);
		editButton.SetTextOffset(0f, 30f);
		editButton.SetGraphicsOffset(0f, 0f);
		editButton.SetForceSize(50f, 50f);
		ConnectButtons();
		startButtonSelects = false;
	}
	public override void SetState(int newState)
	{
		base.SetState(newState);
		if (currentState == STATE_SHUTDOWN)
		{
			centerBox = PigGameExpandBack.BOX_TYPE.NONE;
		}
	}
	/// <summary>
	/// The button is left out of the list when captureVideoSpecial is set. First, back and current
	/// buttons are all cleared, so nothing starts selected.
	/// </summary>
	private void ConnectButtons()
	{
		buttonList.Clear();
		buttonManager.reset();
		if (!MidGame.captureVideoSpecial)
		{
			addButton(editButton);
		}
		SetFirstButton(null);
		SetBackButton(null);
		setCurrentButton(null);
	}

	public override void resetMenu()
	{
		// Buttons are rebuilt before the base reset runs.
		ConnectButtons();
		base.resetMenu();
	}

	private void CheckButtonFocus()
	{
		MenuBase.setCursorPositionExternal(InputUpdater.getX(), InputUpdater.getY());
		PigGameObj.PrepScrapDrawVecs_MouseToScreenPosEditor(MenuBase.cursor.Pos());
		if (editButton.cursorInside(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y))
		{
			editButton.onCursorEnter();
		}
		else
		{
			editButton.onCursorExit();
		}
	}

	public override void MenuUpdate(FrameTime frameTime)
	{
		// The base menu update runs only when the main player is not on a pad.
		if (!MidGame.MainPlayerUsingPadInput())
		{
			base.MenuUpdate(frameTime);
		}
		CheckButtonFocus();
		if (UnityEngine.Input.GetMouseButtonUp(0))
		{
			if (editButton.HasFocus())
			{
				editButton.getButtonActioner().activate();
			}
		}
		else if (MidGame.staticMidGame.ButtonPauseWasPressed() && currentStateTime > 250f)
		{
			editButton.getButtonActioner().activate();
		}
	}

	public override void callFunction(ButtonActioner actioner)
	{
		if (((GenericButtonActioner)actioner).functionIndex == EDIT_BUTTON)
		{
			MidGame.staticMidGame.LevelBeat();
		}
	}
}
