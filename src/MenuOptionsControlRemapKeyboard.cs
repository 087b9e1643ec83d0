/*
 * Lets player 0 rebind four game actions to a keyboard key or a mouse button through Rewired.
 * Picking a row in callFunction sets currentAction and starts a capture. MenuUpdate then skips one
 * update and polls the keyboard, falling back to the mouse. It removes clashing bindings among the
 * four actions, writes the new binding and calls ResetNames to refresh the row labels. While
 * currentAction is not -1 a capture is running and the Back button is ignored; remapStrs and
 * actionStrs are parallel static lists giving each row's label key and Rewired action name.
 */
using System;
using System.Collections.Generic;
using Rewired;

#nullable enable
public sealed class MenuOptionsControlRemapKeyboard : PigMenu
{
	private PigGameButtonSmall[] remapButton = null!;
	private PigGameButtonSmall resetDefaultsButton = null!;
	private PigGameButtonSmall backButton = null!;

	/// <summary>
	/// Row buttons get function ids counting up from this value, one per entry of remapStrs, so ids
	/// 1 to 4 become currentAction 0 to 3 once this value is subtracted.
	/// </summary>
	private const int REMAP_BOOST_BUTTON = 1;
	private const int REMAP_DONT_SUCK_BUTTON = 2;
	private const int REMAP_BARF_BUTTON = 3;
	private const int RESET_DEFAULTS_BUTTON = 101;
	/// <summary>
	/// callFunction treats every id below this one as reset or remap, and this id only closes the
	/// menu while no capture is running.
	/// </summary>
	private const int QUIT_BUTTON = 110;

	private static string[] remapStrs;
	private static List<string> actionStrs;

	/// <summary>
	/// Index into remapStrs and actionStrs of the action being captured, or -1 when idle;
	/// MenuUpdate polls devices only while this is not -1.
	/// </summary>
	private int currentAction = -1;

	/// <summary>
	/// Set when a capture starts, so the first MenuUpdate afterwards returns without polling and
	/// input is read from the following update on.
	/// </summary>
	private bool first;

	/// <summary>
	/// Once a mouse button has been bound, the capture stays open until the button at foundMouse,
	/// an element index, is released.
	/// </summary>
	private bool mouseFound;

	private int foundMouse = -1;

	/// <summary>
	/// Reused result list for GetButtonMapMatches: maps on the pressed element that belong to any
	/// of the four remap actions.
	/// </summary>
	private List<ActionElementMap> existingMaps = new List<ActionElementMap>();

	public MenuOptionsControlRemapKeyboard()
	{
		drawRunningGame = true;
		updateGame = true;
		doesTransition = false;
		centerBox = PigGameExpandBack.BOX_TYPE.YELLOW;
		centerBoxAutoPos = false;
		drawBackgroundSprite = false;
	}

	public override void SetState(int newState)
	{
		base.SetState(newState);
		// On start-up the yellow back area is sent to the screen centre and stretched to the full
		// screen size.
		if (currentState == STATE_START_UP)
		{
			MidGame.backAreaYellow.SetTargetPos(CalnoLioBase.GameWidth * 0.5f, CalnoLioBase.GameHeight * 0.5f);
			MidGame.backAreaYellow.SetTargetSize(CalnoLioBase.GameWidth * 1f, CalnoLioBase.GameHeight * 1f);
		}
	}

	public override void LoadContent()
	{
		base.LoadContent();
		ButtonPositionManager menuButtonManager = buttonManager = new ButtonPositionManager(this);
		buttonManager.setSpacing(0f, PigMenu.buttonSpacing);
		// Buttons are laid out from the horizontal centre, starting 400 units above the vertical
		// centre.
		buttonManager.DrawOffset().set(CalnoLioBase.GameWidth / 2, CalnoLioBase.GameHeight / 2 - 400);
		setButtonManager(menuButtonManager);
		remapButton = new PigGameButtonSmall[remapStrs.Length];
		for (int i = 0; i < remapButton.Length; i++)
		{
			// Row i gets function id 1 + i; its label is the key plus ": ", and ResetNames later
			// appends the bound names.
			remapButton[i] = new PigGameButtonSmall(this, remapStrs[i], new FontDrawer(MidGame.talkFont), new GenericButtonActioner(REMAP_BOOST_BUTTON + i));
			remapButton[i].setNameAppend(remapStrs[i], new string[1] { ": " });
		}
		resetDefaultsButton = new PigGameButtonSmall(this, "MENU_RESET_TO_DEFAULTS", new FontDrawer(MidGame.talkFont), new GenericButtonActioner(RESET_DEFAULTS_BUTTON));
		backButton = new PigGameButtonSmall(this, "Back_Button", new FontDrawer(MidGame.talkFont), new GenericButtonActioner(QUIT_BUTTON));
		ConnectButtons();
	}

	public void ConnectButtons()
	{
		// lastButton is saved here and written back at the end, so the value it held before the
		// list was rebuilt survives the calls in between.
		ButtonBase ba = lastButton;
		for (int i = 0; i < remapButton.Length; i++)
		{
			addButton(remapButton[i]);
		}
		addButton(resetDefaultsButton);
		addButton(backButton);
		// The add order (four rows, reset, back) is the order the buttons are linked top to
		// bottom.
		LinkAllButtonsVertically();
		SetBackButton(backButton);
		SetFirstButton(remapButton[0]);
		MakeButtonsWide();
		SnapToFirstButton();
		setCurrentButton(null);
		setCurrentButton(ka);
		lastButton = ba;
	}

	private void ResetNames()
	{
		for (int i = 0; i < remapButton.Length; i++)
		{
			// Joins every keyboard map and then every mouse map of this row's action with commas;
			// for example, two key maps and one mouse map give three names after the ": ".
			string bindings = string.Empty;
			IEnumerable<ActionElementMap> enumerable = ReInput.players.GetPlayer(0).controllers.maps.ButtonMapsWithAction(ControllerType.Keyboard, actionStrs[i], true);
			foreach (ActionElementMap item in enumerable)
			{
				if (bindings.Length > 0)
				{
					bindings += ", ";
				}
				bindings += item.elementIdentifierName;
			}
			enumerable = ReInput.players.GetPlayer(0).controllers.maps.ButtonMapsWithAction(ControllerType.Mouse, actionStrs[i], true);
			foreach (ActionElementMap item2 in enumerable)
			{
				if (bindings.Length > 0)
				{
					bindings += ", ";
				}
				bindings += item2.elementIdentifierName;
			}
			remapButton[i].setNameAppend(remapStrs[i], new string[1] { ": " + bindings });
		}
	}

	public override void resetMenu()
	{
		base.resetMenu();
		ResetNames();
		currentAction = -1;
		// The button list is emptied and rebuilt so that resetMenu can run repeatedly without
		// adding the same buttons twice.
		buttonList.Clear();
		buttonManager.reset();
		ConnectButtons();
		buttonManager.setWidth(BaseObj.GetCastGame<MidGame>().getWidth());
		if (lastButton != null)
		{
			setCurrentButton(lastButton);
		}
	}

	public override void MenuUpdate(FrameTime frameTime)
	{
		base.MenuUpdate(frameTime);
		if (currentAction == -1)
		{
			return;
		}
		if (first)
		{
			first = false;
		}
		else if (mouseFound)
		{
			// A mouse binding is already written at this point; this branch only waits for that
			// button's release before ending the capture.
			if (ReInput.players.GetPlayer(0).controllers.Mouse.GetButtonUp(foundMouse))
			{
				ResetNames();
				currentAction = -1;
			}
		}
		else
		{
			ControllerPollingInfo poll = default(ControllerPollingInfo);
			if (ReInput.players.GetPlayer(0).controllers.hasKeyboard)
			{
				// Keyboard first: a key pressed this update wins over any mouse button.
				poll = ReInput.players.GetPlayer(0).controllers.Keyboard.PollForFirstKeyDown();
				if (poll.success)
				{
					ActionElementMap firstButtonMapWithAction = ReInput.players.GetPlayer(0).controllers.maps.GetFirstButtonMapWithAction(ControllerType.Keyboard, actionStrs[currentAction], true);
					ControllerMap controllerMap = ReInput.players.GetPlayer(0).controllers.maps.GetMaps(ReInput.players.GetPlayer(0).controllers.Keyboard)[0];
					// Collects maps on the pressed key for any of the four actions. Those other
					// than this action's own first map are deleted, so one key drives one action.
					// For example, with Barf on B, pressing B while capturing Boost deletes Barf's
					// B map.
					controllerMap.GetButtonMapMatches((ActionElementMap x) => x.elementIdentifierId == poll.elementIdentifierId && actionStrs.Contains(ReInput.mapping.GetAction(x.actionId).name), existingMaps);
					for (int mapIndex = 0; mapIndex < existingMaps.Count; mapIndex++)
					{
						if (firstButtonMapWithAction == null || existingMaps[mapIndex].id != firstButtonMapWithAction.id)
						{
							existingMaps[mapIndex].controllerMap.DeleteElementMap(existingMaps[mapIndex].id);
						}
					}
					if (firstButtonMapWithAction != null)
					{
						// Reusing the action's existing map keeps its id; a new map is created
						// only when the action had no keyboard binding.
						firstButtonMapWithAction.controllerMap.ReplaceElementMap(firstButtonMapWithAction.id, ReInput.mapping.GetAction(actionStrs[currentAction]).id, Pole.Positive, poll.keyboardKey, ModifierKeyFlags.None);
					}
					else
					{
						controllerMap.CreateElementMap(ReInput.mapping.GetAction(actionStrs[currentAction]).id, Pole.Positive, poll.keyboardKey, ModifierKeyFlags.None);
					}
					ResetNames();
					currentAction = -1;
				}
			}
			// The mouse is polled only when no key was pressed and a mouse is present; after a
			// keyboard success currentAction is already -1.
			if (poll.success || !ReInput.players.GetPlayer(0).controllers.hasMouse)
			{
				return;
			}
			poll = ReInput.players.GetPlayer(0).controllers.Mouse.PollForFirstButtonDown();
			if (poll.success)
			{
				ActionElementMap firstMouseMapWithAction = ReInput.players.GetPlayer(0).controllers.maps.GetFirstButtonMapWithAction(ControllerType.Mouse, actionStrs[currentAction], true);
				ControllerMap mouseMap = ReInput.players.GetPlayer(0).controllers.maps.GetMaps(ReInput.players.GetPlayer(0).controllers.Mouse)[0];
				// Same clash removal as for the keyboard, but on the mouse map, matched by the
				// mouse element id.
				mouseMap.GetButtonMapMatches((ActionElementMap x) => x.elementIdentifierId == poll.elementIdentifierId && actionStrs.Contains(ReInput.mapping.GetAction(x.actionId).name), existingMaps);
				for (int j = 0; j < existingMaps.Count; j++)
				{
					if (firstMouseMapWithAction == null || existingMaps[j].id != firstMouseMapWithAction.id)
					{
						existingMaps[j].controllerMap.DeleteElementMap(existingMaps[j].id);
					}
				}
				if (firstMouseMapWithAction != null)
				{
					firstMouseMapWithAction.controllerMap.ReplaceElementMap(firstMouseMapWithAction.id, ReInput.mapping.GetAction(actionStrs[currentAction]).id, Pole.Positive, poll.elementIdentifierId, ControllerElementType.Button, AxisRange.Positive, false);
				}
				else
				{
					mouseMap.CreateElementMap(ReInput.mapping.GetAction(actionStrs[currentAction]).id, Pole.Positive, poll.elementIdentifierId, ControllerElementType.Button, AxisRange.Positive, false);
				}
				// Unlike the keyboard path, currentAction stays set here, and the capture ends in
				// the mouseFound branch on release.
				foundMouse = poll.elementIndex;
				mouseFound = true;
			}
		}
	}

	public override void MenuDraw()
	{
		base.MenuDraw();
		PigGameBase.fontDrawer.Scale(1f);
		PigGameBase.fontDrawer.Clear();
		PigGameBase.fontDrawer.AppendLocal("MENU_CONTROL_REMAP_KEYBOARD_MOUSE");
		PigGameObj.scrapDrawVec1.set(0.2f * CalnoLioBase.GameWidth, 0.5f * CalnoLioBase.GameHeight);
		// Moves the start point back by half the text size, so the title is centred at 20% of the
		// width and half the height.
		PigGameObj.scrapDrawVec1.subtract(0.5f * PigGameBase.fontDrawer.getWidth(), 0.5f * PigGameBase.fontDrawer.getHeight());
		PigGameBase.fontDrawer.drawString(PigGameObj.scrapDrawVec1.x, PigGameObj.scrapDrawVec1.y, PigGameButton.solnoro_Red, PigGameButton.solnoro_Green, PigGameButton.solnoro_Blue, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 1f, 1f, 1f, PigGameButton.redBright_Red, PigGameButton.redBright_Green, PigGameButton.redBright_Blue, 2f, 8f);
	}

	public override void callFunction(ButtonActioner actioner)
	{
		int functionIndex = ((GenericButtonActioner)actioner).functionIndex;
		if (functionIndex < QUIT_BUTTON)
		{
			if (functionIndex == RESET_DEFAULTS_BUTTON)
			{
				// Reloads the default keyboard and mouse maps for player 0 and then refreshes
				// every row label.
				ReInput.players.GetPlayer(0).controllers.maps.LoadDefaultMaps(ControllerType.Keyboard);
				ReInput.players.GetPlayer(0).controllers.maps.LoadDefaultMaps(ControllerType.Mouse);
				ResetNames();
			}
			else if (currentAction == -1 && (ReInput.players.GetPlayer(0).controllers.hasKeyboard || ReInput.players.GetPlayer(0).controllers.hasMouse))
			{
				// A remap row starts a capture only when idle and a keyboard or mouse exists; the
				// row label is cleared to ": " while waiting.
				currentAction = functionIndex - REMAP_BOOST_BUTTON;
				remapButton[currentAction].setNameAppend(remapStrs[currentAction], new string[1] { ": " });
				first = true;
				mouseFound = false;
			}
		}
		else if (functionIndex == QUIT_BUTTON && currentAction == -1)
		{
			setSubMenuDoShutdown(parentMenu);
		}
	}

	static MenuOptionsControlRemapKeyboard()
	{
		// The two lists are parallel: row i shows remapStrs[i] and binds the Rewired action named
		// actionStrs[i], and the length of remapStrs sets the number of rows.
		remapStrs = new string[4] { "GAME_ACTION_BOOST", "GAME_ACTION_DONT_SUCK", "GAME_ACTION_BARF", "GAME_ACTION_ZOOM" };
		List<string> list = new List<string>();
		list.Add("Boost");
		list.Add("Slow");
		list.Add("Barf");
		list.Add("Zoom");
		actionStrs = list;
	}
}
